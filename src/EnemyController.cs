/*
 * Drives an enemy plane along a Curvy spline and reacts when Hp drops below zero; exactly zero
 * still counts as alive. A kill is counted, an explosion plays and the plane's destruction is
 * requested. Then victory is announced if the kill count reaches the level's CustomsNumber;
 * otherwise a new plane is requested. OnEnable reloads Hp and maxHP from the current level board.
 */
using FluffyUnderware.Curvy.Controllers;
using UnityEngine;

public class EnemyController : SplineController
{
    private PFProxy pfProxy;
    private PFProxy.Board board;
    private float hp;
    public float maxHP = 100f;
    public float Hp
    {
        get { return hp; }
        set
        {
            hp = value;
            if (hp >=0)
            {
                return;
            }
            pfProxy.NowKillEnemyNums++;
            FxAudioSystem.Instance.PlayBoomEffect("BBOOM", transform.position);
            if (pfProxy.NowKillEnemyNums == board.CustomsNumber)
            {
                Facadex.Instance.SendNotification("DESTROY_PLANE", gameObject);
                Facadex.Instance.SendNotification("SHOWTIPS", PlaneFightingTips.VICTORY);
                return;
            }
            Facadex.Instance.SendNotification("DESTROY_PLANE", gameObject);
            Facadex.Instance.SendNotification("CREATE_PLANE", 1);
        }
    }
   
    protected override void OnEnable()
    {
        base.OnEnable();
        pfProxy = Facadex.Instance.RetrieveProxy("PF_PROXY") as PFProxy;
        board = pfProxy.LevelBoard;
        hp = board.enemyHp;
        maxHP = hp;
    }
}
