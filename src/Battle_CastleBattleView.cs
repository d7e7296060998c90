/*
 * Drives the castle-battle HUD. It loads its prefab on register and binds UI children by path
 * during OnInit, then exposes them through properties and animates them with DOTween. The mediator
 * is created and registered with the facade at the end of OnInit, after every lookup has run. The
 * exit dialog and the victory/defeat result panel share one Dialog transform: ShowBack and
 * Hideback scale it in and out, while ShowTips runs a one-frame-delayed coroutine that either
 * rebuilds it for a result or plays the enemy-coming banner. ShowEnemyHp flashes the enemy health
 * bar, which fades out two seconds after each update.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PureMVC.Interfaces;

public class Battle_CastleBattleView : UIView
{
    private Button backBtn;
    public Button BackBtn
    {
        get { return backBtn; }
        set { backBtn = value; }
    }
    private Text levelText;
    /// <summary>
    /// Reads and writes the level label as an integer. The getter uses Convert.ToInt32, which
    /// throws FormatException if the label holds non-numeric text.
    /// </summary>
    public int LevelText
    {
        get { return System.Convert.ToInt32(levelText.text); }
        set { levelText.text = value.ToString(); }
    }

    private Transform flatScreenEffects;
    public Transform FlatScreenEffects
    {
        get { return flatScreenEffects; }
        set { flatScreenEffects = value; }
    }

    private Transform tipsPanle;
    public Transform TipsPanle
    {
        get { return tipsPanle; }
        set { tipsPanle = value; }
    }

    private GameObject tipsEnemyComing;
    public GameObject TipsEnemyComing
    {
        get { return tipsEnemyComing; }
        set { tipsEnemyComing = value; }
    }

    private GameObject dialogDefeatOrVictory;
    public GameObject DialogDefeatOrVictory
    {
        get { return dialogDefeatOrVictory; }
        set { dialogDefeatOrVictory = value; }
    }
    private Image dialogDefeatOrVictoryTextImg;
    public Image DialogDefeatOrVictoryTextImg
    {
        get { return dialogDefeatOrVictoryTextImg; }
        set { dialogDefeatOrVictoryTextImg = value; }
    }
    private Button dialogDefeatOrVictoryBackBtn;
    public Button DialogDefeatOrVictoryBackBtn
    {
        get { return dialogDefeatOrVictoryBackBtn; }
        set { dialogDefeatOrVictoryBackBtn = value; }
    }

    private GameObject tipsWarning;
    public GameObject TipsWarning
    {
        get { return tipsWarning; }
        set { tipsWarning = value; }
    }
    private GameObject tipsCountDown;
    public GameObject TipsCountDown
    {
        get { return tipsCountDown; }
        set { tipsCountDown = value; }
    }
    private Text tipsCountDownText;
    /// <summary>
    /// Gives the same integer view as LevelText, over the label at TipsPanle/countDown/Time.
    /// </summary>
    public int TipsCountDownText
    {
        get { return System.Convert.ToInt32(tipsCountDownText.text); }
        set { tipsCountDownText.text = value.ToString(); }
    }

    private Transform fireTarget;
    /// <summary>
    /// This is read-only. OnInit sets it to the FirePoint child of the AR camera, which lies
    /// outside this view's prefab.
    /// </summary>
    public Transform FireTarget
    {
        get
        {
            return fireTarget;
        }
    }

    private Text enemyNumText;
    public Text TipsEnemyNumText
    {
        get { return enemyNumText; }
        set { enemyNumText = value; }
    }

    private float rotateZ;

    private Image enemyPlaneBgImage;
    public Image EnemyPlaneBgImage
    {
        get { return enemyPlaneBgImage; }
        set { enemyPlaneBgImage = value; }
    }

    private GameObject weaponRoot;
    public GameObject WeaponRoot
    {
        get { return weaponRoot; }
        set { weaponRoot = value; }
    }

    private Image img_Weapon;
    public Image Img_Weapon
    {
        get { return img_Weapon; }
        set { img_Weapon = value; }
    }

    private Text text_LastWeapon;
    public Text Text_LastWeapon
    {
        get { return text_LastWeapon; }
        set { text_LastWeapon = value; }
    }
    private Text text_CurrentComeStr;
    private Text text_WaringStr;

    private Image finger;
    public Image Finger
    {
        get { return finger; }
        set { finger = value; }
    }

    private Text goalText;
    public Text GoalText
    {
        get { return goalText; }
        set { goalText = value; }
    }
    private Text scoreText;
    public Text ScoreText
    {
        get { return scoreText; }
        set { scoreText = value; }
    }
    private Text getScore;
    public Text GetScore
    {
        get { return getScore; }
        set { getScore = value; }
    }

    private Image enemyHPImage;
    public Image EnemyHpImage
    {
        get { return enemyHPImage; }
        set { enemyHPImage = value; }
    }
    private Image enemyHPBG;
    public Image EnemyHpbg
    {
        get { return enemyHPBG; }
        set { enemyHPBG = value; }
    }

    private Transform diaLogView;
    private Button confirmBtn;
    private Button cancelBtn;
    private Text dialogTittle;
    private Text dialogContent;
    private Image crossHair;
    private Text btnConfirm;
    private Text btnCanel;

    public Image CrossHair
    {
        get { return crossHair; }
    }

    private Transform mask;
    private Image braid;

    public Button ConfirmBtn
    {
        get { return confirmBtn; }
    }

    public Button CancelBtn { get { return cancelBtn; } }

    /// <summary>
    /// Holds the last tip type passed to ShowTips; OnDestroy reads it.
    /// </summary>
    private CommonTips nowTipType;
    /// <summary>
    /// Holds the health bar fill fraction, in 0..1 as CBEnemy's HP setter sends it; 1 means full.
    /// </summary>
    private float _enemyCurrentHp = 1f;

    public override void OnRegister( UIViewType viewType, UIType type )
    {
        base.OnRegister( viewType, type );

        // Only loads the prefab asset into viewRootCache. Nothing here instantiates it, and OnInit
        // works on viewRoot instead.
        viewRootCache = Resources.Load<GameObject>( "Prefab/UI/Battle/CastleBattle/Battle_CastleBattleView" );
    }

    public override void OnInit()
    {
        base.OnInit();

        // Each lookup below uses a fixed hierarchy path. If a child is renamed or moved in the
        // prefab, Find returns null and the GetComponent call throws, which ends OnInit before the
        // mediator is registered.
        backBtn = viewRoot.transform.Find( "Back" ).GetComponent<Button>();
        levelText = viewRoot.transform.Find( "Level/Content" ).GetComponent<Text>();
        flatScreenEffects = viewRoot.transform.Find( "FlatScreenEffects" );
        tipsPanle = viewRoot.transform.Find( "TipsPanle" );
        tipsEnemyComing = tipsPanle.Find( "enemyComing" ).gameObject;
        getScore = viewRoot.transform.Find( "Middle/Score/GetScore" ).GetComponent<Text>();
        text_CurrentComeStr = tipsEnemyComing.transform.Find( "enemyComingStr" ).GetComponent<Text>();
        // Labels are localized once here through GameMgr.GetLanguage keys, so they stay as set at
        // init.
        text_CurrentComeStr.text = GameMgr.Instance.GetLanguage( "castleBattleBegin" );
        tipsWarning = tipsPanle.Find( "warning" ).gameObject;
        text_WaringStr = tipsWarning.transform.Find( "warningStr" ).GetComponent<Text>();
        text_WaringStr.text = GameMgr.Instance.GetLanguage( "enemyWaring" );
        tipsCountDown = tipsPanle.Find( "countDown" ).gameObject;
        tipsCountDownText = tipsPanle.Find( "countDown/Time" ).GetComponent<Text>();
        // Searches under UIManager's AR camera rather than viewRoot, so that camera must exist
        // when the view initializes.
        fireTarget = UIManager.Instance.ARCamera.transform.Find( "FirePoint" );
        enemyNumText = viewRoot.transform.Find( "GoalAndScore/EnemyNumber" ).GetComponent<Text>();
        weaponRoot = viewRoot.transform.Find( "Weapon" ).gameObject;
        img_Weapon = viewRoot.transform.Find( "Weapon/WeaponImage" ).GetComponent<Image>();
        text_LastWeapon = viewRoot.transform.Find( "Weapon/LastWeapons" ).GetComponent<Text>();
        finger = viewRoot.transform.Find( "Finger" ).GetComponent<Image>();

        // Uses TransformHelper.GetChild instead of Find, so no fixed path is needed; the name is
        // spelled as it is in the prefab.
        enemyHPImage = TransformHelper.GetChild( viewRoot.transform, "EnremyHP_Image" ).GetComponent<Image>();
        enemyHPBG = viewRoot.transform.Find( "EnemyHPBackground_Image" ).GetComponent<Image>();

        // The health bar starts hidden; only ShowEnemyHp shows it.
        enemyHPBG.gameObject.SetActive( false );
        enemyHPImage.gameObject.SetActive( false );

        crossHair = viewRoot.transform.Find( "Finger" ).GetComponent<Image>();
        diaLogView = viewRoot.transform.Find( "Dialog" );
        // The dialog starts at zero scale and inactive. ShowBack grows it from here, and the
        // result branches of ShowTip set its scale directly.
        diaLogView.localScale = Vector3.zero;
        dialogDefeatOrVictory = diaLogView.Find( "DefeatOrVictory" ).gameObject;
        dialogDefeatOrVictoryTextImg = dialogDefeatOrVictory.transform.Find( "TitleTextImg" ).GetComponent<Image>();
        dialogDefeatOrVictoryBackBtn = dialogDefeatOrVictory.transform.Find( "backBtn/Button" ).GetComponent<Button>();

        confirmBtn = viewRoot.transform.Find( "Dialog/ConfirmBtnIma/ConfirmBtn" ).GetComponent<Button>();
        cancelBtn = viewRoot.transform.Find( "Dialog/CancelBtnIma/CancelBtn" ).GetComponent<Button>();
        dialogTittle = viewRoot.transform.Find( "Dialog/TitleTxt" ).GetComponent<Text>();
        dialogContent = viewRoot.transform.Find( "Dialog/ContentTxt" ).GetComponent<Text>();
        btnConfirm = viewRoot.transform.Find( "Dialog/ConfirmBtnIma/ConfirmBtn/Text" ).GetComponent<Text>();
        btnCanel = viewRoot.transform.Find( "Dialog/CancelBtnIma/CancelBtn/Text" ).GetComponent<Text>();
        mask = viewRoot.transform.Find( "Mask" );
        braid = dialogDefeatOrVictory.transform.Find( "Braid/Middle" ).GetComponent<Image>();
        // The mask, dialog and result panel all begin hidden. Only the VICTORY and DEFEAT branches
        // turn the mask on.
        mask.gameObject.SetActive( false );
        diaLogView.gameObject.SetActive( false );
        dialogDefeatOrVictory.SetActive( false );
        dialogTittle.text = GameMgr.Instance.GetLanguage( "title" );
        dialogContent.text = GameMgr.Instance.GetLanguage( "startGameExitContent" );
        btnConfirm.text = GameMgr.Instance.GetLanguage( "btnYesStr" );
        btnCanel.text = GameMgr.Instance.GetLanguage( "btnNoStr" );

        viewRoot.transform.Find( "GoalAndScore/Goal" ).GetComponent<Text>().text = GameMgr.Instance.GetLanguage( "enemy" );
        // Registration comes last, after all fields are bound.
        ThisMediator = new Battle_CastleBattleMedialtor( "CASTLE_BATTLE_MEDIATOR", this );
        Facadex.Instance.RegisterMediator( ThisMediator );
    }

    public void ShowBack()
    {
        // The crosshair is hidden while the dialog is open, and Hideback restores it.
        crossHair.gameObject.SetActive( false );
        diaLogView.gameObject.SetActive( true );
        // Pops the dialog in two stages: 0.25 s up to 1.2 scale, then 0.15 s back to 1. Buttons
        // are enabled only after both tweens finish, so the dialog can't be clicked mid-animation.
        // GetComponentsInChildren skips inactive objects, so buttons under hidden rows are left
        // untouched.
        diaLogView.transform.DOScale( Vector3.one * 1.2f, 0.25f ).SetEase( Ease.Linear ).OnComplete( () =>
          {
              diaLogView.transform.DOScale( Vector3.one, 0.15f ).SetEase( Ease.Linear ).OnComplete( () =>
                {
                    for( int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++ )
                    {
                        diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                    }
                } );
          } );
    }
    public void Hideback()
    {
        crossHair.gameObject.SetActive( true );
        // Buttons are disabled before the close animation starts, so no click lands during the 0.4
        // s it takes.
        for( int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++ )
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }
        // Mirrors ShowBack: a 0.15 s bump to 1.2, a 0.25 s shrink to zero, then the dialog is
        // deactivated.
        diaLogView.transform.DOScale( Vector3.one * 1.2f, 0.15f ).SetEase( Ease.Linear ).OnComplete( () =>
        {
            diaLogView.transform.DOScale( Vector3.zero, 0.25f ).SetEase( Ease.Linear ).OnComplete( () =>
             {
                 diaLogView.gameObject.SetActive( false );
             } );
        } );
    }

    public void ShowWeapon( Sprite weaponImg )
    {
        img_Weapon.sprite = weaponImg;
    }

    /// <summary>
    /// enemyHp is the fill fraction, e.g. 0.7 after an enemy with 10 HP drops to 7.
    /// </summary>
    public void ShowEnemyHp( float enemyHp )
    {
        _enemyCurrentHp = enemyHp;

        // Killing the running fades stops an earlier call's OnComplete from hiding the bar that is
        // being shown again.
        enemyHPImage.DOKill();
        enemyHPBG.DOKill();
        enemyHPBG.gameObject.SetActive( true );
        enemyHPImage.gameObject.SetActive( true );
        // The previous fade left alpha at or near 0, so both colors are reset to opaque white.
        enemyHPBG.color = Color.white;
        enemyHPImage.color = Color.white;
        enemyHPImage.fillAmount = _enemyCurrentHp;

        // Each call restarts a 2 s fade. The bar stays visible while hits keep arriving and
        // disappears 2 s after the last one.
        enemyHPImage.DOFade( 0f, 2f ).OnComplete( () =>
         {
             enemyHPImage.gameObject.SetActive( false );
         } );

        enemyHPBG.DOFade( 0f, 2f ).OnComplete( () =>
        {
            enemyHPBG.gameObject.SetActive( false );
        } );
    }

    public void ShowTips( CommonTips tipType )
    {
        nowTipType = tipType;
        // The coroutine runs through GameMgr rather than through this view's own StartCoroutine.
        GameMgr.Instance.SetGameCoroutine( ShowTip( tipType ) );
    }

    private System.Collections.IEnumerator ShowTip( CommonTips tipType )
    {
        // Waits one frame before touching the UI.
        yield return null;
        switch( tipType )
        {
            case CommonTips.VICTORY:
                {
                    // Once the result panel is showing, later VICTORY or DEFEAT requests are
                    // ignored.
                    if( dialogDefeatOrVictory.activeSelf )
                    {
                        yield break;
                    }
                    else
                    {
                        mask.gameObject.SetActive( true );
                        // Kills any ShowBack or Hideback scale tween, so its OnComplete can't
                        // deactivate or shrink the dialog after it is reused for the result.
                        diaLogView.transform.DOKill();
                        diaLogView.gameObject.SetActive( true );
                        diaLogView.localScale = Vector3.one;
                        // The title and the confirm/cancel rows belong to the exit prompt. They
                        // are hidden so only the result panel and the content text remain.
                        dialogTittle.gameObject.SetActive( false );
                        confirmBtn.transform.parent.gameObject.SetActive( false );
                        cancelBtn.transform.parent.gameObject.SetActive( false );
                        dialogDefeatOrVictory.SetActive( true );
                        braid.sprite = FilesManager.Instance.GetFile<Sprite>( "CURVED_RIBBON_VICTORY" );
                        dialogDefeatOrVictoryBackBtn.transform.GetChild(0).GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>("KO_NEXTIMG");
                        dialogContent.text = GameMgr.Instance.GetLanguage( "victoryContent" );
                        // Victory zooms in from 10x to 1x over 0.2 s.
                        diaLogView.transform.localScale = new Vector3( 10, 10, 10 );
                        diaLogView.transform.DOScale( Vector3.one, 0.2f ).OnComplete( () =>
                        {
                            // canTrigger is set only after the entrance tween finishes.
                            ExternalConnectionScripts.Instance.canTrigger = true;
                        } );
                    }
                }
                break;

            case CommonTips.DEFEAT:
                {
                    if( dialogDefeatOrVictory.activeSelf )
                    {
                        yield break;
                    }
                    else
                    {
                        mask.gameObject.SetActive( true );
                        diaLogView.transform.DOKill();
                        diaLogView.gameObject.SetActive( true );
                        diaLogView.localScale = Vector3.one;
                        dialogTittle.gameObject.SetActive( false );
                        confirmBtn.transform.parent.gameObject.SetActive( false );
                        cancelBtn.transform.parent.gameObject.SetActive( false );
                        dialogDefeatOrVictory.SetActive( true );
                        braid.sprite = FilesManager.Instance.GetFile<Sprite>( "CURVED_RIBBON_DEFEAT" );
                        dialogDefeatOrVictoryBackBtn.transform.GetChild(0).GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>("KO_RETURNIMG");
                        dialogContent.text = GameMgr.Instance.GetLanguage( "defeatedContent" );
                        // Defeat slides up from 979 units below center over 0.15 s instead of
                        // zooming; the scale was already set to one above.
                        diaLogView.transform.localPosition = new Vector3( 0, -979, 0 );
                        diaLogView.transform.DOLocalMove( Vector3.zero, 0.15f ).OnComplete( () =>
                           {
                               ExternalConnectionScripts.Instance.canTrigger = true;
                           } );
                    }
                }
                break;

            case CommonTips.BEGIN:
                {
                    // The banner's image tweens carry the id enemyComing, so a second BEGIN while
                    // they run is ignored.
                    if( DOTween.IsTweening( "enemyComing" ) )
                    {
                        yield break;
                    }
                    else
                    {
                        tipsEnemyComing.SetActive( true );
                        tipsEnemyComing.transform.localScale = Vector3.zero;
                        // Scales the banner in over 0.5 s, then blinks it.
                        tipsEnemyComing.transform.DOScale( Vector3.one, 0.5f ).SetId( "enemyComing" ).OnComplete( () =>
                         {
                             // Runs five yoyo loops of 0.5 s toward transparent black. An odd loop
                             // count ends on the transparent leg, so the image is reset to white
                             // before hiding, ready for the next show.
                             tipsEnemyComing.GetComponent<Image>().DOColor( new Color( 0, 0, 0, 0 ), 0.5f ).SetEase( Ease.Linear ).SetId( "enemyComing" ).SetLoops( 5, DG.Tweening.LoopType.Yoyo ).OnComplete( () =>
                              {
                                  tipsEnemyComing.GetComponent<Image>().color = Color.white;
                                  tipsEnemyComing.SetActive( false );
                              } );
                             // The text blink has its own id, enemyComingText, so the IsTweening
                             // guard checks only the image tweens. Both callbacks hide the banner
                             // about 3 s after BEGIN starts.
                             text_CurrentComeStr.GetComponent<Text>().DOColor( new Color( 0, 0, 0, 0 ), 0.5f ).SetEase( Ease.Linear ).SetId( "enemyComingText" ).SetLoops( 5, DG.Tweening.LoopType.Yoyo ).OnComplete( () =>
                                 {
                                     tipsEnemyComing.GetComponent<Image>().color = Color.white;
                                     tipsEnemyComing.SetActive( false );
                                 } );
                         } );
                    }
                }
                break;

            default:
                break;
        }

        yield break;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        GameMgr.Instance.StopGameCoroutine( ShowTip( nowTipType ) );
    }
}
