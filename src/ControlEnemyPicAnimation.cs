/*
 * Switches an enemy's material texture and sprite-sheet shader values to match a named action,
 * reading both from HandleEnemyMove.enemyTexturesDic. An action name missing from that dictionary
 * leaves the material unchanged.
 */
using UnityEngine;
using System.Linq;

public class ControlEnemyPicAnimation {
    static Texture currentTex;
    static int[] temptNums;
    //用来计算当前敌人行为动作所需要的动画帧数
    static MeshRenderer temptMeshRenderer;

    public static void ChangeTexture(string movementName, Transform changeTexTF) {
        if (HandleEnemyMove.enemyTexturesDic.ContainsKey(movementName)) {

            // Each action maps to a dictionary of texture to int array, and only its first entry
            // is used.
            currentTex = HandleEnemyMove.enemyTexturesDic[movementName].Keys.ToArray()[0];
            temptNums = HandleEnemyMove.enemyTexturesDic[movementName].Values.ToArray()[0];

            SetMaterial(currentTex, temptNums, changeTexTF);
        }
    }


    private static void SetMaterial(Texture texture, int[] tempyNums, Transform changeTexTF) {
        temptMeshRenderer = changeTexTF.GetComponent<MeshRenderer>();
        temptMeshRenderer.material.mainTexture = texture;
        // The array is read as [0]=_SizeX, [1]=_SizeY and [2]=_Speed, so it needs at least three
        // values. Renderer.material gives this renderer its own material instance, so other
        // enemies are not affected.
        temptMeshRenderer.material.SetFloat("_Speed", tempyNums[2]);
        temptMeshRenderer.material.SetFloat("_SizeX", tempyNums[0]);
        temptMeshRenderer.material.SetFloat("_SizeY", tempyNums[1]);
    }


}
