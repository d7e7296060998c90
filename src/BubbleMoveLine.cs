/*
 * Samples a Bezier curve whose control points are the children of points, in child order, into
 * line_pointList. SavePoint, run from the editor context menu, gathers the children, builds a
 * triangular work array and evaluates pointCount points by repeated linear interpolation.
 * BubbleMove reads the result through GetLinePoint, and OnDrawGizmos draws it when isShowLine is
 * set.
 */
using UnityEngine;
using System.Collections.Generic;

public class BubbleMoveLine : MonoBehaviour {

    //显示线段；
    public bool isShowLine;
    //百分百位置；
    public int pointCount = 100;
    //指定路线；
    public Transform points;
    //存储路线的每一个点；
    private List<Transform> point_tranList = new List<Transform>();
    //存储计算路线；
    public List<Vector3> line_pointList ;
    //给相邻二个点进行赋值的要用的数组；
    private Vector3[][] posTwoArray;

	void Start () {
	
	}

    /// <summary>
    /// Returns the stored list itself, so callers share it with this component.
    /// </summary>
    public List<Vector3> GetLinePoint() {
        return line_pointList;
    }

  
    //需要保存;
    [ContextMenu("SetPoint")]
    public void SavePoint() {
        InitPoint();
        Init();
    }

    [ContextMenu("OpenMeshRenderer")]
    void OpenMeshRenderer() {
        if (points != null) {
            foreach (Transform child in points) {
                child.GetComponent<MeshRenderer>().enabled = true;
            }
        }
    }

    [ContextMenu("CloseMeshRenderer")]
    void CloseMeshRenderer() {
        if (points != null) {
            foreach (Transform child in points) {
                child.GetComponent<MeshRenderer>().enabled = false;
            }
        }
    }

     void OnDrawGizmos() {
        if (isShowLine) {
            Gizmos.color = Color.yellow;
            for (int i = 0; i < line_pointList.Count - 1; i++) {
                Gizmos.DrawLine(line_pointList[i], line_pointList[i + 1]);
            }
        }
    }

    void InitPoint() {
        this.point_tranList.Clear();
        if (null != points) {
            foreach (Transform child in points) {
                this.point_tranList.Add(child);
            }
        }

        line_pointList = new List<Vector3>();
        //记录每个点的数组;
        posTwoArray = new Vector3[point_tranList.Count - 1][];
        //每列的个数;
        for (int i = 0; i < posTwoArray.Length; i++) {
            // Each row holds one fewer entry than the row before; with 3 control points the rows
            // hold 2 and 1, giving a quadratic curve.
            posTwoArray[i] = new Vector3[posTwoArray.Length - i];
        }

    }
    //第pointCount个点的第一次选择点；
    private void AllPoint(int i) {
        for (int j = 0; j < posTwoArray[0].Length; j++) {
            //点；
            posTwoArray[0][j] = Vector3.Lerp(point_tranList[j].position, point_tranList[j + 1].position, (float)i / (float)pointCount);
        }
    }

    //第pointCount个点的运算；
    Vector3 MathfPoint(Vector3[][] posTwoArray,int i) {
        //第一层循环，除最后一个点；
        for (int j = 0; j < posTwoArray.Length-1; j++) {
            for (int k = 0; k < posTwoArray[j].Length - 1; k++) {
                // Each pass lerps neighbours of one row into the next at t = i / pointCount, until
                // the last row holds the single curve point.
                posTwoArray[j + 1][k] = Vector3.Lerp(posTwoArray[j][k], posTwoArray[j][k + 1], (float)i / (float)pointCount);
            }
        }
        return posTwoArray[posTwoArray.Length - 1][0];
    }

    void Init() {
        // t runs from 0 to (pointCount - 1) / pointCount, so with 100 points the last sample is at
        // 0.99 and the final control point itself is never added.
        for (int i = 0; point_tranList.Count != 0 && i < pointCount; i++) {
            AllPoint(i);
            Vector3 tempPos = MathfPoint(posTwoArray, i);

            //路线；
            line_pointList.Add(tempPos);
        }
    }
}
