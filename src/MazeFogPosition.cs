/*
 * Editor tool, run from the context menu. It spawns ObjNumber copies of Obj as children, places
 * them on a circle of radius angleLengh and turns each to face the center, while DestroyPosition
 * removes every child.
 */
using System;
using UnityEngine;

public class MazeFogPosition : MonoBehaviour
{

    public GameObject Obj;
    public float angleLengh = 3f;
    private float angle = 20f;
    public int ObjNumber = 36;
    private Transform[] obj;
    private String name = string.Empty;
    private Vector3 mOriVec = new Vector3(0, 0, 0);
    // Use this for initialization
    void Start()
    {

    }


    [ContextMenu("SetPosition")]
    void SetPosition()
    {
        // Integer division: 360 / 36 gives 10 degrees, but 360 / 7 gives 51, not 51.43.
        angle = 360 / ObjNumber;
        obj = new Transform[ObjNumber];
        for (var i = 0; i < ObjNumber; i++)
        {
            obj[i] = Instantiate(Obj).transform;
            obj[i].name = i.ToString();
            obj[i].gameObject.SetActive(true);
            obj[i].SetParent(transform, false);
        }

        mOriVec = (obj[0].parent).position;
        for (var i = 0; i < ObjNumber; i++)
        {
            // Child i sits (i - 1) steps round the circle, so with 36 objects child 0 is at -10
            // degrees.
            obj[i].localPosition = new Vector3(angleLengh * Mathf.Sin((i - 1) * angle * Mathf.PI / 180), 0, angleLengh * Mathf.Cos((i - 1) * angle * Mathf.PI / 180));
            obj[i].LookAt(mOriVec);
        }
    }


    [ContextMenu("DestroyPosition")]
    void DestroyPosition()
    {
        Debug.Log(this.transform.childCount);
        // Walks backwards because DestroyImmediate shrinks childCount at once.
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(transform.GetChild(i).gameObject);
        }
    }
}
