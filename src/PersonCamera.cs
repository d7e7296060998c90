/*
 * Third-person follow camera. SetTarget must be called before the first LateUpdate, since
 * LateUpdate reads mTargetCamera and mTarget. Each frame a ray is cast from a point just above the
 * anchor back along an 8° pitch at the camera's own yaw. The camera is pulled in to the chosen hit
 * point, capped at the base distance, and eased toward that spot and the target's rotation.
 */
using UnityEngine;

public class PersonCamera : MonoBehaviour
{
    //摄像机基础距离
    private float disExcel;
    //摄像机当前角色的距离
    private float distance;
    //摄像机跟随人物偏移量
    public float target_offsety = 0.1f;
    //摄像机看向人物偏移量
    Vector3 mLookTayerTaget = new Vector3(0, 0, 0);
    //人物中心点
    Vector3 positon = new Vector3(0, 0, 0);

    public Transform mTarget;        // 人物目标
    public Transform mTargetCamera;  // 角色摄像机锚点
    Ray mRay;                        // 射线
    Vector3 payerTaget;              // 人物观察点    
    bool mStart = false;
    RaycastHit stand;

    public float smoothTime = 0.001f;

    private Vector3 cameraVelocity = Vector3.zero;
    private Vector3 miniCamera = Vector3.zero;
    private Vector3 miniPosCamera = new Vector3(0, 0, 0);


    /// <summary>
    /// Stores the targets and base distance, then applies one eased step toward the resulting
    /// position.
    /// </summary>
    public void SetTarget(Transform target, Transform targetCamera, float dis)
    {
        mTarget = target;
        mTargetCamera = targetCamera;
        disExcel = dis;
        distance = dis;
        payerTaget.x = mTargetCamera.position.x;
        payerTaget.y = mTargetCamera.position.y + target_offsety;
        payerTaget.z = mTargetCamera.position.z;
        Quaternion cr1 = Quaternion.Euler(8, transform.eulerAngles.y, 0);//摄像机方向  
        positon = payerTaget;
        positon += cr1 * Vector3.back * distance;
        // Lerping with Time.deltaTime * 5 moves about 8% of the gap per frame at 60 fps, so the
        // camera eases in rather than snapping.
        transform.position = Vector3.Lerp(transform.position, positon, Time.deltaTime * 5);
        transform.rotation = Quaternion.Lerp(transform.rotation, mTarget.rotation, Time.deltaTime * 5);
    }

    string tagStr = string.Empty;
    void LateUpdate()
    {
        payerTaget = new Vector3(mTargetCamera.position.x, mTargetCamera.position.y + target_offsety, mTargetCamera.position.z);
        Quaternion cr = Quaternion.Euler(8, transform.eulerAngles.y, 0);//摄像机方向  
        positon = payerTaget + cr * Vector3.back * distance;
        mRay.origin = payerTaget;
        mRay.direction = (positon - payerTaget).normalized;
        RaycastHit[] hits = Physics.RaycastAll(mRay);
        distance = disExcel;
        if (hits.Length > 0)
        {
            // Starts from the first returned hit and switches only to a nearer terrain-tagged hit,
            // so a non-terrain first hit is kept unless terrain lies closer.
            stand = hits[0];
            for (int j = 0; j < hits.Length; j++)
            {
                if (hits[j].collider.gameObject.tag == "terrain" && hits[j].distance < stand.distance)
                {//这里面填碰到物体的条件，只有碰的是地面时候才做线性改变  
                    stand = hits[j];
                }
            }
            tagStr = stand.collider.gameObject.tag;
            // The ray has no length limit, so hits past the base distance are capped back to
            // disExcel. When nothing is hit, distance returns to disExcel.
            distance = Vector3.Distance(stand.point, payerTaget);
            if (distance > disExcel)
                distance = disExcel;
        }
        positon = payerTaget + cr * Vector3.back * distance;//获取摄像机锚点位置  
        transform.position = Vector3.Lerp(transform.position, positon, Time.deltaTime * 5);//平滑过渡
        transform.rotation = Quaternion.Lerp(transform.rotation, mTarget.rotation, Time.deltaTime * 5);
    }
}
