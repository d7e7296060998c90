/*
 * Drives a sprite-based enemy that alternates between a random move and a random attack for as
 * long as it is enabled. OnEnable waits 0.1 s and starts DoEnemyMove, which ends by starting
 * DoAttackPlayer, which in turn starts DoEnemyMove again. Moves either advance toward or orbit the
 * scene object Sphere_Target, and each move or attack first switches the texture through
 * ControlEnemyPicAnimation. Attacks play muzzle-flash particles and send PLAYERGTEHURT
 * notifications carrying damage values. OnDisable sets the two stop flags that end the chain the
 * next time either coroutine starts.
 */
using UnityEngine;
using System.Collections;
using PureMVC.Interfaces;

/// <summary>
/// 敌人控制器
/// </summary>
public class EnemyMoveControler : MonoBehaviour {
    Transform doMoveTF;
    Transform turnAroundByTarget;
    float myRotateAngle;
    float myDuration;
    float myAdvanceDistance;
    /// <summary>
    /// OnTriggerStay clears this while the enemy is inside a Battery-tagged trigger. No shown code
    /// sets it back to true, and OnEnable leaves it as it is.
    /// </summary>
    bool isMoveMe = true;
    Transform targetTF;

    ParticleSystem squatParticleSystem;
    ParticleSystem standParticleSystem;

    /// <summary>
    /// OnEnable resets this to false.
    /// </summary>
    public bool isKilled = false;

    float enemyAdvanceSpeed;
    float enemyTurnAroundAngel;
    float enemyThrowGrenadeAttackValue;

    float myOriginHP;

    protected int myScore;
    protected float myHP;
    protected float myAttackVaule;

    #region 属性
    public float MyOriginHP {
        get { return myOriginHP; }
        set { myOriginHP = value; }
    }


    public int MyScore {
        get { return myScore; }
        set { myScore = value; }
    }

    public float MyHP {
        get { return myHP; }
        set { myHP = value; }
    }

    public float MyAttackValue {
        get { return myAttackVaule; }
        set { myAttackVaule = value; }
    }


    public float EnemyAdvanceSpeed {
        get {
            return enemyAdvanceSpeed;
        }

        set {
            enemyAdvanceSpeed = value;
        }
    }

    public float EnemyTurnAroundAngel {
        get {
            return enemyTurnAroundAngel;
        }

        set {
            enemyTurnAroundAngel = value;
        }
    }

    public float EnemyThrowGrenadeAttackValue {
        get {
            return enemyThrowGrenadeAttackValue;
        }

        set {
            enemyThrowGrenadeAttackValue = value;
        }
    }
    #endregion

    /// <summary>
    /// Shows the runadvance texture, then steps toward targetTF in AdanveceTF, where duration sets
    /// the number of steps.
    /// </summary>
    public void EnemyAdvance(Transform moveGameobjectTF, float advanceDistance, float duration) {
        doMoveTF = moveGameobjectTF;
        myDuration = duration;
        myAdvanceDistance = advanceDistance;
        ControlEnemyPicAnimation.ChangeTexture("runadvance", moveGameobjectTF);
        StartCoroutine(AdanveceTF());
    }


    IEnumerator AdanveceTF() {
        // If movement is already blocked, this waits one frame, and the loop's own check then ends
        // the coroutine before any step.
        if (!isMoveMe) {
            yield return null;
        }
        // Runs duration/0.02 steps, each moving at most 0.2 units toward targetTF. For example,
        // duration 1 gives 50 steps, or up to 10 units in about 1 s.
        for (int i = 0; i < (myDuration / 0.02f); i++) {
            if (!isMoveMe) {
                yield break;
            }
            transform.position = Vector3.MoveTowards(transform.position, targetTF.transform.position, 0.2f);
            yield return new WaitForSeconds(0.02f);
        }
    }


    /// <summary>
    /// Shows the runright texture and orbits the enemy around targeTransform's up axis by
    /// +rotateAngle degrees per step through TurningRoundLeft. EnemyRunLeft does the same with the
    /// negated angle.
    /// </summary>
    public void EnemyRunRight(Transform moveGameobjectTF, Transform targeTransform, float rotateAngle, float duration) {
        doMoveTF = moveGameobjectTF;
        turnAroundByTarget = targeTransform;
        myRotateAngle = rotateAngle;
        myDuration = duration;
        ControlEnemyPicAnimation.ChangeTexture("runright", moveGameobjectTF);
        StartCoroutine(TurningRoundLeft());
    }


    IEnumerator TurningRoundLeft() {
        // For example, duration 0.7 gives about 35 rotations, 0.02 s apart. RotateAround pivots
        // about the target's position, so the distance to it stays the same.
        for (int i = 0; i < (myDuration / 0.02f); i++) {
            doMoveTF.RotateAround(turnAroundByTarget.position, turnAroundByTarget.up, myRotateAngle);
            yield return new WaitForSeconds(0.02f);
        }
    }

    public void EnemyRunLeft(Transform moveGameobjectTF, Transform targeTransform, float rotateAngle, float duration) {
        doMoveTF = moveGameobjectTF;
        turnAroundByTarget = targeTransform;
        myRotateAngle = rotateAngle;
        myDuration = duration;
        ControlEnemyPicAnimation.ChangeTexture("runleft", moveGameobjectTF);
        StartCoroutine(TurningRoundRight());
    }

    IEnumerator TurningRoundRight() {
        for (int i = 0; i < (myDuration / 0.02f); i++) {
            doMoveTF.RotateAround(turnAroundByTarget.position, turnAroundByTarget.up, -myRotateAngle);
            yield return new WaitForSeconds(0.02f);
        }
    }


    public void EnemyRunSquatShootStand(Transform enemyTF) {
        ControlEnemyPicAnimation.ChangeTexture("runstandshoot", enemyTF);
    }

    public void EnemySquat(Transform enemyTF) {
        ControlEnemyPicAnimation.ChangeTexture("quuat", enemyTF);
    }

    public void EnemyStand(Transform enemyTF) {
        ControlEnemyPicAnimation.ChangeTexture("stand", enemyTF);
    }

    public void EnemyStandShoot(Transform enemyTF) {
        ControlEnemyPicAnimation.ChangeTexture("standshoot", enemyTF);
    }

    public void EnemySquatShooting(Transform enemyTF) {
        ControlEnemyPicAnimation.ChangeTexture("squatshoot", enemyTF);
    }

    public void EnemyInShootedDied(Transform enemyTF) {
        ControlEnemyPicAnimation.ChangeTexture("hitted", enemyTF);
    }

    public void EnemyInBoomDied(Transform enemyTF) {
        ControlEnemyPicAnimation.ChangeTexture("boomfly", enemyTF);
    }

    public void EnemyInBoom(Transform enemyTF) {
        ControlEnemyPicAnimation.ChangeTexture("boom", enemyTF);
    }

    /// <summary>
    /// OnDisable sets these and OnEnable clears them. Each coroutine checks its flag only when it
    /// starts, so a step that is already running still finishes its waits.
    /// </summary>
    public bool isStopIenumberator_DoEnemyMove = false;
    public bool isStopIenumberator_DoAttackPlayer = false;
    Rigidbody mRig;
    /// <summary>
    /// Resets the stop flags and isKilled and caches the Rigidbody, then begins the move/attack
    /// cycle after a 0.1 s delay.
    /// </summary>
    void OnEnable() {
        isStopIenumberator_DoEnemyMove = false;
        isStopIenumberator_DoAttackPlayer = false;
        isKilled = false;
        mRig = transform.GetComponent<Rigidbody>();
        StartCoroutine(waitfor0neSecond());
    }

    IEnumerator waitfor0neSecond() {
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(DoEnemyMove());
    }

    /// <summary>
    /// Needs the child objects MuzzleFlash_squatParticleSystem and MuzzleFlash_standParticleSystem
    /// and a scene object named Sphere_Target. The enemy faces that target once here.
    /// </summary>
    void Awake() {
        squatParticleSystem = TransformHelper.GetChild(this.transform, "MuzzleFlash_squatParticleSystem").GetComponent<ParticleSystem>();
        standParticleSystem = TransformHelper.GetChild(this.transform, "MuzzleFlash_standParticleSystem").GetComponent<ParticleSystem>();
        targetTF = GameObject.Find("Sphere_Target").transform;
        this.transform.LookAt(targetTF);
    }
    void OnTriggerStay(Collider collider) {
        if (collider.gameObject.tag == "Battery") {
            isMoveMe = false;
        }
    }


    void Update() {

    }

    IEnumerator DoEnemyMove() {
        if (isStopIenumberator_DoEnemyMove) {
            yield break;
        }
        // The int overload of Random.Range excludes the maximum, so this picks 0 to 5. Case 0
        // advances only while isMoveMe is true, cases 1 to 3 go straight to attacking, and cases 4
        // and 5 orbit for 0.7 s and then wait 0.9 s.
        int moveType = Random.Range(0, 6);
        switch (moveType) {
            case 0:
                if (isMoveMe) {
                    EnemyAdvance(transform, enemyAdvanceSpeed, 1f);
                    // This 1 s wait matches the 1 s advance duration, so the attack starts when
                    // the advance ends.
                    yield return new WaitForSeconds(1f);
                }
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                EnemyRunLeft(transform, targetTF, enemyTurnAroundAngel, 0.7f);
                yield return new WaitForSeconds(0.9f);
                break;
            case 5:
                EnemyRunRight(transform, targetTF, enemyTurnAroundAngel, 0.7f);
                yield return new WaitForSeconds(0.9f);
                break;
        }
        // Every move is followed by an attack in a fresh coroutine instead of a loop.
        StartCoroutine(DoAttackPlayer());
    }

    IEnumerator DoAttackPlayer() {
        if (isStopIenumberator_DoAttackPlayer) {
            yield break;
        }
        // Picks 0 to 2. Case 0 plays the stand flash for 1.12 s and sends no hurt notification.
        // Case 1 sends PLAYERGTEHURT with myAttackVaule at once. Case 2 sends
        // enemyThrowGrenadeAttackValue only after 1.98 s.
        int attackType = Random.Range(0, 3);
        switch (attackType) {
            case 0:
                standParticleSystem.Play();
                EnemyStandShoot(transform);
                yield return new WaitForSeconds(1.12f);
                standParticleSystem.Stop();
                break;
            case 1:
                EnemySquatShooting(transform);
                squatParticleSystem.Play();
                Facadex.Instance.SendNotification("PLAYERGTEHURT", myAttackVaule);
                yield return new WaitForSeconds(1.98f);
                squatParticleSystem.Stop();
                break;
            case 2:
                EnemyInBoom(transform);
                yield return new WaitForSeconds(1.98f);
                Facadex.Instance.SendNotification("PLAYERGTEHURT", enemyThrowGrenadeAttackValue);
                break;
        }
        // Closes the cycle. Disabling stops it only through the flags checked at the start of each
        // coroutine.
        StartCoroutine(DoEnemyMove());
    }

    void OnDisable() {
        isStopIenumberator_DoEnemyMove = true;
        isStopIenumberator_DoAttackPlayer = true;
    }

}
