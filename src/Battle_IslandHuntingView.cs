using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD view for the island hunting battle. It caches its widget references from the prefab, rotates
/// the minimap, runs the timer pointer, and animates the exit, victory and defeat dialogs.
/// </summary>
public class Battle_IslandHuntingView : UIView
{
	// Token: 0x04005E0A RID: 24074
	private Vector3 miniMapEul = Vector3.zero;
	// Token: 0x04005E0B RID: 24075
	private Vector3 miniMapTargetEul = Vector3.zero;
	// Token: 0x04005E0C RID: 24076
	private Color colorNormal = Color.white;
	// Token: 0x04005E0D RID: 24077
	private Vector3 normalScale = Vector3.one;
	// Token: 0x04005E0E RID: 24078
	private Color colorAlpha = new Color(0f, 0f, 0f, 0f);
	// Token: 0x04005E0F RID: 24079
	private Button backBtn;
	// Token: 0x1700594E RID: 22862
	// (get) Token: 0x0600860B RID: 34315 RVA: 0x0020DA17 File Offset: 0x0020BC17
	// (set) Token: 0x0600860C RID: 34316 RVA: 0x0020DA1F File Offset: 0x0020BC1F
	public Button BackBtn
	{
		get
		{
			return this.backBtn;
		}
		set
		{
			this.backBtn = value;
		}
	}

	// Token: 0x04005E10 RID: 24080
	private Text levelText;
	// Token: 0x1700594F RID: 22863
	// (get) Token: 0x0600860D RID: 34317 RVA: 0x0020DA28 File Offset: 0x0020BC28
	// (set) Token: 0x0600860E RID: 34318 RVA: 0x0020DA3B File Offset: 0x0020BC3B
	public int LevelText
	{
		get
		{
			// Parses the label text, so it throws if the label holds anything other than an
			// integer.
			return Convert.ToInt32(this.levelText.text);
		}
		set
		{
			this.levelText.text = value.ToString();
		}
	}

	// Token: 0x04005E11 RID: 24081
	private Transform firePoint;
	// Token: 0x04005E12 RID: 24082
	private GameObject firePointImage;
	// Token: 0x17005956 RID: 22870
	// (get) Token: 0x0600861B RID: 34331 RVA: 0x0020DBEC File Offset: 0x0020BDEC
	// (set) Token: 0x0600861C RID: 34332 RVA: 0x0020DBF4 File Offset: 0x0020BDF4
	public GameObject FirePointImage
	{
		get
		{
			return this.firePointImage;
		}
		set
		{
			this.firePointImage = value;
		}
	}

	// Token: 0x04005E13 RID: 24083
	private Image tipsVictoryTextImg;
	// Token: 0x17005957 RID: 22871
	// (get) Token: 0x0600861D RID: 34333 RVA: 0x0020DBFD File Offset: 0x0020BDFD
	// (set) Token: 0x0600861E RID: 34334 RVA: 0x0020DC05 File Offset: 0x0020BE05
	public Image TipsVictoryTextImg
	{
		get
		{
			return this.tipsVictoryTextImg;
		}
		set
		{
			this.tipsVictoryTextImg = value;
		}
	}

	// Token: 0x04005E14 RID: 24084
	private Text mGoalScoreText;
	// Token: 0x17005958 RID: 22872
	// (get) Token: 0x0600861F RID: 34335 RVA: 0x0020DC0E File Offset: 0x0020BE0E
	// (set) Token: 0x06008620 RID: 34336 RVA: 0x0020DC16 File Offset: 0x0020BE16
	public Text GoalScoreText
	{
		get
		{
			return this.mGoalScoreText;
		}
		set
		{
			this.mGoalScoreText = value;
		}
	}

	// Token: 0x04005E15 RID: 24085
	private Button defBtn;
	// Token: 0x17005959 RID: 22873
	// (get) Token: 0x06008621 RID: 34337 RVA: 0x0020DC1F File Offset: 0x0020BE1F
	// (set) Token: 0x06008622 RID: 34338 RVA: 0x0020DC27 File Offset: 0x0020BE27
	public Button DefBtn
	{
		get
		{
			return this.defBtn;
		}
		set
		{
			this.defBtn = value;
		}
	}

	// Token: 0x1700595B RID: 22875
	// (set) Token: 0x06008624 RID: 34340 RVA: 0x0020DC69 File Offset: 0x0020BE69
	public Button VicBtn
	{
		get
		{
			return this.vicBtn;
		}
		set
		{
			this.vicBtn = value;
		}
	}

	// Token: 0x04005E16 RID: 24086
	private Text mNowScoreText;
	// Token: 0x17005950 RID: 22864
	// (get) Token: 0x06008625 RID: 34341 RVA: 0x0020DC72 File Offset: 0x0020BE72
	// (set) Token: 0x06008626 RID: 34342 RVA: 0x0020DC7A File Offset: 0x0020BE7A
	public Text NowScoreText
	{
		get
		{
			return this.mNowScoreText;
		}
		set
		{
			this.mNowScoreText = value;
		}
	}

	// Token: 0x17005951 RID: 22865
	// (get) Token: 0x06008627 RID: 34343 RVA: 0x0020DC83 File Offset: 0x0020BE83
	// (set) Token: 0x06008628 RID: 34344 RVA: 0x0020DC8B File Offset: 0x0020BE8B
	public Transform FirePoint
	{
		get
		{
			return this.firePoint;
		}
		set
		{
			this.firePoint = value;
		}
	}

	// Token: 0x04005E17 RID: 24087
	private Transform fireTarget;
	// Token: 0x17005952 RID: 22866
	// (get) Token: 0x06008629 RID: 34345 RVA: 0x0020DC94 File Offset: 0x0020BE94
	public Transform FireTarget
	{
		get
		{
			return this.fireTarget;
		}
	}

	// Token: 0x04005E18 RID: 24088
	private Text getScore;
	// Token: 0x17005953 RID: 22867
	// (get) Token: 0x0600862A RID: 34346 RVA: 0x0020DC9C File Offset: 0x0020BE9C
	// (set) Token: 0x0600862B RID: 34347 RVA: 0x0020DCA4 File Offset: 0x0020BEA4
	public Text GetScore
	{
		get
		{
			return this.getScore;
		}
		set
		{
			this.getScore = value;
		}
	}

	// Token: 0x04005E19 RID: 24089
	private Text getGold;
	// Token: 0x17005954 RID: 22868
	// (get) Token: 0x0600862C RID: 34348 RVA: 0x0020DCAD File Offset: 0x0020BEAD
	// (set) Token: 0x0600862D RID: 34349 RVA: 0x0020DCB5 File Offset: 0x0020BEB5
	public Text GetGold
	{
		get
		{
			return this.getGold;
		}
		set
		{
			this.getGold = value;
		}
	}

	// Token: 0x04005E1A RID: 24090
	private Text mTextTitleLeftStr;
	// Token: 0x04005E1B RID: 24091
	private Text text_WeaponNum;
	// Token: 0x1700595D RID: 22877
	// (get) Token: 0x0600862F RID: 34351 RVA: 0x0020DD33 File Offset: 0x0020BF33
	// (set) Token: 0x06008630 RID: 34352 RVA: 0x0020DD3B File Offset: 0x0020BF3B
	public Text Text_WeaponNum
	{
		get
		{
			return this.text_WeaponNum;
		}
		set
		{
			this.text_WeaponNum = value;
		}
	}

	// Token: 0x04005E1D RID: 24093
	private Transform miniMap;
	// Token: 0x04005E1E RID: 24094
	private float rotateZ;
	// Token: 0x17005955 RID: 22869
	// (get) Token: 0x06008636 RID: 34358 RVA: 0x0020DDAF File Offset: 0x0020BFAF
	public Transform MiniMap
	{
		get
		{
			return this.miniMap;
		}
	}

	// Token: 0x04005E1F RID: 24095
	private Text text_Second;
	// Token: 0x17005962 RID: 22882
	// (get) Token: 0x06008638 RID: 34360 RVA: 0x0020DDB7 File Offset: 0x0020BFB7
	// (set) Token: 0x06008639 RID: 34361 RVA: 0x0020DDBF File Offset: 0x0020BFBF
	public Text Text_Second
	{
		get
		{
			return this.text_Second;
		}
		set
		{
			this.text_Second = value;
		}
	}

	// Token: 0x04005E20 RID: 24096
	private Text mTextTimeStr;
	// Token: 0x04005E21 RID: 24097
	private GameObject mRocker;
	// Token: 0x04005E22 RID: 24098
	private Text mPatch;
	// Token: 0x04005E23 RID: 24099
	private Image mBlood;
	// Token: 0x04005E24 RID: 24100
	private Transform mSkillTra;
	// Token: 0x04005E25 RID: 24101
	private Button skillOneBtn;
	// Token: 0x04005E26 RID: 24102
	private Button skillTwoBtn;
	// Token: 0x04005E27 RID: 24103
	private Button skillThreeBtn;
	// Token: 0x04005E28 RID: 24104
	private Text mGoalStr;
	// Token: 0x04005E29 RID: 24105
	private Text mSkillOnePrice;
	// Token: 0x04005E2A RID: 24106
	private Text mSkillTwoPrice;
	// Token: 0x04005E2B RID: 24107
	private Text mSkillThreePrice;
	// Token: 0x04005E2C RID: 24108
	private Text mSkillOneName;
	// Token: 0x04005E2D RID: 24109
	private Text mSkillTwoName;
	// Token: 0x04005E2E RID: 24110
	private Text mSkillThreeName;
	// Token: 0x04005E2F RID: 24111
	private Button mTrigger;
	// Token: 0x04005E30 RID: 24112
	private Button mJump;
	// Token: 0x04005E31 RID: 24113
	private Button mChangeView;
	// Token: 0x04005E32 RID: 24114
	private Button mChangeWeapon;
	// Token: 0x04005E33 RID: 24115
	private Button mChangeBullet;
	// Token: 0x04005E34 RID: 24116
	private Button mSquat;
	// Token: 0x04005E35 RID: 24117
	private Image bloodInsufficient;
	// Token: 0x04005E36 RID: 24118
	private Image mMeet;
	// Token: 0x04005E37 RID: 24119
	private Image mBloodMonster;
	// Token: 0x04005E38 RID: 24120
	private Transform timePointer;
	// Token: 0x04005E39 RID: 24121
	private GameObject openViewImg;
	// Token: 0x04005E3A RID: 24122
	private Transform diaLogView;
	// Token: 0x04005E3B RID: 24123
	private GameObject diaLogViewLayer;
	// Token: 0x04005E3C RID: 24124
	private Button confirmBtn;
	// Token: 0x04005E3D RID: 24125
	private Button cancelBtn;
	// Token: 0x04005E3E RID: 24126
	private Button vicBtn;
	// Token: 0x04005E3F RID: 24127
	private Text dialogTittle;
	// Token: 0x04005E40 RID: 24128
	private Text dialogContent;
	// Token: 0x04005E41 RID: 24129
	private Text btnConfirm;
	// Token: 0x04005E42 RID: 24130
	private Text btnCanel;
	// Token: 0x04005E43 RID: 24131
	private Transform dialogVicDefObj;
	// Token: 0x04005E44 RID: 24132
	private GameObject dialogVicObj;
	// Token: 0x04005E45 RID: 24133
	private GameObject dialogDefObj;
	// Token: 0x04005E46 RID: 24134
	private Image tipsDefeatedTextImg;
	// Token: 0x04005E47 RID: 24135
	private IslandHuntingProxy _proxy;
	// Token: 0x04005E48 RID: 24136
	private bool isShowBack;
	// Token: 0x17005963 RID: 22883
	// (get) Token: 0x0600863B RID: 34363 RVA: 0x0020DE31 File Offset: 0x0020C031
	public GameObject Rocker
	{
		get
		{
			return this.mRocker;
		}
	}

	// Token: 0x17005964 RID: 22884
	// (get) Token: 0x0600863D RID: 34365 RVA: 0x0020DE41 File Offset: 0x0020C041
	public Text Patch
	{
		get
		{
			return this.mPatch;
		}
	}

	// Token: 0x17005965 RID: 22885
	// (get) Token: 0x0600863E RID: 34366 RVA: 0x0020DE49 File Offset: 0x0020C049
	public Image Blood
	{
		get
		{
			return this.mBlood;
		}
	}

	// Token: 0x17005961 RID: 22881
	// (get) Token: 0x0600863F RID: 34367 RVA: 0x0020DE51 File Offset: 0x0020C051
	public Image BloodMonster
	{
		get
		{
			return this.mBloodMonster;
		}
	}

	// Token: 0x17005960 RID: 22880
	// (get) Token: 0x06008640 RID: 34368 RVA: 0x0020DE59 File Offset: 0x0020C059
	public Image Meet
	{
		get
		{
			return this.mMeet;
		}
	}

	// Token: 0x1700595C RID: 22876
	// (get) Token: 0x06008641 RID: 34369 RVA: 0x0020DE61 File Offset: 0x0020C061
	public Button SkillOneBtn
	{
		get
		{
			return this.skillOneBtn;
		}
	}

	// Token: 0x17005967 RID: 22887
	// (get) Token: 0x06008642 RID: 34370 RVA: 0x0020DE69 File Offset: 0x0020C069
	public Button SkillTwoBtn
	{
		get
		{
			return this.skillTwoBtn;
		}
	}

	// Token: 0x17005968 RID: 22888
	// (get) Token: 0x06008643 RID: 34371 RVA: 0x0020DE71 File Offset: 0x0020C071
	public Button SkillThreeBtn
	{
		get
		{
			return this.skillThreeBtn;
		}
	}

	// Token: 0x17005969 RID: 22889
	// (get) Token: 0x06008644 RID: 34372 RVA: 0x0020DE79 File Offset: 0x0020C079
	public Transform SkillTra
	{
		get
		{
			return this.mSkillTra;
		}
	}

	// Token: 0x1700596A RID: 22890
	// (get) Token: 0x06008645 RID: 34373 RVA: 0x0020DE81 File Offset: 0x0020C081
	public Text GoalStr
	{
		get
		{
			return this.mGoalStr;
		}
	}

	// Token: 0x1700596B RID: 22891
	// (get) Token: 0x06008646 RID: 34374 RVA: 0x0020DE89 File Offset: 0x0020C089
	public GameObject OpenViewImg
	{
		get
		{
			return this.openViewImg;
		}
	}

	// Token: 0x1700596C RID: 22892
	// (get) Token: 0x06008647 RID: 34375 RVA: 0x0020DE91 File Offset: 0x0020C091
	public Text SkillOnePrice
	{
		get
		{
			return this.mSkillOnePrice;
		}
	}

	// Token: 0x1700596D RID: 22893
	// (get) Token: 0x06008648 RID: 34376 RVA: 0x0020DE99 File Offset: 0x0020C099
	public Text SkillTwoPrice
	{
		get
		{
			return this.mSkillTwoPrice;
		}
	}

	// Token: 0x1700596E RID: 22894
	// (get) Token: 0x06008649 RID: 34377 RVA: 0x0020DEA1 File Offset: 0x0020C0A1
	public Text SkillThreePrice
	{
		get
		{
			return this.mSkillThreePrice;
		}
	}

	// Token: 0x1700596F RID: 22895
	// (get) Token: 0x0600864A RID: 34378 RVA: 0x0020DEA9 File Offset: 0x0020C0A9
	public Text SkillOneName
	{
		get
		{
			return this.mSkillOneName;
		}
	}

	// Token: 0x17005970 RID: 22896
	// (get) Token: 0x0600864B RID: 34379 RVA: 0x0020DEB1 File Offset: 0x0020C0B1
	public Text SkillTwoName
	{
		get
		{
			return this.mSkillTwoName;
		}
	}

	// Token: 0x17005971 RID: 22897
	// (get) Token: 0x0600864C RID: 34380 RVA: 0x0020DEB9 File Offset: 0x0020C0B9
	public Text SkillThreeName
	{
		get
		{
			return this.mSkillThreeName;
		}
	}

	// Token: 0x17005972 RID: 22898
	// (get) Token: 0x0600864D RID: 34381 RVA: 0x0020DEC1 File Offset: 0x0020C0C1
	public Button Trigger
	{
		get
		{
			return this.mTrigger;
		}
	}

	// Token: 0x17005973 RID: 22899
	// (get) Token: 0x0600864E RID: 34382 RVA: 0x0020DEC9 File Offset: 0x0020C0C9
	public Button Jump
	{
		get
		{
			return this.mJump;
		}
	}

	// Token: 0x17005974 RID: 22900
	// (get) Token: 0x0600864F RID: 34383 RVA: 0x0020DED1 File Offset: 0x0020C0D1
	public Button ChangeView
	{
		get
		{
			return this.mChangeView;
		}
	}

	// Token: 0x17005975 RID: 22901
	// (get) Token: 0x06008650 RID: 34384 RVA: 0x0020DED9 File Offset: 0x0020C0D9
	public Button ChangeWeapon
	{
		get
		{
			return this.mChangeWeapon;
		}
	}

	// Token: 0x17005976 RID: 22902
	// (get) Token: 0x06008651 RID: 34385 RVA: 0x0020DEE1 File Offset: 0x0020C0E1
	public Button ChangeBullet
	{
		get
		{
			return this.mChangeBullet;
		}
	}

	// Token: 0x17005977 RID: 22903
	// (get) Token: 0x06008652 RID: 34386 RVA: 0x0020DEE9 File Offset: 0x0020C0E9
	public Button Squat
	{
		get
		{
			return this.mSquat;
		}
	}

	// Token: 0x17005978 RID: 22904
	// (get) Token: 0x06008653 RID: 34387 RVA: 0x0020DEF1 File Offset: 0x0020C0F1
	// (set) Token: 0x06008654 RID: 34388 RVA: 0x0020DEF9 File Offset: 0x0020C0F9
	public Transform TimePointer
	{
		get
		{
			return this.timePointer;
		}
		set
		{
			this.timePointer = value;
		}
	}

	// Token: 0x17005979 RID: 22905
	// (get) Token: 0x06008655 RID: 34389 RVA: 0x0020DF02 File Offset: 0x0020C102
	public Button ConfirmBtn
	{
		get
		{
			return this.confirmBtn;
		}
	}

	// Token: 0x1700597A RID: 22906
	// (get) Token: 0x06008656 RID: 34390 RVA: 0x0020DF0A File Offset: 0x0020C10A
	public Button CancelBtn
	{
		get
		{
			return this.cancelBtn;
		}
	}

	// Token: 0x06008657 RID: 34391 RVA: 0x0020DF14 File Offset: 0x0020C114
	public override void OnRegister(UIViewType viewType, UIType type)
	{
		base.OnRegister(viewType, type);
		// Every path searched in OnInit must exist in this prefab's hierarchy.
		this.viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/IslandHunting/IslandHuntingView");
		// The `as` cast yields null if the registered proxy is of another type. The victory branch
		// of ShowTip reads IsTAS from this proxy.
		this._proxy = (Facadex.Instance.RetrieveProxy("ISLANDHUNTING_PROXY") as IslandHuntingProxy);
	}

	// Token: 0x06008658 RID: 34392 RVA: 0x0020DF58 File Offset: 0x0020C158
	public override void OnInit()
	{
		base.OnInit();
		// Transform.Find returns null for a missing path, and the chained GetComponent then
		// throws. Renaming a node in the prefab breaks OnInit at that line.
		this.text_Second = this.viewRoot.transform.Find("Middle/StarTime/Time").GetComponent<Text>();
		this.backBtn = this.viewRoot.transform.Find("BackHall_Button").GetComponent<Button>();
		this.levelText = this.viewRoot.transform.Find("GameLevel_Image/GameLevel_Text").GetComponent<Text>();
		this.firePoint = this.viewRoot.transform.Find("MuzzleFlash/Smoke/Point");
		this.firePointImage = this.viewRoot.transform.Find("FirePoint").gameObject;
		this.mGoalScoreText = this.viewRoot.transform.Find("Right/GoalScore/GoalScoreText").GetComponent<Text>();
		this.mNowScoreText = this.viewRoot.transform.Find("Right/NowScore/NowScoreText").GetComponent<Text>();
		this.getScore = this.viewRoot.transform.Find("Middle/Score/GetScore").GetComponent<Text>();
		this.getGold = this.viewRoot.transform.Find("Middle/Score/GetGold").GetComponent<Text>();
		this.text_WeaponNum = this.viewRoot.transform.Find("Right/RingNumSpr/RingNum").GetComponent<Text>();
		this.miniMap = this.viewRoot.transform.Find("MiniMap/Saomiao");
		// Captures the starting rotation so that Update overrides only z.
		this.miniMapEul = this.miniMap.localEulerAngles;
		this.timePointer = this.viewRoot.transform.Find("Timer/Image");
		// This target is looked up under the AR camera, not under the view, so that camera must
		// exist before OnInit runs.
		this.fireTarget = UIManager.Instance.ARCamera.transform.Find("FirePoint");
		this.mRocker = this.viewRoot.transform.Find("Left/Rocker").gameObject;
		this.mPatch = this.viewRoot.transform.Find("Patch").GetComponent<Text>();
		this.mBlood = this.viewRoot.transform.Find("Left/Blood/MyBlood").GetComponent<Image>();
		this.mBloodMonster = this.viewRoot.transform.Find("BloodMonster/BloodMonsterItem").GetComponent<Image>();
		this.mMeet = this.viewRoot.transform.Find("Botton/Drum/Drumstick").GetComponent<Image>();
		// The drum fill starts empty.
		this.mMeet.fillAmount = 0f;
		this.mSkillTra = this.viewRoot.transform.Find("Right/Skill").transform;
		this.skillOneBtn = this.viewRoot.transform.Find("Right/Skill/SkillAll/Skill1").GetComponent<Button>();
		this.skillTwoBtn = this.viewRoot.transform.Find("Right/Skill/SkillAll/Skill2").GetComponent<Button>();
		this.skillThreeBtn = this.viewRoot.transform.Find("Right/Skill/SkillAll/Skill3").GetComponent<Button>();
		this.mGoalStr = this.viewRoot.transform.Find("Right/Skill/Gold/GoldText").GetComponent<Text>();
		this.mSkillOnePrice = this.viewRoot.transform.Find("Right/Skill/SkillAll/Skill1/SkillMoney").GetComponent<Text>();
		this.mSkillTwoPrice = this.viewRoot.transform.Find("Right/Skill/SkillAll/Skill2/SkillMoney").GetComponent<Text>();
		this.mSkillThreePrice = this.viewRoot.transform.Find("Right/Skill/SkillAll/Skill3/SkillMoney").GetComponent<Text>();
		this.mSkillOneName = this.viewRoot.transform.Find("Right/Skill/SkillAll/Skill1/SkillName").GetComponent<Text>();
		this.mSkillTwoName = this.viewRoot.transform.Find("Right/Skill/SkillAll/Skill2/SkillName").GetComponent<Text>();
		this.mSkillThreeName = this.viewRoot.transform.Find("Right/Skill/SkillAll/Skill3/SkillName").GetComponent<Text>();
		this.mSkillOneName.text = GameMgr.Instance.GetLanguage("PolarSkillOne");
		this.mSkillTwoName.text = GameMgr.Instance.GetLanguage("PolarSkillTwo");
		this.mSkillThreeName.text = GameMgr.Instance.GetLanguage("PolarSkillThree");
		this.mJump = this.viewRoot.transform.Find("Right/SkillButton/Jump/Jump").GetComponent<Button>();
		this.mChangeView = this.viewRoot.transform.Find("Right/SkillButton/ChangeView/ChangeView").GetComponent<Button>();
		this.mChangeWeapon = this.viewRoot.transform.Find("Right/SkillButton/ChangeWeapon/ChangeWeapon").GetComponent<Button>();
		this.mChangeBullet = this.viewRoot.transform.Find("Right/SkillButton/ChangeBullet/ChangeBullet").GetComponent<Button>();
		this.mTrigger = this.viewRoot.transform.Find("Right/SkillButton/Trigger/Trigger").GetComponent<Button>();
		this.mSquat = this.viewRoot.transform.Find("Right/SkillButton/Squat/Squat").GetComponent<Button>();
		this.mTextTimeStr = this.viewRoot.transform.Find("Middle/StarTime").GetComponent<Text>();
		this.mTextTitleLeftStr = this.viewRoot.transform.Find("GameLevel_Image/GameLevel_Text_Left").GetComponent<Text>();
		this.mTextTimeStr.text = GameMgr.Instance.GetLanguage("bottleTimeStr");
		this.mTextTitleLeftStr.text = GameMgr.Instance.GetLanguage("bottleTitleLeftStr");
		this.bloodInsufficient = this.viewRoot.transform.Find("Blood").GetComponent<Image>();
		// Kept hidden until ShowInsufficient flashes it.
		this.bloodInsufficient.gameObject.SetActive(false);
		this.openViewImg = this.viewRoot.transform.Find("OpenViewImg").gameObject;
		this.diaLogView = this.viewRoot.transform.Find("DialogView");
		// This layer is shown and hidden together with the dialog.
		this.diaLogViewLayer = this.viewRoot.transform.Find("StartLoad1").gameObject;
		// The dialog starts at zero scale, so the first show grows it from nothing. Later shows
		// and hides also end at full or zero scale.
		this.diaLogView.localScale = Vector3.zero;
		this.dialogVicDefObj = this.diaLogView.transform.Find("VictoryDefeated");
		this.dialogVicObj = this.dialogVicDefObj.Find("Victory").gameObject;
		// The victory and defeat images get their sprites only when a result tip is shown.
		this.tipsVictoryTextImg = this.dialogVicObj.transform.Find("VicImg").GetComponent<Image>();
		this.dialogDefObj = this.dialogVicDefObj.Find("Defeated").gameObject;
		this.tipsDefeatedTextImg = this.dialogDefObj.transform.Find("DefeatedImg").GetComponent<Image>();
		this.confirmBtn = this.viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
		this.cancelBtn = this.viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn").GetComponent<Button>();
		this.vicBtn = this.viewRoot.transform.Find("DialogView/VicBtn/VicBtn").GetComponent<Button>();
		this.defBtn = this.viewRoot.transform.Find("DialogView/DefBtn/DefBtn").GetComponent<Button>();
		this.mTrigger = this.viewRoot.transform.Find("Right/SkillButton/Trigger/Trigger").GetComponent<Button>();
		this.dialogTittle = this.viewRoot.transform.Find("DialogView/TitleTxt").GetComponent<Text>();
		this.dialogContent = this.viewRoot.transform.Find("DialogView/ContentTxt").GetComponent<Text>();
		this.btnConfirm = this.viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
		this.btnCanel = this.viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();
		// These are the exit prompt's texts. ShowTip later overwrites the content text with result
		// text.
		this.dialogTittle.text = GameMgr.Instance.GetLanguage("title");
		this.dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
		this.btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
		this.btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");
		// The mediator is registered only after every reference above is assigned, so its handlers
		// never see unset fields. Its name is the one Battle_IslandHuntingMgr.OnDestroy removes.
		this.ThisMediator = new Battle_IslandHuntingMediator("ISLAND_HUNTING_MEDIATOR", this);
		Facadex.Instance.RegisterMediator(this.ThisMediator);
	}

	// Token: 0x06008659 RID: 34393 RVA: 0x0020E514 File Offset: 0x0020C714
	public void ShowBack()
	{
		// Marks the open dialog as the exit prompt, which lets a victory or defeat tip take its
		// place.
		this.isShowBack = true;
		this.diaLogView.gameObject.SetActive(true);
		this.diaLogViewLayer.SetActive(true);
		this.dialogTittle.gameObject.SetActive(true);
		this.dialogContent.gameObject.SetActive(true);
		// Pops the dialog past full size, 1.2 over 0.25s, then settles to 1 over 0.15s, about 0.4s
		// in all. Its buttons are enabled only after the settle, so they cannot be pressed
		// mid-animation.
		this.diaLogView.transform.DOScale(this.normalScale * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(delegate
		{
			this.diaLogView.transform.DOScale(this.normalScale, 0.15f).SetEase(Ease.Linear).OnComplete(delegate
			{
				Button[] componentsInChildren = this.diaLogView.GetComponentsInChildren<Button>();
				for (int i = 0; i < componentsInChildren.Length; i++)
				{
					componentsInChildren[i].enabled = true;
				}
			});
		});
	}

	// Token: 0x0600865A RID: 34394 RVA: 0x0020E5EC File Offset: 0x0020C7EC
	public void Hideback()
	{
		// The buttons are disabled before the close animation starts, so nothing can be clicked
		// during the 0.4s it takes.
		Button[] componentsInChildren = this.diaLogView.GetComponentsInChildren<Button>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].enabled = false;
		}
		// The show animation in reverse: grow to 1.2 over 0.15s, then shrink to zero over 0.25s.
		// The objects are deactivated only once the shrink ends, so the dialog stays visible
		// throughout.
		this.diaLogView.transform.DOScale(this.normalScale * 1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(delegate
		{
			this.diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(delegate
			{
				this.isShowBack = false;
				this.diaLogView.gameObject.SetActive(false);
				this.diaLogViewLayer.SetActive(false);
				this.dialogTittle.gameObject.SetActive(false);
				this.dialogContent.gameObject.SetActive(false);
			});
		});
	}

	// Token: 0x0600865B RID: 34395 RVA: 0x0020E6E3 File Offset: 0x0020C8E3
	public void ShowTips(BOTips tipType)
	{
		// The coroutine is hosted on GameMgr, so it runs only while that behaviour is active,
		// independent of this view's own object.
		GameMgr.Instance.StartCoroutine(this.ShowTip(tipType));
	}

	// Token: 0x0600865C RID: 34396 RVA: 0x0020E6F4 File Offset: 0x0020C8F4
	private IEnumerator ShowTip(BOTips tipType)
	{
		// The dialog state is read one frame after the request, not in the frame it was made.
		yield return null;
		if (tipType == BOTips.DEFEATED)
		{
			// This is set before the early exit, so it changes even when the tip itself is
			// suppressed.
			ExternalConnectionScripts.Instance.canTrigger = true;
			Debug.Log("失败");
			// If a dialog is already open and it is not the exit prompt, for example an earlier
			// result, this tip is dropped. An open exit prompt is replaced by the result instead.
			if (!this.isShowBack && (this.diaLogView.gameObject.activeSelf || this.diaLogView.gameObject.activeSelf))
			{
				yield break;
			}
			// From here on the dialog shows a result, so a later tip will no longer replace it.
			this.isShowBack = false;
			this.diaLogView.transform.DOKill();
			this.dialogContent.gameObject.SetActive(true);
			this.dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");
			this.dialogTittle.gameObject.SetActive(false);
			// Of the four button groups, only the defeat button's parent stays visible.
			this.confirmBtn.transform.parent.gameObject.SetActive(false);
			this.cancelBtn.transform.parent.gameObject.SetActive(false);
			this.defBtn.transform.parent.gameObject.SetActive(true);
			this.vicBtn.transform.parent.gameObject.SetActive(false);
			this.dialogVicObj.SetActive(false);
			this.dialogDefObj.SetActive(true);
			this.dialogVicDefObj.gameObject.SetActive(true);
			// A language value of 1 picks the sprite keyed _ENGLISH; every other value picks the
			// plain one.
			if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
			{
				this.tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG_ENGLISH");
			}
			else
			{
				this.tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG");
			}
			// The sprites can differ in size between languages, so the image is resized to
			// whichever one was just assigned.
			this.tipsDefeatedTextImg.SetNativeSize();
			this.diaLogViewLayer.SetActive(true);
			this.diaLogView.gameObject.SetActive(true);
			this.diaLogView.transform.DOScale(this.normalScale * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(delegate
			{
				this.diaLogView.transform.DOScale(this.normalScale, 0.15f).SetEase(Ease.Linear).OnComplete(delegate
				{
					Button[] componentsInChildren = this.diaLogView.GetComponentsInChildren<Button>();
					for (int i = 0; i < componentsInChildren.Length; i++)
					{
						componentsInChildren[i].enabled = true;
					}
				});
			});
			yield break;
		}
		// Any tip type other than DEFEATED and VICTORY does nothing.
		if (tipType != BOTips.VICTORY)
		{
			yield break;
		}
		// As in the defeat branch, this is set even if the tip is then suppressed.
		ExternalConnectionScripts.Instance.canTrigger = true;
		Debug.Log("胜利");
		if (!this.isShowBack && (this.diaLogView.gameObject.activeSelf || this.diaLogView.gameObject.activeSelf))
		{
			yield break;
		}
		this.isShowBack = false;
		this.diaLogView.transform.DOKill();
		this.dialogTittle.gameObject.SetActive(false);
		this.confirmBtn.transform.parent.gameObject.SetActive(false);
		this.cancelBtn.transform.parent.gameObject.SetActive(false);
		this.defBtn.transform.parent.gameObject.SetActive(false);
		// Only the victory button's parent stays visible here.
		this.vicBtn.transform.parent.gameObject.SetActive(true);
		this.dialogVicObj.SetActive(true);
		this.dialogDefObj.SetActive(false);
		this.dialogVicDefObj.gameObject.SetActive(true);
		if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
		{
			// This branch and the one below differ only in the sprite keys they load.
			this.dialogContent.gameObject.SetActive(true);
			this.tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG_ENGLISH");
			// When IsTAS is set, the clear text and sprite override the victory ones just
			// assigned.
			if (this._proxy.IsTAS)
			{
				this.dialogContent.text = GameMgr.Instance.GetLanguage("clearContent");
				this.tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
			}
			else
			{
				this.dialogContent.text = GameMgr.Instance.GetLanguage("victoryContent");
			}
		}
		else
		{
			this.dialogContent.gameObject.SetActive(true);
			this.tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG");
			if (this._proxy.IsTAS)
			{
				this.dialogContent.text = GameMgr.Instance.GetLanguage("clearContent");
				this.tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
			}
			else
			{
				this.dialogContent.text = GameMgr.Instance.GetLanguage("victoryContent");
			}
		}
		// Resizes the image to whichever of the victory or clear sprites ended up assigned.
		this.tipsVictoryTextImg.SetNativeSize();
		this.diaLogViewLayer.SetActive(true);
		this.diaLogView.gameObject.SetActive(true);
		this.diaLogView.transform.DOScale(this.normalScale * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(delegate
		{
			this.diaLogView.transform.DOScale(this.normalScale, 0.15f).SetEase(Ease.Linear).OnComplete(delegate
			{
				Button[] componentsInChildren = this.diaLogView.GetComponentsInChildren<Button>();
				for (int i = 0; i < componentsInChildren.Length; i++)
				{
					componentsInChildren[i].enabled = true;
				}
			});
		});
		yield break;
	}

	// Token: 0x0600865D RID: 34397 RVA: 0x0020E710 File Offset: 0x0020C910
	public override void Update()
	{
		base.Update();
		// The minimap counter-rotates with the camera's yaw every frame. A yaw of 30° gives a z of
		// -30°, so the scan keeps a fixed heading relative to the world. The x and y from OnInit
		// are kept unchanged.
		this.rotateZ = UIManager.Instance.ARPlayerCamera.transform.localEulerAngles.y;
		this.miniMapTargetEul = new Vector3(this.miniMapEul.x, this.miniMapEul.y, -this.rotateZ);
		this.miniMap.transform.localEulerAngles = this.miniMapTargetEul;
	}

	// Token: 0x0600865E RID: 34398 RVA: 0x0020E782 File Offset: 0x0020C982
	public void SetTime(float time)
	{
		// The exact zero is a stop signal. It kills the pointer tween without completing it, so
		// the pointer stays where it was rather than jumping to the end.
		if (time == 0f)
		{
			this.timePointer.DOKill(false);
			return;
		}
		// Adds one full clockwise turn relative to the current rotation, spread over the given
		// seconds. For example, a time of 60 turns 6° per second.
		this.timePointer.DOLocalRotate(new Vector3(0f, 0f, -360f), time, RotateMode.LocalAxisAdd);
	}

	// Token: 0x0600865F RID: 34399 RVA: 0x0020E7C4 File Offset: 0x0020C9C4
	public void ShowInsufficient()
	{
		// The guard lets this be called before OnInit or after the image is gone without throwing.
		if (this.bloodInsufficient == null)
		{
			return;
		}
		if (!this.bloodInsufficient.gameObject.activeSelf)
		{
			this.bloodInsufficient.gameObject.SetActive(true);
		}
		// Any fade still running is killed so that every call restarts cleanly.
		this.bloodInsufficient.DOKill(false);
		// Each call resets to half alpha and then fades to zero over 2s. Repeated hits restart the
		// flash, and the object is left active at zero alpha rather than deactivated.
		this.bloodInsufficient.color = new Color(1f, 1f, 1f, 0.5f);
		this.bloodInsufficient.DOFade(0f, 2f);
	}
}
