/*
 * Third-person follow camera that keeps a point just above mTargetCamera in view from behind and
 * pulls in when something blocks the line of sight. Each physics step places the ideal position at
 * a fixed 8 degree pitch and the camera's own current yaw. It casts a ray from the pivot toward
 * that position and shortens the distance to the nearest hit not tagged Player. Position and
 * rotation then ease toward the result, with rotation following mTargetCamera. SetTarget supplies
 * the targets and the maximum distance, and makes one first easing step.
 */
using UnityEngine;
public class mPersonCamera : MonoBehaviour {

    public float target_offsety = 0.1f;//Player头顶的距离
    /// <summary>
    /// Maximum distance set by SetTarget; distance is reset to it each step before obstacles are
    /// checked.
    /// </summary>
    private float disExcel =0f;//远距离
    private float distance;//实际距离

    public Transform mTarget;//相机跟随目标的位置
    public Transform mTargetCamera;//相机跟随目标的位置
    private Vector3 mLookTayerTaget = new Vector3(0, 0, 0);//player头顶
    private Vector3 payerTaget;
    private Vector3 positon = new Vector3(0, 0, 0);
    public float smoothTime = 0.001f;          // 插值点的时间  
    private Vector3 cameraVelocity = Vector3.zero;  
    private Ray mRay = new Ray();
    private Vector3 miniCamera = Vector3.zero;//记录相机坐标
    private Vector3 miniPosCamera = new Vector3(0, 0, 0);//记录防遮挡坐标
    private bool mStart;
    private string tagStr = string.Empty;//遮挡物的名字
    private RaycastHit stand;
    private Quaternion cr;
    private RaycastHit[] hits;
    public void SetTarget(Transform target, Transform targetCamera, float dis) {
        mTarget = target;
        mTargetCamera = targetCamera;
        disExcel = dis;
        distance = dis;
        payerTaget.x = mTargetCamera.position.x;
        payerTaget.y = mTargetCamera.position.y + target_offsety;
        payerTaget.z = mTargetCamera.position.z;
        // Pitch is fixed at 8 degrees and yaw comes from the camera itself, so the pivot's heading
        // does not turn the camera.
        Quaternion rotation = Quaternion.Euler(8,transform.eulerAngles.y,0);
        positon = payerTaget;
        positon += rotation * Vector3.back * distance;
        transform.position = Vector3.Lerp(transform.position, positon, Time.deltaTime * 5);
        // Here rotation eases toward mTarget, while FixedUpdate eases toward mTargetCamera.
        transform.rotation = Quaternion.Lerp(transform.rotation, mTarget.rotation, Time.deltaTime * 5);
    }
    void FixedUpdate()
    {
        // mTargetCamera must be assigned, through SetTarget or the Inspector, before the first
        // physics step.
        payerTaget = new Vector3(mTargetCamera.position.x, mTargetCamera.position.y + target_offsety, mTargetCamera.position.z);
        cr = Quaternion.Euler(8,transform.eulerAngles.y,0);
        positon = payerTaget + cr * Vector3.back * distance;

        mRay.origin = payerTaget;
        mRay.direction = (positon - payerTaget).normalized;
        // RaycastAll has no length limit here, so obstacles beyond the ideal position are also
        // reported; their distance is clamped below.
        hits = Physics.RaycastAll(mRay);
        distance = disExcel;
        if (hits.Length > 0)
        {
            bool found = false;
            for (int i = 0; i < hits.Length; i++)
            {
                // Keeps the nearest hit not tagged Player. The found flag lets the first such hit
                // count even though stand still holds the previous step's value.
                if (hits[i].collider.gameObject.tag != "Player" && (!found || hits[i].distance < stand.distance))
                {
                    stand = hits[i];
                    found = true;
                }
            }
            if (found)
            {
                tagStr = stand.collider.gameObject.tag;
                // Distance is clamped to disExcel: with disExcel 3 and a wall hit at 1.2 the camera
                // sits at 1.2. With no obstacle hit, distance returns to disExcel.
                distance = Vector3.Distance(stand.point, payerTaget);
                if (distance > disExcel)
                {
                    distance = disExcel;
                }
            }
        }
		positon = payerTaget + cr * Vector3.back * distance;
        // Inside FixedUpdate, Time.deltaTime returns the fixed step. With a 0.02 s step, each call
        // covers 10% of the remaining gap.
        transform.position = Vector3.Lerp(transform.position, positon, Time.deltaTime * 5);
        transform.rotation = Quaternion.Lerp(transform.rotation, mTargetCamera.rotation, Time.deltaTime * 5);
    }
}
