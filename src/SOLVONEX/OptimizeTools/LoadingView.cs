/*
 * Loading screen view. On register it caches the waiting-icon prefab. On init it looks up the
 * progress container and its percent and title texts, then creates and registers the
 * LoadingMediator, whose constructor immediately starts loading the scene named by
 * SceneMgr.SceneGo. The mediator then drives the screen through these three properties.
 */
using UnityEngine;
using UnityEngine.UI;
namespace SOLVONEX.OptimizeTools
{
    public class LoadingView : UIView
    {
        private GameObject waitProgressDisplay;
        private Text waitProgressPercent;
        private Text waitProgressTittle;

        public GameObject WaitProgressDisplay
        {
            get { return waitProgressDisplay; }
            set { waitProgressDisplay = value; }
        }
        public Text WaitProgressPercent
        {
            get { return waitProgressPercent; }
            set { waitProgressPercent = value; }
        }
        public Text WaitProgressTittle
        {
            get { return waitProgressTittle; }
            set { waitProgressTittle = value; }
        }

        public override void OnRegister(UIViewType viewType, UIType type)
        {
            base.OnRegister(viewType, type);
            this.viewRootCache = Resources.Load<GameObject>("Prefab/UI/Loding/WaitingIcon");
        }
        public override void OnInit()
        {
            base.OnInit();
            waitProgressDisplay = viewRoot.transform.Find("ShowProgress").gameObject;
            waitProgressPercent = viewRoot.transform.Find("ShowProgress/Percent").GetComponent<Text>();
            waitProgressTittle = viewRoot.transform.Find("ShowProgress/percentage").GetComponent<Text>();
            // Must stay after the three lookups, because the mediator constructor writes the
            // percent text straight away.
            ThisMediator = new LoadingMediator("LOADING_MEDIATOR", this);
            Facadex.Instance.RegisterMediator(ThisMediator);
        }

    }
}
