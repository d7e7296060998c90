using UnityEngine;

/// <summary>
/// Sends the same DESTROY_FLYINGSAUCER notification as a bullet hit, with this object as payload.
/// </summary>
public class FSEnd : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //作为特效的中心的飞船消失时调用
    public void FsHasEnd()
    {
        Facadex.Instance.SendNotification("DESTROY_FLYINGSAUCER",gameObject);
    }
}
