/*
 * Moves a character along a chain of waypoints and handles it being shot. Spawn caches the
 * NavMeshAgent and places the character on the first child of PathParent, so it must run before
 * MoveNext or a hit. Each MoveNext heads for the next child and starts DetectMove, which polls
 * until the character is within 0.5 units and then calls MoveNext again, until the last child is
 * reached. A bullet hitting the body, or the head through HeadTrigger, stops the agent and plays a
 * takedown animation and blood effect. After a delay it sends SHOWTIPS with VICTORY for a Target
 * and DEFEATED for a Passer.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class PasserController : MonoBehaviour
{
    private NavMeshAgent agent;
    public enum Tag
    {
        Target,
        Passer
    }
    /// <summary>
    /// Characters count as Passer unless set to Target.
    /// </summary>
    private Tag _tag = Tag.Passer;
    public Tag PTag
    {
        get { return _tag; } set { _tag = value; }
    }
    private float walkSpeed;
    public float WalkSpeed { get { return walkSpeed; } set { walkSpeed = value; } }
    private Transform pathParent;
    public Transform PathParent { set { pathParent = value; } }
    private int pointIndex = 0;
    private Coroutine detectMove;

    public void OnTriggerEnter(Collider collision)
    {
        if (collision.transform.tag == "Bullet")
        {
            if (detectMove != null) StopCoroutine(detectMove);
            agent.isStopped = true;
            agent.enabled = false;
            GetComponent<Animator>().Play("TakeDown03");
            FxAudioSystem.Instance.PlayBoomEffect("BLOODSQUIRT", collision.transform.position, Quaternion.LookRotation(-collision.transform.forward));
            Facadex.Instance.SendNotification("DESTROY_BULLET", collision.gameObject);
            Facadex.Instance.SendNotification("CAMERA_TRACK", transform);
            // Invoke finds sendNotification by its string name, so renaming that method silently
            // drops the result tips. Body hits wait 3.5 s, head hits 3 s.
            Invoke("sendNotification", 3.5f);
        }
    }
    public void Stop()
    {
        agent.isStopped = true;
    }
    public void HitHead(Collider collision, Vector3 headPos)
    {
        if (detectMove != null) StopCoroutine(detectMove);
        agent.isStopped = true;
        agent.enabled = false;
        GetComponent<Animator>().Play("TakeDown00");
        FxAudioSystem.Instance.PlayBoomEffect("BLOODSQUIRT", headPos);
        Facadex.Instance.SendNotification("DESTROY_BULLET", collision.gameObject);
        Invoke("sendNotification", 3f);
    }
    public void Spawn()
    {
        agent = GetComponent<NavMeshAgent>();
        transform.position = pathParent.GetChild(0).position;
    }

    public void MoveNext()
    {
        // The index rises before the bound check, so the first call after Spawn heads for child 1,
        // and calls past the last child do nothing.
        pointIndex++;
        if (pointIndex < pathParent.childCount)
        {
            if (!agent.isActiveAndEnabled)
            {
                return;
            }
            agent.speed = walkSpeed;
            agent.SetDestination(pathParent.GetChild(pointIndex).position);
            detectMove = StartCoroutine(DetectMove());
        }
    }

    private IEnumerator DetectMove()
    {
        while (Vector3.Distance(this.transform.position, pathParent.GetChild(pointIndex).position) > 0.5f)
        {
            yield return null;
        }
        MoveNext();
    }
    private void sendNotification()
    {
        if (_tag == Tag.Target)
        {
            Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.VICTORY);
        }
        else
        {
            Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.DEFEATED);
        }
    }
    private IEnumerator DetectAnimation()
    {
        //播放动画的时间超过动画时长以后结束动画播放
        foreach (AnimatorClipInfo info in GetComponent<Animator>().GetCurrentAnimatorClipInfo(0))
        {
            if (info.clip.name == "TakeDown01")
            {
            }
        }
        // normalizedTime reaches 1 when the current state on layer 0 finishes its first
        // play-through.
        while (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
        {
            yield return null;
        }
        if (_tag == Tag.Target)
        {
            Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.VICTORY);
        }
        else
        {
            Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.DEFEATED);
        }
    }
    private void OnDestroy()
    {
        StopAllCoroutines();
    }
}
