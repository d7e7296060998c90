/*
 * A tree obstacle whose top part shakes about the trunk after Spawn. It falls when the player
 * touches it (Middle) or when bullets reaching it through a child ShootCollider drain its hp
 * (Side). Destroy resets the top to its recorded pose and starts TreeFalling with a direction
 * chosen from the tree's x position and the fall kind. Only a Side fall sends DESTROY_ENEMY when
 * it finishes. Recover restores the pose and clears isFalled, but shaking restarts only on the
 * next Spawn. Spawn must run while the top is at rest, because the pose it records is what Destroy
 * and Recover restore.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class TreeObstacle : SkiingObstacle
{
    private float hp;

    public enum Direction
    {
        Middle,//中间
        Side //两边
    }
    Direction _dir;

    Transform treeUp;
    Transform treeDown;
    Vector3 treeUpPos;
    Quaternion treeUpRot;
    /// <summary>
    /// Set when a fall starts, so later player or bullet hits are ignored until Recover.
    /// </summary>
    bool isFalled;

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

    public Direction FallSide
    {
        get
        {
            return _dir;
        }

        set
        {
            _dir = value;
        }
    }

    public override void Spawn(Vector3 pos)
    {
        // The 1.53 offset is the same one Destroy compares against. A spawn at pos.x > 0 puts the
        // tree at x > -1.53.
        transform.position = new Vector3(pos.x - 1.53f, pos.y, pos.z);
        treeUp = transform.Find("Cylinder229");
        treeDown = transform.Find("Cylinder228");
        treeUpPos = treeUp.localPosition;
        treeUpRot = treeUp.localRotation;
        StartCoroutine(Shaking());
    }

    public override void Destroy()
    {
        base.Destroy();
        StopAllCoroutines();
        treeUp.localRotation = treeUpRot;
        treeUp.localPosition = treeUpPos;
        // Middle and Side choose opposite signs for the same position: a tree at x = 0 falls +90
        // when hit by the player and -90 when shot down.
        switch (_dir)
        {
            case Direction.Middle:
                if (transform.position.x > -1.53f)
                {
                    StartCoroutine(TreeFalling(90));
                }
                else
                {
                    StartCoroutine(TreeFalling(-90));
                }
                break;
            case Direction.Side:
                if (transform.position.x > -1.53f)
                {
                    StartCoroutine(TreeFalling(-90));
                }
                else
                {
                    StartCoroutine(TreeFalling(90));
                }
                break;
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !isFalled)
        {
            // A touch by the player knocks the tree over as Middle, which never sends
            // DESTROY_ENEMY.
            _dir = Direction.Middle;
            isFalled = true;
            Destroy();
        }
    }

    public void ShootTriggerEnter(Collider other)
    {
        if (!isFalled)
        {
            if (other.tag == "Bullet")
            {
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("SKIING_SHOOTTREE"));
                Facadex.Instance.SendNotification("DESTROY_BULLET", other.gameObject);
                hp -= other.GetComponent<Bullet>().attackValue;
                // As with the snowman, hp is clamped to zero so the equality test fires. The tree
                // then falls as Side.
                hp = hp < 0 ? 0 : hp;
                if (hp == 0)
                {
                    _dir = Direction.Side;
                    isFalled = true;
                    Destroy();
                }
            }
        }

    }

    IEnumerator Shaking()
    {
        // The top turns 0.3 degrees per frame. The first swing stops at about 8 degrees, then each
        // swing covers 20 degrees, so the top rocks between about +8 and -12 degrees.
        float offset = 0.3f;
        float rotAngleX = 8;
        float angle = 0;
        while (true)
        {
            angle += Mathf.Abs(offset);
            if (angle >= rotAngleX)
            {
                angle = 0;
                offset = -offset;
                rotAngleX = 20;
            }
            treeUp.RotateAround(treeDown.position, transform.forward, offset);
            yield return null;
        }
    }

    IEnumerator TreeFalling(float rotAngleX)
    {
        float angle = 0;
        // The top turns a fixed 3 degrees per frame in the sign of rotAngleX. The lerped angle
        // only counts frames: 90 × 0.8ⁿ falls below 0.1 after about 31 frames, so the top turns
        // about 93 degrees.
        float offset = Mathf.Abs(rotAngleX) / rotAngleX * 3;
        while (Mathf.Abs(rotAngleX - angle) > 0.1f)
        {
            angle = Mathf.LerpAngle(angle, rotAngleX, 0.2f);
            treeUp.RotateAround(treeDown.position, transform.forward, offset);
            yield return null;
        }
        // Only a tree shot down asks to be removed once its fall ends.
        if (_dir == Direction.Side)
        {
            Facadex.Instance.SendNotification("DESTROY_ENEMY", gameObject);
        }
    }

    public override void Recover()
    {
        base.Recover();
        treeUp.localPosition = treeUpPos;
        treeUp.localRotation = treeUpRot;
        StopAllCoroutines();
        isFalled = false;
    }
}
