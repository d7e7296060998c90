using UnityEngine;

/// <summary>
/// 血球
/// </summary>
public class Prop_Blood : MonoBehaviour
{
    /// <summary>
    /// 回血量
    /// </summary>
    public float gain;
    private float exitTime;

    /// <summary>
    /// 血球存在时间
    /// </summary>
    public float ExitTime { get => exitTime; set
        {
            exitTime = value;
            // Zero or negative lifetimes start no timer. Each positive assignment starts another
            // timer, and the earliest one destroys the orb.
            if (exitTime > 0)
            {
                Timer.Instance.AddScaleTimer(0, 1, exitTime, (id) =>
                {
                    if (this != null)
                        Destroy(this.gameObject);
                });
            }
        }
    }

    // Start is called before the first frame update
    void Start() {}
	// Update is called once per frame
	void Update() {}
}
