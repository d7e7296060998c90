/*
 * Drives the HUD of the balloon-shooting battle: OnRegister caches the prefab, OnInit looks up
 * each widget under the view root, fills the fixed labels from GameMgr language keys, and only
 * then registers the mediator. One Dialog object is shared by two popups: the exit-confirm popup
 * (ShowBack/Hideback) and the victory or defeat panel (ShowTips), which hides the confirm parts
 * before it shows the result. Tips and the star reward run as coroutines that wait one frame and
 * then animate with DOTween. ShowStars clears ExternalConnectionScripts' canTrigger before the
 * star flight, and the tween ends in ShowStar and in the two result cases of ShowTip set it back
 * to true.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


    public class Battle_ShootBalloonView : UIView
    {
        private Button backBtn; 
        private Text levelText; 
        private Text textSecond;
        /// <summary>
        /// Same object as textSecond, kept as a Transform so ShowTip can reach its Outline and
        /// Animation components.
        /// </summary>
        private Transform ol_Second;
        private Text scoreText; 
        private Transform firePoint;
        private Transform tipsPanel;
        private GameObject tipsBalloonComing;
        private GameObject tipsStart;
        private GameObject dialogDefeatOrVictory;
        private Image dialogTitleTextImg;
        private Button dialogDefeatOrVictoryBackBtn;
        /// <summary>
        /// Backdrop that only the victory and defeat cases of ShowTip switch on; ShowBack and
        /// Hideback both leave it off.
        /// </summary>
        private Transform mask;
        private GameObject tipsCountDown;
        private Text tipsCountDownText;
        private Transform fireTarget;
        private Text colorText;
        private Transform bigStar;
        private Transform stars;
        /// <summary>
        /// Last tip type passed to ShowTips, read again in OnDestroy.
        /// </summary>
        private ShootBalloonTips nowTipType;

        //固定用语
        private Text titleStr;          //关卡字样
        /// <summary>
        /// Label beside the countdown, filled from the language key in OnInit.
        /// </summary>
        private Text timeStr;         
        //黑板部分
        private Transform diaLogView;
        private Button confirmBtn;
        private Button cancelBtn;
        private Text dialogTittle;
        private Text dialogContent;
        private Text btnConfirm;
        private Text btnCanel;
        private Image crossHair;
        /// <summary>
        /// Ribbon image whose sprite switches between the victory and defeat art.
        /// </summary>
        private Image braid;
    
        
    
        public Battle_ShootBalloonView()
        {

        }

        public Button BackBtn
        {
            get { return backBtn; }
            set { backBtn = value; }
        }

        /// <summary>
        /// Reads the level back by parsing the label: "12" gives 12, while an empty or non-numeric
        /// label or a missing Text gives 0. The setter has no null check, so it throws if used
        /// before OnInit.
        /// </summary>
        public int LevelText
        {
            get
            {
                int number;
                return levelText != null && int.TryParse(levelText.text, out number) ? number : 0;
            }
            set { levelText.text = value.ToString(); }
        }


        public Transform FirePoint
        {
            get { return firePoint; }
            set { firePoint = value; }
        }

        public Transform TipsPanel
        {
            get { return tipsPanel; }
            set { tipsPanel = value; }
        }

        public GameObject TipsBalloonComing
        {
            get { return tipsBalloonComing; }
            set { tipsBalloonComing = value; }
        }


        public GameObject DialogDefeatOrVictory{
            get { return dialogDefeatOrVictory; }
            set { dialogDefeatOrVictory = value; }
        }

        public Image DialogTitleTextImg{
            get { return dialogTitleTextImg; }
            set { dialogTitleTextImg = value; }
        }

        public Button DialogDefeatOrVictoryBackBtn{
            get { return dialogDefeatOrVictoryBackBtn; }
            set { dialogDefeatOrVictoryBackBtn = value; }
        }


        public GameObject TipsCountDown
        {
            get { return tipsCountDown; }
            set { tipsCountDown = value; }
        }

        public GameObject TipsStart
        {
            get { return tipsStart; }
            set { tipsStart = value; }
        }

        /// <summary>
        /// Same parse-or-zero rule as LevelText, applied to the countdown tip label.
        /// </summary>
        public int TipCountDownText
        {
            get
            {
                int number;
                return tipsCountDownText != null && int.TryParse(tipsCountDownText.text, out number) ? number : 0;
            }
            set { tipsCountDownText.text = value.ToString(); }
        }



        /// <summary>
        /// Read-only, and found under the AR camera rather than under the view root.
        /// </summary>
        public Transform FireTarget
        {
            get { return fireTarget; }
        }

        public Text ColorText
        {
            get { return colorText; }
            set { colorText = value; }
        }

        //倒计时赋值
        public Text SecondText
        {
            get { return textSecond; }
            set { textSecond = value; }
        }

        public Transform BigStar{
            get { return bigStar; }
            set { bigStar = value; }
        }

        public Transform Stars{
            get { return stars; }
            set { stars = value; }
        }

        public Image CrossHair{
            get {return crossHair;}
        }

        public Button ConfirmBtn
        {
            get { return confirmBtn; }
        }
        public Button CancelBtn
        {
            get { return cancelBtn; }
        } 

        public override void OnRegister(UIViewType viewType, UIType type)
        {
            base.OnRegister(viewType, type);
            // Only the prefab asset is stored here; the child lookups in OnInit work on viewRoot.
            viewRootCache = Resources.Load("Prefab/UI/Battle/ShootBalloon/Battle_ShootBalloonView") as GameObject;
        }

            
        public override void Update()
        {
            base.Update();
        }

    
        public override void OnInit()
        {
            base.OnInit();

            backBtn = viewRoot.transform.Find ("Back").GetComponent<Button>();
            levelText = viewRoot.transform.Find("Level/Content").GetComponent<Text>();
            textSecond = viewRoot.transform.Find("Text_Second").GetComponent<Text>();
            ol_Second = viewRoot.transform.Find("Text_Second");
            firePoint = viewRoot.transform.Find ("MuzzleFlash/Smoke/Point");
            // Looked up through UIManager's AR camera, so that camera must already exist when
            // OnInit runs.
            fireTarget = UIManager.Instance.ARCamera.transform.Find("FirePoint");
            tipsPanel = viewRoot.transform.Find("TipsPanle");
            // Found under tipsPanel, so the "TipsPanle" lookup above must succeed first.
            tipsStart = tipsPanel.Find("start").gameObject;

            //关卡文字修改部分
            colorText = viewRoot.transform.Find("ColorBoard/ColorText").GetComponent<Text>();
            bigStar = viewRoot.transform.Find("StarsPanle/stars/BigStar");
            stars = viewRoot.transform.Find("StarsPanle/stars");

            //初始化文本部分（拿到obj）
            titleStr = viewRoot.transform.Find ("Level/Text").GetComponent<Text>();
            timeStr = viewRoot.transform.Find ("Text_colon/Text").GetComponent<Text>();
			//赋值文本部分
			titleStr.text = GameMgr.Instance.GetLanguage ("bottleTitleLeftStr");
			timeStr.text = GameMgr.Instance.GetLanguage ("bottleTimeStr");

            diaLogView = viewRoot.transform.Find("Dialog");
            // Zero scale keeps the dialog invisible until a show animation scales it up.
            diaLogView.localScale = Vector3.zero;
            DialogDefeatOrVictory = diaLogView.Find("DefeatOrVictory").gameObject;
            dialogTitleTextImg = DialogDefeatOrVictory.transform.Find("TitleTextImg").GetComponent<Image>();
            dialogDefeatOrVictoryBackBtn = DialogDefeatOrVictory.transform.Find("backBtn/Button").GetComponent<Button>();
            mask = viewRoot.transform.Find("Mask");
            braid = DialogDefeatOrVictory.transform.Find("Braid/Middle").GetComponent<Image>();


            //新弹窗，综合 成功与 的弹窗tips
            //熄屏弹窗部分
            confirmBtn = viewRoot.transform.Find("Dialog/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
            cancelBtn = viewRoot.transform.Find("Dialog/CancelBtnIma/CancelBtn").GetComponent<Button>();
            dialogTittle = viewRoot.transform.Find("Dialog/TitleTxt").GetComponent<Text>();
            dialogContent = viewRoot.transform.Find("Dialog/ContentTxt").GetComponent<Text>();
            btnConfirm = viewRoot.transform.Find("Dialog/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
            btnCanel = viewRoot.transform.Find("Dialog/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();
            dialogTittle.text = GameMgr.Instance.GetLanguage("title");
            dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
            btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
            btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");

            //准心部分
            crossHair = viewRoot.transform.Find("FirePoint").GetComponent<Image>();
            //默认进入游戏关闭弹窗，使其不显示
            DialogDefeatOrVictory.gameObject.SetActive(false);
            // Both the result panel and the whole dialog start inactive, and so does the mask on
            // the next line.
            diaLogView.gameObject.SetActive(false);
            mask.gameObject.SetActive(false);

            // The mediator is created and registered only after every lookup above, so each field
            // is assigned before it exists.
            ThisMediator = new Battle_ShootBalloonMediator("BATTLE_SHOOTBALLOON_MEDIATOR", this);
            Facadex.Instance.RegisterMediator(ThisMediator);
        }

        //返回弹窗相关的界面
        public void ShowBack(){
            crossHair.gameObject.SetActive(false);
            // Kills any running tweens on the dialog, such as an unfinished Hideback shrink, so
            // they do not fight the new scale tweens.
            diaLogView.transform.DOKill();
            diaLogView.gameObject.SetActive(true);
            mask.gameObject.SetActive(false);
            // Pops out to 1.2 over 0.25 s and then settles to 1 over 0.15 s; the buttons are
            // enabled only in the last callback, so no click lands while it is still growing.
            diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.25f).SetEase(Ease.OutBack).OnComplete(()=>{
                diaLogView.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutBack).OnComplete(()=>{
                    //弹窗显示出来的时候再打开弹窗按钮
                    for(int i = 0; i <  diaLogView.GetComponentsInChildren<Button>().Length; i++){
                        diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                    }
                });
            
            });
        }

        /// <summary>
        /// Reverses ShowBack: it restores the crosshair, disables the dialog buttons at once,
        /// swells to 1.2 over 0.15 s, shrinks to zero over 0.25 s, and only then deactivates the
        /// dialog.
        /// </summary>
        public void Hideback(){
            crossHair.gameObject.SetActive(true);
            mask.gameObject.SetActive(false);
            //弹窗隐藏的时候关闭按钮
            for(int i = 0; i <  diaLogView.GetComponentsInChildren<Button>().Length; i++){
                diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
            }
            diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.15f).SetEase(Ease.OutBack).OnComplete(()=>{
                diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.OutBack).OnComplete(()=>{
                        diaLogView.gameObject.SetActive(false);
                });

            });
        }

        //胜利与失败弹出框
        public void ShowTips(ShootBalloonTips tipType)
        {
            nowTipType = tipType;
            // Runs through GameMgr's game coroutine helper; nowTipType is stored first so
            // OnDestroy knows which tip was last requested.
            GameMgr.Instance.SetGameCoroutine(ShowTip(tipType));
        }

        public void ShowStars(int starNum){
            // Blocks trigger input until the tween ending in ShowStar sets canTrigger back to
            // true.
            ExternalConnectionScripts.Instance.canTrigger = false;
            GameMgr.Instance.StartCoroutine(ShowStar(starNum));
        }

        /// <summary>
        /// StarNum is a zero-based child index of stars. The big star starts at (660, 467) with
        /// scale 1, then flies to that slot and shrinks to 0.45 over 0.5 s. When it lands, the
        /// slot's first child is shown and the big star is hidden.
        /// </summary>
        IEnumerator ShowStar(int StarNum){
            yield return null;
            // Stops here if the big star is already gone after the one-frame wait.
            if(bigStar.gameObject == null){
                yield break;
            } 

            bigStar.gameObject.SetActive(true);
            bigStar.transform.localScale = Vector3.one;
            bigStar.GetComponent<RectTransform>().localPosition = new Vector3(660 , 467 , 0);
            bigStar.transform.DOScale(new Vector3(0.45f , 0.45f , 1), 0.5f).OnComplete(()=>{
                stars.GetChild(StarNum).GetChild(0).gameObject.SetActive(true);
                bigStar.gameObject.SetActive(false);
                ExternalConnectionScripts.Instance.canTrigger = true;
            });
            // This move runs alongside the scale tween above, and both last 0.5 s, so the star
            // reaches its slot just as the completion callback fires.
            bigStar.GetComponent<RectTransform>().DOLocalMove(stars.GetChild(StarNum).GetComponent<RectTransform>().localPosition , 0.5f);
        }

        IEnumerator ShowTip(ShootBalloonTips tipType)
        {
            // Each tip waits one frame before touching any widget.
            yield return null;

            switch (tipType)
            {
            // 胜利部分
            case ShootBalloonTips.VICTORY:


                    // If the result panel is already up, a repeat call does nothing, so the panel
                    // is not replayed.
                    if (DialogDefeatOrVictory.activeSelf)
                    {
                        yield break;
                    }
                    mask.gameObject.SetActive(true);
                    diaLogView.gameObject.SetActive(true);
                    diaLogView.transform.DOKill();
                    diaLogView.localScale = Vector3.one;
                    // The exit dialog's title, button holders and content are hidden so that only
                    // the result panel shows inside the shared dialog.
                    dialogTittle.gameObject.SetActive(false);
                    confirmBtn.transform.parent.gameObject.SetActive(false);
                    cancelBtn.transform.parent.gameObject.SetActive(false);
                    dialogContent.gameObject.SetActive(false);
                    DialogDefeatOrVictory.SetActive(true);
                    braid.sprite = FilesManager.Instance.GetFile<Sprite>("CURVED_RIBBON_VICTORY");
                    dialogDefeatOrVictoryBackBtn.transform.GetChild(0).GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>("KO_NEXTIMG");
                    // Victory drops in from scale 10 to 1 over 0.2 s.
                    diaLogView.transform.localScale = new Vector3(10,10,10);
                    diaLogView.transform.DOScale(Vector3.one , 0.2f).OnComplete(()=>{
                        // After the drop, the parent of the star row moves into the result panel
                        // at a fixed offset. The row's own image goes fully transparent, its
                        // children keep their look, and trigger input is allowed again.
                        stars.parent.SetParent(DialogDefeatOrVictory.transform);
                        stars.parent.GetComponent<RectTransform>().localPosition = new Vector3(0 , 30 , 0);
                        stars.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                        ExternalConnectionScripts.Instance.canTrigger = true;
                    });
                    break;

            // 失败部分
            case ShootBalloonTips.DEFEATED:
                    if (DialogDefeatOrVictory.activeSelf)
                    {
                        yield break;
                    }
                    mask.gameObject.SetActive(true);
                    diaLogView.gameObject.SetActive(true);
                    diaLogView.transform.DOKill();
                    diaLogView.localScale = Vector3.one;
                    dialogTittle.gameObject.SetActive(false);
                    confirmBtn.transform.parent.gameObject.SetActive(false);
                    cancelBtn.transform.parent.gameObject.SetActive(false);
                    dialogContent.gameObject.SetActive(false);
                    DialogDefeatOrVictory.SetActive(true);
                    braid.sprite = FilesManager.Instance.GetFile<Sprite>("CURVED_RIBBON_DEFEAT");
                    dialogDefeatOrVictoryBackBtn.transform.GetChild(0).GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>("KO_RETURNIMG");
                     // Defeat slides up from y = -979 to the center over 0.15 s instead of
                     // scaling, then moves the stars like the victory case, at offset (15, 50).
                     diaLogView.transform.localPosition = new Vector3(0, -979, 0);
                     diaLogView.transform.DOLocalMove(Vector3.zero , 0.15f).OnComplete(()=>{
                        stars.parent.SetParent(DialogDefeatOrVictory.transform);
                        stars.parent.GetComponent<RectTransform>().localPosition = new Vector3(15 , 50 , 0);
                        stars.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                        ExternalConnectionScripts.Instance.canTrigger = true;
                    });
                    
                    break;
            // 开始游戏时候tips
            case ShootBalloonTips.START:
                // A start tip that is still showing is not restarted.
                if (tipsStart.activeSelf)
                
                {
                        yield break;
                }
                tipsStart.SetActive(true);
                // Grows from 0.6 to full size over 0.5 s, stays up for one second from the start
                // of the grow, and is then hidden.
                TipsStart.transform.localScale = Vector3.one * 0.6f;
                tipsStart.transform.DOScale(Vector3.one, 0.5f);
                yield return new WaitForSeconds(1.0f);
                tipsStart.SetActive(false);
                break;

            // 倒计时快结束时候弹出
            case ShootBalloonTips.TIMELESS:

                    // Text_Second must carry both an Outline and an Animation with a clip named
                    // "outline_anim"; the outline is switched on before the clip plays.
                    if (!ol_Second.GetComponent<Outline>().enabled)
                    {
                        ol_Second.GetComponent<Outline>().enabled = true;
                    }
                    ol_Second.GetComponent<Animation>().Play("outline_anim");
               
          
                break;
            }
            if (tipType == ShootBalloonTips.TIMELESS)
            yield break;
                
        }

        /// <summary>
        /// UI销毁时，在这里停止协程，避免空指针，没有再启动游戏的时候还写在UI界面里，界面销毁了错误提示
        /// </summary>
        public override void OnDestroy()
        {
            // Passes a ShowTip enumerator for the last tip type to GameMgr before the base
            // teardown runs.
            GameMgr.Instance.StopGameCoroutine(ShowTip(nowTipType));
            base.OnDestroy();
        }
    }
