/*
 * Manages the infernal affairs battle scene: on wake it opens its UI view, on destroy it removes a
 * named mediator, and it plays pooled particle effects that WaitToRun returns to their pool after
 * a delay. The nested TagController runs a tagging minigame on a rotating ball. A per-frame
 * coroutine spins the ball, drops a good or bad mark at a fixed point whenever the ball has turned
 * far enough, and returns marks to a pool once they have rotated past the back of the ball. Ball
 * and the speed, interval and ratio properties must be set before Play, which rebuilds the pool
 * and lists from the ball's current state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// 有关游戏的所有管理
/// </summary>
public class Battle_InfernalAffairsMgr : MonoBehaviour
{
    public Battle_InfernalAffairsMgr()
    {
        instance = this;
    }

    private static Battle_InfernalAffairsMgr instance;

    /// <summary>
    /// Returns the instance stored by the constructor, or searches the scene on first use when none
    /// is stored; gives null if no such component exists.
    /// </summary>
    public static Battle_InfernalAffairsMgr Instance
    {
        get
        {
            return instance ?? (instance = FindObjectOfType<Battle_InfernalAffairsMgr>());
        }
    }

    private BufferPool buffer;
    #region 贴标签游戏参数
    private TagController tagc;
    #endregion
    private BufferPool mBufferPool;
    private Transform firePoint;

    private float nextTime = 0.0f;

    private float cdTime;

    void Awake()
    {
        UIManager.Instance.ShowUI(UIViewID.INFERNALAFFAIRS_VIEW);
    }
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }




    void OnDestroy()
    {
        // Removes the mediator with this name from Facadex when the manager is destroyed.
        Facadex.Instance.RemoveMediator("INFERNALAFFAIRS_MEDIATOR");
    }

    /// <summary>
    /// 播放特效
    /// </summary>
    public void PlayPar(float killTime, Vector3 pos)
    {
        // Takes an effect from the pool, moves it to pos and plays it, then hands it back after
        // killTime seconds; the coroutine runs on this manager, so if the manager is destroyed or
        // its GameObject deactivated first, the effect is never recycled.
        GameObject par = buffer.GetObject();
        par.transform.position = pos;
        par.GetComponent<ParticleSystem>().Play();
        StartCoroutine(WaitToRun(killTime, () =>
        {
            buffer.Recycle(par);
        }));
    }
    /// <summary>
    /// Waits delayTime seconds of scaled game time, then invokes action once.
    /// </summary>
    protected IEnumerator WaitToRun(float delayTime, UnityAction action)
    {
        yield return new WaitForSeconds(delayTime);
        action();
    }
    /// <summary>
    /// 贴标签小游戏
    /// </summary>
    public class TagController : MonoBehaviour
    {
        /// <summary>
        /// Radius of the ball in world units; it sets both the spawn offset and the arc-to-angle
        /// conversion in MarkInterval.
        /// </summary>
        const float ballRadius = 5f;
        /// <summary>
        /// Ball's local rotation when the last mark was spawned; Arrange measures the turn since
        /// then.
        /// </summary>
        Quaternion _rotation;
        /// <summary>
        /// Degrees the ball must turn between marks, derived from MarkInterval.
        /// </summary>
        private float rotInterval;
        private Transform ball;
        private Vector3 ballPos;
        private Vector3 bornPos;
        Vector3 rotVec;
        private float ballRotMaxSpeed;
        private float ballRad;
        private float ballRotSpeed;
        private float ballRotIncrement;
        private float markInterval;
        private float markMinInterval;
        private float markIntervalDecrement;
        private float thiefRatio;
        /// <summary>
        /// Chance that a new mark is bad, copied from thiefRatio when Play starts.
        /// </summary>
        private float curRatio;
        private float ratioDif;

        public Vector3 BallPos
        {
            get
            {
                return ballPos;
            }

            set
            {
                ballPos = value;
            }
        }

        public float BallRad
        {
            get
            {
                return ballRad;
            }

            set
            {
                ballRad = value;
            }
        }

        public float BallRotSpeed
        {
            get
            {
                return ballRotSpeed;
            }

            set
            {
                ballRotSpeed = value;
                // The ball turns about its own x axis by this many degrees every frame, not scaled
                // by frame time; a positive speed turns it in the negative direction.
                rotVec = new Vector3(-ballRotSpeed, 0, 0);
            }
        }

        public float BallRotIncrement
        {
            get
            {
                return ballRotIncrement;
            }

            set
            {
                ballRotIncrement = value;
            }
        }

        public float BallRotMaxSpeed
        {
            get
            {
                return ballRotMaxSpeed;
            }

            set
            {
                ballRotMaxSpeed = value;
            }
        }

        public float MarkInterval
        {
            get
            {
                return markInterval;
            }

            set
            {
                markInterval = value;
                Debug.Log(5f);
                // Converts an arc length on the ball's surface to degrees: markInterval 2 gives
                // 360 * 2 / (2π * 5) ≈ 22.9 degrees between marks.
                rotInterval = (360 * (markInterval / (2 * Mathf.PI * ballRadius)));
                Debug.Log("markInterval is :" + rotInterval);
            }
        }

        public float MarkMinInterval
        {
            get
            {
                return markMinInterval;
            }

            set
            {
                markMinInterval = value;
            }
        }

        public float MarkIntervalDecrement
        {
            get
            {
                return markIntervalDecrement;
            }

            set
            {
                markIntervalDecrement = value;
            }
        }

        public float ThiefRatio
        {
            get
            {
                return thiefRatio;
            }

            set
            {
                thiefRatio = value;
            }
        }

        public Transform Ball
        {
            get
            {
                return ball;
            }

            set
            {
                ball = value;
            }
        }

        #region 回收小游戏相关参数
        private Coroutine update;
        private BufferPool _pool;
        private Vector3 cachePos;
        private Vector3 cacheRot;
        private Transform marks;//存储坏人标记的父物体，便于回收时检测
        /// <summary>
        /// Live marks in spawn order, oldest first; RecycleDetector depends on this order.
        /// </summary>
        private List<GameObject> allMarks;
        /// <summary>
        /// Marks found ready this frame, which are always the front run of allMarks.
        /// </summary>
        private List<GameObject> waitRecycleMarks;
        #endregion
        public TagController(Transform ball)
        {
            _rotation = ball.localRotation;
            ballPos = ball.position;
            marks = ball.Find("Marks");
            bornPos = new Vector3(ballPos.x, ballPos.y, ballPos.z + ballRadius);
            _pool = new BufferPool(Resources.Load<GameObject>("Prefab/Model/InfernalAffairs/TagBad"), Battle_InfernalAffairsMgr.Instance.transform, 1);
            _pool.Register(Resources.Load<GameObject>("Prefab/Model/InfernalAffairs/TagGood"));
            allMarks = new List<GameObject>();
            waitRecycleMarks = new List<GameObject>();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Play()
        {
            // Re-reads the ball and rebuilds the pool and lists, so Ball must be assigned first,
            // and marks from an earlier run are no longer tracked.
            _rotation = ball.localRotation;
            ballPos = ball.position;
            marks = ball.Find("Marks");
            bornPos = new Vector3(ballPos.x, ballPos.y, ballPos.z + ballRadius);
            _pool = new BufferPool(Resources.Load<GameObject>("Prefab/Model/InfernalAffairs/TagBad"), Battle_InfernalAffairsMgr.Instance.transform, 2);
            _pool.Register(Resources.Load<GameObject>("Prefab/Model/InfernalAffairs/TagGood"));
            allMarks = new List<GameObject>();
            waitRecycleMarks = new List<GameObject>();
            isActivate = true;
            curRatio = thiefRatio;
            StartCoroutine(IUpdate());
        }

        public void Stop()
        {
            isActivate = false;
        }
        private bool isActivate;
        IEnumerator IUpdate()
        {
            while (true)
            {
                ball.Rotate(rotVec);
                Arrange();
                RecycleDetector();
                yield return null;
            }
        }

        private void Arrange()
        {
            // Quaternion.Angle never exceeds 180, so a rotInterval above 180 never spawns; at most
            // one mark appears per frame even when the ball turns more than rotInterval in a
            // single frame.
            float angle = Quaternion.Angle(ball.localRotation, _rotation);
            if (angle >= rotInterval)
            {
                Debug.Log("rotinterval is :" + rotInterval + " cur angle is: " + angle);
                GameObject temp = GetMark();
                // bornPos sits ballRadius ahead of the ball's centre on world z and is fixed at
                // Play; a ball at (0,0,0) gives (0,0,5).
                temp.transform.position = bornPos;
                temp.transform.rotation = GetMarkRot();
                Debug.Log("born pos is:" + bornPos + " rotation is: " + temp.transform.eulerAngles);
                // From here on the mark turns with the ball as a child of marks.
                temp.transform.SetParent(marks);
                // Resetting the reference starts the next interval from this spawn.
                _rotation = ball.localRotation;
                allMarks.Add(temp);
            }
        }


        private GameObject GetMark()
        {
            GameObject temp = null;
            // With ints Random.Range returns 0 to 99, so curRatio 0.3 makes 0 to 29 bad, a 30%
            // chance; a ratio of 0 never gives bad and 1 or more always does.
            int temp1 = Random.Range(0, 100);
            string type;
            if (temp1 < 100 * curRatio)
            {
                type = "TagBad";
            }
            else
                type = "TagGood";
            temp = _pool.GetObject(type);
            return temp;
        }

        private Quaternion GetMarkRot()
        {
            // Aims the mark's forward axis at world up and its up axis at world forward, the
            // starting state that RecycleDetector measures from.
            return Quaternion.LookRotation(Vector3.up, Vector3.forward);
        }


        private void RecycleDetector()
        {
            if (allMarks.Count == 0)
                return;
            #region 检测是否要回收正在飞的，并挪进等待队列中
            for (int i = 0; i < allMarks.Count; i++)
            {
                // A mark is ready once its up axis is more than 90 degrees from world forward and
                // also points below horizontal, that is, backward and downward.
                float a = Vector3.Angle(Vector3.forward, allMarks[i].transform.up);
                float b = Vector3.Dot(Vector3.down, allMarks[i].transform.up);
                if (a > 90 && b > 0)
                {
                    Debug.Log("回收！！");
                    waitRecycleMarks.Add(allMarks[i]);
                }
                else
                {
                    Debug.Log(i + " 第一次检测到角度不够的对象，跳出循环");
                    // Marks spawn in order and turn together, so once one is not ready the later
                    // ones are not either, and the scan stops.
                    break;
                }
            }
            #endregion
            #region 检测并回收等待队列的对象
            // The count is read before the loop because both lists shrink inside it.
            int tempCount = waitRecycleMarks.Count;
            for (int i = 0; i < tempCount; i++)
            {
                // Removing index 0 from both lists works because the waiting marks are exactly the
                // front entries of allMarks in the same order; DetachChildren leaves anything
                // parented under a mark in the scene instead of pooling it with the mark.
                waitRecycleMarks[0].transform.DetachChildren();
                _pool.Recycle(waitRecycleMarks[0]);
                allMarks.RemoveAt(0);
                waitRecycleMarks.RemoveAt(0);
            }
            #endregion
        }

        void Recycle(GameObject mark)
        {
            // Unlike RecycleDetector, this removes one mark by reference from anywhere in
            // allMarks, detaching its children first for the same reason.
            mark.transform.DetachChildren();
            _pool.Recycle(mark);
            allMarks.Remove(mark);
        }
    }
}
