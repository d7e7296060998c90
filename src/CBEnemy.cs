/*
 * Moves an enemy in a patrol loop and tracks its hit points, reporting changes through facade
 * notifications. Init records the spawn point and starts the cycle Moving → MoveTo → WaitToMove,
 * which alternates a random side step with a return to spawn until Die stops the coroutines. Hits
 * from colliders tagged Bullet subtract their CBWeapon damage through the HP setter.
 */
using UnityEngine;
using System.Collections;
using PureMVC.Interfaces;

public class CBEnemy : MonoBehaviour
{
    private Vector3 origalPos;
    public float MoveSpeed
    {
        get { return moveSpeed; }
        set { moveSpeed = value; }
    }
    /// <summary>
    /// Holds the highest HP ever assigned. It starts at 0, so the first HP assignment also sets the
    /// maximum.
    /// </summary>
    private int maxHp;
    private float moveSpeed;
    private static int bulletHits = 0;
    private float enemyStay;
    public float EnemyStay
    {
        get { return enemyStay; }
        set { enemyStay = value; }
    }

    public Vector3 SpawnPoint
    {
        get { return origalPos; }
    }
    private int hp;
    public int HP
    {
        get { return hp; }
        set
        {
            // Example: HP = 10 sets maxHp to 10. A 3-damage hit then sets 7 and sends 7/10 = 0.7.
            // Values of 0 or less clamp to 0, send DESTROY_ENEMY and play the explosion, then
            // still send ratio 0. With maxHp 0 the ratio branch is skipped, so there is no
            // division by zero.
            hp = value;
            if( hp > maxHp )
            {
                maxHp = hp;
            }
            if( hp <= 0 )
            {
                hp = 0;
                Facadex.Instance.SendNotification( "DESTROY_ENEMY", this.gameObject );
                FxAudioSystem.Instance.PlayBoomEffect( "RINGBOMB", this.transform.position );
            }
            if( hp < maxHp )
            {
                Facadex.Instance.SendNotification( "SHOWENEMYPLANE_HP", ( float )hp / ( float )maxHp );
            }
        }
    }

    void OnTriggerEnter( Collider other )
    {
        if( other.tag == "Bullet" )
        {
            // bulletHits is static, so it counts bullet hits across all enemies.
            bulletHits++;
            HP -= other.GetComponent<CBWeapon>().Damage;
            FxAudioSystem.Instance.PlayAudio( FilesManager.Instance.GetFile<AudioClip>( "WEAPONHIT" ) );
        }
    }

    public void Init()
    {
        // Init must run first, because origalPos defaults to the origin and Moving measures
        // against it.
        origalPos = this.transform.position;
        Moving();
    }

    public void Die()
    {
        StopAllCoroutines();
    }

    IEnumerator WaitToMove()
    {
        yield return new WaitForSeconds( enemyStay );

        Moving();
    }

    public void Moving()
    {
        //detect enemy last position
        if( Vector3.Distance( origalPos, this.transform.position ) > .05f )
        {
            // More than 0.05 from spawn means the last step was a side step, so the enemy returns.
            // Otherwise Random.Range(0, 2) gives 0 or 1, choosing 0.6 to either side along the
            // local right axis.
            StartCoroutine( MoveTo( 0 ) );
        }

        else
        {
            int temp = Random.Range( 0, 2 );
            if( temp == 1 )
            {
                StartCoroutine( MoveTo( -.6f ) );
            }

            else
            {
                StartCoroutine( MoveTo( .6f ) );
            }
        }
    }

    IEnumerator MoveTo( float length )
    {
        Vector3 targetX;
        if( length == 0 )
        {
            targetX = origalPos;
        }

        else
        {
            targetX = this.transform.position + this.transform.right * length;
        }

        while( Vector3.Distance( transform.position, targetX ) > .03f )
        {
            // Lerp covers moveSpeed of the remaining distance each frame: at 0.2 with 0.6 left,
            // the first frame moves 0.12. The loop stops within 0.03 of the target, without
            // snapping onto it.
            Vector3 newVec = Vector3.Lerp( transform.position, targetX, moveSpeed );
            transform.position = newVec;
            yield return null;
        }

        // WaitToMove waits enemyStay seconds and calls Moving again, which keeps the cycle going.
        StartCoroutine( WaitToMove() );
    }
}
