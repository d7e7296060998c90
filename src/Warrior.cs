/*
 * Base behaviour for combat units: it holds hit points, damage, speed, attack rate and defense,
 * and subclasses override Alive, Attack, Move, Stop and Dead. Hurt takes defense off the incoming
 * damage, applies the rest through the Hp setter, then broadcasts the health fraction left and
 * plays a hurt sound. Alive must run before _animator is used.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class Warrior : MonoBehaviour
{

    private float _hp;
    private float _maxHp;

    private float _damage;
    public float Hp
    {
        get
        {
            return _hp;
        }

        set
        {
            _hp = value;
            // The highest Hp ever set becomes the maximum, so the first assignment defines full
            // health; a value of 0 or less calls Dead.
            if (_hp > _maxHp)
                _maxHp = _hp;
            if (_hp <= 0)
                Dead();
        }
    }

    public float Damage
    {
        get
        {
            return _damage;
        }

        set
        {
            _damage = value;
        }
    }

    private float _moveSpeed;

    public float MoveSpeed
    {
        get
        {
            return _moveSpeed;
        }

        set
        {
            _moveSpeed = value;
        }
    }

    private float _attackRate;

    public float AttackRate
    {
        get
        {
            return _attackRate;
        }

        set
        {
            _attackRate = value;
        }
    }

    private float _defense;

    public float Defense
    {
        get
        {
            return _defense;
        }

        set
        {
            _defense = value;
        }
    }

    protected Animator _animator;
    protected bool isDead;

    void Start()
    {
    }

    /// <summary>
    /// 生成的时候执行
    /// </summary>
    public virtual void Alive()
    {
        _animator = GetComponent<Animator>();
    }

    public virtual void Attack()
    {

    }

    public virtual void Hurt(float value)
    {
        var hurtValue = value - _defense;
        // Defense 10 against a hit of 30 deals 20; a hit at or below defense deals 0, and one hit
        // deals at most 1000.
        hurtValue = Mathf.Clamp(hurtValue, 0, 1000);
        Hp -= hurtValue;
        // The fraction is read after the setter runs: Hp 50 of a maximum of 50, hit for 20, sends
        // 0.6.
        Facadex.Instance.SendNotification("SHOWENEMYPLANE_HP",_hp/_maxHp);
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("ENEMYHURT"));
    }

    public virtual void Dead()
    {
        // isDead makes Dead act only once, turning off the collider so the unit stops colliding.
        if (!isDead)
        {
            isDead = true;
            GetComponent<Collider>().enabled = false;
            StopAllCoroutines();
        }
        else
            return;
    }

    public virtual void Move(bool isMove)
    {
    }

    public virtual void Stop()
    {
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }
}
