/*
 * Marks a fruit or bomb that scores when a collider tagged Bullet enters it. Its gain is added to
 * the shared FruitShootProxy score and feedback plays. The bullet is then recycled and
 * DESTROY_FRUIT is sent. Objects that fall below y = -2.5 have their motion cleared and get the
 * same notification.
 */
using UnityEngine;

using PureMVC.Interfaces;

public class FruitTrigger : MonoBehaviour
{
    private FruitShootProxy _fruitShootProxy;
    public Color BombColor = Color.white;
    private int timerTickID;

    private string fruitName;
    private int gain;

    public string FruitName { get => fruitName; set => fruitName = value; }
    public int Gain { get => gain; set => gain = value; }

    private void OnEnable()
    {
        // The proxy is looked up on the first enable and kept across later enables.
        if(_fruitShootProxy==null)
        _fruitShootProxy = Facadex.Instance.RetrieveProxy("FRUITSHOOT_PROXY") as FruitShootProxy;
    }
    private void FixedUpdate()
    {


        // This check repeats every physics step while the object stays below -2.5.
        if(transform.position.y < -2.5f)
        {
            gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
            gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            Facadex.Instance.SendNotification("DESTROY_FRUIT", gameObject);
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Bullet")
        {
            // The gain is added as is, so a negative gain lowers the score.
            _fruitShootProxy.NowScore += gain;
            FxAudioSystem.Instance.Vibrate();
            // Only a fruit named exactly Bomb gets the explosion sound and effect. Every other
            // fruit plays the fruit sound and sends SHOW_BUFF with this trigger.
            if (fruitName=="Bomb")
            {
                
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("BOMBBOOM"));
                FxAudioSystem.Instance.PlayBoomEffect("BBOOM", transform.position);

            }
            else
            {
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("FRUITBOOM"));
                Facadex.Instance.SendNotification("SHOW_BUFF",this);
            }
            other.GetComponent<Bullet>().Recycle();
            Facadex.Instance.SendNotification("DESTROY_FRUIT", gameObject);
        }
    }
}
