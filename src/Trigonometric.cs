using System.Collections.Generic;
using UnityEngine;

public class Trigonometric : MonoBehaviour
{   //角度制的执行
    float NowAngle;//当前角度sin cos弧度制  （ * Mathf.Deg2Rad）
    List<Vector3> Pointlist;//点集
    int Numberof;
    //半径
    private float Radii = 50;
    // Start is called before the first frame update
    void Start()
    {
        Pointlist = new List<Vector3>();
        Pointlist.Add(new Vector3(0, Radii, 0));
    }

    // Update is called once per frame
    void Update()
    {
        // A point is added every frame in 4-degree steps until the angle passes 360. Points land
        // at 4..364 degrees, 91 in all plus the start point, so the last one overlaps the start by
        // one step.
        if(NowAngle <= 360)
        {
            NowAngle += 4;
            // The angle is measured clockwise from +Y: x = r·sin(a), y = r·cos(a). At 90° the
            // point is (50, 0).
            float Radian = Radii * Mathf.Cos((90-NowAngle) * Mathf.Deg2Rad);
            float Radius = Radii * Mathf.Sin((90 - NowAngle) * Mathf.Deg2Rad);
            Pointlist.Add(new Vector3(Radian,Radius,0));
            if (Pointlist.Count > 2)
            {
                for (int i = 1; i < Pointlist.Count ; i++)
                {
                    // DrawLine lasts one frame, so the circle is visible only while it is still
                    // growing.
                    Debug.DrawLine(Pointlist[i - 1], Pointlist[i], Color.red);
                }
            }          
        }
    }
}
