/*
 * Runs the game's top-level state machine: it starts in logo mode, moves to the title, and
 * switches between title and battle through a two-step fade handshake driven from Update. Start
 * sizes the NGUI cameras from the screen's aspect ratio, wires up the title window handlers,
 * prepares the static data tables and loads saved data from PlayerPrefs. Title windows and the
 * battle flow call its public Open, Return and Start methods to change pages or modes, and
 * StartBattle and Return2TitleTop ignore requests while a mode change is in progress. DataLoad and
 * DataSave read and write a header, a version, the restart sequence and then each table in the
 * same fixed order; pause and quit also trigger a save.
 */
using UnityEngine;

public class MainFlow : MonoBehaviour {

	/// <summary>
	/// Orthographic size given to both NGUI cameras and the base for label scaling, computed in
	/// Start from whichever screen dimension limits the layout.
	/// </summary>
	public float fScreenRate;

	/// <summary>
	/// True when width/height is 1.66 or less, in which case fScreenRate is derived from the width
	/// instead of the height.
	/// </summary>
	public bool bScreen23;
	public bool bIPhone4;

	/// <summary>
	/// Screen height divided by 480, so a 960-pixel-tall screen gives 2.0.
	/// </summary>
	public float flickSenseRate;

	//ゲーム全体の流れ
	GAME_MODE nGameMode;
	GAME_MODE nNextGameMode;
	/// <summary>
	/// 0 means idle, 1 means waiting for the fade-out to end before switching modes, and 2 means
	/// waiting for the fade-in to end; UpdateGameMode advances it.
	/// </summary>
	public int nGameModeChangeStatus;

	bool bDataLoad;
	bool m_bInitPlugin;
	/// <summary>
	/// Read from the save; when nonzero, battle state was saved along with it. The value 1 makes
	/// the next title-to-battle transition resume that battle, after which it is reset to 0.
	/// </summary>
	public int m_nRestartSeq;

	/// <summary>
	/// Selects a retry (BATTLE2BATTLE) over a fresh start (TITLE2BATTLE) when the target mode is
	/// battle; it is cleared once the retry has run.
	/// </summary>
	bool bBattleRestart;
	/// <summary>
	/// Seconds since Start, accumulated every frame; only the logo timing reads it.
	/// </summary>
	float fMainFlowCounter;

	public bool[] m_bAreaActive;
	/// <summary>
	/// Chooses which title screen BATTLE2TITLE opens. Callers set it just after Return2Title, which
	/// works because the transition itself runs in a later Update.
	/// </summary>
	public int m_nReturnTargetType;
	/// <summary>
	/// Set by DataLoad when the saved version is older, and consumed once in
	/// ChangeGameMode_LOGO2TITLE.
	/// </summary>
	public bool m_bDispUpdateInfo;

	// Inspector
	public GameObject GameObject_PanelNGUI;
	public GameObject	GameObject_PanelBattle;
	public GameObject	GameObject_PanelTitle;
	public GameObject	GameObject_PanelEtc;

	public GameObject NGUICameraObject;
	public GameObject NGUI2CameraObject;
	public GameObject FpsCounterObject;
	public GameObject MainCameraObject;
	public UISprite   SkySprite;
	public GameObject DummyAdBanner;
	public GameObject AdAdMobBanner;
	public GameObject LoadIcon;

	DebugHandler DebugHandlerComponent;
	
	public BattleFlow BattleFlowComponent;
	public MainCamera MainCameraComponent;

	//TITLE
	public TITLE_MODE nTitleMode;
	/// <summary>
	/// Title mode saved when the shop is opened from the unit window, unit select or result, so the
	/// matching Return method can restore it.
	/// </summary>
	public TITLE_MODE nTitleModeBack;

	public GameObject logo;

	public GameObject TitleTopObj;
	TitleTopHandler TitleTopComponent;
	
	public GameObject AreaSelectObj;
	AreaSelectHandler AreaSelectComponent;

	public GameObject MapSelectObj;
	MapSelectHandler MapSelectComponent;

	public GameObject MapExpObj;

	public GameObject UnitSelectObj;
	UnitSelectHandler UnitSelectComponent;
	
	public GameObject CollectionRootObj;
	CollectionRoot CollectionRootComponent;

	public GameObject CollectionObj;
	CollectionHandler CollectionComponent;
	
	public GameObject SettingWinObj;
	SettingWinHandler SettingWinComponent;

	public GameObject InfoWinObj;
	InfoWinHandler InfoWinComponent;
	
	public GameObject ResultObj;
	ResultHandler ResultComponent;
	
	public GameObject UnitInfoObj;
	UnitInfoHandler UnitInfoComponent;
	
	public GameObject UnitWinObj;
	UnitWinHandler UnitWinComponent;

	public GameObject RankingWinObj;
	RankingWin RankingWinComponent;

	public GameObject PelroliaGameListObj;
	PelroliaGameListHandler PelroliaGameListComponent;

	public GameObject ShopWinObj;
	ShopHandler ShopWinComponent;

	public GameObject GemWinObj;
	GemWinHandler GemWinComponent;

	//GENWIN
	public GameObject TitleMesWin;
	public GameObject TitleConfirmWin;
	public GameObject ItemUseWin;
	/// <summary>
	/// While set, UpdateTitle counts m_fReserveMesWinCounter down and activates TitleMesWin once
	/// the counter goes below zero.
	/// </summary>
	bool m_bReserveMesWin;
	float m_fReserveMesWinCounter;


	// Gameシーンで一度だけ実行される初期化
	void Start () {
		bDataLoad = false;
		m_bInitPlugin = false;

		Application.targetFrameRate = 60;
		AudioListener.volume = 1.0f;
		AudioHandler.Prepare();

		nGameMode = GAME_MODE.logo;
		nGameModeChangeStatus = 0;
		fMainFlowCounter = 0.0f;
	
		//OS language
		if(Application.systemLanguage == SystemLanguage.Japanese){
			GameData.m_bEnglish = false;
			Debug.Log("OS:Japanese");
		}else{
			GameData.m_bEnglish = true;
			Debug.Log("OS:Not Japanese");
		}

		//Prepare objects
		DebugHandlerComponent = this.gameObject.GetComponent<DebugHandler>();

		BattleFlowComponent = this.gameObject.GetComponent<BattleFlow>();

		MainCameraComponent = MainCameraObject.GetComponent<MainCamera>();

		//NGUI and battle screen setting
		EtcFunc._SetActiveRecursively(GameObject_PanelEtc, true);
		EtcFunc._SetActiveRecursively(GameObject_PanelNGUI, true);
		EtcFunc._SetActiveRecursively(GameObject_PanelBattle, true);
		EtcFunc._SetActiveRecursively(GameObject_PanelTitle, false);

		GameObject_PanelEtc.SetActive(false);
		GameObject_PanelNGUI.SetActive(false);
		GameObject_PanelBattle.SetActive(false);
		GameObject_PanelTitle.SetActive(true);

		// Wide screens scale by height, others by width. For example, 1920x1080 gives r≈1.78, so
		// fScreenRate=480/1080≈0.444; 1024x768 gives r≈1.33, so bScreen23 is true and
		// fScreenRate=800/1024≈0.781.
		float h = Screen.height, w = Screen.width;
		float r = w / h;
		if(r > 1.66f){
			bScreen23 = false;
			fScreenRate = 480.0f/h;
		}else{
			bScreen23 = true;
			fScreenRate = 800.0f/w;
		}

		bIPhone4 = false;

		NGUICameraObject.camera.orthographicSize = fScreenRate;
		NGUICameraObject.camera.clearFlags = CameraClearFlags.SolidColor;
		NGUICameraObject.camera.backgroundColor = Color.white;
		NGUI2CameraObject.camera.orthographicSize = fScreenRate;

		EtcFunc.SetLabelScaleBase(fScreenRate);
		// Sizes the sky to the screen in UI units plus a margin, e.g. 1920*0.444≈853.3, rounded up
		// to 854 and then 854+32=886.
		SkySprite.GetComponent<UIWidget>().width = Mathf.CeilToInt(w * fScreenRate) + 32;
		SkySprite.GetComponent<UIWidget>().height = Mathf.CeilToInt(h * fScreenRate) + 16;

		flickSenseRate = Screen.height;
		flickSenseRate = flickSenseRate / 480.0f;

		// The handler references fetched here are used by InitTitle and by every Open method, so
		// this must run before any title transition.
		PrepareTitle();
		BattleFlowComponent.PrepareBattleFlow();
		
		// 持っているスライム全てのデータバンクの固有パラメータを設定する
		UnitTypeTable.Prepare();
		// 持っているスライム全てのデータバンクを設定する
		SlimeDataTable.Prepare();
		// エリア設定処理
		// バトル情報テーブル
		AreaInfoTable.Prepare();
		BattleInfoTable.Prepare();
		UnitTex.Prepare();
		GameData.Prepare();
		// Cleared before DataLoad, because DataLoad may set it when it finds an older save
		// version.
		m_bDispUpdateInfo = false;
		// Runs after the table Prepare calls, since it either initialises or loads those tables'
		// save data.
		DataLoad();

		FpsCounterObject.SetActive(false);

		AdAdMobBanner.SetActive(true);
		logo.SetActive(true);
	}


	// Handle different game modes
	void UpdateGameMode(){

		if(nGameModeChangeStatus == 1){
			//Change game mode(step1)
			if(!FadeInOut.isFade()){

				// A title target coming from logo uses LOGO2TITLE; any other current mode uses
				// BATTLE2TITLE.
				if(nNextGameMode == GAME_MODE.title){
					if(nGameMode == GAME_MODE.logo){
						ChangeGameMode_LOGO2TITLE();
					}else{
						ChangeGameMode_BATTLE2TITLE();
					}
				}else if(nNextGameMode == GAME_MODE.battle){
					if(bBattleRestart){
						ChangeGameMode_BATTLE2BATTLE();
					}else{
						ChangeGameMode_TITLE2BATTLE();
					}
				}

				// nGameMode is updated only after the transition method runs, so those methods
				// still see the old mode.
				nGameMode = nNextGameMode;
				// Fading in moves the status to 2; Update keeps calling here until the fade ends
				// and the status returns to 0.
				FadeInOut.fadeIn(3.0f);
				nGameModeChangeStatus = 2;
			}
		}else if(nGameModeChangeStatus == 2){
			//Change game mode (step2)
			if(!FadeInOut.isFade()){
				nGameModeChangeStatus = 0;
			}
		}
	}

	//transit from logo to title
	void ChangeGameMode_LOGO2TITLE(){
		GameObject_PanelEtc.SetActive(true);

		// The logo mode is never re-entered, so this ad initialisation runs once per session.
		AdAccess.Init( fScreenRate, DummyAdBanner );

		EtcFunc._SetActiveRecursively( GameObject_PanelTitle, true);
		InitTitle();
		TitleTopComponent.OpenTitlePage();
		// Priority order: the update-info window first, then the resume-from-battle message when a
		// restart sequence is pending, and title music only when neither applies.
		if(m_bDispUpdateInfo){
			TitleTopComponent.DispUpdateWin();
			m_bDispUpdateInfo = false;
		}else if(m_nRestartSeq != 0){
			OpenMesWin(Strs.GetMesStr(MESSTR_ID.start_from_battle));
		}else{
			AudioHandler.bgm.StartBgm(BGMID.title);
		}

		Debug.Log("Screen:"+Screen.width+":"+Screen.height);
	}

	//transit from battle to title
	void ChangeGameMode_BATTLE2TITLE(){
		GameObject_PanelNGUI.SetActive(false);
		GameObject_PanelBattle.SetActive(false);

		// Passes false here and true in the retry path, which then reinitialises the battle
		// instead of leaving it.
		BattleFlowComponent.EndBattleFlow(false);

		InitTitle();

		// 0 opens the title top, 2 opens the result screen, and 3 or above opens an ending of type
		// value minus 2 (e.g. 4 gives ending 2, which GoTitleEnding(1) stores as 3 + 1, so
		// GoTitleEnding(type) opens ending type+1). Value 1 opens nothing.
		if(m_nReturnTargetType == 0){
			TitleTopComponent.OpenTitlePage();
			AudioHandler.bgm.StartBgm(BGMID.title);
		}else if(m_nReturnTargetType == 2){
			OpenResult(false, 0);
		}else if(m_nReturnTargetType >= 3){
			OpenResult(false, m_nReturnTargetType-2);
		}
	}

	//transit from battale to battle(=retry)
	void ChangeGameMode_BATTLE2BATTLE(){
		BattleFlowComponent.EndBattleFlow(true);

		BattleFlowComponent.InitBattleFlow(false,true);

		bBattleRestart = false;
	}

	//transit from title to battle
	void ChangeGameMode_TITLE2BATTLE(){
		GameObject_PanelNGUI.SetActive(true);
		GameObject_PanelBattle.SetActive(false);
		GameObject_PanelTitle.SetActive(false);

		NGUICameraObject.camera.backgroundColor = Color.black;

		// Resumes the saved battle only when the restart sequence is 1; resetting it to 0
		// afterwards makes later battles start fresh.
		BattleFlowComponent.InitBattleFlow( m_nRestartSeq == 1, false );
		DebugHandlerComponent.InitGameDebug();

		m_nRestartSeq = 0;
	}


	// Logoからの移行メソッド(=>Title)
	void StartTitle()
	{
		// UpdateLogo calls this every frame after two seconds, but it runs only once, because
		// status 1 routes Update to UpdateGameMode until the mode has become title.
		FadeInOut.fadeOut(3.0f);

		nNextGameMode = GAME_MODE.title;

		nGameModeChangeStatus = 1;
	}

	// Title->Battle->の移行メソッド(=>Title)
	public void Return2Title()
	{
		BattleFlowComponent.ReleasePause();
		FadeInOut.fadeOut(3.0f);

		nNextGameMode = GAME_MODE.title;

		nGameModeChangeStatus = 1;
	}
	public void Return2TitleTop(){
		// Ignores the request while a mode change is in progress; Return2Title and GoResult have
		// no such check.
		if(nGameModeChangeStatus != 0){
			return;
		}

		// Passes true here, whereas title mode calls it with false every frame.
		SlimeDataTable.UpdateRecover(true);
		Return2Title();
		m_nReturnTargetType = 0;
	}
	public void GoResult(){
		Return2Title();
		m_nReturnTargetType = 2;
	}

	// Title->Battle->の移行メソッド(=>Battle)
	public void StartBattle(bool bRestart)
	{
		if(nGameModeChangeStatus != 0){
			return;
		}

		FadeInOut.fadeOut(3.0f);

		nNextGameMode = GAME_MODE.battle;
		bBattleRestart = bRestart;

		nGameModeChangeStatus = 1;
	}
	public void StartBattleSC(int nBattleInfoID)
	{
		//バトル情報IDを設定
		BattleInfoTable.m_nCurrentBattleInfoID = nBattleInfoID;

		if(BattleInfoTable.IsCurrentDataTutorial()){
			StartBattle(false);
		}else{
			// The unit limit is looked up per battle and level. For example, with nMyUnitMax=3,
			// entries 0, 1 and 2 get offsets 0, 1 and 2, and every later entry up to
			// SLIME_DATA_MAX gets -1; the limit must not exceed SLIME_DATA_MAX.
			int nMyUnitMax = BattleInfoTable.DataArray[ BattleInfoTable.m_nCurrentBattleInfoID ].nMyUnitMax[BattleInfoTable.m_nCurrentBattleInfoLevel];

			// 持っているスライムの実行時からの
			// エリア設定データ番号を設定する
			int i;
			for(i=0;i<nMyUnitMax;i++){
				SlimeDataTable.DataArray[i].nBattleInfoOffs = i;
			}

			for(;i<Defs.SLIME_DATA_MAX;i++){
				SlimeDataTable.DataArray[i].nBattleInfoOffs = -1;
			}
			
			StartBattle(false);
		}
	}
	public void GoBattleEnding(int nBattleInfoID){
		BattleInfoTable.m_nCurrentBattleInfoID = nBattleInfoID;
		// The ending battle marks every slime entry as not taking part.
		for(int i=0;i<Defs.SLIME_DATA_MAX;i++){
			SlimeDataTable.DataArray[i].nBattleInfoOffs = -1;
		}
		StartBattle(false);
	}

	public void GoTitleEnding(int type){
		Return2Title();
		// Stores 3+type, which BATTLE2TITLE later decodes.
		m_nReturnTargetType = 3 + type;
	}
	public void GoResultFromTitle(){
		// Opens the result screen in load mode and drops any pending restart sequence.
		OpenResult(true, 0);
		m_nRestartSeq = 0;
	}


	// タイトルの初期化(起動時に実行)
	void PrepareTitle()
	{
		TitleTopComponent = TitleTopObj.GetComponent<TitleTopHandler>();
		MapSelectComponent = MapSelectObj.GetComponent<MapSelectHandler>();
		AreaSelectComponent = AreaSelectObj.GetComponent<AreaSelectHandler>();
		UnitSelectComponent = UnitSelectObj.GetComponent<UnitSelectHandler>();

		CollectionRootComponent = CollectionRootObj.GetComponent<CollectionRoot>();
		CollectionComponent = CollectionObj.GetComponent<CollectionHandler>();
		SettingWinComponent = SettingWinObj.GetComponent<SettingWinHandler>();
		UnitInfoComponent = UnitInfoObj.GetComponent<UnitInfoHandler>();
		InfoWinComponent = InfoWinObj.GetComponent<InfoWinHandler>();
		ResultComponent = ResultObj.GetComponent<ResultHandler>();
		UnitWinComponent = UnitWinObj.GetComponent<UnitWinHandler>();
		RankingWinComponent = RankingWinObj.GetComponent<RankingWin>();
		PelroliaGameListComponent = PelroliaGameListObj.GetComponent<PelroliaGameListHandler>();
		ShopWinComponent = ShopWinObj.GetComponent<ShopHandler>();
		GemWinComponent = GemWinObj.GetComponent<GemWinHandler>();

		TitleTopComponent.Prepare(this.gameObject);
		MapSelectComponent.Prepare(this.gameObject);
		AreaSelectComponent.Prepare(this.gameObject);
		UnitSelectComponent.Prepare(this.gameObject);

		CollectionRootComponent.Prepare(this.gameObject);
		CollectionComponent.Prepare(this.gameObject);
		SettingWinComponent.Prepare(this.gameObject);
		UnitInfoComponent.Prepare(this.gameObject);
		InfoWinComponent.Prepare(this.gameObject);
		ResultComponent.Prepare(this.gameObject);
		UnitWinComponent.Prepare(this.gameObject);
		RankingWinComponent.Prepare(this.gameObject);
		PelroliaGameListComponent.Prepare(this.gameObject);
		ShopWinComponent.Prepare(this.gameObject);
		GemWinComponent.Prepare(this.gameObject);

		PrepareGenWin();

		//マップ表示初期化
		m_bAreaActive = new bool[Defs.MAX_AREA_NUM];
		for(int i=0;i<Defs.MAX_AREA_NUM;i++){
			m_bAreaActive[i] = false;
		}
	}

	// タイトル側初期化(to タイトル)
	void InitTitle()
	{
		// Hides every title window, the logo, the loading icon and the main camera; each caller
		// then opens the page it needs.
		GameObject_PanelTitle.SetActive(true);

		TitleTopObj.SetActive(false);
		MapSelectObj.SetActive(false);
		MapExpObj.SetActive(false);
		AreaSelectObj.SetActive(false);
		UnitSelectObj.SetActive(false);
		
		CollectionRootObj.SetActive(false);
		CollectionObj.SetActive(false);
		SettingWinObj.SetActive(false);
		UnitInfoObj.SetActive(false);
		InfoWinObj.SetActive(false);
		ResultObj.SetActive(false);
		UnitWinObj.SetActive(false);
		RankingWinObj.SetActive(false);
		PelroliaGameListObj.SetActive(false);
		ShopWinObj.SetActive(false);
		GemWinObj.SetActive(false);

		//ローディング
		LoadIcon.SetActive(false);

		logo.SetActive(false);

		InitGenWin();

		DebugHandlerComponent.InitTitleDebug();

		MainCameraObject.SetActive(false);
	}




	//TitleからのBACK時処理
	void PushTitleBackButton()
	{
		// Routes the back action to the handler of the current title mode. The result screen and
		// any mode not listed do nothing.
		switch(nTitleMode){
		case TITLE_MODE.top:
		case TITLE_MODE.menu:
			TitleTopComponent.PushBackButton();
			break;
		case TITLE_MODE.area_sel:
			AreaSelectComponent.PushBackButton();
			break;
		case TITLE_MODE.map_sel:
			MapSelectComponent.PushBackButton();
			break;
		case TITLE_MODE.unit_sel:
			UnitSelectComponent.PushBackButton();
			break;
		case TITLE_MODE.ranking:
			RankingWinComponent.PushBackButton();
			break;
		case TITLE_MODE.collection_root:
			CollectionRootComponent.PushBackButton();
			break;
		case TITLE_MODE.collection:
			CollectionComponent.PushBackButton();
			break;
		case TITLE_MODE.setting:
			SettingWinComponent.PushBackButton();
			break;
		case TITLE_MODE.shop:
			ShopWinComponent.PushBackButton();
			break;
		case TITLE_MODE.gem:
			GemWinComponent.PushBackButton();
			break;
		case TITLE_MODE.unit_info:
			UnitInfoComponent.PushBackButton();
			break;
		case TITLE_MODE.info:
			InfoWinComponent.PushBackButton();
			break;
		case TITLE_MODE.pelrolia_game_list:
			PelroliaGameListComponent.PushBackButton();
			break;
		case TITLE_MODE.result:
			break;
		}
	}

	//画面遷移
	public void OpenTitlePage(){
		TitleTopComponent.OpenTitlePage();
		AudioHandler.bgm.StartBgm(BGMID.title);
	}
	public void OpenTitleMenu(){
		TitleTopComponent.OpenMenuPage();
	}
	public void OpenTitleOption(){
		TitleTopComponent.OpenOptionPage();
	}
	public void OpenUnitInfo(){ UnitInfoComponent.Open(false); }
	public void OpenRankingWin(){ RankingWinComponent.Open(); }
	public void OpenCollectionRoot(){ CollectionRootComponent.Open(); }
	public void OpenCollection_slime(){ CollectionComponent.OpenSlimeMode(); }
	public void OpenCollection_enemy(){ CollectionComponent.OpenEnemyMode(); }
	public void OpenSettingWin(){ SettingWinComponent.Open(false); }
	public void OpenShop(){ ShopWinComponent.Open(0); }
	public void OpenShopFromUnitWin(){
		// Records the mode before opening; the number passed to Open tells the shop which screen
		// it came from (1 unit window, 2 unit select, 3 result, 0 elsewhere).
		nTitleModeBack = nTitleMode;
		ShopWinComponent.Open(1);
		UnitWinObj.SetActive(false);
	}
	public void OpenShopFromUnitSel(){
		nTitleModeBack = nTitleMode;
		ShopWinComponent.Open(2);
		UnitSelectObj.SetActive(false);
	}
	public void OpenShopFromResult(){
		nTitleModeBack = nTitleMode;
		ShopWinComponent.Open(3);
	}
	public void Return2UnitSel(){
		UnitSelectComponent.ReOpen();
		nTitleMode = nTitleModeBack;
	}
	public void Return2ResultFromShop(){
		ResultComponent.PushDrop_NG();
		nTitleMode = nTitleModeBack;
	}
	public void OpenPelroliaGameList( bool bFromMapSelect ){ PelroliaGameListComponent.Open( bFromMapSelect ); }
	public void Return2MapSelect() { OpenMapSelect(); }
	public void Return2InfoPage(){ InfoWinComponent.Open(); }
	public void OpenGemWin(){ GemWinComponent.Open();}
	public void Return2UnitWin(){
		UnitWinComponent.ReOpen();
		nTitleMode = nTitleModeBack;
	}
	public void OpenInfoPage(){ InfoWinComponent.Open(); }
	public void OpenAreaSelect(int nDefault){ AreaSelectComponent.Open(nDefault); }
	public void OpenMapSelect(){ MapSelectComponent.Open(false); }
	public void OpenMapSelect_Exp(){ MapSelectComponent.OpenExp(); }
	public void OpenUnitSelect(){ UnitSelectComponent.Open(); }
	public void OpenBattle(){
		UnitSelectComponent.Close();
		StartBattle(false);
	}
	public void OpenTutorialBattle(){
		StartBattle(false);
	}
	/// <summary>
	/// A positive nEndingType opens that ending and skips the normal result. bDebug fills in a
	/// fixed won battle (area 1, map 0, battle 0) before opening. Both paths switch the NGUI
	/// background to black.
	/// </summary>
	public void OpenResult(bool bLoad = false, int nEndingType = 0, bool bDebug = false){
		if(nEndingType > 0){
			ResultComponent.OpenEnding(nEndingType);
		}else{
			if(bDebug){
				BattleInfoTable.m_bLatestBattleWin = true;
				AreaInfoTable.m_nCurrentAreaID = 1;
				AreaInfoTable.m_nCurrentMapID = 0;
				BattleInfoTable.m_nCurrentBattleInfoID = 0;
			}

			ResultComponent.Open(bLoad, bDebug);
		}
		NGUICameraObject.camera.backgroundColor = Color.black;
	}
	public void OpenSettingFromBattle(){
		// Hides the battle layers and the ad, then shows the title panel with only the settings
		// window; ReturnBattleFromSetting undoes these steps and resumes the pause window and
		// battle music.
		MainCameraObject.SetActive(false);
		GameObject_PanelNGUI.SetActive(false);
		GameObject_PanelBattle.SetActive(false);

		AdAccess.DispAdBanner(false);

		TitleTopObj.SetActive(false);
		UnitSelectObj.SetActive(false);

		GameObject_PanelTitle.SetActive(true);

		SettingWinComponent.Open(true);
	}
	public void ReturnBattleFromSetting(){
		MainCameraObject.SetActive(true);
		GameObject_PanelNGUI.SetActive(true);
		GameObject_PanelBattle.SetActive(true);
		GameObject_PanelTitle.SetActive(false);
		AdAccess.DispAdBanner(true);
		BattleFlowComponent.ClosePauseWin();
		BattleFlowComponent.StartBattleBgm();
	}


	//GenWin
	public void PrepareGenWin(){
		TitleMesWin.GetComponent<MesWinHandler>().Prepare(this.gameObject,false);
		InitGenWin();
	}
	public void InitGenWin(){
		TitleMesWin.SetActive(false);
		TitleConfirmWin.SetActive(false);
		ItemUseWin.SetActive(false);
		m_bReserveMesWin = false;
	}
	public bool IsGenWinOpen(){
		// PushAndroidBackButton uses this so the back key does nothing in title mode while any
		// general window is open.
		return ( TitleMesWin.activeInHierarchy || TitleConfirmWin.activeInHierarchy || ItemUseWin.activeInHierarchy );
	}
	public void OpenMesWin(string str, int nLargeType = 0){
		TitleMesWin.GetComponent<MesWinHandler>().Open(str, true, nLargeType, false);
		// Clears the reservation so that an earlier reserved open cannot activate the window again
		// later.
		m_bReserveMesWin = false;
	}
	public void OpenMesWinReserve(string str, int nLargeType = 0, float time = 0.5f){
		// Opens with the last flag true, then UpdateTitle shows the window after `time` seconds,
		// by default 0.5.
		TitleMesWin.GetComponent<MesWinHandler>().Open(str, true, nLargeType, true);
		m_bReserveMesWin = true;
		m_fReserveMesWinCounter = time;
	}
	public void OpenConfirmWin(CONFIRM_TYPE type, string str)
	{
		TitleConfirmWin.GetComponent<ConfirmWinHandler>().Open(type,str);
	}
	public void OpenItemUseWin(ITEM_TYPE type)
	{
		ItemUseWin.GetComponent<ItemUseWinHandler>().Open(type);
		ItemUseWin.SetActive(true);
	}

	public void ExecExitUnit(){
		UnitWinComponent.ExecExitUnit();
	}
	public void ExecDropSlime(){
		UnitWinComponent.ExecDropSlime();
	}
	public void Result_Drop_OK(){
		ResultComponent.PushDrop_OK();
	}
	public void Result_Drop_NG(){
		ResultComponent.PushDrop_NG();
	}

	public void UsePotion(){
		UnitWinComponent.UseItem(ITEM_TYPE.potion);
	}
	public void UseSallyPlus(){
		UnitSelectComponent.UseItem(ITEM_TYPE.sallyplus);
	}


	// Worldの座標をScreenの座標に変換
	public Vector3 TransWorld2Screen(Vector3 pos)
	{
    	// Projects the world point to pixels with the main camera, then unprojects it through the
    	// second NGUI camera at z=1, giving a position in UI space.
    	Vector3 posInUIWorld=Vector3.zero;
        Vector3 screenPos = MainCameraObject.GetComponent<Camera>().WorldToScreenPoint(pos);

        screenPos.z = 1.0f;
        posInUIWorld = NGUI2CameraObject.GetComponent<Camera>().ScreenToWorldPoint(screenPos);

        return posInUIWorld;
	}


	// Updateロゴ画面
	void UpdateLogo()
	{
		// The ad plugin is initialised once after one second, and the title transition starts
		// after two seconds.
		if(!m_bInitPlugin && fMainFlowCounter > 1.0f){
			AdAccess.InitPlugin();
			m_bInitPlugin = true;
		}
		if(fMainFlowCounter > 2.0f){
			StartTitle();
		}
	}
	void UpdateTitle()
	{
		if(m_bReserveMesWin){
			m_fReserveMesWinCounter -= Time.deltaTime;
			if(m_fReserveMesWinCounter < 0.0f){
				m_bReserveMesWin = false;
				TitleMesWin.SetActive(true);
			}
		}
	}


	// 描画前に呼ばれるメソッド
	void Update () {

		// While a mode change is in progress, the per-mode updates are paused and only the
		// transition advances.
		if(nGameModeChangeStatus != 0){
			UpdateGameMode();
		}else{
			switch(nGameMode){
			case GAME_MODE.logo:
				UpdateLogo();
				break;
			case GAME_MODE.title:
				UpdateTitle();
				// Called with false every frame on the title; Return2TitleTop calls it with true.
				SlimeDataTable.UpdateRecover(false);
				break;
			case GAME_MODE.battle:
				BattleFlowComponent.UpdateBattle();
				break;
			}
		}

		fMainFlowCounter += Time.deltaTime;

		AdAccess.UpdateSocial();
		AdAccess.UpdateAdBanner();

		// The Escape key is what Unity reports for the Android back button.
		if(Input.GetKeyDown( KeyCode.Escape )){
			PushAndroidBackButton();
		}
	}


	// セーブデータ初期化
	public void EraseSaveData(){
		// Deletes every PlayerPrefs key and reloads. A header of 0 is then read, so every table is
		// reinitialised with default save data.
		PlayerPrefs.DeleteAll();
		DataLoad();
	}
	// データロード
	void DataLoad(){



		int i,nOffset = 0;

		// ヘッダーをチェック
		i = EtcFunc.LoadInt("Header", nOffset);
		// A header of 0 is treated as no save; DataSave always writes 1.
		if(i == 0){
		//はじめから 最初に情報設定してる
			m_nRestartSeq = 0;

			GameData.InitSaveData();
			BattleInfoTable.InitSaveData();
			SlimeDataTable.InitSaveData();
			UnitTypeTable.InitSaveData();
			AreaInfoTable.InitSaveData();

			Debug.Log("No save data");
		}else{
		//途中から
			i = EtcFunc.LoadInt("Version", nOffset);
			// The update-info pages are shown only when the save's version is below the current
			// one and at least one page exists.
			if(i<Defs.SAVEDATA_VERSION && Defs.UPDATEINFO_PAGENUM > 0 ){
				m_bDispUpdateInfo = true;
			}

			m_nRestartSeq = EtcFunc.LoadInt("m_nRestartSeq", nOffset);

			GameData.Load(nOffset);
			BattleInfoTable.Load(nOffset);
			SlimeDataTable.Load(nOffset);
			UnitTypeTable.Load(nOffset);
			AreaInfoTable.Load(nOffset);

			// Battle state is loaded only when the restart sequence is nonzero, matching the
			// condition under which DataSave writes it.
			if(m_nRestartSeq != 0){
				BattleFlowComponent.Load(nOffset);
			}
			// Runs after every table has loaded its data.
			GameData.GemStatusConversion(nOffset);

			Debug.Log("Data load OK");
		}

		bDataLoad = true;
	}
	public void DataSave(bool bManual , int nRestartSeq = 0){


		int i,j,nOffset = 0;

		// No save happens before data has loaded or during the logo. No save happens while the
		// title top page is showing with a pending restart either, so the stored restart sequence
		// and battle data are kept.
		if(!bDataLoad){
			Debug.Log("Cancel DataSave\n");
			return;
		}

		if(nGameMode == GAME_MODE.logo){
			return;
		}
		if(nGameMode == GAME_MODE.title 
		&& nTitleMode == TITLE_MODE.top
		&& m_nRestartSeq != 0 && TitleTopComponent.IsTitleTopPage() ){
			return;
		}

		// Automatic saves only happen in title mode outside the result screen; manual saves skip
		// this check.
		if(!bManual && ( nGameMode != GAME_MODE.title || nTitleMode == TITLE_MODE.result) ){
			Debug.Log("CancelAutoSave\n");
			return;
		}

		// ヘッダーをセーブ
		i = 1;// ヘッダー値
		// Keys are written in the same order and at the same offset that DataLoad reads them.
		EtcFunc.SaveInt("Header", nOffset, i);
		j = Defs.SAVEDATA_VERSION;
		EtcFunc.SaveInt("Version", nOffset, j);

		EtcFunc.SaveInt("m_nRestartSeq", nOffset, nRestartSeq);


		GameData.Save(nOffset);
		BattleInfoTable.Save(nOffset);
		SlimeDataTable.Save(nOffset);
		UnitTypeTable.Save(nOffset);
		AreaInfoTable.Save(nOffset);
		
		// Battle state is stored only for a nonzero restart sequence, which DataLoad later uses to
		// resume the battle.
		if(nRestartSeq != 0){
			BattleFlowComponent.Save(nOffset);
		}
		
		// Writes the PlayerPrefs changes to disk.
		PlayerPrefs.Save();
	}

	void PushAndroidBackButton(){
		switch(nGameMode){
		case GAME_MODE.logo:
			break;
		case GAME_MODE.title:
			if(!IsGenWinOpen()){
				PushTitleBackButton();
			}
			break;
		case GAME_MODE.battle:
			// In battle, the settings window opened from the pause screen handles the back key
			// before the battle does.
			if(SettingWinObj.activeInHierarchy){
				SettingWinComponent.PushBackButton();
			}else{
				BattleFlowComponent.PushBattleBackButton();
			}
			break;
		}
	}


	/// <summary>
	/// Forwards the pause to the ads and to the shop if it is open, then tries an automatic save,
	/// subject to DataSave's checks.
	/// </summary>
	void OnApplicationPause(bool bPause){
		Debug.Log( "OnApplicationPause" );

		AdAccess._OnApplicationPause(bPause);

		if(ShopWinObj.activeInHierarchy){
			ShopWinComponent._OnApplicationPause(bPause);
		}

		DataSave(false);
	}
	/// <summary>
	/// Saves under the automatic rules first, then releases the ad plugin and the billing service.
	/// </summary>
	void OnApplicationQuit()
	{
		Debug.Log( "OnApplicationQuit" );
		DataSave(false);

		//plugin
		AdAccess.Release();

		GoogleIAB.unbindService();
	}

}
