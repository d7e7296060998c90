/*
 * Scrolls the mesh's material texture vertically each frame while IsRoll is true, wrapping the
 * offset back to zero.
 */
using UnityEngine;

public class scrollTexture : MonoBehaviour
{
	private Material mat;
	private bool isRoll = true;

	public bool IsRoll
	{
		get
		{
			return isRoll;
		}

		set
		{
			isRoll = value;
		}
	}

	void Start()
	{
		// Reading .material gives this renderer its own material instance, so the scrolling does
		// not affect other objects that share the asset.
		mat = GetComponent<MeshRenderer>().material;
	}
	void Update()
	{
		if (isRoll)
		{
			// The step is per frame and is not scaled by time, so the scroll speed follows the
			// frame rate. At 0.03 per frame, y passes 200 on frame 6667 and is then reset to zero.
			mat.mainTextureOffset += new Vector2(0, 0.03f);
			if (mat.mainTextureOffset.y > 200)
				mat.mainTextureOffset = Vector2.zero;
		}
	}
}
