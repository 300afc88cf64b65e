/*
 * Drives the post-battle result screen as a per-frame state machine keyed on ResultSeq, with
 * Update advancing a shared timer and dispatching to the handler for the current state. On a win
 * it first updates area and map clear progress and achievements. It then runs a prize sequence in
 * which candidate units walk down the screen and one, picked by a saved seed and per-candidate
 * rates, stops and may join. Level-up sheets and bonus messages follow, then map, area or gem
 * unlock messages. It finally hands control back through EndResult to the title, map select or a
 * battle ending. Ending sequences reached through OpenEnding reuse the same timer and step
 * counters.
 */
using UnityEngine;

public class ResultHandler : MonoBehaviour {
	
	/// <summary>
	/// Set once in Prepare and used for saving, camera control, message windows and screen changes;
	/// every other method assumes Prepare has already run.
	/// </summary>
	GameObject			MainFlowObj;
	MainFlow			MainFlowComponent;
	
	public GameObject	ModelRoot;
	public GameObject	UnitWinObj;
	public GameObject	PrizeObj;
	public GameObject	LevelUpObj;
	public GameObject 	EndingObj;

	public GameObject		NextButtonObj;
	public UILabel			LabelNextButton;
	public GameObject		SNSButtonObj;
	public UILabel			LabelSNSButton;

	/// <summary>
	/// Pool of MAX_PRIZE_CANDIDATE quads built in Prepare under ModelRoot; slot a shows prize
	/// candidate a, and slots past m_nPrizeUnitNum are kept inactive.
	/// </summary>
	GameObject[]	UnitQuad;
	public Shader	UnitShaderNormal;
	
	/// <summary>
	/// Update switches on this value each frame; prize_confirm, drop_confirm, drop_select and
	/// levelup_end have no per-frame handler and only change through the public calls such as
	/// JoinOK, PushDrop_OK or the level-up Next button.
	/// </summary>
	enum RESULT_SEQ //共通なのに受け側でenumを定義できないっぽい？
	{
		prize_start,
		prize_slot,
		prize_confirm,
		prize_confirm_end,
		drop_confirm,
		drop_select,
		
		levelup_start,
		levelup,
		levelup_bonus,
		levelup_end,

		open_message,
		open_gem_message,
		
		ending_m,
		ending_badend,
		ending_f,
	}
	
	RESULT_SEQ			ResultSeq;
	
	/// <summary>
	/// Sub-step inside the current ResultSeq state; each state gives its own meaning to the values,
	/// and they are reset whenever a new state starts.
	/// </summary>
	int					m_nStep;
	/// <summary>
	/// Shared timer read by every state; Update adds deltaTime to it, 11 times as fast while the
	/// mouse button is held, and state changes reset it to zero.
	/// </summary>
	float				m_fCounter;
	
	/// <summary>
	/// Set by UpdateAreaInfo when this win clears a harder level than before; read by the prize
	/// choice, the tutorial confirm window and the ending checks.
	/// </summary>
	bool				m_bFirstClear;
	/// <summary>
	/// True only when the map was previously cleared in beginner mode (stored level 100) and is now
	/// cleared outside it.
	/// </summary>
	bool				m_bFirstClear_B2N;

	/// <summary>
	/// Sizes every per-candidate array and the UnitQuad pool, so a prize table with more candidates
	/// than this would index past them.
	/// </summary>
	int					MAX_PRIZE_CANDIDATE = 5;
	UNIT_TYPE[]			mPrizeUnitType;
	int[]				m_nPrizeUnitGetRate;
	int					m_nPrizeUnitNum;
	/// <summary>
	/// Per-candidate outcome: 0 walks straight through, 1 pauses at the stop line and walks on, 2
	/// is the prize and stays at the stop line.
	/// </summary>
	int[]				m_nPrizeUnitResult;
	/// <summary>
	/// Per-candidate progress; 0 walking, 1 paused, 2 walking again, 3 finished, and
	/// UpdatePrizeSlot ends the slot once all of them reach 3.
	/// </summary>
	int[]				m_nPrizeUnitStep;
	float[]				m_fPrizeUnitCounter;
	float				m_fPrizeUnitKeepTime;
	/// <summary>
	/// Index into the candidate arrays of the unit that is offered to join; -1 only while
	/// StartPrizeSlot is still choosing it.
	/// </summary>
	int					m_nPrizeID;
	/// <summary>
	/// Set by JoinNG so that UpdateConfirmEnd walks the refused unit off the bottom of the screen.
	/// </summary>
	bool				m_bSlimeDrop;
	/// <summary>
	/// Tracks whether the walking sound is running, so that UpdatePrizeSlot starts or stops it only
	/// when the moving state changes.
	/// </summary>
	bool				m_bPlayWalkSE;

	public float		m_fUnitStartPosY = 3.5f;
	public float		m_fUnitEndPosY = -3.5f;
	/// <summary>
	/// Negative, so each frame's move lowers localPosition.y from m_fUnitStartPosY toward
	/// m_fUnitEndPosY.
	/// </summary>
	public float		m_fUnitMoveSpeed = -1.5f;
	public float		m_fUnitStopPosY;
	/// <summary>
	/// Horizontal spacing between candidates for 3, 4 and 5 candidates; the 5 value is also used
	/// for any other count.
	/// </summary>
	public float		m_fUnitDW_3 = 1.55f;
	public float		m_fUnitDW_4 = 1.4f;
	public float		m_fUnitDW_5 = 1.25f;
	public float		m_fBaseUnitScale = 0.16f;
	
	public GameObject	PrizeMessageObj;
	public UILabel		LabelMessage;
	public GameObject	UnitInfoObj;
	UnitInfoHandler		UnitInfoComponent;
	
	int					MAX_LEVELUP_UNIT = 8;
	int					m_nLevelUpUnitNum;
	public GameObject	prefabUnitLevelUpSheet;
	/// <summary>
	/// Pool of MAX_LEVELUP_UNIT sheets built in Prepare; only the first m_nLevelUpUnitNum entries
	/// are active in a level-up sequence.
	/// </summary>
	GameObject[]		mUnitLevelUpSheet;
	/// <summary>
	/// Filled in sheet order by UpdateLevelUp with units that earned a level-up bonus; the first
	/// m_nLevelUpBonusNum entries are shown one by one.
	/// </summary>
	UNIT_TYPE[]			m_nGetLevelUpBonusUnitType;
	int					m_nCurrentLevelUpBonusOffs;
	int					m_nLevelUpBonusNum;
	
	public GameObject	OpenMessageObj;
	public UILabel		LabelOpenMessage;
	/// <summary>
	/// True when UpdateAreaInfo opened a new area; that area's ID is then the last entry of
	/// m_nOpenID.
	/// </summary>
	bool				m_bAreaOpen;
	int					m_nOpenMessageNum;
	/// <summary>
	/// Queue of IDs to announce, in order, as map, tutorial level or area unlocks;
	/// m_nOpenMessageNum counts the filled entries.
	/// </summary>
	int[]				m_nOpenID;
	int					m_nCurrentMapOpenOffs;
	
	public UILabel		LabelSNSTitle;
	
	/// <summary>
	/// Gem type index to announce after the unlock messages, or -1 when there is none.
	/// </summary>
	int					m_nOpenGemMessageOffs;
	public GameObject	GemMessageObj;
	public UILabel		GemMessageExp;
	public UISprite		GemMessageSprite;
	public GameObject	GemMessage2Obj;
	public UILabel		GemMessage2Title;
	public UILabel		GemMessage2Exp;
	public UILabel		GemMessage2Exp2;
	public UISprite		GemMessage2Sprite;

	public UILabel		LabelEndingMes;
	/// <summary>
	/// Ending sub-step; the ending updaters move it through tens (0, 10, 20, 30, 40), and the bad
	/// ending uses the units digit as the page number.
	/// </summary>
	int					m_nEndingStep;
	int					m_nEndingType;
	
	bool				m_bDebugMode;
	
	//===============================================================================
	
	public void Prepare( GameObject obj ){
		int				a;
		GameObject		ResourceObj;
		
		MainFlowObj = obj;
		MainFlowComponent = MainFlowObj.GetComponent<MainFlow>();
		
		gameObject.SetActive( false );
		ModelRoot.SetActive( false );

		ResourceObj = (GameObject)Resources.Load ("Prefabs/UnitQuad");
		UnitQuad = new GameObject[MAX_PRIZE_CANDIDATE];		
		// Each quad is parented to ModelRoot so that turning ModelRoot off hides the whole prize
		// display at once.
		for( a = 0; a < MAX_PRIZE_CANDIDATE; a++ ){
			UnitQuad[a] = (GameObject)Instantiate (ResourceObj);
			UnitQuad[a].transform.parent = ModelRoot.transform;
			UnitQuad[a].transform.localScale = new Vector3( m_fBaseUnitScale, m_fBaseUnitScale, m_fBaseUnitScale );
			UnitQuad[a].SetActive( false );
		}
		
		mPrizeUnitType = new UNIT_TYPE[MAX_PRIZE_CANDIDATE];
		m_nPrizeUnitGetRate = new int[MAX_PRIZE_CANDIDATE];
		m_nPrizeUnitResult = new int[MAX_PRIZE_CANDIDATE];
		m_nPrizeUnitStep = new int[MAX_PRIZE_CANDIDATE];
		m_fPrizeUnitCounter = new float[MAX_PRIZE_CANDIDATE];
		
		UnitInfoComponent = UnitInfoObj.GetComponent<UnitInfoHandler>();
		
		mUnitLevelUpSheet = new GameObject[MAX_LEVELUP_UNIT];
		for( a = 0; a < MAX_LEVELUP_UNIT; a++ ){
			// Sheets are parented to LevelUpObj and left inactive until StartLevelUpSeq assigns
			// them a unit.
			mUnitLevelUpSheet[a] = (GameObject)Instantiate( prefabUnitLevelUpSheet );
			mUnitLevelUpSheet[a].transform.parent = LevelUpObj.transform;
			mUnitLevelUpSheet[a].transform.localScale = Vector3.one;
			mUnitLevelUpSheet[a].SetActive( false );
			
		}
		
		m_nGetLevelUpBonusUnitType = new UNIT_TYPE[MAX_LEVELUP_UNIT];
		
		m_nOpenID = new int[3];
		
		float		sclX;
		Vector3		sclV;
		
		// SNSタイトル用のサイズ修正
		sclX = EtcFunc.GetOptimizedFontScale(2.67f);
		sclV = new Vector3( sclX, sclX, 1.0f );
		LabelSNSTitle.gameObject.transform.localScale = sclV;

		sclX = EtcFunc.GetOptimizedFontScale(3.01f);
		sclV = new Vector3( sclX, sclX, 1.0f );
		LabelOpenMessage.gameObject.transform.localScale = sclV;
		LabelMessage.gameObject.transform.localScale = sclV;
		GemMessageExp.gameObject.transform.localScale = sclV;
		// USE WIDTH仕方なく直接指定
		float		labelWidth;
		// The label is scaled by sclX, so its width is divided by the same factor to keep a
		// 396-unit on-screen width; for example sclX 0.9 gives 440 and sclX 1.2 gives 330.
		labelWidth = 396.0f / sclX;
		GemMessageExp.GetComponent<UIWidget>().width = Mathf.CeilToInt(labelWidth);
	}

	/// <summary>
	/// Chooses what follows the prize stage. A tutorial battle goes to the unlock messages, or
	/// straight to map select when there are none. Any other battle goes to the level-up sheets. It
	/// returns true only when the result screen has already been closed, which tells Open to skip
	/// turning on the result camera.
	/// </summary>
	bool CheckAfterPrizeSeq(){
		
		if( BattleInfoTable.IsCurrentDataTutorial() ){
			
			if( m_nOpenMessageNum > 0 ){
				StartOpenMessage();
			}
			else{
				CheckEndResult(STATUS_MAPSELECT);
				return true;
			}
		}
		else{
			StartLevelUpSeq();
		}
		
		return false;
	}

	/// <summary>
	/// Entry point after a battle; bLoad true means the result is being resumed from saved data,
	/// and bDebug makes the prize and level-up stages build sample data.
	/// </summary>
	public void Open( bool bLoad, bool bDebug ){
		
		m_bDebugMode = bDebug;
		
		// On a fresh result the prize seed is drawn once and saved at once, so a resumed result
		// reads the same GameData seed in StartPrizeSlot and reaches the same prize.
		if( bLoad == false ){
			GameData.m_nResultRandomSeed = Random.Range( 0, 100 );
			MainFlowComponent.DataSave(true, 2 );
		}

		MainFlowComponent.nTitleMode = TITLE_MODE.result;
		
		// This must come before CheckAchievement and the prize stage: it records the new clear
		// level and area clear state that CheckAchievement reads, and it sets m_bFirstClear, which
		// StartPrizeSlot uses.
		UpdateAreaInfo();
		
		if( BattleInfoTable.m_bLatestBattleWin ){
			CheckAchievement();
		}
		
		gameObject.SetActive( true );
		ModelRoot.SetActive( false );
		OpenMessageObj.SetActive(false);
		EndingObj.SetActive(false);
		GemMessageObj.SetActive(false);
		GemMessage2Obj.SetActive(false);
		
		MainFlowComponent.MainCameraObject.SetActive( false );
		
		bool	bResultClosed = false;
		// Only a win runs the prize stage; a loss goes straight on to the level-up or tutorial
		// handling.
		if( BattleInfoTable.m_bLatestBattleWin ){
			GameData.m_nBattleTurn++;

			// チュートリアルはキャラ取得してもリカウントしない
			if( BattleInfoTable.IsCurrentDataTutorial() == false ){
				BattleInfoTable.AddEnemyBattleTurn();
			}

			StartPrizeStart();
		}
		else{
			bResultClosed = CheckAfterPrizeSeq();
		}
		if( bResultClosed == false ){
			MainFlowComponent.MainCameraComponent.Init4Result(); // カメラを初期化してからセットする
			MainFlowComponent.MainCameraObject.SetActive( true );
		}
	}
	
	public void ReOpenFromShop(){
	}
	
	/// <summary>
	/// Hides the result UI, the prize models and the result camera; because the whole object goes
	/// inactive, Update stops until Open or OpenEnding turns it on again.
	/// </summary>
	public void Close(){
		gameObject.SetActive( false );
		ModelRoot.SetActive( false );
		MainFlowComponent.MainCameraObject.SetActive( false );
	}
	
	// BATTLE END -> MAP SELECT?
	const int STATUS_MAPSELECT = 1;
	
	/// <summary>
	/// Final exit from the result screen. It applies recovery, closes the screen and saves, then
	/// jumps by target: 0 to the title, STATUS_MAPSELECT to map select with title music, 3, 4 and 5
	/// to their battle endings. Any other value only closes and saves.
	/// </summary>
	public void EndResult( int nReturnTarget ){
		
		// The recovery update runs here so that it takes effect as the result is left.
		SlimeDataTable.UpdateRecover( true ); // 回復処理はResultを抜けないと反映されない
		
		Close();
		MainFlowComponent.DataSave( true, 0 );
		
		if( nReturnTarget == 0 ){
			MainFlowComponent.OpenTitlePage();
		}
		else if( nReturnTarget == STATUS_MAPSELECT ){
			MainFlowComponent.OpenMapSelect();
			AudioHandler.bgm.StartBgm( BGMID.title, 1.0f );
		}
		else if( nReturnTarget == 3 ){
			MainFlowComponent.GoBattleEnding( Defs.BATTLEINFOID_ENDING_M );
		}
		else if( nReturnTarget == 4 ){
			MainFlowComponent.GoBattleEnding( Defs.BATTLEINFOID_ENDING_C_LV1 );
		}
		else if( nReturnTarget == 5 ){
			MainFlowComponent.GoBattleEnding( Defs.BATTLEINFOID_ENDING_C_LV5 );
		}
	}
	
	void CheckEndResult( int nReturnTarget ){
		EndResult( nReturnTarget );
	}
	
	// PRIZE START =======================================
	void StartPrizeStart(){
		ResultSeq = RESULT_SEQ.prize_start;
		m_fCounter = 0.0f;
		
		PrizeMessageObj.SetActive( false );
		PrizeObj.SetActive( true );
		LevelUpObj.SetActive( false );
	}
	
	void UpdatePrizeStart(){
		
		if( m_fCounter > 0.2f ){
			LabelMessage.text = Strs.GetMesStr(MESSTR_ID.slime_coming);
			PrizeMessageObj.SetActive( true );
			
			StartPrizeSlot();
		}
	}
	
	/// <summary>
	/// Plays the legacy Animation clip "wait_F" on one quad at the given speed multiplier.
	/// </summary>
	void PlayUnitAnime( int offs, float speed ){
		string	str = "wait_F";
		UnitQuad[offs].animation[str].speed = speed;
		UnitQuad[offs].animation.Play( str );
	}

	// PRIZE SLOT =======================================
	public void StartPrizeSlot(){
		ResultSeq = RESULT_SEQ.prize_slot;
		m_fCounter = 0.0f;
		m_nStep = 0;
			
		int			a, work_b, nSeed, nRateSum;
		
		if( m_bDebugMode ){
			// デバッグの場合は原色なので、勝手に用意する
			m_nPrizeUnitNum = 5;
			for( a = 0; a < m_nPrizeUnitNum; a++ ){
				mPrizeUnitType[a] = (UNIT_TYPE)(a+1);
				m_nPrizeUnitGetRate[a] = 20;
			}
		}
		else{
			bool		bExistPrizeType = false;
			work_b = BattleInfoTable.GetCurrentDataFirstPrizeType();
			if( work_b != -1 ){
				if( (m_bFirstClear && m_bFirstClear_B2N == false) || SlimeDataTable.IsExistSlimeType((UNIT_TYPE)work_b) == false ){
					bExistPrizeType = true;
				}
			}
			
			if( bExistPrizeType ){
				// ここで決められてしまう
				m_nPrizeUnitNum = 1;
				mPrizeUnitType[0] = (UNIT_TYPE)BattleInfoTable.GetCurrentDataFirstPrizeType();
				m_nPrizeUnitGetRate[0] = 100;
			}
			else{
				// Load時は現在のテーブルを参照しにいく
				m_nPrizeUnitNum = BattleInfoTable.GetCurrentDataPrizeNum();
				for( a = 0; a < m_nPrizeUnitNum; a++ ){
					mPrizeUnitType[a] = BattleInfoTable.GetCurrentDataPrizeType(a);
					m_nPrizeUnitGetRate[a] = BattleInfoTable.GetCurrentDataPrizeGetRate(a);
				}
			}
		}
		
		// Cumulative pick: the first candidate whose running rate sum is greater than the saved
		// 0-99 seed wins. For example, with rates 50, 30, 20 and seed 62, the sums are 50 (no) and
		// 80 (yes), so candidate 1 wins.
		nSeed = GameData.m_nResultRandomSeed;
		
		nRateSum = 0;
		m_nPrizeID = -1; // 当たりはいずれかになるので
		for( a = 0; a < m_nPrizeUnitNum; a++ ){
			// Each non-prize candidate has a 29 in 100 chance (values 71-99) to pause at the stop
			// line; the prize's entry is then overwritten with 2.
			work_b = Random.Range( 0, 100 );
			if( work_b > 70 ){
				m_nPrizeUnitResult[a] = 1; // UPで止まる
			}
			else{
				m_nPrizeUnitResult[a] = 0; // 素通りして終了
			}
			m_nPrizeUnitStep[a] = 0;
			
			if( m_nPrizeID == -1 ){
				nRateSum += m_nPrizeUnitGetRate[a];
				if( nSeed < nRateSum ){
					m_nPrizeID = a;
				}
			}
		}
		
		// This fallback is reached when the rates sum to no more than the seed; a random candidate
		// is then used so that m_nPrizeID is always a valid index.
		if( m_nPrizeID == -1 ){
			// ここには来れないはず
			Debug.LogError( "NO PRIZE FOUND" );
			m_nPrizeID = Random.Range(0,m_nPrizeUnitNum);
		}
		m_nPrizeUnitResult[m_nPrizeID] = 2; // UPで止まる
		
		// とりあえず1.5秒から2.5秒で止まる
		m_fPrizeUnitKeepTime = Random.Range(1.5f,2.5f);
		
		// テクスチャ割り当て
		ModelRoot.SetActive(true);
		string			str;
		Material		tmpMat;
		float			ulPos, distancePos;
		
		if (m_nPrizeUnitNum == 3) {
			distancePos = m_fUnitDW_3;
		} else if (m_nPrizeUnitNum == 4) {
			distancePos = m_fUnitDW_4;
		} else {
			distancePos = m_fUnitDW_5;
		}
		// Centres the row on x = 0: the left end is -(n-1)/2 times the spacing. For example, 3
		// candidates at 1.55 give x = -1.55, 0 and 1.55.
		ulPos = m_nPrizeUnitNum-1; ulPos *= 0.5f; ulPos *= (-distancePos);
		
		for( a = 0; a < m_nPrizeUnitNum; a++ ){
			// Each slot loads its own material asset and sets its texture, and the quad uses that
			// shared material, so a slot's texture stays until the next slot run replaces it.
			str = "UnitMaterials/unit0" + a;
			tmpMat = Resources.Load( str ) as Material;
			tmpMat.mainTexture = UnitTex.GetTexture( mPrizeUnitType[a], UNIT_TYPE.vacant );
			UnitQuad[a].renderer.sharedMaterial = tmpMat;
			UnitQuad[a].renderer.sharedMaterial.shader = UnitShaderNormal;
			// The small random Y offset staggers the candidates vertically.
			UnitQuad[a].transform.localPosition = new Vector3( ulPos+distancePos*a, m_fUnitStartPosY+Random.Range(0.0f,0.18f), 20.0f ); // あまり重ならないように調整
			UnitQuad[a].SetActive( true );
			
			PlayUnitAnime( a, 2.0f );
		}
		for( ; a < MAX_PRIZE_CANDIDATE; a++ ){
			UnitQuad[a].SetActive( false );
		}
		
		
		// とりあえず歩くサウンド
		AudioHandler.se.StartWalkSE( 1.0f );
		m_bPlayWalkSE = true;
	}
	
	/// <summary>
	/// Per-frame walk of the candidates. The movement loop runs in steps 0 and 1 alike; step 0 only
	/// hides the message after 2.5 s, and step 2 returns at once to wait for PushPrizeMessageWin.
	/// </summary>
	void UpdatePrizeSlot(){
		
		float		moveVal = m_fUnitMoveSpeed * Time.deltaTime;
		// Holding the button adds ten more moves on top of the normal one, so a unit moves 11
		// times as far; at deltaTime 0.02 that is -0.33 instead of -0.03.
		if( Input.GetMouseButton(0) ){
			// 長押しの時は大体100倍くらいで進めたいので、10倍
			moveVal = moveVal + (Time.deltaTime*m_fUnitMoveSpeed*10);
		}
		
		switch( m_nStep ){
		case 0:
			// 最初の待機
			if( m_fCounter > 2.5f ){
				PrizeMessageObj.SetActive( false );
				m_nStep = 1;
			}
			break;
		case 1:
			// 動く
			break;
		case 2:
			// 停止
			return; // ここで待機状態に入る
		default:
			break;
		}
		
		// total counts candidates that moved this frame and drives the walking sound; nFinishNum
		// counts candidates already finished when the frame began, so completion is detected one
		// frame after the last one stops.
		int			a, total;
		total = 0;
		int			nFinishNum = 0;
		
		for( a = 0; a < m_nPrizeUnitNum; a++ ){
			if( m_nPrizeUnitStep[a] == 3 ){
				// もう終了しているケース
				nFinishNum++;
				continue;
			}
			
			switch( m_nPrizeUnitResult[a] ){
			case 0:
				// 素通し
				UnitQuad[a].transform.SetLocalPositionY_R( moveVal );
				if( UnitQuad[a].transform.localPosition.y < m_fUnitEndPosY ){
					m_nPrizeUnitStep[a] = 3; // 終了
				}
				total++;
				break;
			case 1:
				switch( m_nPrizeUnitStep[a] ){
				case 0:
					// 通常移動
					UnitQuad[a].transform.SetLocalPositionY_R( moveVal );
					if( UnitQuad[a].transform.localPosition.y < m_fUnitStopPosY ){
						// 止める
						UnitQuad[a].transform.SetLocalPositionY( m_fUnitStopPosY );
						m_nPrizeUnitStep[a] = 1;
						m_fPrizeUnitCounter[a] = 0.0f;
					}
					total++;
					break;
				case 1:
					// 停止中
					m_fPrizeUnitCounter[a] += Time.deltaTime;
					if( m_fPrizeUnitCounter[a] > m_fPrizeUnitKeepTime ){
						m_nPrizeUnitStep[a] = 2; // 移動へ
					}
					break;
				case 2:
					// 動き出す
					UnitQuad[a].transform.SetLocalPositionY_R( moveVal );
					if( UnitQuad[a].transform.localPosition.y < m_fUnitEndPosY ){
						m_nPrizeUnitStep[a] = 3; // 終了
					}
					total++;
					break;
				}
				break;
			// The prize clamps at the stop line and is marked finished at once, so it stays in
			// view while the others walk off.
			case 2:
				// 当たり
				UnitQuad[a].transform.SetLocalPositionY_R( moveVal );
				if( UnitQuad[a].transform.localPosition.y < m_fUnitStopPosY ){
					// 止める
					UnitQuad[a].transform.SetLocalPositionY( m_fUnitStopPosY );
					m_nPrizeUnitStep[a] = 3; // 終了
				}
				total++;
				break;
			}
		}
		
		// When nothing moved this frame, for example while every remaining candidate is paused,
		// the walking sound stops; it restarts as soon as any candidate moves again.
		if( total == 0 ){
			// 歩きアニメをストップ、サウンドを止める
			if( m_bPlayWalkSE ){
				AudioHandler.se.StopWalkSE();
				m_bPlayWalkSE = false;
			}
		}
		else{
			if( m_bPlayWalkSE == false ){
				AudioHandler.se.StartWalkSE( 1.0f );
				m_bPlayWalkSE = true;
			}
		}

		// Every candidate is finished, so the slot moves to step 2 and shows the prize unit's name
		// with the looking message.
		if( nFinishNum == m_nPrizeUnitNum ){
			// 全て終了している = ヒットが止まっている場合
			m_nStep = 2;
			m_fCounter = 0.0f;
			
			LabelMessage.text = Strs.GetUnitTypeName( mPrizeUnitType[m_nPrizeID] ) + Strs.GetMesStr(MESSTR_ID.slime_looking);
			PrizeMessageObj.SetActive( true );
			
			AudioHandler.se.StopWalkSE();
			m_bPlayWalkSE = false;
		}
	}
	
	/// <summary>
	/// Handles a tap on the prize message. In the slot it needs step 2 and at least 1 s (sped up
	/// while held) and then opens the join window. After the join or leave message it needs 1 s and
	/// then clears the prize display and moves on through CheckAfterPrizeSeq.
	/// </summary>
	void PushPrizeMessageWin(){
		
		if( ResultSeq == RESULT_SEQ.prize_slot ){
			if( m_nStep == 2 && m_fCounter > 1.0f ){
				AudioHandler.se.PlayOneShot( SEID.click, 1.0f );
				UnitQuad[m_nPrizeID].SetActive(false);
				PrizeMessageObj.SetActive( false );
				
				DispPrizeConfirmWin();
			}
		}
		else if( ResultSeq == RESULT_SEQ.prize_confirm_end ){
			// 配置完了後
			if( m_fCounter > 1.0f ){
				for( int a = 0; a < MAX_PRIZE_CANDIDATE; a++ ){
					UnitQuad[a].SetActive( false );
				}
				ModelRoot.SetActive( false );
				PrizeMessageObj.SetActive( false );
				
				CheckAfterPrizeSeq();
			}
		}
	}
	
	/// <summary>
	/// Opens the unit window in result mode for the prize type, with the tutorial note shown only
	/// for a first tutorial clear. The result object is then turned off, which stops Update while
	/// the window is up.
	/// </summary>
	void DispPrizeConfirmWin(){
		bool	bDispTutWin;
		
		bDispTutWin = false;
		if( BattleInfoTable.IsCurrentDataTutorial() && m_bFirstClear ){
			bDispTutWin = true;
		}
		
		ResultSeq = RESULT_SEQ.prize_confirm;
	 	UnitWinObj.GetComponent<UnitWinHandler>().OpenResultMode( gameObject, mPrizeUnitType[m_nPrizeID], bDispTutWin );
		
		m_bSlimeDrop = false;
		
		gameObject.SetActive( false );
	}
	
	/// <summary>
	/// Accepts the prize. SlimeDataTable.Add decides whether the unit joins; the collection entry
	/// is enabled either way. On success the quad comes back with the join message and
	/// prize_confirm_end waits for a tap. On failure the full-roster confirm opens.
	/// </summary>
	public void JoinOK( bool bCloseUnitWin ){
		
		AudioHandler.se.PlayOneShot( SEID.click, 1.0f );
		
		if( bCloseUnitWin ){
			UnitWinObj.GetComponent<UnitWinHandler>().Close();
		}
		
		bool	bJoin;
		bJoin = SlimeDataTable.Add( mPrizeUnitType[m_nPrizeID], 1, GameData.m_nBattleTurn ); // SlimeDataTableが本当にいないの確認
		UnitTypeTable.DataArray[(int)(mPrizeUnitType[m_nPrizeID])].SetCollectionEnable();

		if( bJoin ){
			// parentをめくったとしても、inactiveファイルが直接追加されたら更新されないのでActiveにしておく
			UnitQuad[m_nPrizeID].SetActive( true );
			PlayUnitAnime( m_nPrizeID, 2.0f );
			LabelMessage.text = Strs.GetUnitTypeName( mPrizeUnitType[m_nPrizeID] ) + Strs.GetMesStr(MESSTR_ID.slime_join);
			PrizeMessageObj.SetActive( true );
			
			ResultSeq = RESULT_SEQ.prize_confirm_end;
			m_fCounter = 0.0f;
		}
		else{
			StartDropConfirm();
		}
	}
	
	/// <summary>
	/// Refuses the prize: it shows the leave message and sets m_bSlimeDrop so UpdateConfirmEnd
	/// walks the quad off screen while prize_confirm_end waits for a tap.
	/// </summary>
	public void JoinNG(){
		
		AudioHandler.se.PlayOneShot( SEID.click, 1.0f );
		
		UnitWinObj.GetComponent<UnitWinHandler>().Close();
		
		UnitQuad[m_nPrizeID].SetActive( true );
		PlayUnitAnime( m_nPrizeID, 2.0f );
		LabelMessage.text = Strs.GetUnitTypeName( mPrizeUnitType[m_nPrizeID] ) + Strs.GetMesStr(MESSTR_ID.slime_leave);
		PrizeMessageObj.SetActive( true );
		
		m_bSlimeDrop = true;

		ResultSeq = RESULT_SEQ.prize_confirm_end;
		m_fCounter = 0.0f;
		
		AudioHandler.se.PlayOneShot( SEID.walk, 1.0f );
	}
	
	/// <summary>
	/// Moves the refused unit down at the slot speed, with the same 11x hold boost, and stops once
	/// it passes m_fUnitEndPosY.
	/// </summary>
	void UpdateConfirmEnd(){
		if( m_bSlimeDrop ){
			float		moveVal = m_fUnitMoveSpeed * Time.deltaTime;
			if( Input.GetMouseButton(0) ){
				// 長押しの時は大体100倍くらいで進めたいので、10倍
				moveVal = moveVal + (Time.deltaTime*m_fUnitMoveSpeed*10);
			}

			if( UnitQuad[m_nPrizeID].transform.localPosition.y > m_fUnitEndPosY ){
				UnitQuad[m_nPrizeID].transform.SetLocalPositionY_R( moveVal );
			}
		}
	}

	void StartDropConfirm(){
		ResultSeq = RESULT_SEQ.drop_confirm;
		
		MainFlowComponent.OpenConfirmWin( CONFIRM_TYPE.drop_unit_result, Strs.GetMesStr(MESSTR_ID.slime_full) );
	}
	
	/// <summary>
	/// Choosing to drop a unit opens UnitInfoComponent with true and waits in drop_select;
	/// ContinueResult then retries the join.
	/// </summary>
	public void PushDrop_OK(){
		ResultSeq = RESULT_SEQ.drop_select;
		UnitInfoComponent.Open( true );
	}
	
	/// <summary>
	/// Declining the drop returns to the same join window for the prize.
	/// </summary>
	public void PushDrop_NG(){
		DispPrizeConfirmWin();
	}
	
	/// <summary>
	/// Restores the result title mode and retries the join without closing the unit window.
	/// </summary>
	public void ContinueResult(){
		
		MainFlowComponent.nTitleMode = TITLE_MODE.result;
		
		JoinOK( false );
	}
	
	// =================================
	void StartLevelUpSeq(){
		ResultSeq = RESULT_SEQ.levelup_start;
		m_fCounter = 0.0f;
		
		int			a, nSheetNum;
		
		if( m_bDebugMode ){
			nSheetNum = 3;
			for( a = 0; a < nSheetNum; a++ ){
				// Debug data uses the first three roster slots with random experience from 30 to
				// 279.
				SlimeDataTable.DataArray[a].m_nGetExp = Random.Range(30,280);
				mUnitLevelUpSheet[a].GetComponent<UnitLevelUpSheetHandler>().SetData( a, a );
				// The sheet is activated right after SetData, as the trailing comment requires, so
				// it processes the data it was just given.
				mUnitLevelUpSheet[a].SetActive( true ); // Activeにしてから処理してもらうようにする
			}
		}
		else{
			nSheetNum = 0;
			for( int nSlot = 0; nSlot < Defs.SLIME_DATA_MAX; nSlot++ ){
				if( SlimeDataTable.DataArray[nSlot].nType == UNIT_TYPE.vacant ){
					continue;
				}
				if( SlimeDataTable.DataArray[nSlot].nBattleInfoOffs == -1 ){
					continue;
				}
				
				mUnitLevelUpSheet[nSheetNum].GetComponent<UnitLevelUpSheetHandler>().SetData( nSheetNum, nSlot );
				mUnitLevelUpSheet[nSheetNum].SetActive( true ); // Activeにしてから処理してもらうようにする
				
				nSheetNum++;
			}
		}
		
		m_nLevelUpUnitNum = nSheetNum;
		for( a = m_nLevelUpUnitNum; a < MAX_LEVELUP_UNIT; a++ ){
			mUnitLevelUpSheet[a].SetActive( false );
		}
		
		PrizeObj.SetActive( false );
		LevelUpObj.SetActive( true );
		
		NextButtonObj.SetActive( false );
		SNSButtonObj.SetActive( false );
	}
	
	void StartLevelUp(){
		ResultSeq = RESULT_SEQ.levelup;
		
		for( int a = 0; a < m_nLevelUpUnitNum; a++ ){
			mUnitLevelUpSheet[a].GetComponent<UnitLevelUpSheetHandler>().StartEffect();
		}
		
		if( BattleInfoTable.m_bLatestBattleWin ){
			AudioHandler.se.StartChargeSE( 1.0f );
		}
	}
	
	/// <summary>
	/// Waits until no active sheet is still playing its effect. It then collects the unit types of
	/// sheets that earned a bonus, stops the charge sound started for a win, and shows the bonuses
	/// or goes straight to the buttons.
	/// </summary>
	void UpdateLevelUp(){
		
		int					a;
		
		// すべてEffectが終了しているか確認
		int				work_a = 0;
		for( a = 0; a < m_nLevelUpUnitNum; a++ ){
			if( mUnitLevelUpSheet[a].GetComponent<UnitLevelUpSheetHandler>().IsWhileEffect() ){
				work_a++;
			}
		}
		
		if( work_a == 0 ){
			work_a = 0;
			for( a = 0; a < m_nLevelUpUnitNum; a++ ){
				if( mUnitLevelUpSheet[a].GetComponent<UnitLevelUpSheetHandler>().IsGetLevelUpBonus() ){
					m_nGetLevelUpBonusUnitType[work_a++] = mUnitLevelUpSheet[a].GetComponent<UnitLevelUpSheetHandler>().m_nUnitType;
				}
			}

			if( BattleInfoTable.m_bLatestBattleWin ){
				AudioHandler.se.StopChargeSE();
			}
			
			if( work_a > 0 ){
				StartLevelUpBonus( work_a );
			}
			else{
				StabilizeLevelUpSeq();
			}
		}
	}
	
	void StartLevelUpBonus( int num ){
		m_nLevelUpBonusNum = num;
		ResultSeq = RESULT_SEQ.levelup_bonus;
		m_nCurrentLevelUpBonusOffs = 0;
		m_nStep = 0;
		m_fCounter = 0.0f;
	}
	
	/// <summary>
	/// Shows one bonus message per collected unit. Step 0 builds the text by the type's bonus kind,
	/// with hp as the fallback for any other kind, and opens the window. Step 1 waits for it to
	/// close, then moves to the next unit or to the buttons.
	/// </summary>
	void UpdateLevelUpBonus(){
		string			str;
		UNIT_TYPE		nType;
		LVBONUS			nLvBonus;
		
		switch( m_nStep ){
		case 0:
			// 「＊＊＊＊は＊＊＊＊を手に入れた」
			nType = m_nGetLevelUpBonusUnitType[m_nCurrentLevelUpBonusOffs];
			nLvBonus = UnitTypeTable.DataArray[(int)nType].nLvupBonus;
			
			str = Strs.GetUnitTypeName(nType) + Strs.GetMesStr(MESSTR_ID.get_lvbonus);
			if( nLvBonus == LVBONUS.move ){
				str += Strs.GetMesStr(MESSTR_ID.lvbonus_move);
			}
			else if( nLvBonus == LVBONUS.ability_count ){
				str += Strs.GetMesStr(MESSTR_ID.lvbonus_ability);
			}
			else{
				str += Strs.GetMesStr(MESSTR_ID.lvbonus_hp);
			}
			
			MainFlowComponent.OpenMesWin( str, 1 );
			m_nStep = 1;
			break;
		case 1:
			if( !MainFlowComponent.IsGenWinOpen() ){
				m_nCurrentLevelUpBonusOffs++;
				if( m_nCurrentLevelUpBonusOffs < m_nLevelUpBonusNum ){
					m_nStep = 0;
				}
				else{
					StabilizeLevelUpSeq();
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Final level-up state. With 7 or 8 sheets, Next moves down and to the left. The SNS button
	/// appears only after a win.
	/// </summary>
	void StabilizeLevelUpSeq(){
		ResultSeq = RESULT_SEQ.levelup_end;
		// 必ず次へボタンは表示するようになった
		if (m_nLevelUpUnitNum >= 7) { // 7,8キャラの時はボタンを下にずらす
			NextButtonObj.transform.localPosition = new Vector3(-288f, -196f, 0);
		} else {
			NextButtonObj.transform.localPosition = new Vector3(0f, -112f, 0);
		}
		LabelNextButton.text = Strs.GetWord( WORD_ID.word_next );
		NextButtonObj.SetActive( true );
		LabelSNSButton.text = Strs.GetWord( WORD_ID.word_report_sns );
		SNSButtonObj.SetActive( BattleInfoTable.m_bLatestBattleWin );
	}
	
	/// <summary>
	/// Next button order: pending unlock messages come first, then a gem message. After that come
	/// the fixed area and map checks for the ending that leaves through target 3, the finale opened
	/// with type 3, and the challenge-clear endings for levels 1 and 5. Map select is the default.
	/// </summary>
	void PushLevelUpNext(){
		if( m_nOpenMessageNum > 0 ){
			StartOpenMessage();
			AudioHandler.se.PlayOneShot( SEID.click, 1.0f );
		}else if( m_nOpenGemMessageOffs != -1 ){
			StartGemMessage();
			AudioHandler.se.PlayOneShot( SEID.click, 1.0f );
		}
		else{
			if( BattleInfoTable.m_bLatestBattleWin && AreaInfoTable.m_nCurrentAreaID == 4 && AreaInfoTable.m_nCurrentMapID == 4 && AreaInfoTable.m_nCurrentMapLevel == 0){
				AudioHandler.se.PlayOneShot( SEID.ok, 1.0f );
				EndResult(3);
			}else if(BattleInfoTable.m_bLatestBattleWin && AreaInfoTable.m_nCurrentAreaID == 7 && AreaInfoTable.m_nCurrentMapID == 3 && AreaInfoTable.m_nCurrentMapLevel == 0){
				AudioHandler.se.PlayOneShot( SEID.ok, 1.0f );
				OpenEnding(3);
			} else if (m_bFirstClear && BattleInfoTable.m_bLatestBattleWin && AreaInfoTable.m_nCurrentMapLevel == 1 && AreaInfoTable.CheckChallengeCleared_All2(1)) {
				AudioHandler.se.PlayOneShot (SEID.ok, 1.0f);
				EndResult (4);
			} else if (m_bFirstClear && BattleInfoTable.m_bLatestBattleWin && AreaInfoTable.m_nCurrentMapLevel == 5 && AreaInfoTable.CheckChallengeCleared_All2(5)) {
				AudioHandler.se.PlayOneShot (SEID.ok, 1.0f);
				EndResult (5);
			} else {
				CheckEndResult(STATUS_MAPSELECT);
				AudioHandler.se.PlayOneShot( SEID.ok, 1.0f );
			}
		}
		
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();
	}
	
	// ==============================================
	// ==============================================
	// ==============================================
	public void OpenEnding( int nEndingType ){

		MainFlowComponent.nTitleMode = TITLE_MODE.result;
		
		gameObject.SetActive( true );
		ModelRoot.SetActive( false );
		OpenMessageObj.SetActive(false);
		PrizeMessageObj.SetActive(false);
		
		PrizeObj.SetActive( false );
		LevelUpObj.SetActive( false );
		EndingObj.SetActive(false);
		GemMessageObj.SetActive(false);
		GemMessage2Obj.SetActive(false);
		
		MainFlowComponent.MainCameraObject.SetActive( false );
		
		if( nEndingType == 1 ){ // デモエンディング

			if( AreaInfoTable.IsAreaOpen(5) ){
				// 既に開いている場合は何もしなくてよい
				CheckEndResult(STATUS_MAPSELECT);
			}
			else{
				// Area5をオープン
				AreaInfoTable.SetAreaOpen( 5 );
				AreaInfoTable.SetMapOpen( 5, 0 );
			
				ResultSeq = RESULT_SEQ.ending_m;
				FadeInOut.fadeIn( 0.5f );
			}
		}
		else if( nEndingType == 2 ){ // "慧音の願い"
			
			ResultSeq = RESULT_SEQ.ending_badend;

			float	sclX;
			Vector3	sclV;
			sclX = EtcFunc.GetOptimizedFontScale(3.01f);
			sclV = new Vector3( sclX, sclX, 1.0f );
			LabelEndingMes.gameObject.transform.localScale = sclV;
		}
		else{							// フィナーレ
			ResultSeq = RESULT_SEQ.ending_f;
			
			float	sclX;
			Vector3	sclV;
			sclX = EtcFunc.GetOptimizedFontScale(3.01f);
			sclV = new Vector3( sclX, sclX, 1.0f );
			LabelEndingMes.gameObject.transform.localScale = sclV;
		}
		m_nEndingType = nEndingType;
		m_nEndingStep = 0;
		m_fCounter = 0.0f;
	}
	
	// Mをオープンするよ
	void UpdateEnding_M(){
		switch( m_nEndingStep ){
		case 0:
			if( m_fCounter > 1.0f ){
				string		str;
				str = Strs.GetWord(WORD_ID.word_area) + "[00FF4F]｢" + Strs.GetAreaName(5) + "｣[FFFFFF]" + Strs.GetMesStr(MESSTR_ID.become_selectable);
				
				LabelOpenMessage.text = str;
				OpenMessageObj.SetActive( true );
				AudioHandler.se.PlayOneShot( SEID.prize, 1.0f );
				
				m_nEndingStep = 10;
			}
			break;
		case 10:
			if( m_fCounter > 3.0f ){
				m_nEndingStep = 20;
			}
			break;
		case 30:
			// マップ選択に戻る
			CheckEndResult(STATUS_MAPSELECT);
			m_nEndingStep = 31;
			break;
		}
	}
	
	/// <summary>
	/// Pages through four texts in consecutive message IDs starting at badend_1. A step below 10 is
	/// a page waiting 3 s to show; 10 plus the page is that page on screen until a tap after 3 s.
	/// Page 3 (step 13) leads to step 20, which returns to the title after 3 s. For example: step 0
	/// shows badend_1, then step 10, a tap gives step 1, then step 11 shows badend_1+1.
	/// </summary>
	void UpdateEnding_BadEnd(){
		
		if( m_nEndingStep < 10 ){
			if( m_fCounter > 3.0f ){
				int		nMesID;
				nMesID = (int)MESSTR_ID.badend_1 + m_nEndingStep;
				
				LabelEndingMes.text = Strs.GetMesStr((MESSTR_ID)nMesID);
				FadeInOut.setFade();
				EndingObj.SetActive( true );
				FadeInOut.fadeIn( 0.5f );
				
				m_nEndingStep += 10;
				m_fCounter = 0.0f;
			}
		}
		else if( m_nEndingStep < 20 ){
			if( m_fCounter > 3.0f && Input.GetMouseButtonUp(0) ){
				if( m_nEndingStep == 13 ){
					FadeInOut.fadeOut( 0.5f );
					m_nEndingStep = 20;
					m_fCounter = 0.0f;
				}else{
					FadeInOut.fadeOut( 0.5f );
					// Subtracting 10 recovers the shown page, and adding 1 queues the next page.
					m_nEndingStep = m_nEndingStep - 10 + 1; // 次のTXTを表示
					m_fCounter = 0.0f;
				}
			}
		}
		else{
			if( m_fCounter > 3.0f ){
				// EndResult closes and deactivates this object, so this branch does not run again
				// on later frames.
				EndResult(0);
				FadeInOut.fadeIn( 1.0f );
			}
		}
	}
	
	/// <summary>
	/// Type 3 shows ending_f_0 and then ending_f_1, and types other than 3, 4 and 5 show ending_f_4
	/// and then ending_f_5, each page waiting for a tap after 3 s. Types 4 and 5 skip to step 30
	/// after a single page. Step 40 closes the screen after 2.5 s and starts the matching ending
	/// battle, or returns to the title for other types. Step 101 is an idle end.
	/// </summary>
	void UpdateEnding_F(){
		switch( m_nEndingStep ){
		case 0:
			if( m_fCounter > 3.0f ){
				if( m_nEndingType == 3 ){
					LabelEndingMes.text = Strs.GetMesStr(MESSTR_ID.ending_f_0);
					m_nEndingStep = 10;
				}
				else if( m_nEndingType == 4 ){
					LabelEndingMes.text = Strs.GetMesStr(MESSTR_ID.ending_f_2);
					m_nEndingStep = 30;
				}
				else if( m_nEndingType == 5 ){
					LabelEndingMes.text = Strs.GetMesStr(MESSTR_ID.ending_f_3);
					m_nEndingStep = 30;
				}
				else{
					LabelEndingMes.text = Strs.GetMesStr(MESSTR_ID.ending_f_4);
					m_nEndingStep = 10;
				}
				FadeInOut.setFade();
				EndingObj.SetActive( true );
				FadeInOut.fadeIn( 0.5f );
				
				m_fCounter = 0.0f;
			}
			break;
		case 10:
			if( m_fCounter > 3.0f && Input.GetMouseButtonUp(0) ){
				FadeInOut.fadeOut( 0.5f );
				m_nEndingStep = 20;
				m_fCounter = 0.0f;
			}
			break;
		case 20:
			if( m_fCounter > 2.0f ){
				if( m_nEndingType == 3 ){
					LabelEndingMes.text = Strs.GetMesStr(MESSTR_ID.ending_f_1);
				}
				else{
					LabelEndingMes.text = Strs.GetMesStr(MESSTR_ID.ending_f_5);
				}
				FadeInOut.fadeIn( 0.5f );
				
				m_nEndingStep = 30;
				m_fCounter = 0.0f;
			}
			break;
		case 30:
			if( m_fCounter > 3.0f && Input.GetMouseButtonUp(0) ){
				FadeInOut.fadeOut( 0.5f );
				m_nEndingStep = 40;
				m_fCounter = 0.0f;
			}
			break;
		case 40:
			if( m_fCounter > 2.5f ){
				Close();
				if( m_nEndingType == 3 ){
					MainFlowComponent.GoBattleEnding( Defs.BATTLEINFOID_ENDING_F_0 );
				}
				else if(m_nEndingType == 4){//コニー救助フィナーレ
					MainFlowComponent.GoBattleEnding( Defs.BATTLEINFOID_ENDING_F_1 );
				}
				else if (m_nEndingType == 5) {//コニー救助フィナーレ
					MainFlowComponent.GoBattleEnding( Defs.BATTLEINFOID_ENDING_F_2 );
				}else{
					CheckEndResult(0);
					FadeInOut.fadeIn( 3.0f );
				}
				
				m_nEndingStep = 101;
			}
			break;
		}
	}
	
	/// <summary>
	/// Sets local achievement flags from the clear state UpdateAreaInfo has just written. Nothing
	/// is set in beginner mode. Areas 4 to 7 and the normal areas count only at map level 0 when
	/// the clear is not an easy clear. A tutorial clear counts as it stands. Higher map levels
	/// store the all-challenges check once per level. Any change is then reported through AdAccess
	/// when signed in.
	/// </summary>
	void CheckAchievement(){

		// 初心者モードの場合は実績解除を行わない
		if( AreaInfoTable.m_bBeginnerMode ){
			return;
		}
	
		bool		bChange = false;
		int			nCurrentAreaID;
		int			nCurrentMapLevel;
		
		nCurrentAreaID = AreaInfoTable.m_nCurrentAreaID;
		nCurrentMapLevel = AreaInfoTable.m_nCurrentMapLevel;
		
		if( nCurrentAreaID == 7 ){
			if( nCurrentMapLevel == 0 ){
				if( AreaInfoTable.IsAreaCleared(nCurrentAreaID) && !AreaInfoTable.IsAreaCleared_Easy(nCurrentAreaID) ){
					GameData.m_bAchivementResult_local[(int)ACHIEVEMENT_TYPE.area_7] = true;
					bChange = true;
				}
			}
		}else if(nCurrentAreaID == 6){
			if( nCurrentMapLevel == 0 ){
				if( AreaInfoTable.IsAreaCleared(nCurrentAreaID) && !AreaInfoTable.IsAreaCleared_Easy(nCurrentAreaID) ){
					GameData.m_bAchivementResult_local[(int)ACHIEVEMENT_TYPE.area_6] = true;
					bChange = true;
				}
			}
		}else if(nCurrentAreaID == 5){
			if( nCurrentMapLevel == 0 ){
				if( AreaInfoTable.IsAreaCleared(nCurrentAreaID) && !AreaInfoTable.IsAreaCleared_Easy(nCurrentAreaID) ){
					GameData.m_bAchivementResult_local[(int)ACHIEVEMENT_TYPE.area_5] = true;
					bChange = true;
				}
			}
		}else if(nCurrentAreaID == 4){
			if( nCurrentMapLevel == 0 ){
				if( AreaInfoTable.IsAreaCleared(nCurrentAreaID) && !AreaInfoTable.IsAreaCleared_Easy(nCurrentAreaID) ){
					GameData.m_bAchivementResult_local[(int)ACHIEVEMENT_TYPE.area_4] = true;
					bChange = true;
				}
			}
		}else if( BattleInfoTable.IsCurrentDataTutorial() ){
			if( AreaInfoTable.IsAreaCleared(nCurrentAreaID) ){
				GameData.m_bAchivementResult_local[Defs.ACHIVEMENT_CLEAR_AREA_BASEOFFS+nCurrentAreaID] = true;
				bChange = true;
			}
		}
		else{
			// DイージーMIXだと実績は達成しない
			if( nCurrentMapLevel == 0 ){
				if( AreaInfoTable.IsAreaCleared(nCurrentAreaID) && !AreaInfoTable.IsAreaCleared_Easy(nCurrentAreaID) ){
					GameData.m_bAchivementResult_local[Defs.ACHIVEMENT_CLEAR_AREA_BASEOFFS+nCurrentAreaID] = true;
					bChange = true;
				}
			}
			else{
				// The flag index is level-based, so level 1 uses ACHIVEMENT_CLEAR_MAP_BASEOFFS
				// itself. bChange becomes true even when the stored check result is false.
				if( GameData.m_bAchivementResult_local[Defs.ACHIVEMENT_CLEAR_MAP_BASEOFFS+nCurrentMapLevel-1] == false ){
					GameData.m_bAchivementResult_local[Defs.ACHIVEMENT_CLEAR_MAP_BASEOFFS+nCurrentMapLevel-1] = AreaInfoTable.CheckChallengeCleared_All(nCurrentMapLevel);
					bChange = true;
				}
			}
		}
		
		if( bChange ){
			if( AdAccess.m_bSignedIn ){
				AdAccess.CheckAchievementDone();
			}
		}
	}
	
	// エリア・マップ情報を更新する
	public void UpdateAreaInfo(){
		int		nCurrentAreaID;
		int		nCurrentMapID;
		int		nCurrentMapLevel;
		
		m_bAreaOpen = false;
		m_nOpenMessageNum = 0;
		m_nOpenGemMessageOffs = -1;
		
		if( BattleInfoTable.m_bLatestBattleWin == false ){
			return; // 負けた場合はなにも表示しない
		}
		
		nCurrentAreaID = AreaInfoTable.m_nCurrentAreaID;
		nCurrentMapID = AreaInfoTable.m_nCurrentMapID;
		nCurrentMapLevel = AreaInfoTable.m_nCurrentMapLevel;
		
		if( AreaInfoTable.m_bBeginnerMode ){
			GameData.m_nEasyClearTurn++;
		}
		
		// クリアしたマップ、より難易度が上のマップか確認
		m_bFirstClear = false;
		m_bFirstClear_B2N = false;
		
			// A stored value of 100 marks a beginner-mode clear, since that is what this method
			// writes in beginner mode. A normal clear of such a map counts as a first clear with
			// the B2N flag. A repeat beginner clear stops here. Otherwise only a level above the
			// stored one, such as 1 over 0, continues.
			int		nClearedLevel = AreaInfoTable.GetMapClearedLevel( nCurrentAreaID, nCurrentMapID );
			if( nClearedLevel == 100 ){
				// 既にクリア扱いなので、イージーフラグを付けて終了
				if( !AreaInfoTable.m_bBeginnerMode ){
					m_bFirstClear = true;
					m_bFirstClear_B2N = true;
				}else{
					return;
				}
			}else{
				if( AreaInfoTable.m_nCurrentMapLevel <= nClearedLevel ){
					return;
				}
				m_bFirstClear = true;
			}
		
		if( AreaInfoTable.m_bBeginnerMode ){
			AreaInfoTable.m_AreaInfo[nCurrentAreaID].m_MapInfo[nCurrentMapID].m_nClearedLevel = 100;
		}
		else{
			AreaInfoTable.m_AreaInfo[nCurrentAreaID].m_MapInfo[nCurrentMapID].m_nClearedLevel = AreaInfoTable.m_nCurrentMapLevel;
		}
		
		// エリアをクリア状態に更新
		if( !AreaInfoTable.IsAreaCleared(nCurrentAreaID) || AreaInfoTable.IsAreaCleared_Easy(nCurrentAreaID) ){
			AreaInfoTable.CheckAreaCleared(nCurrentAreaID);
		}
		
		// 難易度変更で宝石が落ちる
		if( nCurrentMapLevel == 1 ){
			if( nCurrentAreaID != 0 ){
				m_nOpenGemMessageOffs = nCurrentAreaID - 1;
			}
		}
		
		// マップ・エリア開放情報を確認
		int			nReleaseID;
		nReleaseID = -1;
		if( BattleInfoTable.IsCurrentDataTutorial() ){
			// The tutorial queues tutorial level current+2 for levels 0 and 1; from level 2 on,
			// the map's area release is used instead.
			if( AreaInfoTable.m_nCurrentMapLevel <= 1 ){
				m_nOpenID[m_nOpenMessageNum] = AreaInfoTable.m_nCurrentMapLevel + 2; // 2, 3の順番に開放
				m_nOpenMessageNum++;
			}
			else{
				nReleaseID = AreaInfoTable.m_AreaInfo[nCurrentAreaID].m_MapInfo[nCurrentMapID].m_nReleaseAreaID;
			}
		}
		else {
			if( AreaInfoTable.m_nCurrentMapLevel != 0 ){ // Lv1をクリアした場合のみ開放とかに行く
				return;
			}
			
			// 2回目以降のクリアには、解放マップ表示しない
			if( m_bFirstClear_B2N ){
				return;
			}
			
			// Up to three release maps are read, and the second and third are looked at only when
			// the first is not -1. Each is queued only if it was not already open.
			nReleaseID = AreaInfoTable.m_AreaInfo[nCurrentAreaID].m_MapInfo[nCurrentMapID].m_nReleaseMapID_0;
			if( nReleaseID != -1 ){
				if( AreaInfoTable.IsMapOpen(nCurrentAreaID,nReleaseID) == false ){
					AreaInfoTable.SetMapOpen(nCurrentAreaID,nReleaseID);
					m_nOpenID[m_nOpenMessageNum] = nReleaseID;
					m_nOpenMessageNum++;
				}
				nReleaseID = AreaInfoTable.m_AreaInfo[nCurrentAreaID].m_MapInfo[nCurrentMapID].m_nReleaseMapID_1;
				if( nReleaseID != -1 ){
					if( AreaInfoTable.IsMapOpen(nCurrentAreaID,nReleaseID) == false ){
						AreaInfoTable.SetMapOpen(nCurrentAreaID,nReleaseID);
						m_nOpenID[m_nOpenMessageNum] = nReleaseID;
						m_nOpenMessageNum++;
					}
				}
				nReleaseID = AreaInfoTable.m_AreaInfo[nCurrentAreaID].m_MapInfo[nCurrentMapID].m_nReleaseMapID_2;
				if( nReleaseID != -1 ){
					if( AreaInfoTable.IsMapOpen(nCurrentAreaID,nReleaseID) == false ){
						AreaInfoTable.SetMapOpen(nCurrentAreaID,nReleaseID);
						m_nOpenID[m_nOpenMessageNum] = nReleaseID;
						m_nOpenMessageNum++;
					}
				}
			}
			nReleaseID = AreaInfoTable.m_AreaInfo[nCurrentAreaID].m_MapInfo[nCurrentMapID].m_nReleaseAreaID;
		}
		// The area entry is appended after every map entry, which OpenMessageWin relies on when it
		// treats the last entry as the area message while m_bAreaOpen is set.
		if( nReleaseID != -1 ){
			if( AreaInfoTable.IsAreaOpen(nReleaseID) == false ){
				AreaInfoTable.SetAreaOpen(nReleaseID);
				m_bAreaOpen = true;
				m_nOpenID[m_nOpenMessageNum] = nReleaseID;
				m_nOpenMessageNum++;
				
				// 新規エリアの場合は、デフォルトでMAP１を開く
				AreaInfoTable.SetMapOpen(nReleaseID,0);
			}
		}
	}
	
	public void StartOpenMessage(){
		ResultSeq = RESULT_SEQ.open_message;
		m_nCurrentMapOpenOffs = 0;
		m_nStep = 0;
		m_fCounter = 0.0f;
		
		PrizeMessageObj.SetActive( false );
		PrizeObj.SetActive( false );
		LevelUpObj.SetActive( false );
	}
	
	/// <summary>
	/// Builds the announcement for one queued ID, with the name wrapped in color tags. The last
	/// entry is the area when an area opened; otherwise the entry is a tutorial level in the
	/// tutorial, or a map in the current area.
	/// </summary>
	void OpenMessageWin( int nOffs ){
		string		str;
		
		if( m_bAreaOpen && nOffs == (m_nOpenMessageNum-1) ){
			// エリア開放メッセージ
			str = Strs.GetWord(WORD_ID.word_area) + "[00FF4F]｢" + Strs.GetAreaName(m_nOpenID[nOffs]) + "｣[FFFFFF]" + Strs.GetMesStr(MESSTR_ID.become_selectable);
		}
		else if( BattleInfoTable.IsCurrentDataTutorial() ){
			str = Strs.GetWord(WORD_ID.word_tutorial) + "[00FF4F]｢" + Strs.GetWord(WORD_ID.word_level) + m_nOpenID[nOffs] + "｣[FFFFFF]" + Strs.GetMesStr(MESSTR_ID.become_selectable);
		}
		else{
			// マップ開放メッセージ
			str = Strs.GetWord(WORD_ID.word_map) + "[00FF4F]｢" + AreaInfoTable.GetMapName(AreaInfoTable.m_nCurrentAreaID, m_nOpenID[nOffs]) + "｣[FFFFFF]" + Strs.GetMesStr(MESSTR_ID.become_selectable);
		}
		
		LabelOpenMessage.text = str;
		OpenMessageObj.SetActive( true );
		AudioHandler.se.PlayOneShot( SEID.prize, 1.0f );
	}
	
	/// <summary>
	/// Advances on a closed unlock message. During the area 5 ending it only moves step 20 to 30.
	/// Otherwise it shows the next queued entry, or after the last one hides the window and either
	/// waits for the exit (step 2) or starts the gem message.
	/// </summary>
	void CloseMessageWin(){
		if( ResultSeq == RESULT_SEQ.ending_m ){
			if( m_nEndingStep == 20 ){
				m_nEndingStep = 30;
			}
		}
		else{
			m_nCurrentMapOpenOffs++;
			if( m_nCurrentMapOpenOffs >= m_nOpenMessageNum ){
				// 感じが終了したので、オープン画面を抜ける
				m_fCounter = 0.0f;
				OpenMessageObj.SetActive( false );
				AudioHandler.se.PlayOneShot( SEID.click, 1.0f );
				
				if( m_nOpenGemMessageOffs == -1 ){
					m_nStep = 2;
				}
				else{
					StartGemMessage();
				}
			} else {
				OpenMessageWin( m_nCurrentMapOpenOffs );
			}
		}
	}
	
	/// <summary>
	/// Step 0 shows the first entry after 0.5 s, and step 1 waits for CloseMessageWin. Step 2 goes
	/// to map select after 0.5 s and step 3 stays idle, so this path always ends at map select.
	/// </summary>
	public void UpdateOpenMessage(){
		
		switch( m_nStep ){
		case 0:
			// 表示準備中・待機
			if( m_fCounter > 0.5f ){
				m_nStep = 1;
				OpenMessageWin( m_nCurrentMapOpenOffs );
			}
			break;
		case 1:
			// 表示中
			break;
		case 2:
			// 表示前待機中
			if( m_fCounter > 0.5f ){
				m_nStep = 3;
				CheckEndResult(STATUS_MAPSELECT);
			}
			break;
		}
	}
	
	void PushSNSButton(){
		// Passes the current area, map, difficulty level and beginner flag to URLAccess to post
		// the clear.
		MainFlowObj.GetComponent<URLAccess>().SendSNS_Clear( AreaInfoTable.m_nCurrentAreaID, AreaInfoTable.m_nCurrentMapID, AreaInfoTable.m_nCurrentMapLevel, AreaInfoTable.m_bBeginnerMode );
	}
	
	// 宝石メッセージ関連
	public void StartGemMessage(){
		ResultSeq = RESULT_SEQ.open_gem_message;
		m_nStep = 0;
		m_fCounter = 0.0f;
		
		PrizeMessageObj.SetActive( false );
		PrizeObj.SetActive( false );
		LevelUpObj.SetActive( false );
		
		// The gem type is the current area ID minus one, matching m_nOpenGemMessageOffs from
		// UpdateAreaInfo.
		GameData.SetGemStatus( (GEM_TYPE)(AreaInfoTable.m_nCurrentAreaID-1) );
	}
	
	/// <summary>
	/// Shows how many parts are still needed: 0 once the gem is active, otherwise total parts minus
	/// parts collected. For example, 5 parts with 3 collected shows 2.
	/// </summary>
	public void OpenGemMessage( GEM_TYPE type ){
		int			rest;
		if( GameData.IsGemActive( type ) ){
			rest = 0;
		}
		else{
			rest = GameData.m_nGemPartsNum[(int)type] - GameData.m_nGemStatus[(int)type];
		}
		
		GemMessageExp.text = Strs.GetGemPartsRest( type, rest );
		GemMessageSprite.spriteName = Strs.GetGemTypeSpriteName( type, true );
		GemMessageObj.SetActive( true );
		AudioHandler.se.PlayOneShot( SEID.gem, 1.0f );
	}

	public void OpenGemMessage2( GEM_TYPE type ){
		float	sclX;
		// English text uses a smaller font scale, and the label width is divided by the chosen
		// scale to keep 462 units on screen.
		if( GameData.m_bEnglish ){
			sclX = EtcFunc.GetOptimizedFontScale(2.51f);
		}else{
			sclX = EtcFunc.GetOptimizedFontScale(3.01f);
		}
		Vector3	sclV;
		sclV= new Vector3( sclX, sclX, 1.0f );
		GemMessage2Title.gameObject.transform.localScale = sclV;
		GemMessage2Exp.gameObject.transform.localScale = sclV;
		GemMessage2Exp2.gameObject.transform.localScale = sclV;
		
		// USE WIDTH仕方なく直接指定
		float		labelWidth;
		labelWidth = 462.0f / sclX;
		GemMessage2Title.GetComponent<UIWidget>().width = Mathf.CeilToInt(labelWidth);
		GemMessage2Exp.GetComponent<UIWidget>().width = Mathf.CeilToInt(labelWidth);

		
		GemMessage2Title.text = Strs.GetGemAllGetTitle(type);
		GemMessage2Exp.text = Strs.GetGemExpStr2(type);
		GemMessage2Exp2.text = Strs.GetMesStr(MESSTR_ID.gemallparts_get_extra);
		GemMessage2Sprite.spriteName = Strs.GetGemTypeSpriteName( type, true );
		GemMessage2Obj.SetActive( true );
		
		// This overrides the step 3 set by UpdateGemMessage just before the call, so the sequence
		// waits in step 1 until CloseGemMessage2.
		m_nStep = 1;
		AudioHandler.se.PlayOneShot( SEID.gem, 1.0f );
	}
	
	void CloseGemMessage(){
		GemMessageObj.SetActive( false );
		AudioHandler.se.PlayOneShot( SEID.click, 1.0f );
		
		// Once the gem is complete the full-gem message follows (step 2); otherwise the sequence
		// goes to the exit wait (step 10).
		if( GameData.IsGemActive( (GEM_TYPE)m_nOpenGemMessageOffs ) ){
			m_nStep = 2;
		}
		else{
			m_nStep = 10;
		}
		m_fCounter = 0.0f;
	}
	
	void CloseGemMessage2(){
		GemMessage2Obj.SetActive( false );
		AudioHandler.se.PlayOneShot( SEID.click, 1.0f );
		
		m_nStep = 10;
		m_fCounter = 0.0f;
	}
	
	/// <summary>
	/// Step 0 shows the parts message after 0.5 s, and step 1 waits for a close call. Step 2 shows
	/// the full-gem message after 0.5 s. Step 10 leaves after 0.5 s by the same ending checks as
	/// the Next button, minus the area 7 finale, and step 11 stays idle.
	/// </summary>
	public void UpdateGemMessage(){
		
		switch( m_nStep ){
		case 0:
			// 表示準備中・待機
			if( m_fCounter > 0.5f ){
				m_nStep = 1;
				OpenGemMessage( (GEM_TYPE)m_nOpenGemMessageOffs );
			}
			break;
		case 1:
			// 表示中
			break;
			
		case 2:
			// 表示準備中・待機
			if( m_fCounter > 0.5f ){
				m_nStep = 3;
				OpenGemMessage2( (GEM_TYPE)m_nOpenGemMessageOffs );
			}
			break;
		
		case 10:
			// 表示前待機中
			if( m_fCounter > 0.5f ){
				m_nStep = 11;
				
				if( BattleInfoTable.m_bLatestBattleWin && AreaInfoTable.m_nCurrentAreaID == 4 && AreaInfoTable.m_nCurrentMapID == 4 && AreaInfoTable.m_nCurrentMapLevel == 0){
					EndResult(3);
				}else if (m_bFirstClear && BattleInfoTable.m_bLatestBattleWin && AreaInfoTable.m_nCurrentMapLevel == 1 && AreaInfoTable.CheckChallengeCleared_All2(1)) {
					EndResult (4);
				}else if (m_bFirstClear && BattleInfoTable.m_bLatestBattleWin && AreaInfoTable.m_nCurrentMapLevel == 5 && AreaInfoTable.CheckChallengeCleared_All2(5)) {
					EndResult (5);
				}else{
					CheckEndResult(STATUS_MAPSELECT);
				}
			}
			break;
		}
	}
	
	// =============================================== UPDATE
	void Update () {
		
		m_fCounter += Time.deltaTime;
		if( Input.GetMouseButton( 0 ) ){
			m_fCounter += (Time.deltaTime*10);
		}
		
		switch( ResultSeq ){
		case RESULT_SEQ.prize_start:
			UpdatePrizeStart();
			break;
		case RESULT_SEQ.prize_slot:
			UpdatePrizeSlot();
			break;
		case RESULT_SEQ.prize_confirm_end:
			UpdateConfirmEnd();
			break;
		case RESULT_SEQ.levelup_start:
			// The level-up effects start once 0.5 s have passed since StartLevelUpSeq reset the
			// timer.
			if( m_fCounter > 0.5f ){ // 〜にスライムが配置されました
				StartLevelUp(); // すぐ開始
			}
			break;
		case RESULT_SEQ.levelup:
			UpdateLevelUp();
			break;
		case RESULT_SEQ.levelup_bonus:
			UpdateLevelUpBonus();
			break;
		case RESULT_SEQ.open_message:
			UpdateOpenMessage();
			break;
		case RESULT_SEQ.open_gem_message:
			UpdateGemMessage();
			break;
		case RESULT_SEQ.ending_m:
			UpdateEnding_M();
			break;
		case RESULT_SEQ.ending_badend:
			UpdateEnding_BadEnd();
			break;
		case RESULT_SEQ.ending_f:
			UpdateEnding_F();
			break;
		default:
			break;
		}
	}
}
