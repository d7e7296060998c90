/*
 * An editor context-menu command that places 36 children named 0 to 35 on a circle of radius
 * angleLengh in the local XZ plane, 10 degrees apart, each turned to face the parent's position.
 */
using UnityEngine;

public class JumpCircleBoxCollider : MonoBehaviour 
{
    private Transform[] boxCollider = new Transform[36];
    private float angle = 10;
    public float angleLengh = 1.2f;
    private string name = string.Empty;
    private Vector3 mOriVec = new Vector3(0, 0, 0);


    void Start () 
	{

    }

    [ContextMenu("SetBoxCollider")]
    void SetBoxCollider()
    {
        for (int i = 0; i < boxCollider.Length; i++)
        {
            name = i.ToString();
            // If a child is missing, Find returns null and the loops below throw.
            boxCollider[i] = this.gameObject.transform.Find(name);
        }
        mOriVec = boxCollider[0].parent.position;

        for (int i = 0; i < boxCollider.Length; i++)
        {
            // The (i - 1) offset puts child 1 at 0 degrees (x 0, z 1.2 with the default radius)
            // and child 0 at -10 degrees; child 10 lands at 90 degrees, x 1.2, z 0.
            boxCollider[i].localPosition = new Vector3(angleLengh * Mathf.Sin((i - 1) * angle * 3.1415926f / 180), 0, angleLengh * Mathf.Cos((i - 1) * angle * 3.1415926f / 180));
            boxCollider[i].LookAt(mOriVec);
        }
    }
}
