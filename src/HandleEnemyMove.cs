/*
 * Parses each enemy texture's name into a group key and three integers, then files the texture
 * under that key in one static dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HandleEnemyMove
{
	public const string BOOM = "boom";
	public const string BOOMFLY = "boomfly";
	public const string HITTED = "hitted";
	public const string RUNADVANCE = "runadvance";
	public const string RUNLEFT = "runleft";
	public const string RUNRIGHT = "runright";
	public const string SQUAT = "quuat";
	public const string SQUATSHOOT = "squatshoot";
	public const string STAND = "stand";
	public const string STANDSHOOT = "standshoot";
    public const string RUNSTANDSHOOT = "runstandshoot";

    /// <summary>
    /// Names must read key_AxB_C with integer A, B and C: "soldier_2x3_5" is filed under "soldier"
    /// with {2, 3, 5}. A missing part or a non-number throws, and earlier textures stay filed.
    /// </summary>
    public static void HandleTextures(Texture2D[] handleTextures)
	{
		Texture[] handledTextures = new Texture[handleTextures.Length];
		for (int i = 0; i < handleTextures.Length; i++)
		{
			handledTextures[i] = handleTextures[i];
		}
		foreach (Texture hTexture in handledTextures)
		{
			string hName = hTexture.name;
			string[] nameParts = hName.Split('_');
			string[] idParts = nameParts[1].Split('x');
			int[] idPArraty = {Convert.ToInt32(idParts[0]),Convert.ToInt32(idParts[1]),Convert.ToInt32(nameParts[2])};
			// An existing group is changed in place, so only a newly created one needs adding to
			// the outer dictionary.
			Dictionary<Texture, int[]> tempIDTextureDic = enemyTexturesDic.ContainsKey(nameParts[0]) ? enemyTexturesDic[nameParts[0]] : new Dictionary<Texture, int[]>();
			if (!tempIDTextureDic.ContainsKey(hTexture))
			{
				tempIDTextureDic.Add(hTexture,idPArraty);
			}
			if (!enemyTexturesDic.ContainsKey(nameParts[0]))
			{
				enemyTexturesDic.Add(nameParts[0],tempIDTextureDic);
			}
		}
	}

	public static Dictionary<string ,Dictionary<Texture,int[]>> enemyTexturesDic = new Dictionary<string ,Dictionary<Texture,int[]>>();
}
