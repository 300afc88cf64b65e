/*
 * Runs one turn-based battle as a Unity component: it builds the units, handles touch and mouse
 * input, moves control between the player's units and the enemy's, and drives the timed occupy,
 * possession and recover sequences. PrepareBattleFlow must run once before any battle, because it
 * finds the sibling components and allocates the unit array and the attack-target arrays.
 * InitBattleFlow then sets up one battle, either fresh or from a save, and EndBattleFlow tears it
 * down. Each frame UpdateBattle switches on nBattleMode: it advances whichever step machine is
 * running, then updates effects, units, input, the field and the camera. Units live in fixed slots
 * of UnitDataArray and are passed around by slot index, and a slot whose nType is UNIT_TYPE.vacant
 * is free. nCurrentUnitOffs, the acting unit's slot, is shared by nearly every method, and
 * EndCurrentUnitAction, which checks for the end of the stage, is where each unit's action hands
 * control to the next unit.
 */
using UnityEngine;

public class BattleFlow : MonoBehaviour {

	public GameObject		ModelRoot;
	public GameObject		ConvWin;
	public GameObject		StatusWin;
	public GameObject		BattleWin;
	public GameObject		MainCameraObject;
	public GameObject		TurnButtonObject;
	public GameObject		DebugButtonObject;
	public GameObject		UnitSelectWin;
	public DebugHandler		DebugHandlerComponent;
	public ConvWinHandler	ConvWinComponent;
	private StatusWinHandler	StatusWinComponent;
	private BattleWinHandler	BattleWinComponent;
	public EffectController	EffectControllerComponent;
	public MainFlow			MainFlowComponent;
	public BattleField		BattleFieldComponent;
	public MainCamera		MainCameraComponent;
	public UnitSelectHandler	UnitSelectComponent;
	public GameObject		HitObjectMap;

	public GameObject		SkySheetObject;

	public GameObject		ResultObj;
	public GameObject		ResultObj_win;
	public GameObject		ResultObj_lose;
	public GameObject		OccupyResultObj;

	private bool			isMouseDown;
	private float			mouseDownX;
	private float			mouseDownY;
	/// <summary>
	/// Screen positions of at most two touches that are still down this frame, filled by
	/// UpdateTouch. The array is allocated in PrepareBattleFlow, so input handling before that call
	/// would fail.
	/// </summary>
	private Vector2[]		multiTouchPos;
	/// <summary>
	/// Finger distance from the previous pinch frame. UpdateTouch compares it with the current
	/// distance to decide between zooming in and zooming out.
	/// </summary>
	private float			multiTouchPosLen;
	/// <summary>
	/// True when two fingers were down in the previous frame. The first frame of a pinch only
	/// records the distance, because there is no earlier length to compare against yet.
	/// </summary>
	private bool			bMultiTouching;
	/// <summary>
	/// Becomes false when a pinch starts and turns true again only once every finger is lifted.
	/// Until then the last remaining finger is not treated as a tap or a drag.
	/// </summary>
	private bool			bMultiTouchRelease;
	private bool			isMouseDragging;
	public  bool			isFingerDragging = false;
	/// <summary>
	/// Counts down from m_fDoubleClickCounterSense after each release. A second release while it is
	/// still above zero counts as a double click and resets the camera zoom.
	/// </summary>
	private float			m_fDoubleClickCounter					=	0;
	private int				m_nDoubleClickPosID						=	0;
	public  float			m_fDoubleClickCounterSense				=	0.3f;
	/// <summary>
	/// Drag threshold. It is compared with the squared pointer movement after being scaled by
	/// flickSenseRate, so at a rate of 1 the pointer has to move a little under 9 pixels before a
	/// press becomes a drag.
	/// </summary>
	private float			flickDisBorder							=	80.0f;

	/// <summary>
	/// Drives the dispatch in UpdateBattle. Input handling returns early for every mode declared
	/// after BATTLE_MODE.unit_algo, so the order of the enum values matters.
	/// </summary>
	public BATTLE_MODE		nBattleMode;
	public float			fBattleCounter							=	0;

	/// <summary>
	/// Slot in UnitDataArray of the unit that is acting now, or -1 between units. SetMyNextUnit
	/// uses nCurrentUnitOffsBack as its fallback when this is -1.
	/// </summary>
	public int				nCurrentUnitOffs;
	/// <summary>
	/// Cached by SetActiveUnit from the active unit: slime itself, slimed (occupied by a slime),
	/// and mine if either of the two holds. The mine flag picks between manual control and the
	/// enemy algorithm.
	/// </summary>
	public bool				bCurrentUnitSlime;
	public bool				bCurrentUnitSlimed;
	public bool				bCurrentUnitMine;

	public bool				bPause;

	/// <summary>
	/// True until the first successful player occupation plays the occupy conversation. It is saved
	/// and loaded, so the conversation plays at most once per battle even across a resume.
	/// </summary>
	private bool			bEventFirstSlimed						=	false;

	public int				m_nBattleInfoID;
	private int				m_nBattleInfoLevel;

	/// <summary>
	/// True during the player's turn, when units that pass IsMyUnit act. False during the enemy's
	/// turn.
	/// </summary>
	public bool				m_bSlimeTurn							=	false;

	public bool				m_bTutorialMode							=	false;
	private bool			m_bTutorialMsgDone						=	false;

	/// <summary>
	/// Incremented only when a player turn starts, so one turn number covers a player phase and the
	/// enemy phase after it.
	/// </summary>
	public int				m_nCurrentTurnNo						=	0;
	public bool				m_bOccupySuccess;
	private int				nCurrentUnitOffsBack;

	/// <summary>
	/// Tutorial message IDs for battle IDs 1 to 3, and -1 otherwise. CheckTutorialTips shows the
	/// start message once and then sets it back to -1.
	/// </summary>
	public int				nStartCommandTutorialMsgID;
	public int				nSlimeCommandTutorialMsgID;
	public int				nAttackCommandTutorialMsgID;

	/// <summary>
	/// Where a resume restarts, as written by ManualSave: 0 means from the very beginning, 1 means
	/// at a player turn after the first, and 2 means at an enemy turn. InitBattleFlow and Load both
	/// branch on it.
	/// </summary>
	private int				m_nRestartBattleSeq						=	0;

	public bool				m_bEndingMode							=	false;

	/// <summary>
	/// When set, SetEnemyNextUnit scans again from slot 0. It is raised after a possession or enemy
	/// occupation changes which slots hold enemies, so that units in lower slots are not skipped.
	/// </summary>
	private bool			m_bResetEnemyTurn						=	false;

	/// <summary>
	/// Conversation IDs taken from the battle table, where -1 means no conversation for that event.
	/// </summary>
	private int				m_nConvID_start							=	0;
	private int				m_nConvID_occupy						=	0;
	private int				m_nConvID_win							=	0;

	/// <summary>
	/// Each movement table is built lazily the first time its button is pressed for the active
	/// unit. SetActiveUnit clears these flags and sets the recommended targets back to -1.
	/// </summary>
	private bool			m_bSetupTable_attack					=	false;
	private bool			m_bSetupTable_change					=	false;
	private bool			m_bSetupTable_ability					=	false;
	private int				m_nRecommendTarget_attack;
	private int				m_nRecommendTarget_change;
	private int				m_nRecommendTarget_ability;

	/// <summary>
	/// Pool of floating number labels parented under the battle panel. A label counts as free while
	/// it is inactive, and if all m_nUnitAttachNumMax labels are in use, a further request shows
	/// nothing.
	/// </summary>
	public GameObject[]		UnitAttachNum;
	public GameObject		prefabUnitAttachNum;
	private int				m_nUnitAttachNumMax						=	8;

	/// <summary>
	/// Step and elapsed time of the occupy sequence in UpdateUnitOccupyProcess. The counter is
	/// reset at most step changes, so each time threshold is measured from that step's start.
	/// </summary>
	private int				m_nUnitOccupyProcessStep				=	0;
	private float			m_fUnitOccupyProcessCounter				=	0.0f;

	private int				m_nUnitRecoverProcessStep				=	0;
	private float			m_fUnitRecoverProcessCounter			=	0.0f;

	/// <summary>
	/// Timings in counter seconds for the occupy sequence, plus the jump height in local units. The
	/// counter runs twice as fast in high-speed mode and six times as fast with the rapid debug
	/// flag, so real time is shorter than these values.
	/// </summary>
	public float			m_fOccupyJumpSEStartTime				=	2.0f;
	public float			m_fOccupySEStartTime					=	4.0f;
	public float			m_fOccupyJumpTime						=	1.0f;
	public float			m_fOccupyJumpStartTime					=	1.05f;
	public float			m_fOccupyJumpHeight						=	0.5f;
	public float			m_fOcuupyFailTime						=	5.0f;
	public float			m_fKnightOccupyHeightAmend				=	0.05f;
	private bool			m_bPlayedOccupyJumpSE					=	false;
	private bool			m_bPlayedOccupySE						=	false;
	/// <summary>
	/// Local positions of the jumping unit and its target, captured when the jump begins. Each
	/// later frame interpolates between them.
	/// </summary>
	private Vector3			m_posOccupyUnit_S;
	private Vector3			m_posOccupyUnit_T;
	/// <summary>
	/// True when the target sprite faces left (front-left or back-right). The jumper's animations
	/// are mirrored with its inverse so that the two units face each other.
	/// </summary>
	private bool			m_bOccupiedUnitLookLeft;

	/// <summary>
	/// Set when the possessing unit is an e_mazoku. The possessed unit then acts straight away
	/// instead of being marked done.
	/// </summary>
	private bool			m_bActionAfterPossession				=	false;

	/// <summary>
	/// True when an e_slime occupies through the occupy sequence. This changes the success handling
	/// and the end of the sequence to enemy-side behaviour.
	/// </summary>
	private bool			m_bOccupyByEnemy						=	false;
	/// <summary>
	/// Slot of the slime pushed out of a slimed unit when an enemy possesses it, or -1 when no
	/// slime came out.
	/// </summary>
	private int				m_nExitSlimeOffs;

	/// <summary>
	/// Timings in counter seconds for the possession sequence. They share m_fOccupyJumpTime and the
	/// jump height with the occupy sequence.
	/// </summary>
	public float			m_fPossessionJumpSEStartTime			=	2.0f;
	public float			m_fPossessionSEStartTime				=	4.0f;
	public float			m_fPossessionSEStartTime2				=	4.0f;
	public float			m_fPossessionJumpStartTime				=	1.05f;
	public float			m_fPossessionedAnimeStartTime			=	4.0f;
	public float			m_fPossessionEndTime					=	5.0f;

	/// <summary>
	/// Source and target slots and the step state of the possession sequence. m_bSlimePossession
	/// marks a player-initiated possession, which ends as a slimed unit rather than a possessed
	/// one.
	/// </summary>
	private int				m_nPossessionUnitOffs_S					=	0;
	private int				m_nPossessionUnitOffs_T					=	0;
	private int				m_nUnitPossessionProcessStep			=	0;
	private float			m_fUnitPossessionProcessCounter			=	0.0f;
	private bool			m_bSlimePossession;

	/// <summary>
	/// Unit that a teleport ability will move. It is set in StartUseAbilityProcess and used when
	/// the player confirms a destination.
	/// </summary>
	public int				m_nTeleportUnitOffs;

	public bool				m_bUnitMoving							=	false;

	/// <summary>
	/// Cooldown after Move switches to the command step. While it is above zero,
	/// PushActionEndButton ignores presses so that the same tap cannot also end the action. At rest
	/// it sits at or just below -1.
	/// </summary>
	private float			m_fButtonPushInterval;

	/// <summary>
	/// High-speed setting saved before an ending battle forces it off. EndBattleFlow restores it.
	/// </summary>
	private bool			m_bHighSpeedModeBack					=	false;

	/// <summary>
	/// Slot of the enemy created most recently. Table entries with x == -1 attach to it instead of
	/// creating their own unit.
	/// </summary>
	private int				m_nLatestCreateUnitOffs;

	public Shader			UnitShaderNormal;
	public Shader			UnitShaderGrayScale;

	public GameObject		TurnMsgObject;

	/// <summary>
	/// Fixed pool of Defs.UNIT_DATA_MAX unit slots, created once in PrepareUnit and reused by Init
	/// each battle.
	/// </summary>
	public UnitData[]		UnitDataArray;
	private GameObject		prefab_Unit;
	public GameObject		prefab_Shadow;
	private GameObject		prefab_auraEffect;
	private GameObject		prefab_auraEffect2;

	public Material			materialEndMarker;
	public Material			materialAttrUpMarker;
	public Material			materialAttrUpLabelMarker;
	public Material			materialAttrDownMarker;
	public Material			materialAttrDownLabelMarker;
	public Material			materialMatchMarker;
	public Material			materialStatusBadMarker;
	public Material			materialStatusLoveMarker;
	public Material			materialStatusMoneyMarker;
	public Material			materialStatusGooMarker;

	public ACTION_STEP		nActionStep;

	//  TurnStart
	private int				m_nTurnStartCheckUnitOffs;

	//  Action
	private bool			m_bAttackTypePossession					=	false;
	/// <summary>
	/// Per-action flags for the attack that is running now. StartDispUnitDamage reads them to
	/// choose between recovery and damage, and between far and near hits.
	/// </summary>
	private bool			m_bAttackTypeHeal						=	false;
	private bool			m_bAttackTypeFar						=	false;
	/// <summary>
	/// Number of valid entries in the three arrays below. They hold up to 5 entries: the cursor
	/// tile and its four orthogonal neighbours.
	/// </summary>
	public int				m_nAttackTargetNum						=	0;
	public int[]			m_nAttackTargetUnitOffs;
	private int[]			m_nAttackPosArrayX;
	private int[]			m_nAttackPosArrayZ;
	/// <summary>
	/// Unit being occupied. When the cursor was used, it comes from the cursor tile.
	/// </summary>
	private int				m_nOccupiedUnitOffs;

	//  BattleResult
	public int[]			nBattleResult_damage;
	public int[]			nBattleResult_recover;
	public int				nBattleResult_counter;

	public GameObject		ActionButtonObject;
	public ActionButtonHandler	ActionButtonComponent;

	/// <summary>
	/// Chooses what the Move button does: when true it starts moving to the cursor, and when false
	/// it switches to the command step.
	/// </summary>
	public bool				nCurrentActionMoveButtonType_Move;

	public GameObject		PauseWin;

	public GameObject		BattleMesWin;
	public GameObject		BattleConfirmWin;
	public GameObject		TutorialWin;

	/// <summary>
	/// Paging state for the tutorial message window. When the type flag is set, CloseMesWin turns
	/// the page instead of closing.
	/// </summary>
	private bool			m_bBattleMesWinType_T		=	false;
	private int				m_nBattleMesWin_T_ID;
	private int				m_nBattleMesWin_T_page;
	private int				m_nBattleMesWin_T_pageNum;

	/// <summary>
	/// Finds the components the battle needs and builds the pools. The calls after the lookups
	/// depend on them: PrepareUnitAttachNum parents its labels under MainFlowComponent's panel, and
	/// PrepareUnit passes MainCameraObject to every unit.
	/// </summary>
	public void PrepareBattleFlow() {
		DebugHandlerComponent = gameObject.GetComponent<DebugHandler>();
		ConvWinComponent = ConvWin.GetComponent<ConvWinHandler>();
		StatusWinComponent = StatusWin.GetComponent<StatusWinHandler>();
		BattleWinComponent = BattleWin.GetComponent<BattleWinHandler>();
		EffectControllerComponent = gameObject.GetComponent<EffectController>();
		MainFlowComponent = gameObject.GetComponent<MainFlow>();
		BattleFieldComponent = gameObject.GetComponent<BattleField>();
		MainCameraComponent = MainCameraObject.GetComponent<MainCamera>();
		UnitSelectComponent = UnitSelectWin.GetComponent<UnitSelectHandler>();

		ConvWinComponent.Prepare();
		ConvWin.SetActive(false);
		ModelRoot.SetActive(false);

		TurnButtonObject.GetComponent<TurnButtons>().Prepare(MainCameraComponent, gameObject);
		TurnButtonObject.SetActive(false);

		TurnMsgObject.SetActive(false);
		OccupyResultObj.SetActive(false);

		PrepareUnitAttachNum();
		PrepareGenWin();
		PrepareUnit();
		PrepareActionButtons();

		StatusWinComponent.Prepare();

		// Two slots match the two touches UpdateTouch tracks, and five slots match a plus-shaped
		// area of effect.
		multiTouchPos = new Vector2[2];

		m_nAttackTargetUnitOffs = new int[5];
		m_nAttackPosArrayX = new int[5];
		m_nAttackPosArrayZ = new int[5];
		nBattleResult_damage  = new int[5];
		nBattleResult_recover = new int[5];
	}

	/// <summary>
	/// Sets up one battle. bLoad restores units and turn state from the save written by ManualSave,
	/// and bRetry reuses field data that is already loaded instead of loading the map again.
	/// Several flags are reset only when bLoad is false, because Load has already restored them.
	/// </summary>
	public void InitBattleFlow(bool bLoad, bool bRetry) {
		fBattleCounter = 0.0f;

		nCurrentUnitOffs = -1;
		nCurrentUnitOffsBack = -1;

		m_nBattleInfoID = BattleInfoTable.m_nCurrentBattleInfoID;
		// An ending battle always runs at level offset 0, whatever level was selected.
		if (BattleInfoTable.IsCurrentDataEnding()) {
			BattleInfoTable.m_nCurrentBattleInfoLevel = 0;
		}
		m_nBattleInfoLevel = BattleInfoTable.m_nCurrentBattleInfoLevel;

		if (!bLoad) {
			m_nCurrentTurnNo = 0;
		}
		nActionStep = ACTION_STEP.move;

		m_bEndingMode = BattleInfoTable.IsCurrentDataEnding();
		// Ending battles force normal speed. EndBattleFlow puts the player's setting back.
		if (m_bEndingMode) {
			m_bHighSpeedModeBack = GameData.m_bHighSpeedMode;
			GameData.m_bHighSpeedMode = false;
		}

		m_bTutorialMode = BattleInfoTable.IsCurrentDataTutorial();

		if (!bLoad) {
			m_bTutorialMsgDone = false;
		}

		nStartCommandTutorialMsgID = -1;
		nSlimeCommandTutorialMsgID = -1;
		nAttackCommandTutorialMsgID = -1;

		// Battle IDs 1 to 3 get their own tutorial message triplets, and every other battle keeps
		// -1 for all three.
		switch (m_nBattleInfoID) {
			case 1:
				nStartCommandTutorialMsgID = 0;
				nSlimeCommandTutorialMsgID = 1;
				nAttackCommandTutorialMsgID = 2;
				break;
			case 2:
				nStartCommandTutorialMsgID = 3;
				nSlimeCommandTutorialMsgID = 4;
				nAttackCommandTutorialMsgID = 5;
				break;
			case 3:
				nStartCommandTutorialMsgID = 6;
				nSlimeCommandTutorialMsgID = 7;
				nAttackCommandTutorialMsgID = 8;
				break;
		}

		m_nConvID_start = BattleInfoTable.DataArray[m_nBattleInfoID].nConvID_start;
		m_nConvID_occupy = BattleInfoTable.DataArray[m_nBattleInfoID].nConvID_occupy;
		m_nConvID_win = BattleInfoTable.DataArray[m_nBattleInfoID].nConvID_win;

		EffectControllerComponent.ClearEffectAll();
		InitPause();

		if (!bLoad) {
			bEventFirstSlimed = true;
		}

		DebugButtonObject.SetActive(GameData.m_bDebugEnable);

		HitObjectMap.SetActive(true);
		MainFlowComponent.GameObject_PanelNGUI.SetActive(true);
		MainFlowComponent.GameObject_PanelBattle.SetActive(true);

		InitGenWin();

		// A retry keeps the loaded map and only resets its state, so EndBattleFlow skips
		// UnloadFieldData when it is called with bRetry.
		if (bRetry) {
			BattleFieldComponent.ResetFieldData();
		} else {
			BattleFieldComponent.LoadFieldData(BattleInfoTable.GetCurrentMapID());
		}

		InitUnit();
		// Slime records are reset only on a fresh start. A resume keeps the slime state that came
		// with the save.
		if (!bLoad) {
			SlimeDataTable.ResetAll();
		}

		MainCameraObject.SetActive(true);
		MainCameraComponent.Init4Battle(BattleInfoTable.GetCurrentMapID());

		BattleFieldComponent.InitMapCursor(5, 4);

		ActionButtonComponent.InitButtons();

		ConvWinComponent.Init();

		ModelRoot.SetActive(true);

		switch (BattleInfoTable.GetCurrentMapID()) {
			case MAP_ID.map_3_6:
			case MAP_ID.map_4_3:
			case MAP_ID.map_5_5:
			case MAP_ID.map_8_1:
				SkySheetObject.GetComponent<UISprite>().spriteName = "sky_blue2";
				break;
			case MAP_ID.map_7_3:
			case MAP_ID.map_7_4:
				SkySheetObject.GetComponent<UISprite>().spriteName = "sky_blue3";
				break;
			case MAP_ID.map_8_2:
			case MAP_ID.map_8_3:
				SkySheetObject.GetComponent<UISprite>().spriteName = "sky_blue4";
				break;
			case MAP_ID.map_8_4:
				SkySheetObject.GetComponent<UISprite>().spriteName = "sky_blue5";
				break;
			default:
				SkySheetObject.GetComponent<UISprite>().spriteName = "sky_blue";
				break;
		}
		SkySheetObject.SetActive(true);

		ResultObj.SetActive(false);

		BattleWin.SetActive(false);

		TurnButtonObject.SetActive(false);
		StatusWinComponent.SetDisp(false);

		TurnMsgObject.SetActive(false);
		OccupyResultObj.SetActive(false);

		InitMouseCheck();
		m_fDoubleClickCounter = 0.0f;

		m_fButtonPushInterval = -1.0f;

		SetUnitMoving(false);

		// A fresh start, or a save taken at the very beginning, rebuilds the units from the tables
		// and writes a restart point of 0. Any other save restores the units from the save and
		// resumes the turn that was saved.
		if (bLoad == false || m_nRestartBattleSeq == 0) {
			ManualSave(0);
			if (BattleInfoTable.m_nCurrentBattleInfoID == Defs.BATTLEINFOID_ENDING_M) {
				CreateUnitEnding();
			} else {
				CreateUnitFirst();
			}

			// With no opening conversation the player's turn starts at once. Otherwise the
			// conversation runs first and the field highlight is cleared beneath it.
			if (m_nConvID_start == -1) {
				StartTurn(true, false);
			} else {
				ConvWinComponent.StartConvSet(m_nConvID_start, 0, -1, !m_bEndingMode);
				BattleFieldComponent.EraseUnitBlock();
				if (m_bEndingMode) {
					DispActionButtons(false);
				}
			}
		} else {
			LoadUnit(0);
			// A value of 1 resumes at a player turn, and any other value resumes at the enemy
			// turn.
			if (m_nRestartBattleSeq == 1) {
				// The saved turn was counted when it began; StartTurn counts it again.
				m_nCurrentTurnNo--;
				StartTurn(true, false);
			} else {
				StartTurn(false, false);
			}
		}

		AdAccess.DispAdBanner(true);

		StartBattleBgm();
	}

	/// <summary>
	/// In ending mode only two maps start music, and other ending maps keep whatever music is
	/// already playing. Outside ending mode every map plays a battle theme, with the plain theme as
	/// the fallback.
	/// </summary>
	public void StartBattleBgm() {
		if (m_bEndingMode) {
			switch (BattleInfoTable.DataArray[m_nBattleInfoID].nMapID) {
				case MAP_ID.map_2_1:
				case MAP_ID.map_5_5:
					AudioHandler.bgm.StartBgm(BGMID.ending, 1.0f);
					break;
				default:
					break;
			}
		} else {
			switch (BattleInfoTable.DataArray[m_nBattleInfoID].nMapID) {
				case MAP_ID.map_3_6:
				case MAP_ID.map_4_3:
				case MAP_ID.map_5_5:
				case MAP_ID.map_8_1:
				case MAP_ID.map_8_3:
					AudioHandler.bgm.StartBgm(BGMID.battle_cave, 1.0f);
					break;
				case MAP_ID.map_2_2:
				case MAP_ID.map_3_1:
				case MAP_ID.map_3_4:
				case MAP_ID.map_4_4:
				case MAP_ID.map_5_2:
				case MAP_ID.map_6_1:
				case MAP_ID.map_7_4:
					AudioHandler.bgm.StartBgm(BGMID.battle_town, 1.0f);
					break;
				case MAP_ID.map_2_4:
				case MAP_ID.map_3_5:
				case MAP_ID.map_4_5:
				case MAP_ID.map_4_6:
				case MAP_ID.map_5_4:
				case MAP_ID.map_6_4:
				case MAP_ID.map_6_5:
				case MAP_ID.map_8_4:
					AudioHandler.bgm.StartBgm(BGMID.battle_castle, 1.0f);
					break;
				default:
					AudioHandler.bgm.StartBgm(BGMID.battle_plane, 1.0f);
					break;
			}
		}
	}

	/// <summary>
	/// Tears down the battle view and its units, closes pause and message windows, and hides the ad
	/// banner. The field data is unloaded only when no retry follows.
	/// </summary>
	public void EndBattleFlow(bool bRetry) {
		AudioHandler.bgm.FadeOutBgm(1.0f);
		AudioHandler.se.StopAllSE();

		HitObjectMap.SetActive(false);
		BattleFieldComponent.EraseUnitBlock();
		BattleFieldComponent.EraseUnitCursor();
		BattleFieldComponent.EraseMapCursor();
		SkySheetObject.SetActive(false);
		ResultObj.SetActive(false);
		TurnButtonObject.SetActive(false);
		DispActionButtons(false);
		DestroyUnitObjectAll();

		ConvWinComponent.EndConvSet();
		ReleasePause();
		PauseWin.SetActive(false);

		InitGenWin();

		AdAccess.DispAdBanner(false);

		if (m_bEndingMode) {
			GameData.m_bHighSpeedMode = m_bHighSpeedModeBack;
		}

		if (bRetry == false) {
			BattleFieldComponent.UnloadFieldData();
		}
	}

	/// <summary>
	/// The turn message object is told which side's turn is starting. UpdateBattle stays in turnmsg
	/// mode until the object is no longer active.
	/// </summary>
	private void StartDispTurnMsg() {
		TurnMsgObject.SetActive(true);
		TurnMsgObject.SendMessage("StartDisp", m_bSlimeTurn);
	}

	private bool IsWhileDispTurnMsg() {
		return TurnMsgObject.activeInHierarchy;
	}

	/************************************************/

	public void InitMouseCheck() {
		// Clears all press and drag state. bMultiTouchRelease is set to true so that the next
		// single press is handled normally.
		isMouseDown = false;
		isMouseDragging = false;
		isFingerDragging = false;
		bMultiTouching = false;
		bMultiTouchRelease = true;
	}

	/// <summary>
	/// Records where a press starts. During manual control outside the command step, it also
	/// raycasts against layer 8 within 200 units, and a collider whose name begins with "Finger"
	/// starts dragging the finger cursor instead of the camera.
	/// </summary>
	private void StartMouseCheck() {
		if (nBattleMode > BATTLE_MODE.unit_algo) {
			return;
		}
		if (m_bUnitMoving) {
			return;
		}

		isFingerDragging = false;
		if (nBattleMode == BATTLE_MODE.unit_manual && nActionStep != ACTION_STEP.command) {
			Ray ray;
			RaycastHit hit;
			int nLayerMask = 1<<8;
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, 200.0f, nLayerMask)) {
				string collidername = hit.collider.gameObject.name.Substring(0, 6);
				if (collidername == "Finger") {
					isFingerDragging = true;
					BattleFieldComponent.StartDragFingerUnitCursor();
				}
			}
		}

		mouseDownX = Input.mousePosition.x;
		mouseDownY = Input.mousePosition.y;
		isMouseDown = true;
		isMouseDragging = false;
	}

	/// <summary>
	/// Returns true on the second release within the window and resets the zoom. Otherwise it opens
	/// the window: with a sense of 0.3, a second release 0.2 s later counts as a double click, but
	/// one 0.4 s later only opens a new window.
	/// </summary>
	private bool CheckDoubleClick() {
		if (m_fDoubleClickCounter > 0.0f) {
			MainCameraComponent.StartResetZoom();
			m_fDoubleClickCounter = 0.0f;
			return true;
		}
		m_fDoubleClickCounter = m_fDoubleClickCounterSense;
		return false;
	}

	/// <summary>
	/// Per-frame input handling. Two touches do pinch zoom, and a single pointer does tap,
	/// finger-cursor drag or camera drag. Nothing happens during modes after unit_algo or while a
	/// unit is moving.
	/// </summary>
	private void UpdateTouch() {
		if (nBattleMode > BATTLE_MODE.unit_algo) {
			return;
		}
		if (m_bUnitMoving) {
			return;
		}

		int touchCnt = 0;
		// Only the first two touches that are still down are kept, and later ones are ignored.
		foreach(Touch touch in Input.touches) {
			if (touch.phase == TouchPhase.Canceled ||
				touch.phase == TouchPhase.Ended) {
				continue;
			}
			if (touchCnt >= 2) {
				continue;
			}
			multiTouchPos[touchCnt] = touch.position;
			++touchCnt;
		}

		//  multi touch
		if (touchCnt == 2) {
			Vector2 dis = multiTouchPos[1] - multiTouchPos[0];
			float nowLen = dis.magnitude;
			if (bMultiTouching) {
				// A positive value means the fingers moved closer. With a threshold of 2 for this
				// frame, a distance falling from 300 to 295 gives 5 and zooms out, and a rise to
				// 303 gives -3 and zooms in.
				float zoomSense = multiTouchPosLen - nowLen;
				float zoomSenseOK = MainCameraComponent.fTouchZoomSense * Time.deltaTime * MainFlowComponent.flickSenseRate;
				if (zoomSense > zoomSenseOK) {
					MainCameraComponent.BattleCameraZoomOut();
				} else if (zoomSense < -zoomSenseOK) {
					MainCameraComponent.BattleCameraZoomIn();
				}
			}
			multiTouchPosLen = nowLen;

			bMultiTouching = true;
			// A pinch cancels any single press so that lifting back to one finger does not
			// register a tap.
			isMouseDown = false;
			bMultiTouchRelease = false;
		} else {
			// After a pinch, input is ignored until every finger is lifted.
			if (bMultiTouchRelease == false) {
				if (touchCnt == 0) {
					bMultiTouchRelease = true;
				}
			} else if (isMouseDown == true) {
				float dx;
				float dy;

				dx = mouseDownX - Input.mousePosition.x;
				dy = mouseDownY - Input.mousePosition.y;

				// On release, a double click takes priority, then the end of a finger drag. A
				// plain tap checks the map only if the press never became a drag.
				if (Input.GetMouseButtonUp(0)) {	// End
					if (CheckDoubleClick()) {
					} else if (isFingerDragging) {
						BattleFieldComponent.EndDragFingerUnitCursor();
					} else if (isMouseDragging == false) {
						BattleFieldComponent.CheckMapTap();
					}
					InitMouseCheck();

				} else if (isFingerDragging) {
					BattleFieldComponent.DragFingerUnitCursor();

				} else if (isMouseDragging) {
					MainCameraComponent.MoveCamera(dx, dy);
					mouseDownX = Input.mousePosition.x;
					mouseDownY = Input.mousePosition.y;

				} else if (dx * dx + dy * dy > flickDisBorder * MainFlowComponent.flickSenseRate) {
					isMouseDragging = true;
					MainCameraComponent.ForceEndMoveCamera();
					mouseDownX = Input.mousePosition.x;
					mouseDownY = Input.mousePosition.y;
				}
			}
			bMultiTouching = false;
		}

		// The window shrinks only while this method runs, so it does not count down during pause
		// or during modes that skip input.
		if (m_fDoubleClickCounter > 0.0f) {
			m_fDoubleClickCounter -= Time.deltaTime;
		}
	}

	/************************************************/

	//Unit
	private void PrepareUnit() {
		// Loads the unit, aura and prefab resources and creates every unit slot once. Later
		// battles reuse these slots through InitUnit.
		prefab_Unit = (GameObject)Resources.Load("Prefabs/UnitObj");
		prefab_auraEffect = (GameObject)Resources.Load("Prefabs/AuraOrange");
		prefab_auraEffect2 = (GameObject)Resources.Load("Prefabs/AuraBlue");

		UnitDataArray = new UnitData[Defs.UNIT_DATA_MAX];
		for (int i = 0; i < Defs.UNIT_DATA_MAX; ++i) {
			UnitDataArray[i] = new UnitData();
			UnitDataArray[i].Prepare(gameObject, MainCameraObject, i);
		}
	}

	private void InitUnit() {
		for (int i = 0; i < Defs.UNIT_DATA_MAX; ++i) {
			UnitDataArray[i].Init();
		}
		BattleFieldComponent.EraseUnitCursor();
	}

	/// <summary>
	/// Returns the lowest free slot, or -1 when all Defs.UNIT_DATA_MAX slots are taken.
	/// </summary>
	private int GetVacantUnitOffs() {
		for (int i = 0; i < Defs.UNIT_DATA_MAX; ++i) {
			if (UnitDataArray[i].nType == UNIT_TYPE.vacant) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Creates a player slime from its slime record and returns the slot, or -1 when the pool is
	/// full. Two gem bonuses apply only to the sally position the gem names: Alexandrite makes the
	/// unit sun-attributed, and Emerald adds one ability use to units whose ability is a command
	/// with a positive limit.
	/// </summary>
	private int CreateNewSlimeUnitDirect(int slimeOffs, int x, int z, DIR lookdir, int nBattleInfoOffs) {
		UNIT_TYPE type = SlimeDataTable.DataArray[slimeOffs].nType;
		ATTR_TYPE attr = UnitTypeTable.DataArray[(int)type].nAttr;
		if (GameData.IsGemActive(GEM_TYPE.Alexandrite) && nBattleInfoOffs == Defs.GEMSALLYOFFS_Alexandrite) {
			attr = ATTR_TYPE.sun;
		}
		int offs = CreateNewUnit(
			type,
			attr,
			SlimeDataTable.DataArray[slimeOffs].nLevel,
			x, z,
			lookdir,
			nBattleInfoOffs);
		if (offs == -1) {
			return -1;
		}
		UnitDataArray[offs].SetSlimeData(slimeOffs);

		if (GameData.IsGemActive(GEM_TYPE.Emerald) && 
			nBattleInfoOffs == Defs.GEMSALLYOFFS_Emerald &&
			UnitDataArray[offs].m_bAbilityCommandType &&
			UnitDataArray[offs].m_nAbilityCountMax > 0)
		{
			UnitDataArray[offs].m_nAbilityCountMax++;
		}

		//  set revive setting
		SlimeDataTable.DataArray[slimeOffs].nUnitDataOffs = offs;
		return offs;
	}

	/// <summary>
	/// Places a sallied slime at its table position. An out-of-range position logs an error,
	/// refunds a sallyplus item if one was spent for this sally, and returns -1. A slime that is
	/// still occupying a unit enters the battle as that occupied unit.
	/// </summary>
	private int CreateNewSlimeUnit(int nBattleInfoOffs, int slimeOffs) {
		if (nBattleInfoOffs < 0 || nBattleInfoOffs >= BattleInfoTable.DataArray[m_nBattleInfoID].m_nMyUnitArrayNum) {
			Debug.LogError("Error:CreateNewSlimeUnit:"+nBattleInfoOffs);
			if (UnitSelectComponent.m_bUseSallyuplus) {
				GameData.AddItem(ITEM_TYPE.sallyplus, 1);
				UnitSelectComponent.m_bUseSallyuplus = false;
				Debug.Log("Restore:SallyPlus");
			}
			return -1;
		}
		MyBattleInfo battleInfo = BattleInfoTable.DataArray[m_nBattleInfoID].MyInfoArray[nBattleInfoOffs];
		if (SlimeDataTable.DataArray[slimeOffs].nOccupyingTurn > 0) {
			return CreateNewUnitOccupied(slimeOffs,
				battleInfo.x,
				battleInfo.z,
				battleInfo.lookDir,
				nBattleInfoOffs);
		} else {
			return CreateNewSlimeUnitDirect(slimeOffs,
				battleInfo.x,
				battleInfo.z,
				battleInfo.lookDir,
				nBattleInfoOffs);
		}
	}

	/// <summary>
	/// Creates the unit a slime still occupies. Its level is the battle difficulty lowered by area
	/// and map level: area 3 lowers it by 2 at map level 3 or above and by 1 below, and areas 4 and
	/// up lower it by 3 or 2. For example, difficulty 10 in area 4 at map level 3 gives level 7.
	/// </summary>
	private int CreateNewUnitOccupied(int slimeOffs, int x, int z, DIR lookdir, int nBattleInfoOffs) {
		int difficulty = BattleInfoTable.GetCurrentDataDifficulty();
		int maplevel = AreaInfoTable.m_nCurrentMapLevel;
		if (AreaInfoTable.m_nCurrentAreaID == 3) {
			if (maplevel >= 3) {
				difficulty -= 2;
			} else {
				difficulty -= 1;
			}
		} else if (AreaInfoTable.m_nCurrentAreaID >= 4) {
			if (maplevel >= 3) {
				difficulty -= 3;
			} else {
				difficulty -= 2;
			}
		}
		ATTR_TYPE attr = SlimeDataTable.DataArray[slimeOffs].nOccupyUnitAttr;
		int offs = CreateNewUnit(
				SlimeDataTable.DataArray[slimeOffs].nOccupyUnitType,
				attr,
				difficulty,
				x, z,
				lookdir,
				nBattleInfoOffs,
				SlimeDataTable.DataArray[slimeOffs].nOccupyUnitOriginalType);
		if (offs == -1) {
			return -1;
		}
		UnitDataArray[offs].SetSlimed(-1, slimeOffs, false);
		return offs;
	}

	/// <summary>
	/// Creates one enemy from the table entry and returns its slot, or -1 when nothing is created.
	/// The level is the entry's level plus the battle's current level offset.
	/// </summary>
	private int CreateNewEnemyUnit(int nBattleInfoOffs) {
		if (nBattleInfoOffs < 0 || nBattleInfoOffs >= BattleInfoTable.DataArray[m_nBattleInfoID].m_nEnemyUnitArrayNum) {
			Debug.LogError("Error:CreateNewEnemyUnit:"+nBattleInfoOffs);
			return -1;
		}
		EnemyBattleInfo battleInfo = BattleInfoTable.DataArray[m_nBattleInfoID].EnemyInfoArray[nBattleInfoOffs];
		UNIT_TYPE type = battleInfo.type;
		int level = battleInfo.level + BattleInfoTable.m_nCurrentBattleInfoLevel;
		// In beginner mode a flag of 100 or more replaces the unit type with the flag divided by
		// 100, so 305 gives type 3. A flag from 10 to 99 skips the unit altogether.
		if (AreaInfoTable.m_bBeginnerMode) {
			if (battleInfo.etcFlag >= 100) {
				type = (UNIT_TYPE)(battleInfo.etcFlag / 100);
			} else if (battleInfo.etcFlag >= 10) {
				return -1;
			}
		}
		// An entry with x == -1 adds no unit of its own and is attached to the enemy created just
		// before it, so such entries must follow their host in the table.
		if (battleInfo.x == -1) {
			UnitDataArray[m_nLatestCreateUnitOffs].SetPossessionAppear(nBattleInfoOffs);
			return -1;
		}
		int newOffs = CreateNewUnit(
			type,
			battleInfo.attr,
			level,
			battleInfo.x, battleInfo.z,
			battleInfo.lookDir,
			nBattleInfoOffs,
			UNIT_TYPE.vacant);
		m_nLatestCreateUnitOffs = newOffs;
		UnitDataArray[newOffs].SetAlgoParam(battleInfo.algo, battleInfo.algoSub, battleInfo.algoChangeTurn, battleInfo.nextAlgo, battleInfo.algoBossOffs, battleInfo.groupID, battleInfo.targetX, battleInfo.targetZ, battleInfo.targetRX, battleInfo.targetRZ);
		UnitDataArray[newOffs].m_nEventConvID = battleInfo.eventConvID;
		if (UnitDataArray[newOffs].algoType == ALGO_TYPE.hide) {
			UnitDataArray[newOffs].DispObjectALL(false);
		}
		// A final digit of 2 in the flag puts the unit on the dark side. This check runs even for
		// flags that beginner mode used to change the type.
		if (battleInfo.etcFlag % 10 == 2) {
			UnitDataArray[newOffs].SetDarkSide(true);
		}
		return newOffs;
	}

	/// <summary>
	/// Takes a free slot, instantiates the unit and shadow objects, and then lets UnitData.Create
	/// set them up. It returns -1, creating no objects, when the pool is full.
	/// </summary>
	private int CreateNewUnit(UNIT_TYPE type, ATTR_TYPE attr, int level, int x, int z, DIR lookdir, int nBattleInfoOffs, UNIT_TYPE originalType = UNIT_TYPE.vacant) {
		int offs = GetVacantUnitOffs();
		if (offs == -1) {
			Debug.Log("NO VACANT UNIT");
			return -1;
		}
		UnitDataArray[offs].unitObj = (GameObject)Instantiate(prefab_Unit);
		UnitDataArray[offs].shadow = (GameObject)Instantiate(prefab_Shadow);
		UnitDataArray[offs].Create(type, attr, level, x, z, lookdir, nBattleInfoOffs, originalType);
		return offs;
	}

	/// <summary>
	/// Used only by LoadUnit on a slot that the save already assigns. Position and look direction
	/// are zero here, and the Load call that follows sets the saved values.
	/// </summary>
	private void CreateNewUnit_L(int offs, UNIT_TYPE type, ATTR_TYPE attr, int level, UNIT_TYPE originalType) {
		UnitDataArray[offs].unitObj = (GameObject)Instantiate(prefab_Unit);
		UnitDataArray[offs].shadow = (GameObject)Instantiate(prefab_Shadow);
		UnitDataArray[offs].Create(type, attr, level, 0, 0, DIR.n, 0, originalType);
	}

	/// <summary>
	/// Type 0 uses the orange aura prefab and any other value uses the blue one. The new object
	/// replaces whatever reference the slot held.
	/// </summary>
	public void AttachAuraEffect(int offs, int nType) {
		if (nType == 0) {
			UnitDataArray[offs].auraEffect = (GameObject)Instantiate(prefab_auraEffect);
		} else {
			UnitDataArray[offs].auraEffect = (GameObject)Instantiate(prefab_auraEffect2);
		}
	}

	public void DetachAuraEffect(int offs) {
		Destroy(UnitDataArray[offs].auraEffect);
		UnitDataArray[offs].auraEffect = null;
	}

	/// <summary>
	/// Destroys only the scene objects and clears their references. The slot's unit data is left in
	/// place.
	/// </summary>
	public void DestroyUnitObject(int offs) {
		if (UnitDataArray[offs].unitObj != null) {
			Destroy(UnitDataArray[offs].unitObj);
			UnitDataArray[offs].unitObj = null;
		}
		if (UnitDataArray[offs].shadow != null) {
			Destroy(UnitDataArray[offs].shadow);
			UnitDataArray[offs].shadow = null;
		}
		if (UnitDataArray[offs].auraEffect != null) {
			Destroy(UnitDataArray[offs].auraEffect);
			UnitDataArray[offs].auraEffect = null;
		}
	}

	public void DestroyUnitObjectAll() {
		for (int i = 0; i < Defs.UNIT_DATA_MAX; ++i) {
			UnitDataArray[i].DestroyObject();
		}
	}

	public bool IsMyUnit(int offs) {
		return UnitDataArray[offs].IsMyUnit();
	}

	public bool IsEnemyUnit(int offs) {
		return UnitDataArray[offs].IsEnemyUnit();
	}

	public bool IsSameSideUnit(int offs1, int offs2) {
		return UnitDataArray[offs1].IsSameSideUnit(offs2, false);
	}

	/// <summary>
	/// Clears every slime's sally position, resets tiredness for slimes from
	/// Defs.TUTORIAL_SLIME_OFFS upward, and then assigns the fixed tutorial roster for battle IDs 0
	/// to 3. Any other ID leaves no slime sallied.
	/// </summary>
	private void SetTutorialMyUnit() {
		for (int i = 0; i < Defs.SLIME_DATA_MAX; ++i) {
			SlimeDataTable.DataArray[i].nBattleInfoOffs = -1;
			if (i >= Defs.TUTORIAL_SLIME_OFFS) {
				SlimeDataTable.DataArray[i].SetTired(0);
			}
		}
		switch (m_nBattleInfoID) {
			case 0:
			case 1:
				SlimeDataTable.DataArray[Defs.TUTORIAL_SLIME_OFFS+0].nBattleInfoOffs = 0;
				SlimeDataTable.DataArray[Defs.TUTORIAL_SLIME_OFFS+1].nBattleInfoOffs = 1;
				SlimeDataTable.DataArray[Defs.TUTORIAL_SLIME_OFFS+2].nBattleInfoOffs = 2;
				break;
			case 2:
				SlimeDataTable.DataArray[Defs.TUTORIAL_SLIME_OFFS+0].nBattleInfoOffs = 0;
				SlimeDataTable.DataArray[Defs.TUTORIAL_SLIME_OFFS+1].nBattleInfoOffs = 1;
				SlimeDataTable.DataArray[Defs.TUTORIAL_SLIME_OFFS+3].nBattleInfoOffs = 2;
				break;
			case 3:
				SlimeDataTable.DataArray[Defs.TUTORIAL_SLIME_OFFS+6].nBattleInfoOffs = 0;
				SlimeDataTable.DataArray[Defs.TUTORIAL_SLIME_OFFS+2].nBattleInfoOffs = 1;
				SlimeDataTable.DataArray[Defs.TUTORIAL_SLIME_OFFS+4].nBattleInfoOffs = 2;
				SlimeDataTable.DataArray[Defs.TUTORIAL_SLIME_OFFS+5].nBattleInfoOffs = 3;
				break;
		}
	}

	/// <summary>
	/// Player slimes are created before enemies, so they take the lower slots and come first in
	/// slot-order scans such as SetMyFirstTurn. Every sallied slime is flagged to skip tiredness
	/// recovery.
	/// </summary>
	private void CreateUnitFirst() {
		if (m_bTutorialMode) {
			SetTutorialMyUnit();
		}
		for (int i = 0; i < Defs.SLIME_DATA_MAX; ++i) {
			int nBattleInfoOffs = SlimeDataTable.DataArray[i].nBattleInfoOffs;
			if (nBattleInfoOffs == -1) {
				continue;
			}
			CreateNewSlimeUnit(nBattleInfoOffs, i);
			SlimeDataTable.DataArray[i].SetIgnoreRecoverTired(true);
		}
		int unitNum = BattleInfoTable.DataArray[m_nBattleInfoID].nEnemyUnitNum[m_nBattleInfoLevel];
		for (int i = 0; i < unitNum; ++i) {
			CreateNewEnemyUnit(i);
		}
	}

	/// <summary>
	/// Builds the ending battle. Table entries 0 and 1 come from the table, and the following
	/// entries are filled with the player's own slimes in descending level order. If slimes run
	/// out, the table is used again.
	/// </summary>
	private void CreateUnitEnding() {
		int i;
		int j;
		int unitNum;
		int slimeNum;
		int[] sortSlime = new int[Defs.USER_SLIME_MAX];
		int exchange;
		int level_1;
		int level_2;
		EnemyBattleInfo battleInfo;
		int newOffs;
		UNIT_TYPE type;

		slimeNum = 0;
		for (i = 0; i < Defs.USER_SLIME_MAX; ++i) {
			if (SlimeDataTable.DataArray[i].nType == UNIT_TYPE.vacant) {
				continue;
			}
			sortSlime[slimeNum] = i;
			slimeNum ++;
		}
		// Exchange sort by level, highest first. Levels 5, 9 and 7 in slots a, b and c end up
		// ordered b, c, a and fill entries 2, 3 and 4.
		for (i = 0; i < slimeNum - 1; ++i) {
			for (j = i+1; j < slimeNum; ++j) {
				level_1 = SlimeDataTable.DataArray[sortSlime[i]].nLevel;
				level_2 = SlimeDataTable.DataArray[sortSlime[j]].nLevel;
				if (level_1 < level_2) {
					exchange = sortSlime[i];
					sortSlime[i] = sortSlime[j];
					sortSlime[j] = exchange;
				}
			}
		}

		unitNum = BattleInfoTable.DataArray[m_nBattleInfoID].nEnemyUnitNum[m_nBattleInfoLevel];
		for (i = 0; i < unitNum; ++i) {
			battleInfo = BattleInfoTable.DataArray[m_nBattleInfoID].EnemyInfoArray[i];
			if (i < 2) {
				newOffs = CreateNewUnit(
					battleInfo.type,
					battleInfo.attr,
					battleInfo.level,
					battleInfo.x, battleInfo.z,
					battleInfo.lookDir,
					i,
					UNIT_TYPE.vacant);
			} else if (i - 2 < slimeNum) {
				// A slime that is occupying a unit appears as that unit, slimed by it. Otherwise
				// the slime's own type is used, with the type's default attribute.
				if (SlimeDataTable.DataArray[sortSlime[i-2]].nOccupyingTurn > 0) {
					type = SlimeDataTable.DataArray[sortSlime[i-2]].nOccupyUnitType;
					newOffs = CreateNewUnit(
						type,
						UnitTypeTable.DataArray[(int)type].nAttr,
						SlimeDataTable.DataArray[sortSlime[i-2]].nLevel,
						battleInfo.x, battleInfo.z,
						battleInfo.lookDir,
						i,
						UNIT_TYPE.vacant);
					UnitDataArray[newOffs].SetSlimed(-1, sortSlime[i-2], false);
				} else {
					type = SlimeDataTable.DataArray[sortSlime[i-2]].nType;
					newOffs = CreateNewUnit(
						type,
						UnitTypeTable.DataArray[(int)type].nAttr,
						SlimeDataTable.DataArray[sortSlime[i-2]].nLevel,
						battleInfo.x, battleInfo.z,
						battleInfo.lookDir,
						i,
						UNIT_TYPE.vacant);
				}
			} else {
				newOffs = CreateNewUnit(
					battleInfo.type,
					battleInfo.attr,
					battleInfo.level,
					battleInfo.x, battleInfo.z,
					battleInfo.lookDir,
					i,
					UNIT_TYPE.vacant);
			}
			UnitDataArray[newOffs].SetAlgoParam(battleInfo.algo, battleInfo.algoSub, battleInfo.algoChangeTurn, battleInfo.nextAlgo, battleInfo.algoBossOffs, battleInfo.groupID, battleInfo.targetX, battleInfo.targetZ, battleInfo.targetRX, battleInfo.targetRZ);
			UnitDataArray[newOffs].m_nEventConvID = battleInfo.eventConvID;
		}
	}

	/// <summary>
	/// PreLoad reads the saved unit type first, so objects are instantiated only for slots that
	/// held a unit. Load then restores the full state into the same slot index.
	/// </summary>
	private void LoadUnit(int nSlotNo) {
		for (int i = 0; i < Defs.UNIT_DATA_MAX; ++i) {
			UnitDataArray[i].PreLoad(i, nSlotNo);
			if (UnitDataArray[i].nType != UNIT_TYPE.vacant) {
				CreateNewUnit_L(i,
					UnitDataArray[i].nType,
					UnitDataArray[i].nAttr,
					UnitDataArray[i].nLevel,
					UnitDataArray[i].nOriginalType);
				UnitDataArray[i].Load(i, nSlotNo);
			}
		}
	}

	/// <summary>
	/// Does nothing for -1. Otherwise it centres the map cursor on the unit and shows the unit
	/// cursor.
	/// </summary>
	public void SetCursor2Unit(int offs) {
		if (offs == -1) {
			return;
		}
		BattleFieldComponent.SetMapCursor(UnitDataArray[offs].nPosX, UnitDataArray[offs].nPosZ, true);
		BattleFieldComponent.DispUnitCursor(offs);
	}

	private void ClearActionEndFlagAll() {
		for (int i = 0; i < Defs.UNIT_DATA_MAX; ++i) {
			if (UnitDataArray[i].nType != UNIT_TYPE.vacant) {
				UnitDataArray[i].SetActionEnd(false);
			}
		}
	}

	/// <summary>
	/// True when no player unit still has an action pending, which includes the case of no player
	/// units at all.
	/// </summary>
	private bool IsAllSlimeActionEnd() {
		for (int i = 0; i < Defs.UNIT_DATA_MAX; ++i) {
			if (UnitDataArray[i].nType == UNIT_TYPE.vacant) {
				continue;
			}
			if (UnitDataArray[i].IsMyUnit()) {
				if (!UnitDataArray[i].bActionEnd) {
					return false;
				}
			}
		}
		return true;
	}

	private int CountUnitNum() {
		int i;
		int num;
		num = 0;
		for (i = 0; i < Defs.UNIT_DATA_MAX; ++i) {
			if (UnitDataArray[i].nType == UNIT_TYPE.vacant) {
				continue;
			}
			++num;
		}
		return num;
	}

	/// <summary>
	/// Turns every visible player unit to face tile (x, z). Hidden units and enemies keep their
	/// direction.
	/// </summary>
	public void SlimeSetLookDirAll(int x, int z) {
		for (int i = 0; i < Defs.UNIT_DATA_MAX; ++i) {
			if (UnitDataArray[i].nType == UNIT_TYPE.vacant) {
				continue;
			}
			if (UnitDataArray[i].isHideUnit()) {
				continue;
			}
			if (UnitDataArray[i].IsMyUnit()) {
				UnitDataArray[i].SetUnitDir(x, z);
			}
		}
	}

	/// <summary>
	/// Wakes every unit in a group: wait, fix and point become active, areafix becomes area, and
	/// bossheal becomes heal. Area units become active only when bReleaseArea is set.
	/// </summary>
	public void CheckGroupUnitActivate(int nGroupID, bool bReleaseArea = false) {
		for (int i = 0; i < Defs.UNIT_DATA_MAX; ++i) {
			if (UnitDataArray[i].nType == UNIT_TYPE.vacant) {
				continue;
			}
			if (UnitDataArray[i].m_nGroupID == nGroupID) {
				if (UnitDataArray[i].algoType == ALGO_TYPE.wait || UnitDataArray[i].algoType == ALGO_TYPE.fix || UnitDataArray[i].algoType == ALGO_TYPE.point) {
					UnitDataArray[i].ChangeAlgoType(ALGO_TYPE.active);
				} else if (UnitDataArray[i].algoType == ALGO_TYPE.areafix) {
					UnitDataArray[i].ChangeAlgoType(ALGO_TYPE.area);
				} else if (UnitDataArray[i].algoType == ALGO_TYPE.bossheal) {
					UnitDataArray[i].ChangeAlgoType(ALGO_TYPE.heal);
				} else if (UnitDataArray[i].algoType == ALGO_TYPE.area && bReleaseArea) {
					UnitDataArray[i].ChangeAlgoType(ALGO_TYPE.active);
					Debug.Log("ChangeAlgoType:Active("+i+")");
				}
			}
		}
	}

	/// <summary>
	/// If another unit already stands on this unit's tile, the unit moves to the free tile that
	/// SetPos2Divide picks and snaps to it.
	/// </summary>
	public void CheckExistOtherUnit(int offs) {
		int x = UnitDataArray[offs].nPosX;
		int z = UnitDataArray[offs].nPosZ;
		int adjustX = 0;
		int adjustZ = 0;
		if (BattleFieldComponent.IsPosBlankSpace(x, z)) {
			return;
		}
		BattleFieldComponent.SetPos2Divide(x, z, ref adjustX, ref adjustZ);
		UnitDataArray[offs].SetUnitPos(adjustX, adjustZ);
		UnitDataArray[offs].SetFieldPos();
	}

	/// <summary>
	/// Returns +1, -1 or 0 for attribute matchups. Sun beats every other attribute, and fire beats
	/// grass, grass beats water, and water beats fire. For example, water attacking fire gives +1,
	/// and fire attacking water gives -1.
	/// </summary>
	public int GetAttrAdvantage(ATTR_TYPE attack, ATTR_TYPE defence) {
		int attrAdvantage = 0;
		if (attack == defence) {
			// neutral
		} else if (attack == ATTR_TYPE.sun) {
			attrAdvantage = 1;
		} else if (defence == ATTR_TYPE.sun) {
			attrAdvantage = -1;
		} else {
			switch (attack) {
				case ATTR_TYPE.fire:
					if (defence == ATTR_TYPE.grass) {
						attrAdvantage = 1;
					} else if (defence == ATTR_TYPE.water) {
						attrAdvantage = -1;
					}
					break;
				case ATTR_TYPE.water:
					if (defence == ATTR_TYPE.fire) {
						attrAdvantage = 1;
					} else if (defence == ATTR_TYPE.grass) {
						attrAdvantage = -1;
					}
					break;
				case ATTR_TYPE.grass:
					if (defence == ATTR_TYPE.water) {
						attrAdvantage = 1;
					} else if (defence == ATTR_TYPE.fire) {
						attrAdvantage = -1;
					}
					break;
			}
		}
		return attrAdvantage;
	}

	/// <summary>
	/// Counts the units a plus-shaped attack centred on (tx, tz) would hit when fired from (sx,
	/// sz). Healers count allies and others count enemies. It returns 0 if the centre is off the
	/// field or out of range.
	/// </summary>
	private int GetRangeAttackTargetNum(int unitOffs, int sx, int sz, int tx, int tz) {
		if (!BattleFieldComponent.IsBlockInField(tx, tz)) {
			return 0;
		}
		// Snipers cannot reach targets above their own tile height plus their move height. Other
		// units use 100, which in effect means no height limit.
		int height_max = 100;
		if (UnitDataArray[unitOffs].nAttackType == UNIT_ATTACK.sniper){
			height_max = BattleFieldComponent.GetPosY(sx, sz) + UnitDataArray[unitOffs].nMoveHeight;
		}
		if (!UnitDataArray[unitOffs].IsAreaInAttackSub(sx, sz, tx, tz, UnitDataArray[unitOffs].nAttackLen, height_max)) {
			return 0;
		}
		int rangeAttackTargetNum = 0;
		if (UnitDataArray[unitOffs].algoType == ALGO_TYPE.heal || UnitDataArray[unitOffs].algoType == ALGO_TYPE.bossheal) {
			if (UnitDataArray[unitOffs].IsExistAllyUnit(tx, tz)) {
				++rangeAttackTargetNum;
			}
			if (UnitDataArray[unitOffs].IsExistAllyUnit(tx+1, tz)) {
				++rangeAttackTargetNum;
			}
			if (UnitDataArray[unitOffs].IsExistAllyUnit(tx-1, tz)) {
				++rangeAttackTargetNum;
			}
			if (UnitDataArray[unitOffs].IsExistAllyUnit(tx, tz+1)) {
				++rangeAttackTargetNum;
			}
			if (UnitDataArray[unitOffs].IsExistAllyUnit(tx, tz-1)) {
				++rangeAttackTargetNum;
			}
		} else {
			if (UnitDataArray[unitOffs].IsExistEnemyUnit_H(tx, tz, height_max)) {
				++rangeAttackTargetNum;
			}
			if (UnitDataArray[unitOffs].IsExistEnemyUnit_H(tx+1, tz, height_max)) {
				++rangeAttackTargetNum;
			}
			if (UnitDataArray[unitOffs].IsExistEnemyUnit_H(tx-1, tz, height_max)) {
				++rangeAttackTargetNum;
			}
			if (UnitDataArray[unitOffs].IsExistEnemyUnit_H(tx, tz+1, height_max)) {
				++rangeAttackTargetNum;
			}
			if (UnitDataArray[unitOffs].IsExistEnemyUnit_H(tx, tz-1, height_max)) {
				++rangeAttackTargetNum;
			}
		}
		return rangeAttackTargetNum;
	}

	/// <summary>
	/// Tries the target tile and its four neighbours as the centre of the blast and writes the best
	/// one to tx and tz. Ties keep the earlier candidate, in the order centre, +x, -x, +z, -z, and
	/// it returns the number of units hit.
	/// </summary>
	public int GetRangeAttackPos(int unitoffs, int sx, int sz, int targetOffs, ref int tx, ref int tz) {
		int tx_,tz_;
		int rangeAttackTargetNum_,rangeAttackTargetNum;
		tx_ = UnitDataArray[targetOffs].nPosX;
		tz_ = UnitDataArray[targetOffs].nPosZ;
		tx = tx_;
		tz = tz_;
		rangeAttackTargetNum = GetRangeAttackTargetNum(unitoffs, sx, sz,tx_, tz_);
		rangeAttackTargetNum_ = GetRangeAttackTargetNum(unitoffs, sx, sz,tx_+1, tz_);
		if (rangeAttackTargetNum < rangeAttackTargetNum_) {
			rangeAttackTargetNum = rangeAttackTargetNum_;
			tx = tx_+1;
			tz = tz_;
		}
		rangeAttackTargetNum_ = GetRangeAttackTargetNum(unitoffs, sx, sz,tx_-1, tz_);
		if (rangeAttackTargetNum < rangeAttackTargetNum_) {
			rangeAttackTargetNum = rangeAttackTargetNum_;
			tx = tx_-1;
			tz = tz_;
		}
		rangeAttackTargetNum_ = GetRangeAttackTargetNum(unitoffs, sx, sz,tx_, tz_+1);
		if (rangeAttackTargetNum < rangeAttackTargetNum_) {
			rangeAttackTargetNum = rangeAttackTargetNum_;
			tx = tx_;
			tz = tz_+1;
		}
		rangeAttackTargetNum_ = GetRangeAttackTargetNum(unitoffs, sx, sz,tx_, tz_-1);
		if (rangeAttackTargetNum < rangeAttackTargetNum_) {
			rangeAttackTargetNum = rangeAttackTargetNum_;
			tx = tx_;
			tz = tz_-1;
		}
		return rangeAttackTargetNum;
	}

	/// <summary>
	/// Scores every attackable enemy of unitOffs from tile (x, z) and returns the best slot, or -1,
	/// with its score through ref_point. Skipped are hidden and invisible units, units on the same
	/// side, and units with magic resistance type 2 when the attacker has learned to handle it.
	/// </summary>
	public int GetUnitOffsCanAttackFrom(int unitOffs, int x, int z, ref int ref_point) {
		int i;
		int targetOffs;
		int point;
		int dis0;
		int disSrc;
		int tx,tz,rangeAttackTargetNum;
		bool bAbilityRegistMagic = UnitDataArray[unitOffs].nAttackType == UNIT_ATTACK.magic;
		disSrc = UnitDataArray[unitOffs].GetDis2Pos(x, z);
		targetOffs = -1;
		int point_max = -1;
		for (i = 0; i < Defs.UNIT_DATA_MAX; ++i) {
			if (i == unitOffs) {
				continue;
			}
			if (UnitDataArray[i].nType == UNIT_TYPE.vacant) {
				continue;
			}
			if (UnitDataArray[i].isHideUnit()) {
				continue;
			}
			if (UnitDataArray[i].isInvisibleUnit()) {
				continue;
			}
			if (UnitDataArray[unitOffs].IsSameSideUnit(i, false)) {
				continue;
			}
			if (UnitDataArray[unitOffs].m_bLearnRegistMagic) {
				if (UnitDataArray[i].m_nRegistMagicType == 2) {
					continue;
				}
			}
			if (UnitDataArray[unitOffs].IsUnitInAttackArea(i, x, z, true)) {
				dis0 = UnitDataArray[unitOffs].GetDis2Unit(i);
				// Example score: a target 3 tiles away gives 97, a target 2 tiles from (x, z) adds
				// 100, one tile of movement to spare adds 1, and standing 1 height above it adds
				// 110, for a total of 308. A blast hitting 3 units adds 150 more.
				point = 100 - dis0;
				point += (UnitDataArray[i].GetDis2Pos(x, z)-1) * 100;
				point += UnitDataArray[unitOffs].nMove - disSrc;
				int heightsep = BattleFieldComponent.GetPosY(x,z) - UnitDataArray[i].nPosY;
				point += (heightsep+10) * 10;
				if (UnitDataArray[unitOffs].nAttackRange > 1) {
					tx = 0;
					tz = 0;
					rangeAttackTargetNum = GetRangeAttackPos(unitOffs, x, z, i, ref tx, ref tz);
					if (rangeAttackTargetNum > 1) {
						point += (rangeAttackTargetNum-1) * 75;
					}
				}
				if (UnitDataArray[i].m_nAbility == ABILITY_TYPE.metal) {
					point += 1000;
				}
				// Weak targets, and sage targets for a magic attacker, are set down to 1 but can
				// still be chosen when nothing else is in reach. The priority-slime bonus is added
				// after this, so a weak slime can still score 1001.
				if (UnitDataArray[i].IsWeakEnemy()) {
					point = 1;
				}
				if (UnitDataArray[i].isSageUnit() && bAbilityRegistMagic) {
					point = 1;
				}
				if (UnitDataArray[unitOffs].m_bPrioritySlime && UnitDataArray[i].bSlime) {
					point += 1000;
				}
				if (point > point_max) {
					point_max = point;
					targetOffs = i;
				}
			}
		}
		ref_point = point_max;
		return targetOffs;
	}

	/// <summary>
	/// Picks the ally that most needs healing from tile (x, z), the healer included, and returns -1
	/// when no ally is below the heal threshold. For example, HP 30 of 100 gives a need of 70; this
	/// is halved for the healer itself and multiplied by ten for its boss, and then the spare
	/// movement is added.
	/// </summary>
	public int GetUnitOffsCanHealFrom(int unitOffs, int x, int z, ref int ref_point) {
		int i;
		int targetOffs;
		int point;
		int disSrc;
		int bossOffs = UnitDataArray[unitOffs].m_nAlgoBossOffs;
		disSrc = UnitDataArray[unitOffs].GetDis2Pos(x, z);
		targetOffs = -1;
		int point_max = -1;
		point = 0;
		for (i = 0; i < Defs.UNIT_DATA_MAX; ++i) {
			if (UnitDataArray[i].nType == UNIT_TYPE.vacant) {
				continue;
			}
			if (UnitDataArray[i].isHideUnit()) {
				continue;
			}
			if (!UnitDataArray[unitOffs].IsSameSideUnit(i, false)) {
				continue;
			}
			if (UnitDataArray[unitOffs].IsUnitInAttackArea(i, x, z, true)) {
				int hpRate = 100 - 100 * UnitDataArray[i].nHP / UnitDataArray[i].nMAXHP;
				if (hpRate > Defs.EXEC_HEAL_HPRATE) {
					point = hpRate;
					if (i == unitOffs) {
						point /= 2;
					}
					if (UnitDataArray[i].m_nBattleInfoOffs == bossOffs) {
						point *= 10;
					}
					point += UnitDataArray[unitOffs].nMove - disSrc;
					if (point > point_max) {
						point_max = point;
						targetOffs = i;
					}
				}
			}
		}
		ref_point = point_max;
		return targetOffs;
	}

	/// <summary>
	/// Scores possession targets in reach of tile (x, z). A closer target, higher attack power and
	/// more spare movement score higher. A unit already occupied by a slime gets a bonus of 500, so
	/// slimed units are strongly preferred.
	/// </summary>
	public int GetUnitOffsCanPossessionFrom(int unitOffs, int x, int z, ref int ref_point) {
		int i;
		int targetOffs;
		int point;
		int dis0;
		int disSrc;
		bool bESlime = UnitDataArray[unitOffs].nType == UNIT_TYPE.e_slime;
		disSrc = UnitDataArray[unitOffs].GetDis2Pos(x, z);
		targetOffs = -1;
		int point_max = -1;
		for (i = 0; i < Defs.UNIT_DATA_MAX; ++i) {
			if (i == unitOffs) {
				continue;
			}
			if (UnitDataArray[i].nType == UNIT_TYPE.vacant) {
				continue;
			}
			if (UnitDataArray[i].isHideUnit()) {
				continue;
			}
			if (!UnitDataArray[i].IsPossessionTargetUnit(bESlime)) {
				continue;
			}
			if (UnitDataArray[unitOffs].IsUnitInAttackArea(i, x, z, true)) {
				dis0 = UnitDataArray[unitOffs].GetDis2Unit(i);
				point = 100 - dis0;
				point += UnitDataArray[i].nAttackPow;
				point += UnitDataArray[unitOffs].nMove - disSrc;
				if (UnitDataArray[i].nSlimedType > 0) {
					point += 500;
				}
				if (point > point_max) {
					point_max = point;
					targetOffs = i;
				}
			}
		}
		ref_point = point_max;
		return targetOffs;
	}

	/************************************************/

	public void SetMaterial_EndMarker(GameObject obj) {
		// These setters share one material asset per marker type through sharedMaterial, so every
		// marker of a type looks the same, and editing the material affects them all.
		obj.renderer.sharedMaterial = materialEndMarker;
	}

	public void SetMaterial_AttrUpArrowMarker(GameObject obj) {
		obj.renderer.sharedMaterial = materialAttrUpMarker;
	}

	public void SetMaterial_AttrUpLabelMarker(GameObject obj) {
		obj.renderer.sharedMaterial = materialAttrUpLabelMarker;
	}

	public void SetMaterial_AttrDownArrowMarker(GameObject obj) {
		obj.renderer.sharedMaterial = materialAttrDownMarker;
	}

	public void SetMaterial_AttrDownLabelMarker(GameObject obj) {
		obj.renderer.sharedMaterial = materialAttrDownLabelMarker;
	}

	public void SetMaterial_MatchMarker(GameObject obj) {
		obj.renderer.sharedMaterial = materialMatchMarker;
	}

	public void SetMaterial_StatusBadMarker(GameObject obj) {
		obj.renderer.sharedMaterial = materialStatusBadMarker;
	}

	public void SetMaterial_StatusLoveMarker(GameObject obj) {
		obj.renderer.sharedMaterial = materialStatusLoveMarker;
	}

	public void SetMaterial_StatusMoneyMarker(GameObject obj) {
		obj.renderer.sharedMaterial = materialStatusMoneyMarker;
	}

	public void SetMaterial_StatusGooMarker(GameObject obj) {
		obj.renderer.sharedMaterial = materialStatusGooMarker;
	}

	/************************************************/

	private void UpdateUnit() {
		for (int i = 0; i < Defs.UNIT_DATA_MAX; ++i) {
			if (UnitDataArray[i].nType == UNIT_TYPE.vacant) {
				continue;
			}
			UnitDataArray[i].UpdateUnit();
		}
	}

	/// <summary>
	/// Starts a turn by checking, in slot order, the units of the side whose turn it is for effects
	/// that run at the start of the turn.
	/// </summary>
	public void StartTurnStartProcess() {
		nBattleMode = BATTLE_MODE.turn_start;
		//  check exist turn_start unit
		m_nTurnStartCheckUnitOffs = 0;
		TurnStart_CheckUnitNext();
	}

	/// <summary>
	/// Resumable scan that stops at the first unit of the turn's side whose bOnFlag is set, shows
	/// it and starts its flag recovery. The next call resumes after that unit. When no such unit
	/// remains, unit selection begins.
	/// </summary>
	public void TurnStart_CheckUnitNext() {
		int offs;
		for (offs = m_nTurnStartCheckUnitOffs; offs < Defs.UNIT_DATA_MAX; ++offs) {
			if (UnitDataArray[offs].nType == UNIT_TYPE.vacant) {
				continue;
			}
			if (m_bSlimeTurn) {
				if (UnitDataArray[offs].IsEnemyUnit()) {
					continue;
				}
			} else {
				if (UnitDataArray[offs].IsMyUnit()) {
					continue;
				}
			}
			UnitDataArray[offs].TurnStartCheck();
			if (UnitDataArray[offs].bOnFlag == true) {
				SetCursor2Unit(offs);
				UnitDataArray[offs].StartUnitFlagRecover();
				m_nTurnStartCheckUnitOffs = offs + 1;
				break;
			}
		}
		if (offs == Defs.UNIT_DATA_MAX) {
			StartSelectUnit();
		}
	}

	/// <summary>
	/// Adds the unit standing on (x, z) to the target arrays if it is a valid target for the active
	/// unit. At most five tiles are checked per action, which matches the array size.
	/// </summary>
	public void CheckExistUnitTarget(int x, int z, UNIT_TARGET targetType, int maxHeight) {
		if (!UnitDataArray[nCurrentUnitOffs].IsExistUnitTarget(x, z, targetType, maxHeight)) {
			return;
		}
		m_nAttackTargetUnitOffs[m_nAttackTargetNum] = BattleFieldComponent.nCurrentFieldUnitOffs[z][x];
		m_nAttackPosArrayX[m_nAttackTargetNum] = x;
		m_nAttackPosArrayZ[m_nAttackTargetNum] = z;
		++m_nAttackTargetNum;
	}

	/// <summary>
	/// Computes the damage for every target before any animation plays. Only a single-target attack
	/// that leaves its target alive gets a counterattack. A player hit on a unit with a betrayal
	/// status clears that status.
	/// </summary>
	private void StartUnitAttack() {
		nBattleResult_counter = -1;
		if (m_nAttackTargetNum == 1) {
			UnitDataArray[nCurrentUnitOffs].SetUnitDir2Unit(m_nAttackTargetUnitOffs[0]);
		}
		EraseEnemyUnitTmpMarkerAll();

		BattleWinComponent.Open(nCurrentUnitOffs, m_nAttackTargetUnitOffs[0]);
		StatusWinComponent.SetDisp(false);

		for (int i = 0; i < m_nAttackTargetNum; ++i) {
			nBattleResult_damage[i] = UnitDataArray[nCurrentUnitOffs].CalcAttackResult(m_nAttackTargetUnitOffs[i]);
			if (m_nAttackTargetNum == 1) {
				if (UnitDataArray[m_nAttackTargetUnitOffs[i]].nHP > nBattleResult_damage[i]) {
					nBattleResult_counter = UnitDataArray[m_nAttackTargetUnitOffs[i]].CalcCounterResult(nCurrentUnitOffs);
				}
			}
			if (UnitDataArray[m_nAttackTargetUnitOffs[i]].m_nStatus == UNIT_STATUS.betrayal_L ||
				UnitDataArray[m_nAttackTargetUnitOffs[i]].m_nStatus == UNIT_STATUS.betrayal_M ||
				UnitDataArray[m_nAttackTargetUnitOffs[i]].m_nStatus == UNIT_STATUS.betrayal_K) {
				if (UnitDataArray[nCurrentUnitOffs].IsMyUnit()) {
					UnitDataArray[m_nAttackTargetUnitOffs[i]].ResetUnitStatus();
				}
			}
		}
		UnitDataArray[nCurrentUnitOffs].SetBattleDone();
	}

	/// <summary>
	/// Computes the recovery amounts and hands control to the recover step machine, which
	/// UpdateBattle runs while in recover mode.
	/// </summary>
	private void StartUnitHeal() {
		for (int i = 0; i < m_nAttackTargetNum; ++i) {
			nBattleResult_recover[i] = UnitDataArray[nCurrentUnitOffs].CalcRecoverResult(m_nAttackTargetUnitOffs[i]);
		}
		if (m_nAttackTargetNum == 1) {
			UnitDataArray[nCurrentUnitOffs].SetUnitDir2Unit(m_nAttackTargetUnitOffs[0]);
		}
		EraseEnemyUnitTmpMarkerAll();
		nBattleMode = BATTLE_MODE.recover;
		m_nUnitRecoverProcessStep = 0;
		m_fUnitRecoverProcessCounter = 0.0f;
	}

	/// <summary>
	/// A unit in possession mode skips target gathering and possesses the unit its algorithm chose.
	/// Otherwise it collects targets at the map cursor: one tile for single range, the plus shape
	/// for wider range.
	/// </summary>
	public void StartUnitAttackProcess() {
		ActionButtonComponent.InitButtons();
		UnitDataArray[nCurrentUnitOffs].SetUnitAction(UNIT_ACTION.wait);
		if (UnitDataArray[nCurrentUnitOffs].m_bPossessionMode) {
			m_nAttackTargetNum = 1;
			int enemyOffs = UnitDataArray[nCurrentUnitOffs].nAlgoUnitAttackUnitOffs;
			m_nAttackTargetUnitOffs[0] = enemyOffs;
			StartEnemyUnitPossession();
			return;
		}
		m_bAttackTypeHeal = UnitDataArray[nCurrentUnitOffs].nAttackType == UNIT_ATTACK.heal;
		m_bAttackTypeFar = UnitDataArray[nCurrentUnitOffs].nAttackLen > 1;
		m_nAttackTargetNum = 0;
		int cursorX = BattleFieldComponent.nMapCursorX;
		int cursorZ = BattleFieldComponent.nMapCursorZ;
		UNIT_TARGET targettype = UnitDataArray[nCurrentUnitOffs].m_nAttackTargetType;
		int heightmax = UnitDataArray[nCurrentUnitOffs].GetAttackableHeight();
		if (UnitDataArray[nCurrentUnitOffs].nAttackRange <= 1) {
			CheckExistUnitTarget(cursorX, cursorZ, targettype, heightmax);
		} else {
			CheckExistUnitTarget(cursorX, cursorZ, targettype, heightmax);
			CheckExistUnitTarget(cursorX+1, cursorZ, targettype, heightmax);
			CheckExistUnitTarget(cursorX-1, cursorZ, targettype, heightmax);
			CheckExistUnitTarget(cursorX, cursorZ+1, targettype, heightmax);
			CheckExistUnitTarget(cursorX, cursorZ-1, targettype, heightmax);
		}
		if (m_bAttackTypeHeal) {
			StartUnitHeal();
		} else {
			StartUnitAttack();
		}
	}

	/// <summary>
	/// Recovery runs on a counter that is never reset between steps. Recovery starts on the first
	/// frame, the HP display refreshes after 1.5 s, and the action ends after 2.5 s.
	/// </summary>
	public void UpdateUnitRecoverProcess() {
		int i;
		switch (m_nUnitRecoverProcessStep) {
			case 0:
				for (i = 0; i < m_nAttackTargetNum; ++i) {
					UnitDataArray[m_nAttackTargetUnitOffs[i]].StartUnitRecover(nBattleResult_recover[i]);
				}
				UnitDataArray[nCurrentUnitOffs].nAttackCount++;
				m_nUnitRecoverProcessStep = 1;
				break;
			case 1:
				if (m_fUnitRecoverProcessCounter > 1.5f) {
					for (i = 0; i < m_nAttackTargetNum; ++i) {
						StatusWinComponent.RefreshHP(UnitDataArray[m_nAttackTargetUnitOffs[i]]);
					}
					m_nUnitRecoverProcessStep = 2;
				}
				break;
			case 2:
				if (m_fUnitRecoverProcessCounter > 2.5f) {
					EndCurrentUnitAction();
				}
				break;
		}
		m_fUnitRecoverProcessCounter += Time.deltaTime;
	}

	/// <summary>
	/// Decides the outcome once, before any animation. Ending battles and possibilities of 100 or
	/// more always succeed, and 0 or less always fails. Otherwise a roll from 0 to 99 succeeds
	/// below the possibility, so 30 succeeds on 30 of the 100 values.
	/// </summary>
	public void StartUnitOccupyProcess(int nTargetUnitOffs = -1) {
		m_nOccupiedUnitOffs	= nTargetUnitOffs;
		if (m_nOccupiedUnitOffs == -1) {
			m_nOccupiedUnitOffs = BattleFieldComponent.GetUnitOffsOnCursor();
		}
		m_bOccupyByEnemy = false;
		if (BattleInfoTable.IsCurrentDataEnding()) {
			m_bOccupySuccess = true;
		} else if (UnitDataArray[m_nOccupiedUnitOffs].m_nOccupyPossibility >= 100) {
			m_bOccupySuccess = true;
		} else if (UnitDataArray[m_nOccupiedUnitOffs].m_nOccupyPossibility <= 0) {
			m_bOccupySuccess = false;
		} else {
			//  random check
			int dice = Random.Range(0, 100);
			if (dice < UnitDataArray[m_nOccupiedUnitOffs].m_nOccupyPossibility) {
				m_bOccupySuccess = true;
			} else {
				m_bOccupySuccess = false;
			}
		}
		if (DebugHandlerComponent.bDebugNeverEnd) {
			m_bOccupySuccess = true;
		}
		nBattleMode = BATTLE_MODE.occupy;
		m_nUnitOccupyProcessStep = 0;
		m_fUnitOccupyProcessCounter = 0.0f;
		BattleFieldComponent.DispFingerUnitCursor(false);
		// From area 4 on, the occupied unit is marked as having battled as soon as the attempt
		// starts, whether it succeeds or not.
		if (AreaInfoTable.m_nCurrentAreaID >= 4) {
			UnitDataArray[m_nOccupiedUnitOffs].SetBattleDone();
		}
	}

	/// <summary>
	/// Occupy sequence. Step 0 zooms in and step 5 waits for the zoom. Step 10 plays the jump, then
	/// either succeeds or moves to the failure steps: step 30 jumps back, and step 40 shows a slime
	/// leaving. Step 50 shows the result, and step 55 waits for the zoom-out and hands control on.
	/// </summary>
	public void UpdateUnitOccupyProcess() {
		float jumpRate;
		Vector3	unitPos;
		switch (m_nUnitOccupyProcessStep) {
			case 0:
				ActionButtonComponent.InitButtons();
				MainCameraComponent.StartZoomInUnit(m_nOccupiedUnitOffs);
				m_nUnitOccupyProcessStep = 5;
				m_fUnitOccupyProcessCounter = 0.0f;
				UnitDataArray[nCurrentUnitOffs].SetUnitDir2Unit(m_nOccupiedUnitOffs);
				UnitDataArray[m_nOccupiedUnitOffs].SetUnitDir2Unit(nCurrentUnitOffs);
				UnitDataArray[nCurrentUnitOffs].SetUnitAction(UNIT_ACTION.occupy);
				UnitDataArray[m_nOccupiedUnitOffs].SetUnitAction(UNIT_ACTION.occupy);
				UNIT_SPRITE_DIR td = UnitDataArray[m_nOccupiedUnitOffs].GetUnitSpriteDir();
				m_bOccupiedUnitLookLeft = (td == UNIT_SPRITE_DIR.FrontLeft || td == UNIT_SPRITE_DIR.BackRight);

				UnitDataArray[nCurrentUnitOffs].PlayOccupyAnime(0, !m_bOccupiedUnitLookLeft);
				UnitDataArray[m_nOccupiedUnitOffs].PlayOccupiedAnime(0, m_bOccupiedUnitLookLeft);
				UnitDataArray[nCurrentUnitOffs].unitQuad.transform.SetLocalPositionZ(-0.001f);
				break;
			case 5:
				// Moves on when the zoom-in finishes, at once in high-speed mode, or after 6 s so
				// that a stuck camera cannot stall the battle.
				if (MainCameraComponent.bCameraZoomInUnit == false || GameData.m_bHighSpeedMode || m_fUnitOccupyProcessCounter > 6.0f) {
					UnitDataArray[nCurrentUnitOffs].PlayOccupyAnime(1, !m_bOccupiedUnitLookLeft);
					UnitDataArray[m_nOccupiedUnitOffs].PlayOccupiedAnime(1, m_bOccupiedUnitLookLeft);
					m_nUnitOccupyProcessStep = 10;
					m_fUnitOccupyProcessCounter = 0.0f;
					m_posOccupyUnit_S = UnitDataArray[nCurrentUnitOffs].unitObj.transform.localPosition;
					m_posOccupyUnit_T = UnitDataArray[m_nOccupiedUnitOffs].unitObj.transform.localPosition;
					UnitDataArray[nCurrentUnitOffs].DispShadow(false);
					m_bPlayedOccupyJumpSE = false;
					m_bPlayedOccupySE = false;
				}
				break;
			case 10:
				if (m_bPlayedOccupyJumpSE == false && m_fUnitOccupyProcessCounter > m_fOccupyJumpSEStartTime) {
					AudioHandler.se.PlayOneShot(SEID.occupy_jump);
					m_bPlayedOccupyJumpSE = true;
				}
				if (m_bPlayedOccupySE == false && m_fUnitOccupyProcessCounter > m_fOccupySEStartTime) {
					SEID seid;
					if (UnitDataArray[m_nOccupiedUnitOffs].GetGenderType() == GENDER_TYPE.female) {
						if (GameData.m_bHighSpeedMode) {
							if (m_bOccupySuccess) {
								seid = SEID.occupy_w_f;
							} else {
								seid = SEID.occupy_w_f2;
							}
						} else if (m_bOccupySuccess) {
							seid = SEID.occupy_w_s;
						} else {
							seid = SEID.occupy_w_f;
						}
					} else {
						if (GameData.m_bHighSpeedMode) {
							if (m_bOccupySuccess) {
								seid = SEID.occupy_m_f;
							} else {
								seid = SEID.occupy_m_f2;
							}
						} else if (m_bOccupySuccess) {
							seid = SEID.occupy_m_s;
						} else {
							seid = SEID.occupy_m_f;
						}
					}
					AudioHandler.se.PlayOneShot(seid);
					m_bPlayedOccupySE = true;
				}
				if (m_fUnitOccupyProcessCounter > m_fOccupyJumpStartTime) {
					if (m_fUnitOccupyProcessCounter > m_fOccupyJumpStartTime + m_fOccupyJumpTime) {
						jumpRate = 1.0f;
					} else {
						// The jump progress goes from 0 to 1 over m_fOccupyJumpTime, and the
						// height adds sin(pi * progress) times the jump height. At the halfway
						// point, with a height of 0.5, the unit is 0.5 above the straight line.
						jumpRate = (m_fUnitOccupyProcessCounter - m_fOccupyJumpStartTime) / m_fOccupyJumpTime;
					}
					unitPos = Vector3.Lerp(m_posOccupyUnit_S, m_posOccupyUnit_T, jumpRate);
					unitPos.y += m_fOccupyJumpHeight * Mathf.Sin(jumpRate * Mathf.PI);
					if (UnitDataArray[m_nOccupiedUnitOffs].nType == UNIT_TYPE.knight) {
						unitPos.y += m_fKnightOccupyHeightAmend;
					}
					UnitDataArray[nCurrentUnitOffs].SetPosWhileJumping(unitPos);
				}
				if (m_bOccupySuccess) {
					// Success takes effect only after 7.05 s, once the jump and the sound effects
					// have played.
					if (m_fUnitOccupyProcessCounter > 7.05f) {
						UnitDataArray[m_nOccupiedUnitOffs].PlayOccupiedAnime(2, m_bOccupiedUnitLookLeft);
						if (m_bOccupyByEnemy) {
							SetUnitPossession(nCurrentUnitOffs, m_nOccupiedUnitOffs);
							if (m_nExitSlimeOffs == -1) {
								m_nUnitOccupyProcessStep = 50;
							} else {
								UnitDataArray[m_nExitSlimeOffs].SetQuadScale(0.0f, !m_bOccupiedUnitLookLeft);
								m_nUnitOccupyProcessStep = 40;
							}
						} else  {
							SetUnitSlimedON(nCurrentUnitOffs, m_nOccupiedUnitOffs);
							m_nUnitOccupyProcessStep = 50;
						}
						// Control moves to the occupied unit, so later steps and
						// EndCurrentUnitAction act on the unit that now holds the slime.
						nCurrentUnitOffs = m_nOccupiedUnitOffs;
						m_fUnitOccupyProcessCounter = 0.0f;
					}
				} else if (m_fUnitOccupyProcessCounter > m_fOcuupyFailTime) {
					UnitDataArray[nCurrentUnitOffs].SetUnitAnimeSpeed(0.0f);
					UnitDataArray[m_nOccupiedUnitOffs].SetUnitAnimeSpeed(0.0f);
					m_nUnitOccupyProcessStep = 30;
					m_fUnitOccupyProcessCounter = 0.0f;
				}
				break;
			case 30:
				if (m_fUnitOccupyProcessCounter < m_fOccupyJumpTime) {
					jumpRate = 1.0f - (m_fUnitOccupyProcessCounter / m_fOccupyJumpTime);
				} else {
					UnitDataArray[nCurrentUnitOffs].SetUnitAnimeSpeed(1.0f);
					UnitDataArray[m_nOccupiedUnitOffs].SetUnitAnimeSpeed(1.0f);
					UnitDataArray[nCurrentUnitOffs].PlayOccupyAnime(3, !m_bOccupiedUnitLookLeft);
					UnitDataArray[m_nOccupiedUnitOffs].PlayOccupiedAnime(0, m_bOccupiedUnitLookLeft);
					jumpRate = 0.0f;
					m_nUnitOccupyProcessStep = 50;
					// Starting step 50 at 0.2 leaves only 0.05 s before the result is shown.
					m_fUnitOccupyProcessCounter = 0.2f;
					UnitDataArray[nCurrentUnitOffs].DispShadow(true);
					UnitDataArray[nCurrentUnitOffs].unitQuad.transform.SetLocalPositionZ(0.0f);
				}
				unitPos = Vector3.Lerp(m_posOccupyUnit_S, m_posOccupyUnit_T, jumpRate);
				unitPos.y += m_fOccupyJumpHeight * Mathf.Sin(jumpRate * Mathf.PI);
				// The knight height offset is left out on the final frame so that the unit lands
				// exactly at its start position.
				if (UnitDataArray[m_nOccupiedUnitOffs].nType == UNIT_TYPE.knight && m_nUnitOccupyProcessStep != 50) {
					unitPos.y += m_fKnightOccupyHeightAmend;
				}
				UnitDataArray[nCurrentUnitOffs].SetPosWhileJumping(unitPos);
				break;
			case 40:
				if (m_fUnitOccupyProcessCounter < m_fOccupyJumpTime) {
					jumpRate = 1.0f - (m_fUnitOccupyProcessCounter / m_fOccupyJumpTime);
					// The slime coming out grows from zero to full size while it jumps back to the
					// possessor's former tile.
					UnitDataArray[m_nExitSlimeOffs].SetQuadScale(1.0f-jumpRate, !m_bOccupiedUnitLookLeft);
				} else {
					UnitDataArray[m_nExitSlimeOffs].PlayOccupyAnime(3, !m_bOccupiedUnitLookLeft);
					jumpRate = 0.0f;
					m_nUnitOccupyProcessStep = 50;
					m_fUnitOccupyProcessCounter = 0.2f;
					UnitDataArray[m_nExitSlimeOffs].SetQuadScale(1.0f, !m_bOccupiedUnitLookLeft);
				}
				unitPos = Vector3.Lerp(m_posOccupyUnit_S, m_posOccupyUnit_T, jumpRate);
				unitPos.y += m_fOccupyJumpHeight * Mathf.Sin(jumpRate * Mathf.PI);
				UnitDataArray[m_nExitSlimeOffs].SetPosWhileJumping(unitPos);
				break;
			case 50:
				if (m_fUnitOccupyProcessCounter > 0.25f) {
					if (m_bOccupyByEnemy) {
						AudioHandler.se.PlayOneShot(SEID.occupy_success);
					} else {

						//  NO MESSAGE FOR ENDING SEQ
						if (m_bOccupySuccess) {
							OccupyResultObj.GetComponent<UISprite>().spriteName = "07_ok"+EtcFunc.GetLangExt();
							AudioHandler.se.PlayOneShot(SEID.occupy_success);
						} else {
							OccupyResultObj.GetComponent<UISprite>().spriteName = "07_no"+EtcFunc.GetLangExt();
							AudioHandler.se.PlayOneShot(SEID.occupy_ng);
						}
						// The result sprite stays hidden in ending battles, although the sound
						// still plays.
						if (!BattleInfoTable.IsCurrentDataEnding()) {
							OccupyResultObj.SetActive(true);
						}
					}
					MainCameraComponent.EndZoomInUnit(nCurrentUnitOffs);
					m_nUnitOccupyProcessStep = 55;
					m_fUnitOccupyProcessCounter = 0.0f;
				}
				break;
			case 55:
				if (MainCameraComponent.bCameraZoomOutUnit == false || m_fUnitOccupyProcessCounter > 6.0f) {
					UnitDataArray[nCurrentUnitOffs].SetUnitAction(UNIT_ACTION.wait);
					UnitDataArray[nCurrentUnitOffs].PlayWaitAnime();
					if (!m_bOccupySuccess) {
						UnitDataArray[m_nOccupiedUnitOffs].SetUnitAction(UNIT_ACTION.wait);
						UnitDataArray[m_nOccupiedUnitOffs].PlayWaitAnime();
					}
					if (BattleInfoTable.IsCurrentDataEnding()) {
						nBattleMode = BATTLE_MODE.conv;
						OccupyResultObj.SetActive(false);
					} else if (m_bOccupyByEnemy) {
						// An enemy occupation on turn 0 hands off to the conversation. Later turns
						// mark the new unit done and restart the enemy scan from slot 0, because
						// the slots have changed.
						if (m_nCurrentTurnNo == 0) {
							nBattleMode = BATTLE_MODE.conv;
						} else {
							if (m_nExitSlimeOffs != -1) {
								UnitDataArray[m_nExitSlimeOffs].PlayWaitAnime();
							}
							UnitDataArray[nCurrentUnitOffs].SetActionEnd(true);
							m_bResetEnemyTurn = true;
							SetEnemyNextUnit();
						}
					} else {
						OccupyResultObj.SetActive(false);
						UnitDataArray[m_nOccupiedUnitOffs].SetBattleDone();
						// The first successful player occupation in the battle plays the occupy
						// conversation. This uses up the one-time flag.
						if (bEventFirstSlimed && m_bOccupySuccess && m_nConvID_occupy != -1) {
							ConvWinComponent.StartConvSet(m_nConvID_occupy, 4, nCurrentUnitOffs, true);
							BattleFieldComponent.EraseUnitBlock();
							bEventFirstSlimed = false;
						} else {
							EndCurrentUnitAction(m_bOccupySuccess);
						}
					}
				}
				break;
		}
		// Normal speed adds the frame time once, high-speed mode adds it twice, and the rapid
		// debug flag adds it six times.
		m_fUnitOccupyProcessCounter = m_fUnitOccupyProcessCounter + Time.deltaTime;
		if (DebugHandlerComponent.bDebugRapid) {
			m_fUnitOccupyProcessCounter = m_fUnitOccupyProcessCounter + (Time.deltaTime*5);
		} else if (GameData.m_bHighSpeedMode) {
			m_fUnitOccupyProcessCounter = m_fUnitOccupyProcessCounter + (Time.deltaTime);
		}
	}

	/// <summary>
	/// Enemy possession faces the chosen target, clears the markers, and enters the shared
	/// possession entry point as a non-slime possession.
	/// </summary>
	private void StartEnemyUnitPossession() {
		UnitDataArray[nCurrentUnitOffs].SetUnitDir2Unit(m_nAttackTargetUnitOffs[0]);
		EraseEnemyUnitTmpMarkerAll();
		StartUnitPossessionProcess(nCurrentUnitOffs, m_nAttackTargetUnitOffs[0], false);
	}

	/// <summary>
	/// Player possession targets the unit under the cursor. From area 4 on, that unit is marked as
	/// having battled at once, as with occupation.
	/// </summary>
	public void StartMyUnitPossession() {
		int targetOffs = BattleFieldComponent.GetUnitOffsOnCursor();
		StartUnitPossessionProcess(nCurrentUnitOffs, targetOffs, true);
		if (AreaInfoTable.m_nCurrentAreaID >= 4) {
			UnitDataArray[targetOffs].SetBattleDone();
		}
	}

	/// <summary>
	/// An e_slime source goes through the occupy sequence with success forced and the enemy flag
	/// set. Every other source uses the possession sequence.
	/// </summary>
	public void StartUnitPossessionProcess(int srcOffs, int targetOffs, bool bSlimePossession) {
		if (UnitDataArray[srcOffs].nType == UNIT_TYPE.e_slime) {
			m_bOccupyByEnemy = true;
			nCurrentUnitOffs = srcOffs;
			m_nOccupiedUnitOffs = targetOffs;
			m_bOccupySuccess = true;
			nBattleMode = BATTLE_MODE.occupy;
			m_nUnitOccupyProcessStep = 0;
			m_fUnitOccupyProcessCounter = 0.0f;
			BattleFieldComponent.DispFingerUnitCursor(false);
		} else {
			m_bSlimePossession = bSlimePossession;
			m_nPossessionUnitOffs_S = srcOffs;
			m_nPossessionUnitOffs_T = targetOffs;
			nBattleMode = BATTLE_MODE.possession;
			m_nUnitPossessionProcessStep = 0;
			m_fUnitPossessionProcessCounter = 0.0f;
			m_bActionAfterPossession = (UnitDataArray[srcOffs].nType == UNIT_TYPE.e_mazoku);
			BattleFieldComponent.DispFingerUnitCursor(false);
		}
	}

	/// <summary>
	/// Possession sequence: zoom in, jump onto the target, play the possessed animation, and after
	/// m_fPossessionEndTime apply either slimed or possessed. The sequence then zooms out and hands
	/// control on according to the battle and the kind of unit.
	/// </summary>
	public void UpdateUnitPossessionProcess() {
		float jumpRate;
		Vector3	unitPos;
		switch (m_nUnitPossessionProcessStep) {
			case 0:
				MainCameraComponent.StartZoomInUnit(m_nPossessionUnitOffs_T);
				m_nUnitPossessionProcessStep = 5;
				m_fUnitPossessionProcessCounter = 0.0f;
				UnitDataArray[m_nPossessionUnitOffs_S].SetUnitDir2Unit(m_nPossessionUnitOffs_T);
				UnitDataArray[m_nPossessionUnitOffs_T].SetUnitDir2Unit(m_nPossessionUnitOffs_S);
				UnitDataArray[m_nPossessionUnitOffs_S].SetUnitAction(UNIT_ACTION.occupy);
				UnitDataArray[m_nPossessionUnitOffs_T].SetUnitAction(UNIT_ACTION.occupy);
				UNIT_SPRITE_DIR td = UnitDataArray[m_nPossessionUnitOffs_T].GetUnitSpriteDir();
				m_bOccupiedUnitLookLeft = (td == UNIT_SPRITE_DIR.FrontLeft || td == UNIT_SPRITE_DIR.BackRight);

				UnitDataArray[m_nPossessionUnitOffs_S].PlayOccupyAnime(4, !m_bOccupiedUnitLookLeft);
				UnitDataArray[m_nPossessionUnitOffs_T].PlayOccupiedAnime(0, m_bOccupiedUnitLookLeft);

				UnitDataArray[m_nPossessionUnitOffs_S].unitQuad.transform.SetLocalPositionZ(-0.001f);
				break;
			case 5:
				if (MainCameraComponent.bCameraZoomInUnit == false || GameData.m_bHighSpeedMode || m_fUnitPossessionProcessCounter > 6.0f) {
					UnitDataArray[m_nPossessionUnitOffs_S].PlayOccupyAnime(5, !m_bOccupiedUnitLookLeft);
					m_nUnitPossessionProcessStep = 10;
					m_fUnitPossessionProcessCounter = 0.0f;
					m_posOccupyUnit_S = UnitDataArray[m_nPossessionUnitOffs_S].unitObj.transform.localPosition;
					m_posOccupyUnit_T = UnitDataArray[m_nPossessionUnitOffs_T].unitObj.transform.localPosition;
					UnitDataArray[m_nPossessionUnitOffs_S].DispShadow(false);
					m_bPlayedOccupyJumpSE = false;
					m_bPlayedOccupySE = false;
				}
				break;
			case 10:
				if (m_bPlayedOccupyJumpSE == false && m_fUnitPossessionProcessCounter > m_fPossessionJumpSEStartTime) {
					AudioHandler.se.PlayOneShot(SEID.occupy_jump);
					m_bPlayedOccupyJumpSE = true;
				}
				if (m_bPlayedOccupySE == false && m_fUnitPossessionProcessCounter > m_fPossessionSEStartTime) {
					AudioHandler.se.PlayOneShot(SEID.possession_1);
					m_bPlayedOccupySE = true;
				}
				if (m_fUnitPossessionProcessCounter > m_fPossessionJumpStartTime) {
					if (m_fUnitPossessionProcessCounter > m_fPossessionJumpStartTime + m_fOccupyJumpTime) {
						jumpRate = 1.0f;
					} else {
						jumpRate = (m_fUnitPossessionProcessCounter - m_fPossessionJumpStartTime) / m_fOccupyJumpTime;
					}
					unitPos = Vector3.Lerp(m_posOccupyUnit_S, m_posOccupyUnit_T, jumpRate);
					unitPos.y += m_fOccupyJumpHeight * Mathf.Sin(jumpRate * Mathf.PI);
					if (UnitDataArray[m_nPossessionUnitOffs_T].nType == UNIT_TYPE.knight) {
						unitPos.y += m_fKnightOccupyHeightAmend;
					}
					UnitDataArray[m_nPossessionUnitOffs_S].SetPosWhileJumping(unitPos);
				}
				if (m_fUnitPossessionProcessCounter > m_fPossessionedAnimeStartTime) {
					UnitDataArray[m_nPossessionUnitOffs_T].PlayOccupiedAnime(2, m_bOccupiedUnitLookLeft);
					m_nUnitPossessionProcessStep = 20;
					m_fUnitPossessionProcessCounter = 0.0f;
				}
				break;
			case 20:
				if (m_fUnitPossessionProcessCounter > m_fPossessionEndTime) {
					// A player possession makes the target a slimed unit, and an enemy possession
					// makes it possessed. In both cases the source unit's object is destroyed.
					if (m_bSlimePossession) {
						SetUnitSlimedON(m_nPossessionUnitOffs_S, m_nPossessionUnitOffs_T, true);
					} else {
						SetUnitPossession(m_nPossessionUnitOffs_S, m_nPossessionUnitOffs_T);
					}
					AudioHandler.se.PlayOneShot(SEID.possession_2);
					m_nUnitPossessionProcessStep = 50;
					m_fUnitPossessionProcessCounter = 0.0f;
				}
				break;
			case 50:
				if (m_fUnitPossessionProcessCounter > 0.25f) {
					MainCameraComponent.EndZoomInUnit(m_nPossessionUnitOffs_T);
					m_nUnitPossessionProcessStep = 55;
					m_fUnitPossessionProcessCounter = 0.0f;
				}
				break;
			case 55:
				if (MainCameraComponent.bCameraZoomOutUnit == false || m_fUnitPossessionProcessCounter > 6.0f) {
					if (m_bSlimePossession) {
						UnitDataArray[m_nPossessionUnitOffs_T].SetUnitAction(UNIT_ACTION.wait);
						UnitDataArray[m_nPossessionUnitOffs_T].PlayWaitAnime();
						UnitDataArray[m_nPossessionUnitOffs_T].SetBattleDone();
						EndCurrentUnitAction();
					} else if (BattleInfoTable.m_nCurrentBattleInfoID == Defs.BATTLEINFOID_NORMAL_54 || BattleInfoTable.m_nCurrentBattleInfoID == Defs.BATTLEINFOID_CHALLENGE_54) {
						nBattleMode = BATTLE_MODE.conv;
						if (BattleInfoTable.m_nCurrentBattleInfoID == Defs.BATTLEINFOID_CHALLENGE_54) {
							UnitDataArray[m_nPossessionUnitOffs_T].m_bPrioritySlime = true;
						}
					} else {
						UnitDataArray[m_nPossessionUnitOffs_T].PlayWaitAnime();
						if (m_bActionAfterPossession) {
							UnitDataArray[m_nPossessionUnitOffs_T].EraseCommonMarker();
							SetActiveUnit(m_nPossessionUnitOffs_T, false);
							m_bResetEnemyTurn = true;
						} else {
							UnitDataArray[m_nPossessionUnitOffs_T].SetActionEnd(true);
							SetEnemyNextUnit();
						}
					}
				}
				break;
		}
		m_fUnitPossessionProcessCounter = m_fUnitPossessionProcessCounter + Time.deltaTime;
		if (DebugHandlerComponent.bDebugRapid) {
			m_fUnitPossessionProcessCounter = m_fUnitPossessionProcessCounter + (Time.deltaTime*5);
		} else if (GameData.m_bHighSpeedMode) {
			m_fUnitPossessionProcessCounter = m_fUnitPossessionProcessCounter + (Time.deltaTime);
		}
	}

	/// <summary>
	/// Applies the active unit's ability to one target and returns false if the target resists. A
	/// resistance check decides before any effect, so a resisted use changes nothing.
	/// </summary>
	public bool UseAbility(int targetOffs) {
		ABILITY_TYPE ability = UnitDataArray[nCurrentUnitOffs].m_nAbility;
		ABILITY_REGTYPE regType = UnitDataArray[targetOffs].m_nAbilityRegType;
		UNIT_TYPE type = UnitDataArray[targetOffs].nType;
		int status = AbilityParam.GetAbilityParam_giveStatus(ability);
		int time = AbilityParam.GetAbilityParam_Time(ability);
		bool bPossessionUnit = UnitDataArray[targetOffs].m_nPossessionType > 0;
		bool bRegist = false;
		// Resistance depends on the ability. Melt abilities are resisted by all, all2 and melt
		// resistance and by naked units. Thief and strong melt are resisted by all, all2 and naked
		// units. Charm-type abilities are resisted by all, all2 and charm resistance, by dark-side
		// units and by possessed units. Adhesive is resisted only by all2.
		switch (ability) {
			case ABILITY_TYPE.c_perverted_melt:
			case ABILITY_TYPE.c_melt:
				if (regType == ABILITY_REGTYPE.all) {
					bRegist = true;
				}
				if (regType == ABILITY_REGTYPE.all2) {
					bRegist = true;
				}
				if (regType == ABILITY_REGTYPE.melt) {
					bRegist = true;
				}
				if (type == UNIT_TYPE.naked_m || type == UNIT_TYPE.naked_w) {
					bRegist = true;
				}
				break;
			case ABILITY_TYPE.c_thief:
			case ABILITY_TYPE.c_strong_melt:
				if (regType == ABILITY_REGTYPE.all) {
					bRegist = true;
				}
				if (regType == ABILITY_REGTYPE.all2) {
					bRegist = true;
				}
				if (type == UNIT_TYPE.naked_m || type == UNIT_TYPE.naked_w) {
					bRegist = true;
				}
				break;
			case ABILITY_TYPE.c_merchant:
			case ABILITY_TYPE.c_girl:
			case ABILITY_TYPE.c_charm:
			case ABILITY_TYPE.c_strong_charm:
			case ABILITY_TYPE.c_king:
				if (regType == ABILITY_REGTYPE.all) {
					bRegist = true;
				}
				if (regType == ABILITY_REGTYPE.all2) {
					bRegist = true;
				}
				if (regType == ABILITY_REGTYPE.charm) {
					bRegist = true;
				}
				if (UnitDataArray[targetOffs].m_bDarkSide) {
					bRegist = true;
				}
				if (bPossessionUnit) {
					bRegist = true;
				}
				break;
			case ABILITY_TYPE.c_adhesive:
				if (regType == ABILITY_REGTYPE.all2) {
					bRegist = true;
				}
				break;
		}
		if (bRegist) {
			return false;
		}
		// Abilities that give a status apply it for the ability's duration. A value of -1 means
		// the ability gives no status.
		if (status != -1) {
			UnitDataArray[targetOffs].SetUnitStatus((UNIT_STATUS)status, time);
			UnitDataArray[targetOffs].SetUnitAction(UNIT_ACTION.auto_next);
			UnitDataArray[targetOffs].StartEffectOnUnit(EFFECT_TYPE.stat_bad);
		}
		switch (ability) {
			case ABILITY_TYPE.c_speedup:
				UnitDataArray[targetOffs].AddMove();
				UnitDataArray[targetOffs].SetUnitAction(UNIT_ACTION.auto_next);
				UnitDataArray[targetOffs].StartEffectOnUnit(EFFECT_TYPE.stat_good);
				AudioHandler.se.PlayOneShot(SEID.status_up);
				break;
			case ABILITY_TYPE.c_atup2:
				UnitDataArray[targetOffs].AddAT();
				UnitDataArray[targetOffs].SetUnitAction(UNIT_ACTION.auto_next);
				UnitDataArray[targetOffs].StartEffectOnUnit(EFFECT_TYPE.stat_good);
				AudioHandler.se.PlayOneShot(SEID.status_up);
				break;
			case ABILITY_TYPE.c_dfup2:
				UnitDataArray[targetOffs].AddDF();
				UnitDataArray[targetOffs].SetUnitAction(UNIT_ACTION.auto_next);
				UnitDataArray[targetOffs].StartEffectOnUnit(EFFECT_TYPE.stat_good);
				AudioHandler.se.PlayOneShot(SEID.status_up);
				break;
			case ABILITY_TYPE.c_magicup2:
				UnitDataArray[targetOffs].AddMP();
				UnitDataArray[targetOffs].SetUnitAction(UNIT_ACTION.auto_next);
				UnitDataArray[targetOffs].StartEffectOnUnit(EFFECT_TYPE.stat_good);
				AudioHandler.se.PlayOneShot(SEID.status_up);
				break;
			// Melt works in stages: a clothed unit becomes an underwear unit of its gender, and an
			// underwear unit becomes naked. Strong melt goes straight to naked.
			case ABILITY_TYPE.c_melt:
			case ABILITY_TYPE.c_perverted_melt:
			case ABILITY_TYPE.c_thief:
				if (type == UNIT_TYPE.underwear_m || type == UNIT_TYPE.underwear_w) {
					if (UnitDataArray[targetOffs].GetGenderType() == GENDER_TYPE.male) {
						UnitDataArray[targetOffs].ChangeUnitType(UNIT_TYPE.naked_m, 4, -1);
					} else {
						UnitDataArray[targetOffs].ChangeUnitType(UNIT_TYPE.naked_w, 4, -1);
					}
				} else {
					if (UnitDataArray[targetOffs].GetGenderType() == GENDER_TYPE.male) {
						UnitDataArray[targetOffs].ChangeUnitType(UNIT_TYPE.underwear_m, 4, -1);
					} else {
						UnitDataArray[targetOffs].ChangeUnitType(UNIT_TYPE.underwear_w, 4, -1);
					}
				}
				UnitDataArray[targetOffs].SetUnitAction(UNIT_ACTION.auto_next);
				UnitDataArray[targetOffs].StartEffectOnUnit(EFFECT_TYPE.stat_bad);
				AudioHandler.se.PlayOneShot(SEID.status_down);
				break;
			case ABILITY_TYPE.c_strong_melt:
				if (UnitDataArray[targetOffs].GetGenderType() == GENDER_TYPE.male) {
					UnitDataArray[targetOffs].ChangeUnitType(UNIT_TYPE.naked_m, 4, -1);
				} else {
					UnitDataArray[targetOffs].ChangeUnitType(UNIT_TYPE.naked_w, 4, -1);
				}
				UnitDataArray[targetOffs].SetUnitAction(UNIT_ACTION.auto_next);
				UnitDataArray[targetOffs].StartEffectOnUnit(EFFECT_TYPE.stat_bad);
				AudioHandler.se.PlayOneShot(SEID.status_down);
				break;
		}
		return true;
	}

	public void AddAbilityCount(int offs) {
		UnitDataArray[offs].m_nAbilityCount++;
	}

	/// <summary>
	/// Collects targets at the cursor the same way as an attack and applies the ability to each. It
	/// stops at the first target that resists, after any earlier targets were already affected, and
	/// returns false, as it also does for teleport.
	/// </summary>
	public bool StartUseAbilityProcess() {
		m_nAttackTargetNum = 0;
		int cursorX = BattleFieldComponent.nMapCursorX;
		int cursorZ = BattleFieldComponent.nMapCursorZ;
		UNIT_TARGET targettype = UnitDataArray[nCurrentUnitOffs].m_nAbilityTargetType;
		int heightmax = UnitDataArray[nCurrentUnitOffs].GetAttackableHeight();
		if (UnitDataArray[nCurrentUnitOffs].m_nAbilityRange <= 1) {
			CheckExistUnitTarget(cursorX, cursorZ, targettype, heightmax);
		} else {
			CheckExistUnitTarget(cursorX, cursorZ, targettype, heightmax);
			CheckExistUnitTarget(cursorX+1, cursorZ, targettype, heightmax);
			CheckExistUnitTarget(cursorX-1, cursorZ, targettype, heightmax);
			CheckExistUnitTarget(cursorX, cursorZ+1, targettype, heightmax);
			CheckExistUnitTarget(cursorX, cursorZ-1, targettype, heightmax);
		}
		int i;
		int targetOffs = 0;
		for (i = 0; i < m_nAttackTargetNum; ++i) {
			targetOffs = m_nAttackTargetUnitOffs[i];
			bool bUse = UseAbility(targetOffs);
			if (bUse == false) {
				OpenMesWin(Strs.GetMesStr(MESSTR_ID.ability_regist));
				return false;
			}
			UnitDataArray[targetOffs].SetBattleDone();
		}
		// Teleport abilities do not use up a charge here. They switch to picking a destination,
		// and the charge is counted when the player confirms.
		if (UnitDataArray[nCurrentUnitOffs].m_nAbility == ABILITY_TYPE.c_teleport ||
			UnitDataArray[nCurrentUnitOffs].m_nAbility == ABILITY_TYPE.c_teleport_3 ||
			UnitDataArray[nCurrentUnitOffs].m_nAbility == ABILITY_TYPE.c_teleport_inf) {
			m_nTeleportUnitOffs = targetOffs;
			SetActionStep(ACTION_STEP.teleport_sel);
			return false;
		}

		AddAbilityCount(nCurrentUnitOffs);

		return true;
	}

	/// <summary>
	/// True when the slime is sun-attributed or matches the target's attribute. For example, a
	/// water slime on a water target returns true.
	/// </summary>
	public bool IsSlimedTypeHyper(ATTR_TYPE slimeAttr, ATTR_TYPE targetAttr) {
		if (slimeAttr == ATTR_TYPE.sun) {
			return true;
		} else if (slimeAttr == targetAttr) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// The target records which slime and slime record now occupy it. Then the slime's own unit
	/// object is removed.
	/// </summary>
	private void SetUnitSlimedON(int slimeOffs, int targetOffs, bool bFromPossession = false) {
		int slimeDataOffs = UnitDataArray[slimeOffs].nSlimeDataOffs;
		UnitDataArray[targetOffs].SetSlimed(slimeOffs, slimeDataOffs, bFromPossession);
		UnitDataArray[slimeOffs].DestroyObject();
	}

	/// <summary>
	/// The slime is revived first because ReviveSlime2 reads the target's slime data and saved
	/// values, which SetPossession may then replace.
	/// </summary>
	private void SetUnitPossession(int srcOffs, int targetOffs) {
		if (UnitDataArray[targetOffs].nSlimedType > 0) {
			m_nExitSlimeOffs = ReviveSlime2(targetOffs, srcOffs);
		} else {
			m_nExitSlimeOffs = -1;
		}
		UnitDataArray[targetOffs].SetPossession(srcOffs);
		UnitDataArray[srcOffs].DestroyObject();
	}

	/// <summary>
	/// Recreates a slime from a slimed unit on that unit's own tile, and returns the new slot or
	/// -1.
	/// </summary>
	public int ReviveSlime(int offs) {
		int nBattleInfoOffs = -1;
		if (UnitDataArray[offs].nSlimeDataOffs >= 0) {
			nBattleInfoOffs = SlimeDataTable.DataArray[UnitDataArray[offs].nSlimeDataOffs].nBattleInfoOffs;
		}
		int newOffs = CreateNewSlimeUnitDirect(
			UnitDataArray[offs].nSlimeDataOffs,
			UnitDataArray[offs].nPosX,
			UnitDataArray[offs].nPosZ,
			UnitDataArray[offs].nLookDir,
			nBattleInfoOffs);
		return newOffs;
	}

	/// <summary>
	/// Recreates the slime on the possessor's tile. It restores the ability limit and HP the slime
	/// had when it occupied the unit, where a saved value below 0 means nothing was saved.
	/// </summary>
	public int ReviveSlime2(int offs, int srcOffs) {
		int nBattleInfoOffs = -1;
		if (UnitDataArray[offs].nSlimeDataOffs >= 0) {
			nBattleInfoOffs = SlimeDataTable.DataArray[UnitDataArray[offs].nSlimeDataOffs].nBattleInfoOffs;
		}
		int newOffs = CreateNewSlimeUnitDirect(
			UnitDataArray[offs].nSlimeDataOffs,
			UnitDataArray[srcOffs].nPosX,
			UnitDataArray[srcOffs].nPosZ,
			UnitDataArray[srcOffs].nLookDir,
			nBattleInfoOffs);
		if (newOffs == -1) {
			return -1;
		}
		if (UnitDataArray[offs].m_nAbilityCountMaxBack >= 0) {
			UnitDataArray[newOffs].m_nAbilityCountMax = UnitDataArray[offs].m_nAbilityCountMaxBack;
		}
		if (UnitDataArray[offs].nHPBack >= 0) {
			UnitDataArray[newOffs].nHP = UnitDataArray[offs].nHPBack;
		}
		return newOffs;
	}

	/// <summary>
	/// Recreates the enemy that had been possessing a unit, using its table entry and the unit's
	/// tile. HP is limited to the new maximum, and during the enemy turn the unit is marked done so
	/// that it does not act again this turn.
	/// </summary>
	public int RevivePossession(int offs) {
		int nOffs = UnitDataArray[offs].m_nPossessionEnemyOffs;
		EnemyBattleInfo battleInfo = BattleInfoTable.DataArray[m_nBattleInfoID].EnemyInfoArray[nOffs];
		int level = battleInfo.level + BattleInfoTable.m_nCurrentBattleInfoLevel;
		int newOffs = CreateNewUnit(
			battleInfo.type,
			battleInfo.attr,
			level,
			UnitDataArray[offs].nPosX,
			UnitDataArray[offs].nPosZ,
			UnitDataArray[offs].nLookDir,
			nOffs);
		if (newOffs == -1) {
			return -1;
		}
		UnitDataArray[newOffs].SetAlgoParam(ALGO_TYPE.possession, 0, 0, ALGO_TYPE.active, -1, -1, -1, -1, -1, -1);
		UnitDataArray[newOffs].nHP = UnitDataArray[offs].m_nPossessionHP;
		if (UnitDataArray[newOffs].nHP > UnitDataArray[newOffs].nMAXHP) {
			UnitDataArray[newOffs].nHP = UnitDataArray[newOffs].nMAXHP;
		}
		UnitDataArray[newOffs].m_nEventConvID = battleInfo.eventConvID;
		if (!m_bSlimeTurn) {
			UnitDataArray[newOffs].SetActionEnd(true);
		}
		return newOffs;
	}

	/// <summary>
	/// Splits a slime into two units on the same tile. Each half gets half the HP, rounded down but
	/// never below 1: 7 gives 3 and 3, and 1 gives 1 and 1. The ability limit goes down by one, and
	/// the copy takes the lowered limit.
	/// </summary>
	public bool DivideSlime(int offs) {
		int x = UnitDataArray[offs].nPosX;
		int z = UnitDataArray[offs].nPosZ;
		int newOffs = CreateNewUnit(
			UnitDataArray[offs].nType,
			UnitDataArray[offs].nAttr,
			UnitDataArray[offs].nLevel,
			x, z,
			UnitDataArray[offs].nLookDir,
			-1);
		// During the player's turn the dividing slime is marked done even when the pool is full
		// and no copy is made.
		if (m_bSlimeTurn) {
			UnitDataArray[offs].SetActionEnd(true);
		}
		if (newOffs == -1) {
			return false;
		}
		UnitDataArray[newOffs].nMAXHP = UnitDataArray[offs].nMAXHP;
		UnitDataArray[newOffs].nSlimeDataOffs = UnitDataArray[offs].nSlimeDataOffs;
		int hp = UnitDataArray[offs].nHP / 2;
		if (hp <= 0) {
			hp = 1;
		}
		UnitDataArray[offs].nHP = hp;
		UnitDataArray[newOffs].nHP = hp;
		UnitDataArray[offs].m_nAbilityCountMax--;
		UnitDataArray[newOffs].m_nAbilityCountMax = UnitDataArray[offs].m_nAbilityCountMax;

		int px;
		int pz;
		px = 0;
		pz = 0;
		// The copy moves to the tile chosen by SetPos2Divide while its divide action plays.
		BattleFieldComponent.SetPos2Divide(x, z, ref px, ref pz);
		UnitDataArray[newOffs].m_nDividePosX = px;
		UnitDataArray[newOffs].m_nDividePosZ = pz;
		UnitDataArray[newOffs].SetUnitAction(UNIT_ACTION.divide);
		return true;
	}

	/// <summary>
	/// False while any unit is still dividing, taking damage, dying or waiting for an event.
	/// Callers wait for true before going on.
	/// </summary>
	public bool CheckAllUnitDamageEnd() {
		for (int i = 0; i < Defs.UNIT_DATA_MAX; ++i) {
			if (UnitDataArray[i].nType == UNIT_TYPE.vacant) {
				continue;
			}
			if (UnitDataArray[i].nUnitAction == UNIT_ACTION.divide) {
				return false;
			}
			if (UnitDataArray[i].nUnitAction == UNIT_ACTION.damage) {
				return false;
			}
			if (UnitDataArray[i].nUnitAction == UNIT_ACTION.dead) {
				return false;
			}
			if (UnitDataArray[i].nUnitAction == UNIT_ACTION.wait_event) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Starts the animations from the results already computed. A target that can divide splits
	/// instead of taking damage, and the attacker takes the counterattack the same way when there
	/// is one.
	/// </summary>
	public void StartDispUnitDamage() {
		int i;
		for (i = 0; i < m_nAttackTargetNum; ++i) {
			if (m_bAttackTypeHeal) {
				UnitDataArray[m_nAttackTargetUnitOffs[i]].StartUnitRecover(nBattleResult_recover[i]);
			} else if (UnitDataArray[m_nAttackTargetUnitOffs[i]].IsAbleDivide()) {
				UnitDataArray[m_nAttackTargetUnitOffs[i]].StartUnitDivide();
			} else {
				UnitDataArray[m_nAttackTargetUnitOffs[i]].StartUnitDamage(nBattleResult_damage[i], m_bAttackTypeFar);
			}
		}
		if (nBattleResult_counter >= 0) {
			if (UnitDataArray[nCurrentUnitOffs].IsAbleDivide()) {
				UnitDataArray[nCurrentUnitOffs].StartUnitDivide();
			} else {
				UnitDataArray[nCurrentUnitOffs].StartUnitDamage(nBattleResult_counter, false);
			}
		}
		UnitDataArray[nCurrentUnitOffs].nAttackCount++;
	}

	/// <summary>
	/// True if any unit on the field can be possessed by the given kind of possessor.
	/// </summary>
	public bool IsExistPossessionTarget(bool bESlime) {
		for (int i = 0; i < Defs.UNIT_DATA_MAX; ++i) {
			if (UnitDataArray[i].nType == UNIT_TYPE.vacant) {
				continue;
			}
			if (UnitDataArray[i].IsPossessionTargetUnit(bESlime)) {
				return true;
			}
		}
		return false;
	}

	public void PrepareActionButtons() {
		ActionButtonComponent = ActionButtonObject.GetComponent<ActionButtonHandler>();
		ActionButtonComponent.Prepare(gameObject);
	}

	public void DispActionButtons(bool bDisp) {
		ActionButtonObject.SetActive(bDisp);
	}

	public void SetActionButtons_unitSel() {
		ActionButtonComponent.SetButtons_unitSel();
	}

	/// <summary>
	/// The button either starts moving to the map cursor or confirms the position and opens the
	/// command step. In the second case a 0.5 s cooldown keeps the same tap from also ending the
	/// action.
	/// </summary>
	public void PushActionMoveButton() {
		if (nCurrentActionMoveButtonType_Move) {
			UnitDataArray[nCurrentUnitOffs].StartUnitMove(BattleFieldComponent.nMapCursorX, BattleFieldComponent.nMapCursorZ);
		} else {
			UnitDataArray[nCurrentUnitOffs].CheckTutorialTips();
			SetActionStep(ACTION_STEP.command);
			m_fButtonPushInterval = 0.5f;
		}
	}

	/// <summary>
	/// Refuses when the attack limit is used up. The attack table and recommended target are built
	/// only on the first press for this unit, and the cursor jumps to the recommended target if one
	/// exists.
	/// </summary>
	public void PushActionAttackButton() {
		if (UnitDataArray[nCurrentUnitOffs].GetAttackCountRest() == 0) {
			OpenMesWin(Strs.GetMesStr(MESSTR_ID.error_attack_limit));
			return;
		}
		if (m_bSetupTable_attack == false) {
			m_nRecommendTarget_attack = BattleFieldComponent.MakeUnitBlockTable_attack(nCurrentUnitOffs, true);
			m_bSetupTable_attack = true;
		}
		SetActionStep(ACTION_STEP.attack_sel);
		if (m_nRecommendTarget_attack != -1) {
			BattleFieldComponent.SetMapCursor(UnitDataArray[m_nRecommendTarget_attack].nPosX, UnitDataArray[m_nRecommendTarget_attack].nPosZ, false);
		}
	}

	/// <summary>
	/// Same pattern as the attack button, for abilities and their usage limit.
	/// </summary>
	public void PushActionAbilityButton() {
		if (UnitDataArray[nCurrentUnitOffs].GetAbilityCountRest() == 0) {
			OpenMesWin(Strs.GetMesStr(MESSTR_ID.error_ability_limit));
			return;
		}
		if (m_bSetupTable_ability == false) {
			m_nRecommendTarget_ability = BattleFieldComponent.MakeUnitBlockTable_ability(nCurrentUnitOffs, true);
			m_bSetupTable_ability = true;
		}
		SetActionStep(ACTION_STEP.ability_sel);
		if (m_nRecommendTarget_ability != -1) {
			BattleFieldComponent.SetMapCursor(UnitDataArray[m_nRecommendTarget_ability].nPosX, UnitDataArray[m_nRecommendTarget_ability].nPosZ, false);
		}
	}

	/// <summary>
	/// Occupation has no usage limit and only builds the change table once per active unit.
	/// </summary>
	public void PushActionOccupyButton() {
		if (m_bSetupTable_change == false) {
			m_nRecommendTarget_change = BattleFieldComponent.MakeUnitBlockTable_change(nCurrentUnitOffs, true);
			m_bSetupTable_change = true;
		}
		SetActionStep(ACTION_STEP.change_sel);
		if (m_nRecommendTarget_change != -1) {
			BattleFieldComponent.SetMapCursor(UnitDataArray[m_nRecommendTarget_change].nPosX, UnitDataArray[m_nRecommendTarget_change].nPosZ, false);
		}
	}

	public void PushActionEndButton() {
		if (m_fButtonPushInterval > 0) {
			return;
		}
		EndCurrentUnitAction();
		AudioHandler.se.PlayOneShot(SEID.click);
	}

	/// <summary>
	/// Confirms the selection for the current step. Each step checks the field status of the cursor
	/// tile first and shows a message instead of acting when the tile is not allowed.
	/// </summary>
	public void PushActionOKButton() {
		int distance;
		int enemyOffs;

		switch (nActionStep) {
			case ACTION_STEP.attack_sel:
				if (!BattleFieldComponent.GetFieldAttackStatus(BattleFieldComponent.nMapCursorX, BattleFieldComponent.nMapCursorZ)) {
					OpenMesWin(Strs.GetMesStr(MESSTR_ID.out_of_range));
					break;
				}
				int attackTargetNum;
				attackTargetNum = UnitDataArray[nCurrentUnitOffs].GetAttackTargetNum(BattleFieldComponent.nMapCursorX, BattleFieldComponent.nMapCursorZ);
				if (attackTargetNum > 0) {
					BattleFieldComponent.EraseUnitBlock();
					StartUnitAttackProcess();
				} else if (UnitDataArray[nCurrentUnitOffs].nAttackType == UNIT_ATTACK.heal) {
					OpenMesWin(Strs.GetMesStr(MESSTR_ID.no_recover_target));
				} else {
					OpenMesWin(Strs.GetMesStr(MESSTR_ID.no_attack_target));
				}
				break;
			case ACTION_STEP.change_sel:
				enemyOffs = BattleFieldComponent.GetUnitOffsOnCursor();
				// Manhattan distance from the active unit to the cursor. Occupation and possession
				// need exactly 1, meaning an orthogonally adjacent tile.
				distance = Mathf.Abs(UnitDataArray[nCurrentUnitOffs].nPosX - BattleFieldComponent.nMapCursorX) + Mathf.Abs(UnitDataArray[nCurrentUnitOffs].nPosZ - BattleFieldComponent.nMapCursorZ);
				if (!BattleFieldComponent.GetFieldChangeStatus(BattleFieldComponent.nMapCursorX, BattleFieldComponent.nMapCursorZ)) {
					OpenMesWin(Strs.GetMesStr(MESSTR_ID.out_of_range));
					return;
				}
				// Checks in this order: no target, own side, already occupied, already possessed.
				// After those checks, possession-type units possess, provided the target allows
				// it, and all other units occupy.
				if (enemyOffs < 0 || distance != 1) {
					OpenMesWin(Strs.GetMesStr(MESSTR_ID.no_occupy_target));
				} else if (UnitDataArray[enemyOffs].bSlime) {
					OpenMesWin(Strs.GetMesStr(MESSTR_ID.error_occupy_myside));
				} else if (UnitDataArray[enemyOffs].nSlimedType > 0) {
					OpenMesWin(Strs.GetMesStr(MESSTR_ID.occupied));
				} else if (UnitDataArray[enemyOffs].IsPossession()) {
					OpenMesWin(Strs.GetMesStr(MESSTR_ID.possessioned));
				} else if (UnitDataArray[nCurrentUnitOffs].IsPossessionAbilityType()) {
					if (!UnitDataArray[enemyOffs].IsAblePossessionUnit()) {
						OpenMesWin(Strs.GetMesStr(MESSTR_ID.ng_possession));
					} else {
						BattleFieldComponent.EraseUnitBlock();
						EraseUnitAttachNumAll();
						EraseEnemyUnitTmpMarkerAll();
						StartMyUnitPossession();
					}
				} else {
					BattleFieldComponent.EraseUnitBlock();
					EraseUnitAttachNumAll();
					EraseEnemyUnitTmpMarkerAll();
					StartUnitOccupyProcess(-1);
				}
				break;
			case ACTION_STEP.ability_sel:
				if (!BattleFieldComponent.GetFieldAbilityStatus(BattleFieldComponent.nMapCursorX, BattleFieldComponent.nMapCursorZ)) {
					OpenMesWin(Strs.GetMesStr(MESSTR_ID.out_of_range));
					break;
				}
				int abilityTargetNum;
				abilityTargetNum = UnitDataArray[nCurrentUnitOffs].GetAbilityTargetNum(BattleFieldComponent.nMapCursorX, BattleFieldComponent.nMapCursorZ);
				if (abilityTargetNum > 0) {
					if (StartUseAbilityProcess()) {
						ActionButtonComponent.InitButtons();
						BattleFieldComponent.EraseUnitBlock();
					}
				} else if (BattleFieldComponent.GetUnitOffsOnCursor() == nCurrentUnitOffs &&
							UnitDataArray[nCurrentUnitOffs].m_nAbilityLen == 1 &&
							UnitDataArray[nCurrentUnitOffs].m_nAbilityRange == 1) {
					OpenMesWin(Strs.GetMesStr(MESSTR_ID.no_ability2me));
				} else {
					OpenMesWin(Strs.GetMesStr(MESSTR_ID.no_ability_target));
				}
				break;
			case ACTION_STEP.teleport_sel:
				if (!BattleFieldComponent.GetFieldTeleportStatus(BattleFieldComponent.nMapCursorX, BattleFieldComponent.nMapCursorZ)) {
					OpenMesWin(Strs.GetMesStr(MESSTR_ID.ng_teleport));
				} else {
					ActionButtonComponent.InitButtons();
					BattleFieldComponent.EraseUnitBlock();
					BattleFieldComponent.EraseMapCursor();
					BattleFieldComponent.EraseUnitCursor();
					AddAbilityCount(nCurrentUnitOffs);
					UnitDataArray[m_nTeleportUnitOffs].StartUnitTeleport(BattleFieldComponent.nMapCursorX, BattleFieldComponent.nMapCursorZ);
				}
				break;
		}
	}

	/// <summary>
	/// Returns from any selection step to the command menu.
	/// </summary>
	public void PushActionCancelButton() {
		SetActionStep(ACTION_STEP.command);
	}

	/// <summary>
	/// In the command step this only recentres the cursor on the acting unit. In other steps it
	/// moves on to the next player unit that has not acted.
	/// </summary>
	public void PushUnitSelectButton() {
		if (nActionStep == ACTION_STEP.command) {
			SetCursor2Unit(nCurrentUnitOffs);
		} else {
			SetMyNextUnit();
		}
	}

	public void PushActionResetButton() {
		ResetAction();
	}

	public void SetUnitMoving(bool bMoving) {
		m_bUnitMoving = bMoving;
	}

	/// <summary>
	/// Markers from the step being left are cleared before the new step draws its own. The cursor
	/// then moves back onto the acting unit.
	/// </summary>
	public void SetActionStep(ACTION_STEP step) {
		switch (nActionStep) {
			case ACTION_STEP.attack_sel:
				EraseEnemyUnitTmpMarkerAll();
				break;
			case ACTION_STEP.change_sel:
				EraseUnitAttachNumAll();
				EraseEnemyUnitTmpMarkerAll();
				break;
		}

		nActionStep = step;
		ActionButtonComponent.SetButtons(step);
		switch (step) {
			case ACTION_STEP.move:
				BattleFieldComponent.DispUnitBlock_move();
				break;
			case ACTION_STEP.command:
				BattleFieldComponent.EraseUnitBlock();
				break;
			case ACTION_STEP.attack_sel:
				BattleFieldComponent.DispUnitBlock_attack();
				// Attribute matchup markers are shown only for damaging attacks, not for healers.
				if (UnitDataArray[nCurrentUnitOffs].nAttackType != UNIT_ATTACK.heal) {
					DispCongenialityAll();
				}
				break;
			case ACTION_STEP.change_sel:
				BattleFieldComponent.DispUnitBlock_change();
				DispOccupyPossibilityAll();
				break;
			case ACTION_STEP.ability_sel:
				BattleFieldComponent.DispUnitBlock_ability();
				break;
			case ACTION_STEP.teleport_sel:
				BattleFieldComponent.DispUnitBlock_teleport(UnitDataArray[m_nTeleportUnitOffs].IsAbleOnWater());
				break;
		}
		SetCursor2Unit(nCurrentUnitOffs);
	}

	/***************/

	public void StartTurn(bool bSlimeTurn, bool bExecSave) {
		nBattleMode = BATTLE_MODE.turnmsg;
		m_bSlimeTurn = bSlimeTurn;
		if (bSlimeTurn) {
			m_nCurrentTurnNo++;
		}
		StartDispTurnMsg();
		ActionButtonComponent.InitButtons();
		TurnButtonObject.SetActive(true);
		BattleFieldComponent.EraseUnitBlock();
		BattleFieldComponent.EraseUnitCursor();
		if (bSlimeTurn == false) {
			MainCameraComponent.ResetCameraAngX();
		}
		SetUnitMoving(false);
		if (bExecSave) {
			if (m_bSlimeTurn) {
				if (m_nCurrentTurnNo == 1) {
					ManualSave(0);
				} else {
					ManualSave(1);
				}
			} else {
				ManualSave(2);
			}
		}
	}

	/// <summary>
	/// Clears the current and fallback slots, then activates the first unit of the side whose turn
	/// it is.
	/// </summary>
	private void StartSelectUnit() {
		nCurrentUnitOffs = -1;
		nCurrentUnitOffsBack = -1;
        if (m_bSlimeTurn) {
			SetMyFirstTurn();
		} else {
			SetEnemyFirstTurn();
		}
	}

	/// <summary>
	/// Activates the player unit in the lowest slot. bCheckSame is false because the slot may match
	/// an earlier value of nCurrentUnitOffs.
	/// </summary>
	private void SetMyFirstTurn() {
		for (int i = 0; i < Defs.UNIT_DATA_MAX; ++i) {
			if (UnitDataArray[i].nType == UNIT_TYPE.vacant) {
				continue;
			}
			if (UnitDataArray[i].IsMyUnit()) {
				SetActiveUnit(i, false);
				break;
			}
		}
	}

	/// <summary>
	/// Starts the enemy pass at the lowest visible enemy slot and clears any pending reset of the
	/// scan.
	/// </summary>
	private void SetEnemyFirstTurn() {
		m_bResetEnemyTurn = false;
		for (int i = 0; i < Defs.UNIT_DATA_MAX; ++i) {
			if (UnitDataArray[i].nType == UNIT_TYPE.vacant) {
				continue;
			}
			if (UnitDataArray[i].IsEnemyUnit() && !UnitDataArray[i].isHideUnit()) {
				SetActiveUnit(i, false);
				break;
			}
		}
	}

	/// <summary>
	/// Finishes the acting unit and passes control on, unless the stage ended. After an occupation,
	/// a unit whose slime has the irregular ability is activated again instead of being marked
	/// done.
	/// </summary>
	public void EndCurrentUnitAction(bool bCheckAfterOccupied = false) {
		if (CheckStageEnd()) {
			return;
		}
		if (bCheckAfterOccupied) {
			int slimeOffs = UnitDataArray[nCurrentUnitOffs].nSlimeDataOffs;
			if (slimeOffs >= 0) {
				UNIT_TYPE type = SlimeDataTable.DataArray[UnitDataArray[nCurrentUnitOffs].nSlimeDataOffs].nType;
				if (UnitTypeTable.DataArray[(int)type].nAbility == ABILITY_TYPE.irregular) {
					SetActiveUnit(nCurrentUnitOffs, false);
					return;
				}
			}
		}
		UnitDataArray[nCurrentUnitOffs].SetActionEnd(true);
		// The player's turn ends only when every player unit has acted. Enemies always go on
		// through the ascending scan.
		if (m_bSlimeTurn) {
			if (IsAllSlimeActionEnd()) {
				StartTurn(false, true);
			} else {
				SetMyNextUnit();
			}
		} else {
			SetEnemyNextUnit();
		}
	}

	/// <summary>
	/// Round-robin search for the next player unit that has not acted, starting after the current
	/// slot and wrapping around, and never returning to the current slot itself. When the current
	/// slot is -1, it starts from the slot before the fallback, or from the last slot.
	/// </summary>
	public void SetMyNextUnit() {
		if (nCurrentUnitOffs == -1) {
			nCurrentUnitOffs = nCurrentUnitOffsBack - 1;
		}
		if (nCurrentUnitOffs < 0) {
			nCurrentUnitOffs = Defs.UNIT_DATA_MAX - 1;
		}
		int offs;
		for (int i = 1; i < Defs.UNIT_DATA_MAX; ++i) {
			offs = (nCurrentUnitOffs+i) % Defs.UNIT_DATA_MAX;
			if (UnitDataArray[offs].nType == UNIT_TYPE.vacant) {
				continue;
			}

			if (UnitDataArray[offs].IsMyUnit_notActionEnd()) {
				SetActiveUnit(offs);
				break;
			}
		}
	}

	/// <summary>
	/// Ascending scan for the next visible enemy that has not acted. When none remains, the
	/// player's turn starts with a save.
	/// </summary>
	public void SetEnemyNextUnit() {
		if (m_bResetEnemyTurn) {
			nCurrentUnitOffs = -1;
			m_bResetEnemyTurn = false;
		}
		int i;
		for (i = nCurrentUnitOffs + 1; i < Defs.UNIT_DATA_MAX; ++i) {
			if (UnitDataArray[i].nType == UNIT_TYPE.vacant) {
				continue;
			}
			if (UnitDataArray[i].IsEnemyUnit() && !UnitDataArray[i].bActionEnd && !UnitDataArray[i].isHideUnit()) {
				SetActiveUnit(i);
				break;
			}
		}
		if (i >= Defs.UNIT_DATA_MAX) {
			StartTurn(true, true);
		}
	}

	/// <summary>
	/// Makes a unit the active one and rebuilds its movement table and highlights. Player and
	/// slimed units get manual control, and all others run their algorithm. With bCheckSame,
	/// reselecting the same slot does nothing.
	/// </summary>
	public void SetActiveUnit(int nOffs, bool bCheckSame = true) {
		if (bCheckSame && nCurrentUnitOffs == nOffs) {
			return;
		}

		nCurrentUnitOffs = nOffs;

		bCurrentUnitSlime = UnitDataArray[nOffs].bSlime;
		bCurrentUnitSlimed = UnitDataArray[nOffs].nSlimedType > 0;
		bCurrentUnitMine = bCurrentUnitSlime || bCurrentUnitSlimed;
		BattleFieldComponent.SetCurrentFieldStatus(nOffs);

		UnitDataArray[nOffs].MakeMoveTable();
		BattleFieldComponent.MakeUnitBlockTable_move(nOffs);
		m_bSetupTable_attack = false;
		m_bSetupTable_change = false;
		m_bSetupTable_ability = false;
		m_nRecommendTarget_attack = -1;
		m_nRecommendTarget_change = -1;
		m_nRecommendTarget_ability = -1;
		BattleFieldComponent.DispUnitCursor(nOffs);
		UnitDataArray[nOffs].BeforeActionInit();
		if (bCurrentUnitMine) {
			nBattleMode = BATTLE_MODE.unit_manual;
		} else {
			UnitDataArray[nOffs].SetAlgoData();
			nBattleMode = BATTLE_MODE.unit_algo;
		}
		if (bCurrentUnitMine == false) {
			ActionButtonComponent.SetButtons_enemyAlgo();
		}
		ActionButtonObject.SetActive(true);
		SetActionStep(ACTION_STEP.move);
	}

	public void OpenTurnEndWin() {
		OpenConfirmWin(CONFIRM_TYPE.battle_turn_end, Strs.GetMesStr(MESSTR_ID.confirm_end_turn));
	}

	/// <summary>
	/// Puts the active unit back at its start position and reactivates it from scratch.
	/// </summary>
	public void ResetAction() {
		UnitDataArray[nCurrentUnitOffs].ResetPos();
		SetActiveUnit(nCurrentUnitOffs, false);
	}

	/// <summary>
	/// The player wins when no visible enemy remains and loses when no player or slimed unit
	/// remains. Hidden enemies do not count toward either outcome. If both counts are zero at once,
	/// the win branch is checked first.
	/// </summary>
	private bool CheckStageEnd() {
		int i;
		int win = 0;
		int lose = 0;
		int invisible = 0;
		for (i = 0; i < Defs.UNIT_DATA_MAX; ++i) {
			if (UnitDataArray[i].nType == UNIT_TYPE.vacant) {
				continue;
			}
			if (UnitDataArray[i].bSlime || UnitDataArray[i].nSlimedType > 0) {
				++win;
			} else if (UnitDataArray[i].algoType != ALGO_TYPE.hide) {
				++lose;
			} else {
				++invisible;
			}
		}
		if (lose == 0) {
			if (m_nConvID_win != -1) {
				// In battle NORMAL_74 the win conversation is skipped when no hidden units remain
				// either, and the battle goes straight to the clear screen.
				if (invisible == 0 && BattleInfoTable.m_nCurrentBattleInfoID == Defs.BATTLEINFOID_NORMAL_74) {
					StartGameClear();
				} else {
					ConvWinComponent.StartConvSet(m_nConvID_win, 3, -1, true);
				}
			} else {
				StartGameClear();
			}
			return true;
		} else if (win == 0) {
			StartGameOver();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Enters result mode showing the lose graphic. fBattleCounter restarts so that PushResultLabel
	/// can wait 2 s before accepting input.
	/// </summary>
	private void StartGameOver() {
		ActionButtonComponent.InitButtons();
		nBattleMode = BATTLE_MODE.result;
		fBattleCounter = 0.0f;
		BattleInfoTable.m_bLatestBattleWin = false;
		ResultObj_win.SetActive(false);
		ResultObj_lose.SetActive(true);
		ResultObj.SetActive(true);

		AudioHandler.bgm.FadeOutBgm(2.0f);
		AudioHandler.se.PlayOneShot(SEID.lose);

		BattleFieldComponent.DispFingerUnitCursor(false);
	}

	/// <summary>
	/// Enters result mode showing the win graphic, records the slime results, and saves a
	/// screenshot to capture.png.
	/// </summary>
	public void StartGameClear() {
		ActionButtonComponent.InitButtons();
		nBattleMode = BATTLE_MODE.result;
		fBattleCounter = 0.0f;
		BattleInfoTable.m_bLatestBattleWin = true;
		BattleFieldComponent.DispFingerUnitCursor(false);

		ResultObj_win.SetActive(true);
		ResultObj_lose.SetActive(false);
		ResultObj.SetActive(true);

		AudioHandler.bgm.FadeOutBgm(2.0f);
		AudioHandler.se.PlayOneShot(SEID.win);

		SetResult();

		Application.CaptureScreenshot("capture.png");
	}

	/// <summary>
	/// Ignores presses during a fade or within 2 s of the result. Tutorial battles 1 to 3 open
	/// tutorial windows 4 to 6 after a win and 7 to 9 after a loss, for example 5 after winning
	/// battle 2. NORMAL_84 plays a conversation after a win.
	/// </summary>
	private void PushResultLabel() {
		if (FadeInOut.isFade() == true || fBattleCounter <= 2.0f) {
			return;
		}
		if (BattleInfoTable.m_bLatestBattleWin) {
			if (m_nBattleInfoID >= 1 && m_nBattleInfoID <= 3) {
				OpenTutorialWin(3+m_nBattleInfoID);
			} else if (BattleInfoTable.m_nCurrentBattleInfoID == Defs.BATTLEINFOID_NORMAL_84) {
				ResultObj.SetActive(false);
				ConvWinComponent.StartConvSet(152, 0, -1, false);
			} else {
				GoResult();
			}
		} else {
			if (m_nBattleInfoID >= 1 && m_nBattleInfoID <= 3) {
				OpenTutorialWin(6+m_nBattleInfoID);
			} else {
				MainFlowComponent.Return2TitleTop();
			}
		}
	}

	public void GoResult() {
		MainFlowComponent.GoResult();
	}

	/// <summary>
	/// Removes the unit objects and starts the same battle again, keeping the loaded map.
	/// </summary>
	private void RetryGame() {
		DestroyUnitObjectAll();
		InitBattleFlow(false, true);
	}

	/// <summary>
	/// Creates the pool of number labels once under the battle panel, at the origin with unit
	/// scale.
	/// </summary>
	public void PrepareUnitAttachNum() {
		UnitAttachNum = new GameObject[m_nUnitAttachNumMax];
		for (int i = 0; i < m_nUnitAttachNumMax; ++i) {
			UnitAttachNum[i] = (GameObject)Instantiate(prefabUnitAttachNum);
			UnitAttachNum[i].transform.parent = MainFlowComponent.GameObject_PanelBattle.transform;
			UnitAttachNum[i].transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			UnitAttachNum[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			UnitAttachNum[i].GetComponent<UnitAttachNum>().Prepare(gameObject);
		}
	}

	/// <summary>
	/// Each of these three shows a value on the first free label and shows nothing when all labels
	/// are in use.
	/// </summary>
	public void UnitAttachNum_SetDamage(int unitOffs, int nDamage) {
		for (int i = 0; i < m_nUnitAttachNumMax; ++i) {
			if (!UnitAttachNum[i].activeInHierarchy) {
				UnitAttachNum[i].GetComponent<UnitAttachNum>().SetDamage(unitOffs, nDamage);
				break;
			}
		}
	}

	public void UnitAttachNum_SetRecover(int unitOffs, int nRecover) {
		for (int i = 0; i < m_nUnitAttachNumMax; ++i) {
			if (!UnitAttachNum[i].activeInHierarchy) {
				UnitAttachNum[i].GetComponent<UnitAttachNum>().SetRecover(unitOffs, nRecover);
				break;
			}
		}
	}

	public void UnitAttachNum_SetPossibility(int unitOffs, int nPossibility) {
		for (int i = 0; i < m_nUnitAttachNumMax; ++i) {
			if (!UnitAttachNum[i].activeInHierarchy) {
				UnitAttachNum[i].GetComponent<UnitAttachNum>().SetPossibility(unitOffs, nPossibility);
				break;
			}
		}
	}

	/// <summary>
	/// For every visible enemy on a tile the current unit can occupy, this works out the occupy
	/// chance for the current unit's ability, shows it as a label, and marks attribute matches.
	/// </summary>
	public void DispOccupyPossibilityAll() {
		for (int i = 0; i < Defs.UNIT_DATA_MAX; ++i) {
			if (UnitDataArray[i].nType == UNIT_TYPE.vacant) {
				continue;
			}
			if (UnitDataArray[i].IsEnemyUnit() && !UnitDataArray[i].isHideUnit() && BattleFieldComponent.GetFieldChangeStatus(UnitDataArray[i].nPosX, UnitDataArray[i].nPosZ)) {
				UnitDataArray[i].CalcOccupyPossibility(UnitDataArray[nCurrentUnitOffs].m_nAbility);
				UnitAttachNum_SetPossibility(i, UnitDataArray[i].m_nOccupyPossibility);
				UnitDataArray[i].CheckDispMatchMarker(UnitDataArray[nCurrentUnitOffs].nAttr);
			}
		}
	}

	public void EraseUnitAttachNumAll() {
		for (int i = 0; i < m_nUnitAttachNumMax; ++i) {
			if (UnitAttachNum[i].activeInHierarchy) {
				UnitAttachNum[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Shows attribute advantage markers on opposing units inside the current unit's attack area.
	/// </summary>
	public void DispCongenialityAll() {
		for (int i = 0; i < Defs.UNIT_DATA_MAX; ++i) {
			if (UnitDataArray[i].nType == UNIT_TYPE.vacant) {
				continue;
			}
			if (UnitDataArray[i].IsSameSideUnit_Simple(nCurrentUnitOffs) == false && UnitDataArray[nCurrentUnitOffs].IsUnitInAttackArea(i, true)) {
				UnitDataArray[i].CheckDispAttrMarker(UnitDataArray[nCurrentUnitOffs].nAttr);
			}
		}
	}

	/// <summary>
	/// Clears markers on units that are not on the active unit's side.
	/// </summary>
	public void EraseEnemyUnitTmpMarkerAll() {
		for (int i = 0; i < Defs.UNIT_DATA_MAX; ++i) {
			if (UnitDataArray[i].nType == UNIT_TYPE.vacant) {
				continue;
			}
			if (!UnitDataArray[i].IsSameSideUnit_Simple(nCurrentUnitOffs)) {
				UnitDataArray[i].EraseCommonMarker();
			}
		}
	}

	public void EraseUnitTmpMarkerAll() {
		for (int i = 0; i < Defs.UNIT_DATA_MAX; ++i) {
			if (UnitDataArray[i].nType == UNIT_TYPE.vacant) {
				continue;
			}
			UnitDataArray[i].EraseCommonMarker();
		}
	}

	/// <summary>
	/// Any negative slot hides the status window instead of filling it in.
	/// </summary>
	public void SetStatusWin(int unitOffs) {
		if (unitOffs >= 0) {
			StatusWinComponent.SetContents(UnitDataArray[unitOffs]);
		} else {
			StatusWinComponent.SetDisp(false);
		}
	}

	/// <summary>
	/// Every sallied slime is first marked dead. Each player unit then reports its own result, and
	/// any slime record still marked dead afterwards goes through SetBattleResult(false).
	/// </summary>
	public void SetResult() {
		int i;
		for (i = 0; i < Defs.SLIME_DATA_MAX; ++i) {
			if (SlimeDataTable.DataArray[i].nBattleInfoOffs != -1) {
				SlimeDataTable.DataArray[i].bDeadWhileBattle = true;
			} else {
				SlimeDataTable.DataArray[i].bDeadWhileBattle = false;
			}
			SlimeDataTable.DataArray[i].bDoneResult = false;
		}
		for (i = 0; i < Defs.UNIT_DATA_MAX; ++i) {
			if (UnitDataArray[i].nType == UNIT_TYPE.vacant) {
				continue;
			}
			if (UnitDataArray[i].IsMyUnit()) {
				UnitDataArray[i].SetBattleResult();
			}
		}
		for (i = 0; i < Defs.SLIME_DATA_MAX; ++i) {
			if (SlimeDataTable.DataArray[i].bDeadWhileBattle == true) {
				SlimeDataTable.DataArray[i].SetBattleResult(false);
			}
		}
	}

	/************************************************/

	private void InitPause() {
		bPause = false;
		PauseWin.GetComponent<PauseWinHandler>().Prepare(gameObject);
		PauseWin.SetActive(false);
	}

	public bool IsPauseWinOpen() {
		return PauseWin.activeInHierarchy;
	}

	private void ExecPause() {
		bPause = true;
		Time.timeScale = 0.0f;
		isMouseDown = false;
	}

	public void ReleasePause() {
		bPause = false;
		Time.timeScale = 1.0f;
		isMouseDown = false;
	}

	/// <summary>
	/// Opening while already paused acts as a toggle and closes the window. Otherwise it pauses the
	/// game, the walk sound and the music.
	/// </summary>
	public void OpenPauseWin() {
		if (bPause) {
			ClosePauseWin();
			AudioHandler.se.PlayOneShot(SEID.click);
			AudioHandler.bgm.RestartBgm();
			return;
		}
		PauseWin.GetComponent<PauseWinHandler>().Open();
		ExecPause();

		AudioHandler.se.StopWalkSE();
		AudioHandler.se.PlayOneShot(SEID.pause, 0.5f);
		AudioHandler.bgm.PauseBgm();
	}

	public void ClosePauseWin() {
		ReleasePause();
		PauseWin.SetActive(false);
		DebugButtonObject.SetActive(GameData.m_bDebugEnable);
	}

	/// <summary>
	/// Releases the pause first so that time runs again, then asks MainFlow to start the battle
	/// over.
	/// </summary>
	public void RestartGame() {
		ReleasePause();
		EraseUnitAttachNumAll();
		MainFlowComponent.StartBattle(true);
		AudioHandler.bgm.RestartBgm();
	}

	public void OpenSetting() {
		MainFlowComponent.OpenSettingFromBattle();
	}

	/************************/

	public void PrepareGenWin() {
		// Also loads the tutorial message data, which OpenMesWin_T depends on.
		BattleMesWin.GetComponent<MesWinHandler>().Prepare(gameObject, true);
		InitGenWin();
		TutorialMsgHandler.PrepareData();
	}

	public void InitGenWin() {
		BattleMesWin.SetActive(false);
		BattleConfirmWin.SetActive(false);
		TutorialWin.SetActive(false);
		m_bBattleMesWinType_T = false;
	}

	public bool IsGenWinOpen() {
		if (BattleMesWin.activeInHierarchy) {
			return true;
		}
		if (BattleConfirmWin.activeInHierarchy) {
			return true;
		}
		if (TutorialWin.activeInHierarchy) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Action buttons are hidden while a message is open and shown again by CloseMesWin.
	/// </summary>
	public void OpenMesWin(string str, int nLargeType = 0) {
		m_bBattleMesWinType_T = false;
		BattleMesWin.GetComponent<MesWinHandler>().Open(str, true, nLargeType, false);
		ActionButtonObject.SetActive(false);
	}

	/// <summary>
	/// Opens a tutorial message at page 0 and records how many pages it has, so that CloseMesWin
	/// can page through it.
	/// </summary>
	public void OpenMesWin_T(int msgID) {
		m_bBattleMesWinType_T = true;
		m_nBattleMesWin_T_ID = msgID;
		m_nBattleMesWin_T_page = 0;
		m_nBattleMesWin_T_pageNum = TutorialMsgHandler.GetTutorialMsgPageNum(msgID);
		BattleMesWin.GetComponent<MesWinHandler>().Open(TutorialMsgHandler.GetTutorialMsg(msgID, 0), false, 1, false);
		ActionButtonObject.SetActive(false);
	}

	/// <summary>
	/// For tutorial messages, taps within 0.5 s of a page appearing are ignored. Each later tap
	/// shows the next page, and the window closes after the last page.
	/// </summary>
	public void CloseMesWin() {
		if (m_bBattleMesWinType_T) {
			if (BattleMesWin.GetComponent<MesWinHandler>().m_fCounter < 0.5f) {
				return;
			}
			m_nBattleMesWin_T_page++;
			if (m_nBattleMesWin_T_page < m_nBattleMesWin_T_pageNum) {
				BattleMesWin.GetComponent<MesWinHandler>().Open(TutorialMsgHandler.GetTutorialMsg(m_nBattleMesWin_T_ID, m_nBattleMesWin_T_page), false, 1, false);
				return;
			}
		}
		BattleMesWin.GetComponent<MesWinHandler>().CloseWin();
		ActionButtonObject.SetActive(true);
	}

	public void OpenConfirmWin(CONFIRM_TYPE type, string str) {
		BattleConfirmWin.GetComponent<ConfirmWinHandler>().Open(type, str);
	}

	public void OpenTutorialWin(int nID) {
		TutorialWin.GetComponent<TutorialWinHandler>().OpenWin(nID, gameObject);
		TutorialWin.SetActive(true);
	}

	/// <summary>
	/// Shows the start-of-command tutorial tip once, then clears the ID so that it does not appear
	/// again.
	/// </summary>
	public void CheckTutorialTips() {
		if (nStartCommandTutorialMsgID != -1) {
			OpenMesWin_T(nStartCommandTutorialMsgID);
			nStartCommandTutorialMsgID = -1;
		}
	}

	/************************************************/

	private void ManualSave(int nRestartBattleSeq) {
		m_nRestartBattleSeq = nRestartBattleSeq;
		MainFlowComponent.DataSave(true, 1);
	}

	/// <summary>
	/// A restart point of 0 saves only that value, since InitBattleFlow rebuilds everything from
	/// the tables in that case. Otherwise the turn number, event flags and every unit slot are
	/// saved.
	/// </summary>
	public void Save(int nSlotNo) {
		int i;
		EtcFunc.SaveInt("m_nRestartBattleSeq", nSlotNo, m_nRestartBattleSeq);
		if (m_nRestartBattleSeq == 0) {
			return;
		}
		EtcFunc.SaveInt("m_nCurrentTurnNo", nSlotNo, m_nCurrentTurnNo);
		EtcFunc.SaveBool("bEventFirstSlimed", nSlotNo, bEventFirstSlimed);
		EtcFunc.SaveBool("m_bTutorialMsgDone", nSlotNo, m_bTutorialMsgDone);

		for (i = 0; i < Defs.UNIT_DATA_MAX; ++i) {
			UnitDataArray[i].Save(i, nSlotNo);
		}
	}

	/// <summary>
	/// The inverse of Save. With a restart point of 0 it resets the turn and event flags to their
	/// fresh-start values instead of reading them.
	/// </summary>
	public void Load(int nSlotNo) {
		m_nRestartBattleSeq = EtcFunc.LoadInt("m_nRestartBattleSeq", nSlotNo);
		if (m_nRestartBattleSeq == 0) {
			m_nCurrentTurnNo = 0;
			bEventFirstSlimed = true;
			m_bTutorialMsgDone = false;
			return;
		}
		m_nCurrentTurnNo = EtcFunc.LoadInt("m_nCurrentTurnNo", nSlotNo);
		bEventFirstSlimed = EtcFunc.LoadBool("bEventFirstSlimed", nSlotNo);
		m_bTutorialMsgDone = EtcFunc.LoadBool("m_bTutorialMsgDone", nSlotNo);
	}

	/*********************************************************************/

	public void PushBattleBackButton() {
		if (IsGenWinOpen()) {
			return;
		}
		if (BattleWin.activeInHierarchy) {
			return;
		}
		if (bPause) {
			ClosePauseWin();
			AudioHandler.se.PlayOneShot(SEID.click);
			AudioHandler.bgm.RestartBgm();
		} else {
			OpenPauseWin();
		}
	}

	public Vector3 TransWorld2Screen(Vector3 pos) {
		return MainFlowComponent.TransWorld2Screen(pos);
	}

	/*********************************************************************
	 * DEBUG
	 * *******************************************************************/
	public void DebugWinSoon() {
		for (int i = 0; i < Defs.UNIT_DATA_MAX; ++i) {
			if (UnitDataArray[i].nType == UNIT_TYPE.vacant) {
				continue;
			}
			if (UnitDataArray[i].IsEnemyUnit() && UnitDataArray[i].algoType != ALGO_TYPE.hide) {
				UnitDataArray[i].DestroyObject();
			}
		}
	}

	public void DebugLoseSoon() {
		for (int i = 0; i < Defs.UNIT_DATA_MAX; ++i) {
			if (UnitDataArray[i].nType == UNIT_TYPE.vacant) {
				continue;
			}
			if (UnitDataArray[i].IsMyUnit()) {
				UnitDataArray[i].DestroyObject();
			}
		}
	}

	/*********************************************************************
	 * UPDATE
	 * *******************************************************************/
	public void UpdateBattle() {
		if (m_fButtonPushInterval > -1.0f) {
			m_fButtonPushInterval -= Time.deltaTime;
		}
		if (bPause) {
			return;
		}
		fBattleCounter += Time.deltaTime;
		switch (nBattleMode) {
			case BATTLE_MODE.result:
				return;
			case BATTLE_MODE.turnmsg:
				// Once the banner closes, every unit's done flag is cleared and the turn-start
				// checks begin. The tutorial window opens once per battle, on the first turn of a
				// tutorial.
				if (!IsWhileDispTurnMsg()) {
					ClearActionEndFlagAll();
					StartTurnStartProcess();
					if (m_bTutorialMsgDone == false && m_bTutorialMode) {
						OpenTutorialWin(m_nBattleInfoID);
						m_bTutorialMsgDone = true;
					}
				}
				return;
			case BATTLE_MODE.occupy:
				UpdateUnitOccupyProcess();
				break;
			case BATTLE_MODE.possession:
				UpdateUnitPossessionProcess();
				break;
			case BATTLE_MODE.recover:
				UpdateUnitRecoverProcess();
				break;
		}
		// After the mode step, effects, units, input, the conversation, the field and the camera
		// are updated in that order.
		EffectControllerComponent.UpdateEffect();
		UpdateUnit();
		UpdateTouch();
		if (nBattleMode == BATTLE_MODE.conv) {
			ConvWinComponent.UpdateConv();
		}
		BattleFieldComponent.UpdateField();
		MainCameraComponent.UpdateCamera();
	}
}
