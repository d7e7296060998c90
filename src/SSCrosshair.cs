/*
 * Draws an immediate-mode GUI crosshair of four line segments around the screen centre. Update
 * eases the gap between the segments toward a target chosen from the isAim and isFire flags. OnGUI
 * lays out the four boxes from that gap. The flags are public and are expected to be set from
 * outside each frame.
 */
using UnityEngine;

public class SSCrosshair : MonoBehaviour
{
    
    public Texture2D crosshairTexture;
    public bool isFire;
    public bool isAim;

    Texture textu;
    GUIStyle lineStyle;
    float distance;
    float currentDistance;

    public float length = 15;
    //十字架线段宽度
    public float width = 1;
    //动态变化
    public bool dynamicCrosshair = true;
    //相应距离
    public float crosshairResponce = 60;
    //默认距离
    public float defaultDistance = 40;
    //平滑系数
    public float smooth = 0.3f;
    //准星的开关
    public bool crosshair = true;

    /// <summary>
    /// The style's background texture is read once here, so changing crosshairTexture later does
    /// not change the drawn lines.
    /// </summary>
    void Awake()
    {
        lineStyle = new GUIStyle();
        lineStyle.normal.background = crosshairTexture;
    }

    /// <summary>
    /// While timeScale is near zero the gap is frozen at its last value rather than reset.
    /// </summary>
    void Update()
    {
        //时间值为0，游戏暂停，直接返回不绘制
        if (Time.timeScale < 0.01)
            return;

        //是否需要动态变化
        if (dynamicCrosshair)
        {
            //当前在瞄准
            if (isAim)
            {
                //当前开火
                if (isFire)
                {
                    //十字架线段距离心（准星中央）距离增大
                    currentDistance = this.crosshairResponce * 2;
                }
                else
                {
                    // Aiming targets crosshairResponce (60 by default), firing while aiming
                    // targets double that (120), and not aiming targets defaultDistance (40).
                    currentDistance = this.crosshairResponce;
                }
            }
            else
            {
                currentDistance = this.defaultDistance;
            }
            
            // With smooth 0.3 and a 0.03 s frame the lerp factor is 0.1, so going from 40 toward
            // 60 the gap becomes 42 in that frame.
            distance = Mathf.Lerp(distance, currentDistance, Time.deltaTime / smooth);
        }
        else
        {
            distance = defaultDistance;
        }
    }

    void OnGUI()
    {
        // Nothing is drawn once the gap exceeds half the screen height.
        if (distance > Screen.height/2)
            return;

        if (crosshair)
        {
            // The left segment ends at (Screen.width - distance) / 2 and the right one starts at
            // (Screen.width + distance) / 2, leaving a gap of exactly distance. The vertical pair
            // follows the same rule.
            GUI.Box(new Rect((Screen.width - distance) / 2 - (length), (Screen.height - width) / 2, length, width), textu, lineStyle);
            GUI.Box(new Rect((Screen.width + distance) / 2, (Screen.height - width) / 2, length, width), textu, lineStyle);
            GUI.Box(new Rect((Screen.width - width) / 2, (Screen.height - distance) / 2 - (length), width, length), textu, lineStyle);
            GUI.Box(new Rect((Screen.width - width) / 2, (Screen.height + distance) / 2, width, length), textu, lineStyle);
        }
    }

}
