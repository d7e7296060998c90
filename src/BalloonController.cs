/*
 * Tracks one pooled balloon's hit points and upward motion, and turns a pop or an escape into
 * mediator notifications. The Hp and UpSpeed setters carry the side effects, and OnEnable reloads
 * the shared level settings each time the pool reactivates the balloon.
 */
using UnityEngine;

public class BalloonController : MonoBehaviour {

    private ShootBalloonProxy sbProxy;
    private ShootBalloonProxy.Board board;

    private float hp;
    /// <summary>
    /// Setting a value at or below zero plays the pop effect and sound. A Correct balloon then adds
    /// to the hit count and sends a GETSTAR tip, followed by VICTORY on the fifth hit or NEXT_ROUND
    /// otherwise.
    /// </summary>
    public float Hp
    {
        get
        {
            return hp;
        }
        set
        {
            hp = value;
            // A value at or below zero pops the balloon.
            if(hp <= 0)
            {
                FxAudioSystem.Instance.PlayBoomEffect("FSBOMB", transform.GetChild(0).position);
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("BALLOON_BOOM"));
                if(balloonType == BalloonType.Correct)
                {
                    // Incremented before the notifications, so the mediator's GETSTAR handler,
                    // which shows star NowShootBalloons - 1, gets index 0 on the first hit.
                    sbProxy.NowShootBalloons++;
                    Facadex.Instance.SendNotification("DESTROY_BALLOON", gameObject);

                    if (sbProxy.NowShootBalloons == 5)
                    {
                        Facadex.Instance.SendNotification("SHOWTIPS", ShootBalloonTips.GETSTAR);
                        Facadex.Instance.SendNotification("SHOWTIPS", ShootBalloonTips.VICTORY);
                    }
                    else
                    {
                        Facadex.Instance.SendNotification("SHOWTIPS", ShootBalloonTips.GETSTAR);
                        Facadex.Instance.SendNotification("NEXT_ROUND");
                    }
                }
                else
                {
                    Facadex.Instance.SendNotification("DESTROY_BALLOON", gameObject);
                }                
            }
        }
    }

    private float upSpeed;
    public float UpSpeed
    {
        get
        {
            return upSpeed;
        }
        set
        {
            upSpeed = value;
            // The new speed takes effect at once as a straight upward Rigidbody velocity.
            GetComponent<Rigidbody>().velocity = new Vector3(0, upSpeed, 0);
        }
    }

    public BalloonType balloonType;
    public bool isLoad = false;

    void OnTriggerEnter(Collider collider)
    {
        // The mediator places an object named UpCollider above the balloons, so touching it means
        // the balloon escaped and a new round starts.
        if(collider.name == "UpCollider")
        {
            Facadex.Instance.SendNotification("NEXT_ROUND");
        }        
    }

    protected void OnEnable ()
    {
        sbProxy = Facadex.Instance.RetrieveProxy("SHOOTBALLOON_PROXY") as ShootBalloonProxy;
        board = sbProxy.LevelBoard;
        // Writes the field rather than Hp, so a reused balloon gets full health without running
        // the pop logic.
        hp = board.balloonHp;

        UpAnimation();
    }

    void UpAnimation()
    {
    }

    void Update ()
    {
	 	
	}
}
