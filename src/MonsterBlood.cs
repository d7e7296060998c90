/*
 * Shows health on a bar mesh by shifting its material's texture offset by the fraction of health
 * lost. SetOriginBlood sets the maximum, SetBloodBox maps current health to the offset, and Reset
 * returns it to zero.
 */
using UnityEngine;

public class MonsterBlood : MonoBehaviour
{
    public float bloodValue = 0f;
    public Transform bloodBar;
    private Material mMaterrial;
    private float mBloodPercent = 0;
    private float minBloodPer = 0;
    private float maxBloodPer = 1;

	void Start ()
    {
		// Renderer.material gives this bar its own material instance, so offsets are not shared
		// between monsters.
		mMaterrial = bloodBar.GetComponent<MeshRenderer>().material;
	}

    public void SetOriginBlood(float blood)
    {
        bloodValue = blood;
    }

    /// <summary>
    /// With maximum 10 and blood 6 the offset is (0.4, 0). When the maximum is 0, the call does
    /// nothing.
    /// </summary>
    public void SetBloodBox(float blood)
    {
        if (bloodValue != 0)
        {
            mBloodPercent = 1 - (blood / bloodValue);

            Mathf.Clamp(mBloodPercent, minBloodPer, maxBloodPer);

            mMaterrial.mainTextureOffset = new Vector2(1 - (blood / bloodValue), 0);

        }
    }

    public void Reset()
    {
        mMaterrial. mainTextureOffset = Vector2.zero;
    }
}
