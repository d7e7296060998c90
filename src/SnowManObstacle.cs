/*
 * A snowman obstacle placed on the centre line that loses hp to each bullet and requests its own
 * removal once hp reaches zero.
 */
using UnityEngine;

public class SnowManObstacle : SkiingObstacle
{
    float hp;

    public SnowManObstacle()
    {

    }

    public float Hp
    {
        get
        {
            return hp;
        }

        set
        {
            hp = value;
        }
    }

    public override void Spawn(Vector3 pos)
    {
        // Ignores pos.x, so every snowman is placed at x = 0.
        transform.position = new Vector3(0, pos.y, pos.z);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Bullet")
        {
            hp -= other.GetComponent<Bullet>().attackValue;
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("SKIING_SHOOTSNOWMAN"));
            Facadex.Instance.SendNotification("DESTROY_BULLET", other.gameObject);
            // Clamping to zero makes the exact == 0 check reliable. For example, hp 5 hit by
            // attack 8 gives -3, which is clamped to 0 and sends DESTROY_ENEMY.
            hp = hp < 0 ? 0 : hp;
            if (hp == 0)
            {
                Facadex.Instance.SendNotification("DESTROY_ENEMY", gameObject);
            }
        }
    }
}
