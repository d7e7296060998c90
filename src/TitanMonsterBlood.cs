/*
 * Health bar that shows remaining health by sliding its material's texture horizontally.
 * SetOriginBlood stores the full health value, and SetBloodBox converts the current health into a
 * texture offset.
 */
using UnityEngine;

public class TitanMonsterBlood : MonoBehaviour
{
    public float bloodValue = 0;//初始的血值
    public Transform bloodBar;
    private Material mMaterrial;
    private float mBloodPercent = 0;
    float minBloodPer = 0;
    float maxBloodPer = 1;
    
    void Start()
    {
        
		mMaterrial = bloodBar.GetComponent<MeshRenderer>().material;
    }
    public void SetOriginBlood(float blood)
    {
        bloodValue = blood;
    }
    /// <summary>
    /// 设置血量的高度
    /// </summary>
    /// <param name="blood"></param>
    public void SetBloodBox(float blood)
    {
        if (bloodValue != 0)
        {
            // For example, a full health of 200 and a current health of 50 give an offset of 0.75.
            // Results outside 0 to 1 are clamped, and nothing changes while the full health is 0.
            mBloodPercent = 1 - blood / bloodValue;
            mBloodPercent = Mathf.Clamp(mBloodPercent, minBloodPer, maxBloodPer);
            mMaterrial.mainTextureOffset = new Vector2(mBloodPercent, 0);
        }
    }
    
}
