/*
 * Scene-side helper that opens the gift view on Awake and owns the pools for a particle effect and
 * a heart prefab. All pooled objects are parented under the "Pool" child. PlayPar shows particles
 * at a point and recycles them after a delay. ShowHeart floats a spinning heart above an object
 * and returns it; RecycleHeart returns one early. The constructor sets Instance, so the scene
 * component becomes the shared instance.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class Battle_ChristmasGiftMgr : MonoBehaviour {
    private static Battle_ChristmasGiftMgr instance;


    [HideInInspector]
    public Transform pool;

    Vector3 oriVec;
    Vector3 scaVec = new Vector3(18, 18, 18);
    Vector3 rotVec = new Vector3(-90, 180, 0);

    BufferPool buffer;
    BufferPool heartBuffer;

    public static Battle_ChristmasGiftMgr Instance {
        get {
            return instance ?? (instance = new Battle_ChristmasGiftMgr());
        }
    }

    public Battle_ChristmasGiftMgr() {
        instance = this;
    }

    private void Awake() {
        UIManager.Instance.ShowUI(UIViewID.CHRISTMASGIFT_VIEW);
        pool = transform.Find("Pool");
        buffer = new BufferPool(Resources.Load<GameObject>("Prefab/Model/ChristmasGift/FragmentsC"), pool, 1);
        heartBuffer = new BufferPool(Resources.Load<GameObject>("Prefab/Model/ChristmasGift/Love"), pool, 1);
        // Takes one heart to record its original scale, which is restored on every heart before
        // recycling.
        oriVec = heartBuffer.GetObject().transform.localScale;
    }

    private void OnDestroy() {
        // Removing the mediator when this object is destroyed triggers its OnRemove cleanup.
        Facadex.Instance.RemoveMediator("CHRISTMASGIFT_MEDIATOR");
    }

    public void PlayPar(float killTime, Vector3 pos) {
        GameObject par = buffer.GetObject();
        par.transform.position = pos;
        par.GetComponent<ParticleSystem>().Play();
        StartCoroutine(WaitToRun(killTime, () => {
            buffer.Recycle(par);
        }));
    }

    protected IEnumerator WaitToRun(float delayTime, UnityAction action) {
        yield return new WaitForSeconds(delayTime);
        action.Invoke();
    }

    /// <summary>
    /// Scales the heart up, spins it endlessly and raises it to local y 5 over 0.8 s. On
    /// completion, DOKill stops the endless spin before the heart's scale and parent are reset and
    /// it is pooled.
    /// </summary>
    public void ShowHeart(GameObject go) {
        GameObject heart = heartBuffer.GetObject();
        heart.transform.SetParent(go.transform);
        heart.transform.localPosition = new Vector3(0, 3.48f, 0);
        heart.transform.DOScale(scaVec, 0.5f);
        heart.transform.DOLocalRotate(rotVec, 0.4f).SetLoops(-1, LoopType.Incremental);
        heart.transform.DOLocalMoveY(5f, 0.8f).OnComplete(() => {
            heart.transform.DOKill();
            heart.transform.localScale = oriVec;
            heart.transform.SetParent(pool);
            heart.transform.localPosition = Vector3.zero;
            heartBuffer.Recycle(heart);
        });
    }

    /// <summary>
    /// Same reset as the end of ShowHeart, for hearts taken back before their rise finishes, such
    /// as when a passer reaches its path end.
    /// </summary>
    public void RecycleHeart(GameObject heart) {
        heart.transform.DOKill();
        heart.transform.localScale = oriVec;
        heart.transform.SetParent(pool);
        heart.transform.localPosition = Vector3.zero;
        heartBuffer.Recycle(heart);
    }
}
