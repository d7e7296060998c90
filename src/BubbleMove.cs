/*
 * Drives one pooled word bubble. SetLineMove resets it for reuse, takes the sampled path from a
 * BubbleMoveLine and starts a grow-then-pulse scale tween. While movement is on, Update calls
 * Move, which steps moveObj along the path points and then lifts it straight up until the bubble's
 * local height passes heightMax. UpWall then stops it, sends notifications, drops it from the
 * shared objList and returns it to the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class BubbleMove : MonoBehaviour {
    public BubbleMoveLine bubbleLine;

    public int speed = 1;

    public int speedNow = 1;

    private bool isTrue;

    public GameObject collisionObj;

    public Transform lookTarget;

    public GameObject moveObj;

    public TextMesh textMesh;

    public List<Vector3> line_pointList;

    /// <summary>
    /// Index of the path point being moved toward; it starts at 1 so item - 1 is always a valid
    /// previous point.
    /// </summary>
    private int item=1;

    private bool isUp;

    private float time0;

    private float timer;

    private bool isFirstEnter;

    private bool isAnswer;

    private bool isColor;

    public bool IsColor {
        get { return isColor; }
        set { isColor = value; }
    }

    private float scaleXMin = 0.03f;

    private float scaleXMax = 0.09f;

    private float scaleYMin = 0.06f;

    private float scaleYMax = 0.1f;

    private float scaleRandomX = 0.05f;

    private float scaleRandomY = 0.2f;

    private float upSpeed;

    private float heightMax;

    private Vector3 changeScale = new Vector3(0.32f,0.3f,1.0f);

    private Vector3 normalScale = new Vector3(0.4f, 0.42f, 1.0f);

    private BufferPoolContorller poolController;

    private List<Transform> objList;

    void Start () {
        if (this.speed <= 0) {
            this.speed = 1;
        }
        if (this.bubbleLine != null) {
        }
    }

    public void SetLineMove(BubbleMoveLine bubbleLine, BufferPoolContorller pool, List<Transform> list,float height, float speed,bool isMove) {
        this.item = 1;
        this.scaleRandomX = UnityEngine.Random.Range(this.scaleXMin, this.scaleXMax);
        this.scaleRandomY = UnityEngine.Random.Range(this.scaleYMin, this.scaleYMax);
        this.transform.localScale = new Vector3(this.scaleRandomX,this.scaleRandomY,1.0f);
        this.line_pointList = bubbleLine.GetLinePoint();
        this.poolController = pool;
        this.objList = list;
        this.heightMax = height;
        // The speed argument goes into upSpeed, which divides each rise step, so a larger value
        // rises more slowly.
        this.upSpeed = speed;
        this.isFirstEnter = false;
        this.isUp = false;
        // collisionObj must carry a BubbleMoveObj; its wall flag is cleared here so a reused
        // bubble starts fresh.
        this.collisionObj.GetComponent<BubbleMoveObj>().SetIsFirstEnter(false);
        DoScale(this.scaleRandomX, this.scaleRandomY);
        this.isTrue = isMove;

    }

    Tweener tween1, tween2;

    /// <summary>
    /// Pauses any tweens left from an earlier use, then grows the bubble to normalScale over one
    /// second and afterwards pulses it between normalScale and changeScale every half second
    /// without end.
    /// </summary>
    private void DoScale(float x,float y) {
        if (tween1 != null) {
            tween1.Pause();
        }
        if (tween2 != null) {
            tween2.Pause();
        }
        tween1 = this.transform.DOScale(normalScale, 1.0f).SetEase(Ease.Linear).SetLoops(1).OnComplete(delegate() {
            this.transform.localScale = this.normalScale;
            tween2=this.transform.DOScale(this.changeScale, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).OnComplete(delegate() {

            });
        });



    }

    public void SetIsAnswer(bool answer,string question) {
        this.isAnswer = answer;
        if (isAnswer) {
            this.textMesh.text = question;
        }
        else {
            this.textMesh.text = GetString(question);
        }
    }

    /// <summary>
    /// One shift from 1 to 7 applies to the whole word; a to l move up and m to z move down, so
    /// results stay letters, and other characters are dropped. Example: "cat" with shift 2 gives
    /// "ecr".
    /// </summary>
    public string GetString(string p_str) {
        char[] chars = p_str.ToCharArray();
        string str = string.Empty;

        int num = UnityEngine.Random.Range(1, 8);
        for (int i = 0; i < chars.Length; i++) {

            if ('a' <= chars[i] && chars[i] <= 'l') {
                str += ((char)(chars[i] + num));
            }
            else if ('l' < chars[i] && chars[i] <= 'z') {
                str += ((char)(chars[i] - num));
            }
            else if ('A' <= chars[i] && chars[i] <= 'L') {
                str += ((char)(chars[i] + num));
            }
            else if ('L' < chars[i] && chars[i] <= 'Z') {
                str += ((char)(chars[i] - num));
            }

        }
        return str;
    }

    public void SetIsText(string question) {
        if (this.textMesh != null) {
            this.textMesh.text = question;
        }
    }

    public bool GetIsAnswer() {
        return isAnswer;
    }

    private void Move() {
        if (this.line_pointList == null) return;
        this.timer += Time.deltaTime;
        if (this.timer > time0) {
            this.timer = 0;
            if (lookTarget) {
                moveObj.transform.LookAt(lookTarget);
            } else {
                moveObj.transform.LookAt(line_pointList[item]);
            }
            if (!isUp) {
                // MoveTowards starts at the previous point and moves at most deltaTime units
                // toward the next, so moveObj jumps to just past each path point rather than
                // sliding between them.
                moveObj.transform.position = Vector3.MoveTowards(line_pointList[item - 1], line_pointList[item], Time.deltaTime);
                item++;
                // After the last point the bubble switches to rising; item is reset so a later
                // pass starts from the path's beginning.
                if (item >= line_pointList.Count) {
                    item = 1;
                    isUp = true;
                }
            }
            else {
                moveObj.transform.Translate(Vector3.up * Time.deltaTime / upSpeed);
            }

        }
        if (this.transform.localPosition.y > heightMax) {
            UpWall();
        }
    }

    public void UpWall() {
        // The flag makes UpWall act once per use, even if Move keeps calling it before the pool
        // takes the bubble back.
        if (!isFirstEnter) {
            isFirstEnter = true;
            if (tween1 != null) {
                tween1.Pause();
            }
            if (tween2 != null) {
                tween2.Pause();
            }
            StopMove();
            Facadex.Instance.SendNotification("REMEMBERWORDEFFECT", this.gameObject);
            if (objList.Contains(this.gameObject.transform)) {
                objList.Remove(this.gameObject.transform);
            }
            // SHOOT_ON is sent only by the bubble that empties the shared list.
            if (objList.Count == 0) {
                Facadex.Instance.SendNotification("SHOOT_ON", this.gameObject);
            }
            this.poolController.Recycle(this.gameObject,true);
        }
    }
    //向上顶离开冒泡向上跑

    public void StopMove() {
        this.isTrue = false;
        this.item = 1;
    }

    void Update () {
        if (!isTrue||!this.gameObject.activeSelf) return;

        Move();
	}
}
