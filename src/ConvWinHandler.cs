/*
 * Plays scripted conversation sets during battle. It draws dialogue lines into a speech window
 * over the speaking unit and runs "T" event lines that move, hide, show, damage or possess units,
 * or change scene. Awake indexes where each set begins in the Strs conversation strings.
 * StartConvSet points nConvOffs just before a set's first line. ExecNextEvent then steps through
 * lines, and the per-frame UpdateConv state machine on nConvStep decides when to advance. At the
 * set's "E" line, AfterEndConvSet runs the requested follow-up action and starts the next queued
 * set, if one was reserved while a conversation was already running.
 */
using UnityEngine;

// 会話ウィンドウハンドラクラス
public class ConvWinHandler : MonoBehaviour {

	// 会話後の処理の種類
	public const int CONV_AFTER_NONE = 0;
	/// <summary>
	/// Follow-up codes passed as afterConvType; AfterEndConvSet switches on them once the set's "E"
	/// line is reached, and any other value does nothing.
	/// </summary>
	public const int CONV_AFTER_CHECK_UNIT_END = 1;
	public const int CONV_AFTER_DEAD = 2;
	public const int CONV_AFTER_GAMECLEAR = 3;
	public const int CONV_AFTER_RESULT = 4;

    // メインフローオブジェクト
    public	GameObject	MainFlowObject;

	/// <summary>
	/// Fetched from MainFlowObject in Awake; every unit lookup, cursor, damage and scene-change
	/// call in this class goes through it.
	/// </summary>
	BattleFlow	BattleFlowComponent;

	// 会話ウィンドウスプライト
	public UISprite	ConvWin_Sheet;

    // 会話Label
	public UILabel	ConvWin_Label;

	// 会話文表示後の送り速度
	public float	fLetterFlowSpeed = 30f;


    /// <summary>
    /// Font scale from Prepare; the window size math in DispConv_Step2 multiplies by it, so it
    /// stays 0 until Prepare has run.
    /// </summary>
    float m_fLabelScale;
	bool	m_bAutoMode;
	bool	m_bSkipAble;

    /// <summary>
    /// Playback state: -1 idle, 0 pause before a line, 1 typing letters, 2 waiting to advance,
    /// 10-70 waits after events, 100 timed wait before the next line, 101 no case so playback stops
    /// after a scene change.
    /// </summary>
    int nConvStep;
	/// <summary>
	/// Index of the current script line in Strs; ExecNextEvent increments it before reading, which
	/// is why StartConvSet stores one less than the set's first line.
	/// </summary>
	int nConvOffs;
	int nConvWinUnitOffs;
	/// <summary>
	/// Speaker chosen for the previous dialogue line; SetConvUnitOffs's fallback searches skip this
	/// index so the same unit is not picked again.
	/// </summary>
	int m_nPrevConvWinUnitOffs;

	int m_nEventTargetUnitOffs;

	/// <summary>
	/// Speaker-selection modes switched on by events 4, 8 and 9; StartConvSet clears them, so each
	/// lasts only for the rest of its set.
	/// </summary>
	bool	m_bConvByPossession;
	bool	m_bConvByHumanOnly;
	bool	m_bConvBySage;

	int	m_nConvEventDamage;

	/// <summary>
	/// Chunking state for one dialogue line: text is shown two lines at a time, from
	/// nCurrentConvPos up to the second newline after it, until bCurrentConvEnd marks the last
	/// chunk.
	/// </summary>
	int nConvCRNum;

	int nCurrentConvDispCR;
	int nCurrentConvPos;
	int nCurrentConvLen;
	bool bCurrentConvEnd;
	int nCurrentConvMaxLen;

	string str4Count;
	float fConvCounter;
	int	nConvDispCountLen;

	/// <summary>
	/// World-space offset added to the speaker's position before it is converted to screen space in
	/// SetConvWinPos.
	/// </summary>
	public float fConvWin_amend_x;
	public float fConvWin_amend_y;
	public float fConvWin_amend_z;

    /// <summary>
    /// Maps a set ID to the script line it starts on; Awake fills it and nConvSetNum bounds the IDs
    /// StartConvSet accepts.
    /// </summary>
    int[]	nConvSetTopOffs;	//	会話SetNoから先頭行オフセットに変換するテーブル
    int		nConvSetNum;		//	会話個数

	/// <summary>
	/// Four queue slots for sets requested while one is playing; m_bExistReserve marks which slots
	/// are used and m_nReserveConvSetNum counts them.
	/// </summary>
	int MAX_RESERVE_CONVSET = 4;
	int[]	m_nReserveSetID;
	bool[]	m_bExistReserve;
	int[]	m_nReserveAfterConvType;
	int[]	m_nReserveUnitOffs;

	int		m_nReserveConvSetNum;

	int m_nAfterConvType;
	int m_nAfterConvUnitOffs;

    // Use this for initialization
	void Awake () {

		// Each set runs up to and including a line equal to "E", and the next set begins on the
		// following line; an "F" right after an "E" ends the whole table.
		nConvSetTopOffs = new int[163];
		int		nOffs = 0;
		int i = 0;
		for(; ; ++i)
		{
			nConvSetTopOffs[i] = nOffs;

			// イベントもあるので、EがSet終了の認識とは限らない
			while(Strs.GetConvStr(nOffs++) != "E")
			{
			}

			// Eの後にFが続いたら、set終了と認識する。
			if(Strs.GetConvStr(nOffs) == "F")
				break;

			if(i >= 163)
			{
				Debug.Log("Error - MAX_CONVSET_NUM");
				break;
			}
		}

		//	会話個数
		nConvSetNum = i + 1;

        // The window stays hidden until a dialogue line's first chunk is laid out in
        // DispConv_Step2.
        gameObject.SetActive(false);
		
        nConvStep = -1;

		m_nReserveConvSetNum = 0;
		m_bExistReserve = new bool[MAX_RESERVE_CONVSET];
		m_nReserveSetID = new int[MAX_RESERVE_CONVSET];
		m_nReserveAfterConvType = new int[MAX_RESERVE_CONVSET];
		m_nReserveUnitOffs = new int[MAX_RESERVE_CONVSET];

		BattleFlowComponent = MainFlowObject.GetComponent<BattleFlow>();
	}

	public void Prepare(){
		// The resulting scale is also stored, because DispConv_Step2 derives window width and
		// height from it.
		m_fLabelScale = EtcFunc.GetOptimizedFontScale(3.01f);
		ConvWin_Label.gameObject.transform.localScale = new Vector3(m_fLabelScale, m_fLabelScale, 1f);
	}

	public void Init()
	{
		// Clears only the queue; a conversation already playing is not touched.
		m_nReserveConvSetNum = 0;
		for(int i = 0; i < MAX_RESERVE_CONVSET; ++i)
		{
			m_bExistReserve[i] = false;
		}
	}

	// 会話イベント開始
	public void StartConvSet(int setID, int afterConvType, int unitOffs = -1, bool bSkipAble = false)
	{
		// Rejected IDs are logged and dropped, not queued.
		if(setID >= nConvSetNum)
		{
			Debug.LogError("StartConvSet:" + setID + " MAX:" + nConvSetNum);
			return;
		}

		// もし既に会話中なら、予約しておく
		if(IsWhileConv() == true)
		{
			// The queued run is started later by AfterEndConvSet without bSkipAble, so a reserved
			// set always plays with skipping off.
			ReserveConvSet(setID, afterConvType, unitOffs);
			return;
		}

		m_nPrevConvWinUnitOffs = -1;
		m_bConvByPossession = false;
		m_bConvByHumanOnly = false;
		m_bConvBySage = false;
		m_bAutoMode = false;
		m_bSkipAble = bSkipAble;

		// Per-set state is reset here because flags such as possession mode are set by events and
		// would otherwise carry into the next set.
		BattleFlowComponent.BattleFieldComponent.SetCurrentFieldUnitOffs();

		BattleFlowComponent.nBattleMode = BATTLE_MODE.conv;

		//	開始行の前へ
		nConvOffs = nConvSetTopOffs[setID];

		//	ActionButtonを初期化
		BattleFlowComponent.ActionButtonObject.GetComponent<ActionButtonHandler>().InitButtons();

		m_nAfterConvType = afterConvType;
		m_nAfterConvUnitOffs = unitOffs;
	
		//	-1して、そこからNextEvent呼ぶ
		--nConvOffs;
		
		//	次のイベントを実行
		ExecNextEvent();
	}
	
	// 会話イベント予約
	public void ReserveConvSet(int setID, int afterConvType, int unitOffs)
	{
		int i = 0;
		for(; i < MAX_RESERVE_CONVSET; ++i)
		{
			// The first free slot is used, and freed slots are reused lowest-first; so a set
			// reserved later can run before an older one in a higher slot.
			if(m_bExistReserve[i] == false)
			{
				m_nReserveSetID[i] = setID;
				m_nReserveAfterConvType[i] = afterConvType;
				m_nReserveUnitOffs[i] = unitOffs;
				m_bExistReserve[i] = true;
				++m_nReserveConvSetNum;
				break;
			}
		}
		// When all four slots are full, the request is logged and lost.
		if(i == MAX_RESERVE_CONVSET)
			Debug.LogError("MAX_RESERVE_CONVSET!!!");
	}

	// 会話イベント終了
	public void EndConvSet()
	{
		BattleFlowComponent.InitMouseCheck();

		gameObject.SetActive(false);

		// Setting -1 makes IsWhileConv false and stops _UpdateConv; AfterEndConvSet relies on this
		// so that a queued set starts at once instead of being queued again.
		nConvStep = -1;
	}

	public bool IsWhileConv()
	{
		return( nConvStep == (-1)? false : true);
	}

	int GetUnitOffsFromEnemyOffs(int nEnemyOffs)
	{
		// Slime units and slimed units are skipped, so a battle-info offset resolves only to an
		// ordinary unit carrying it.
		for(int  i = 0; i < Defs.UNIT_DATA_MAX; ++i)
		{
			if(BattleFlowComponent.UnitDataArray[i].nType != UNIT_TYPE.vacant)
			{
				if( BattleFlowComponent.UnitDataArray[i].bSlime == true )
				{
					continue;
				}

				if( BattleFlowComponent.UnitDataArray[i].nSlimedType > 0 )
				{
					continue;
				}
				
				if(BattleFlowComponent.UnitDataArray[i].m_nBattleInfoOffs == nEnemyOffs)
					return i;
			}
		}

		//	何故かの対処法
		Debug.Log("GetUnitOffsFromEnemyOffs Error:" + nEnemyOffs);
		// When nothing matches, the first occupied slot is returned, or 0 if every slot is vacant.
		for(int  i = 0; i < Defs.UNIT_DATA_MAX; ++i)
		{
			if(BattleFlowComponent.UnitDataArray[i].nType != UNIT_TYPE.vacant)
			{
				return i;
			}
		}
		return 0;
	}

	void SetConvUnitOffs(int nEnemyOffs)
	{
		// GameOverの場合のみnEnemyOffsが味方ユニットなので、特別処理する
		if(BattleInfoTable.IsCurrentDataEnding())
		{
			// On ending data the script value is already a unit index and is used as is.
			nConvWinUnitOffs = nEnemyOffs;
			return;
		}

		// Gender used by the later same-gender search; it stays male unless a matching but
		// rejected unit supplies its own.
		GENDER_TYPE	nBaseGenderType = GENDER_TYPE.male;
		int	i;
		// まずは、生前の呼び名で該当するものを探す
		for(i = 0; i < Defs.UNIT_DATA_MAX; ++i)
		{
			if(BattleFlowComponent.UnitDataArray[i].nType != UNIT_TYPE.vacant)
			{
				if( BattleFlowComponent.UnitDataArray[i].bSlime == true )
				{
					continue;
				}

				if(BattleFlowComponent.UnitDataArray[i].m_nBattleInfoOffs == nEnemyOffs)
				{
					// A matching unit that is slimed, or possessed while human-only mode is on, is
					// not chosen, but its gender is kept for the later search.
					if(BattleFlowComponent.UnitDataArray[i].nSlimedType != 0
					|| ( m_bConvByHumanOnly == true && BattleFlowComponent.UnitDataArray[i].IsPossession() == true) )
					{
						nBaseGenderType = BattleFlowComponent.UnitDataArray[i].GetGenderType();
						continue;
					}
					else
					{
						nConvWinUnitOffs = i;
						return;
					}
				}
			}
		}

		//	それが無かったら
		if(m_bConvByPossession)
		{
			//	まずは憑依対象を選ぶ
			for(i = 0; i < Defs.UNIT_DATA_MAX; ++i)
			{
				if(BattleFlowComponent.UnitDataArray[i].nType == UNIT_TYPE.vacant)
					continue;

				if(BattleFlowComponent.UnitDataArray[i].IsPossession() == true &&
				   BattleFlowComponent.UnitDataArray[i].m_nPossessionEnemyOffs == nEnemyOffs)
				{
					nConvWinUnitOffs = i;
					return;
				}
			}

			//	次は直前の参加者以外の誰か
			for(i = 0; i < Defs.UNIT_DATA_MAX; ++i)
			{
				if(i == m_nPrevConvWinUnitOffs)
					continue;

				if(BattleFlowComponent.UnitDataArray[i].nType == UNIT_TYPE.vacant)
					continue;

				if( BattleFlowComponent.UnitDataArray[i].nSlimedType > 0 )
				{
					continue;
				}

				if(BattleFlowComponent.UnitDataArray[i].IsPossession() == true ||
					BattleFlowComponent.UnitDataArray[i].nType == UNIT_TYPE.mazoku ||
					BattleFlowComponent.UnitDataArray[i].nType == UNIT_TYPE.devil)
				{
					nConvWinUnitOffs = i;
					return;
				}
			}

			//	次はそのメンバーのいずれか
			for(i = 0; i < Defs.UNIT_DATA_MAX; ++i)
			{
				if(BattleFlowComponent.UnitDataArray[i].nType == UNIT_TYPE.vacant)
					continue;

				if(BattleFlowComponent.UnitDataArray[i].IsPossession() == true ||
					BattleFlowComponent.UnitDataArray[i].nType == UNIT_TYPE.mazoku ||
					BattleFlowComponent.UnitDataArray[i].nType == UNIT_TYPE.devil)
				{
					nConvWinUnitOffs = i;
					return;
				}
			}
		}
		//	それがない場合や憑依からの会話ではない場合は「生前同性別」の人
		else
		{

			// In sage mode, the first non-player, non-possessed sage unit wins before the gender
			// search runs.
			if(m_bConvBySage == true)
			{
				//	セージ指定の場合は、セージを先ず探す
				for(i = 0; i < Defs.UNIT_DATA_MAX; ++i)
				{
					if(BattleFlowComponent.UnitDataArray[i].nType == UNIT_TYPE.vacant)
						continue;

					// 味方メンバーはだめ
					if(BattleFlowComponent.UnitDataArray[i].IsMyUnit() == true)
						continue;

					// 憑依された同性別のセージはだめだぞ
					if(BattleFlowComponent.UnitDataArray[i].IsPossession() == true)
						continue;

					if(BattleFlowComponent.UnitDataArray[i].isSageUnit() == true)
					{
						nConvWinUnitOffs = i;
						return;
					}
				}
			}

			// Non-player, non-possessed, non-sage units of the same gender, skipping the previous
			// speaker, come next; after that any such unit.
			for(i = 0; i < Defs.UNIT_DATA_MAX; ++i)
			{
				if(i == m_nPrevConvWinUnitOffs)
					continue;

				if(BattleFlowComponent.UnitDataArray[i].nType == UNIT_TYPE.vacant)
					continue;

				// 味方メンバーはだめ
				if(BattleFlowComponent.UnitDataArray[i].IsMyUnit() == true)
					continue;

				// 憑依された同性別はだめだぞ
				if(BattleFlowComponent.UnitDataArray[i].IsPossession() == true)
					continue;

				// セージはだめだぞ
				if(BattleFlowComponent.UnitDataArray[i].isSageUnit() == true)
					continue;

				if( BattleFlowComponent.UnitDataArray[i].GetGenderType() == nBaseGenderType)
				{
					nConvWinUnitOffs = i;
					return;
				}
			}

			//	同性別がいなければ、直前の参加者以外の誰か
			for(i = 0; i < Defs.UNIT_DATA_MAX; ++i)
			{
				if(i == m_nPrevConvWinUnitOffs)
					continue;

				if(BattleFlowComponent.UnitDataArray[i].nType == UNIT_TYPE.vacant)
					continue;

				// 味方メンバーはだめ
				if(BattleFlowComponent.UnitDataArray[i].IsMyUnit() == true)
					continue;

				// 憑依された同性別はだめだぞ
				if(BattleFlowComponent.UnitDataArray[i].IsPossession() == true)
					continue;

				// セージはだめだぞ
				if(BattleFlowComponent.UnitDataArray[i].isSageUnit() == true)
					continue;

				nConvWinUnitOffs = i;
				return;
			}
		}

		//	最後まで該当者がいなかった場合は、先頭くらいの選択肢は良しとする
		for(i = 0; i < Defs.UNIT_DATA_MAX; ++i)
		{
			if(BattleFlowComponent.UnitDataArray[i].nType == UNIT_TYPE.vacant)
				continue;

			// 味方メンバーはだめ
			if(BattleFlowComponent.UnitDataArray[i].IsMyUnit() == true)
				continue;

			// 憑依された同性別はだめだぞ
			if(BattleFlowComponent.UnitDataArray[i].IsPossession() == true)
				continue;

			if(BattleFlowComponent.UnitDataArray[i].nType == UNIT_TYPE.monster_s)
				continue;

			nConvWinUnitOffs = i;
			return;
		}

		//	全く該当がなかったら・・・
		for(i = 0; i < Defs.UNIT_DATA_MAX; ++i)
		{
			if(BattleFlowComponent.UnitDataArray[i].nType == UNIT_TYPE.vacant)
				continue;

			nConvWinUnitOffs = i;
			return;
		}
	}

	// 会話イベントの種類に応じた設定と実行
	void ExecConvEvent()
	{
		// Hidden while an event runs; the next dialogue line shows it again.
		gameObject.SetActive(false);

		int	nEvtID;

		// Event lines carry the event ID in character 1 (0-9, or A/B/C for 10-12), a two-digit
		// value at 3-4, and optional two-digit parameters at 6-7 and 9-10.
		string	strEvtID = Strs.GetConvStr(nConvOffs).Substring(1, 1);
		if(strEvtID == "A")
			nEvtID = 10;
		else if(strEvtID == "B")
			nEvtID = 11;
		else if(strEvtID == "C")
			nEvtID = 12;
		else
			int.TryParse(strEvtID, out nEvtID);

		string	str = Strs.GetConvStr(nConvOffs).Substring(3, 2);
		int	nUnitOffs;
		int.TryParse(str, out nUnitOffs);

		// Sub-codes 0 and 2 of event 7, event 10 and the default case set no step, so the step
		// already running goes on with this zeroed counter.
		fConvCounter = 0;

		switch(nEvtID)
		{
		case 0:
			SetConvUnitOffs(nUnitOffs);

			BattleFlowComponent.SetCursor2Unit(nConvWinUnitOffs);

			nConvStep = 10;
			break;
		case 1:
			SetConvUnitOffs(nUnitOffs);

			if( BattleFlowComponent.UnitDataArray[nConvWinUnitOffs].nType != UNIT_TYPE.vacant )
			{
				BattleFlowComponent.UnitDataArray[nConvWinUnitOffs].ChangeAlgoType(ALGO_TYPE.active);
			}

			// Presetting 2 with step 100, whose threshold is 1.0, makes the next line run on the
			// following frame.
			nConvStep = 100;
			fConvCounter = 2f;
			break;
		case 2:
			SetConvUnitOffs(nUnitOffs);

			BattleFlowComponent.CheckExistOtherUnit(nConvWinUnitOffs);
			
			BattleFlowComponent.SetCursor2Unit(nConvWinUnitOffs);

			nConvStep = 20;
			break;
		case 3:
			SetConvUnitOffs(nUnitOffs);
			str = Strs.GetConvStr(nConvOffs).Substring(6, 2);
			int	nEnemyOffs;
			int.TryParse(str, out nEnemyOffs);

			// The second parameter names the enemy to be taken over; step 30 uses the resolved
			// unit index.
			m_nEventTargetUnitOffs = GetUnitOffsFromEnemyOffs(nEnemyOffs);

			BattleFlowComponent.SetCursor2Unit(nConvWinUnitOffs);

			nConvStep = 30;

			break;
		case 4:
			m_bConvByPossession = true;
			nConvStep = 100;
			fConvCounter = 2f;
			break;
		case 5:
			SetConvUnitOffs(nUnitOffs);
			str = Strs.GetConvStr(nConvOffs).Substring(6, 2);
			int	nMoveFinalAction;
			int.TryParse(str, out nMoveFinalAction);
			str = Strs.GetConvStr(nConvOffs).Substring(9, 2);
			int	nMoveCost;
			int.TryParse(str, out nMoveCost);

			BattleFlowComponent.SetStatusWin(nConvWinUnitOffs);
			BattleFlowComponent.UnitDataArray[nConvWinUnitOffs].MakeMoveTable();
			BattleFlowComponent.UnitDataArray[nConvWinUnitOffs].StartUnitMove(nMoveFinalAction, nMoveCost);

			nConvStep = 40;
			break;
		case 6:
			SetConvUnitOffs(nUnitOffs);
			str = Strs.GetConvStr(nConvOffs).Substring(6, 2);
			int	nNewDir;
			int.TryParse(str, out nNewDir);
			BattleFlowComponent.UnitDataArray[nConvWinUnitOffs].SetUnitLookDir((DIR)nNewDir);

			nConvStep = 50;
			break;

		case 7:	// Functionにも同じ定義があるんで、要注意

			// For event 7 the value at 3-4 is a sub-code, not a unit.
			if(nUnitOffs == 0)
			{
				m_bAutoMode = true;
			}
			else if(nUnitOffs == 1)
			{
				AudioHandler.bgm.FadeOutBgm(3f);
				nConvStep = 100;
				fConvCounter = 2f;
			}
			else if(nUnitOffs == 2)
			{
				FadeInOut.fadeOut(0.13f);
			}
			else if(nUnitOffs == 3)
			{
				// Sub-codes 3, 5-9 and 11 map to steps 60-66, which wait for any running fade
				// before changing scene.
				nConvStep = 60;
				fConvCounter = 0f;
			}
			else if(nUnitOffs == 4)
			{
				BattleFlowComponent.OpenConfirmWin(CONFIRM_TYPE.devil, Strs.GetMesStr(MESSTR_ID.confirm_devil));
				// This ends the set directly, so neither the follow-up action nor any queued set
				// runs here.
				EndConvSet();
			}
			else if(nUnitOffs == 5)
			{
				nConvStep = 61;
				fConvCounter = 0f;
			}
			else if(nUnitOffs == 6)
			{
				nConvStep = 62;
				fConvCounter = 0f;
			}
			else if(nUnitOffs == 7)
			{
				nConvStep = 63;
				fConvCounter = 0f;
			}
			else if(nUnitOffs == 8)
			{
				nConvStep = 64;
				fConvCounter = 0f;
			}
			else if(nUnitOffs == 9)
			{
				nConvStep = 65;
				fConvCounter = 0f;
			}
			else if(nUnitOffs == 10)
			{
				FadeInOut.fadeOut(0.5f);
				nConvStep = 100;
				fConvCounter = 0f;
			}
			else if(nUnitOffs == 11)
			{
				nConvStep = 66;
				fConvCounter = 0f;
			}
			break;
		case 8:
			m_bConvByHumanOnly = true;
			nConvStep = 100;
			fConvCounter = 2f;
			break;
		case 9:
			if(nUnitOffs == 0)
				m_bConvBySage = false;
			else
				m_bConvBySage = true;
			nConvStep = 100;
			fConvCounter = 2f;
			break;

		case 10:	//	No.Xのユニットの向きを変更

			str = Strs.GetConvStr(nConvOffs).Substring(6, 2);
			int	dir;
			int.TryParse(str, out dir);

			// The raw value is passed on without being resolved through SetConvUnitOffs.
			BattleFlowComponent.SlimeSetLookDirAll(nUnitOffs, dir);

			break;
		case 11:	// HPを減らすイベント
			SetConvUnitOffs(nUnitOffs);
			BattleFlowComponent.SetCursor2Unit(nConvWinUnitOffs);
			str = Strs.GetConvStr(nConvOffs).Substring(6, 2);
			int.TryParse(str, out m_nConvEventDamage);
			nConvStep = 70;
			break;
		case 12:	//	 XのユニットのHPを設定
			SetConvUnitOffs(nUnitOffs);
			str = Strs.GetConvStr(nConvOffs).Substring(6, 2);
			int	nHp;
			int.TryParse(str, out nHp);
			BattleFlowComponent.UnitDataArray[nConvWinUnitOffs].nHP = nHp;
			nConvStep = 100;
			fConvCounter = 2f;
			break;
		default:
			Debug.LogError("ExecConvEvent");
			break;
		}
	}

	// 会話先頭。相手を決めて白くして初期化する
	void DispConv_Step1()
	{
		// Dialogue lines start with a two-digit unit value, and the text begins at position 3.
		string	str = Strs.GetConvStr(nConvOffs).Substring(0, 2);
		int	nUnitOffs;
		int.TryParse(str, out nUnitOffs);
		SetConvUnitOffs(nUnitOffs);

		// Recorded after selection, so the next line's fallback searches avoid this speaker.
		m_nPrevConvWinUnitOffs = nConvWinUnitOffs;
		
		BattleFlowComponent.SetCursor2Unit(nConvWinUnitOffs);
		
		nConvStep = 0;
		fConvCounter = 0;
		
		// Newline count and longest length are taken over the whole line once, so every chunk of
		// this line keeps the same window size.
		nConvCRNum = EtcFunc.CountCRNum(Strs.GetConvStr(nConvOffs));
		nCurrentConvDispCR = 0;
		nCurrentConvPos = 3;
		nCurrentConvLen = Strs.GetConvStr(nConvOffs).Length;
		nCurrentConvMaxLen = EtcFunc.GetMaxStrLen(Strs.GetConvStr(nConvOffs));
	}

	// bConv=しゃべるための前処理、bConv=falseならSetAction前で残りの前処理もとな
	void DispConv_Step2(bool bConv)
	{
		// 会話のChapter取得
		if(nConvCRNum < nCurrentConvDispCR + 2)
		{
			str4Count = Strs.GetConvStr(nConvOffs).Substring(nCurrentConvPos, nCurrentConvLen - nCurrentConvPos);
			bCurrentConvEnd = true;
		}
		else
		{
			int nCurrentConvCROffs;
			nCurrentConvCROffs = Strs.GetConvStr(nConvOffs).IndexOf("\n", nCurrentConvPos);
			nCurrentConvCROffs = Strs.GetConvStr(nConvOffs).IndexOf("\n", nCurrentConvCROffs + 1);
			str4Count = Strs.GetConvStr(nConvOffs).Substring(nCurrentConvPos, nCurrentConvCROffs - nCurrentConvPos);
			nCurrentConvPos = nCurrentConvCROffs + 1;
			nCurrentConvDispCR += 2;
			bCurrentConvEnd = false;
		}
		
		nConvDispCountLen = str4Count.Length;
		
		// 会話文をLabelに流し込む準備
        ConvWin_Label.text = " ";

		// Size and placement are set only for a line's first chunk; later chunks pass true and
		// reuse the window.
		if(bConv == false)
		{
			// 会話Labelを画像に重ねるスクリプト
			float	fHeight;
			// One text row when there is no newline, otherwise two rows, since at most two are
			// shown per chunk.
			if(nConvCRNum == 0)
			{
				fHeight = 10.0f * m_fLabelScale + 23.0f;
				ConvWin_Sheet.GetComponent<UIWidget>().height = Mathf.CeilToInt(fHeight);
				ConvWin_Label.gameObject.transform.SetLocalPositionY(fHeight - 10);
			}
			else
			{
				fHeight = 2.0f * 10.0f * m_fLabelScale + 26.0f;
				ConvWin_Sheet.GetComponent<UIWidget>().height = Mathf.CeilToInt(fHeight);
				ConvWin_Label.gameObject.transform.SetLocalPositionY(fHeight - 10);
			}
			
			float	fLabelMargin;
			float fLabelWidth;
			// English allows 5 units per character, with a minimum width of 124; for example,
			// scale 1 and 20 characters give 110, raised to 124 with margin 42. Otherwise 20
			// characters give a width of 215 and a margin of 100.
			if(GameData.m_bEnglish)
			{
				fLabelWidth = (nCurrentConvMaxLen + 2f) * 5f * m_fLabelScale;
				
				if(fLabelWidth < 124f)
				{
					fLabelWidth = 124f;
					fLabelMargin = 42f;
				}
				else
				{
					fLabelMargin = nCurrentConvMaxLen * 5f * m_fLabelScale * 0.5f;
				}
			}
			else
			{
				fLabelWidth = (nCurrentConvMaxLen + 1.5f) * 10f * m_fLabelScale;
				fLabelMargin = nCurrentConvMaxLen * 10f * m_fLabelScale * 0.5f;
			}
			
			ConvWin_Sheet.GetComponent<UIWidget>().width = Mathf.CeilToInt(fLabelWidth);
			// Shifts the label left by half the text width, or by the fixed 42 at the English
			// minimum width.
			ConvWin_Label.gameObject.transform.SetLocalPositionX(-fLabelMargin);
			
			gameObject.SetActive(true);
			
			SetConvWinPos();
		}

		nConvStep = 1;
		fConvCounter = 0;
	}

	void SetConvWinPos()
	{
		// 会話を行うユニットが決まらないと、できない処理
		if( nConvWinUnitOffs == -1 )
		{
			transform.position = new Vector3(0f,0f,0f);
			return;
		}

		// A unit without an object leaves the window at the origin rather than reading its
		// transform.
		if( BattleFlowComponent.UnitDataArray[nConvWinUnitOffs].unitObj == null )
		{
			transform.position = new Vector3(0f,0f,0f);
			return;
		}

		Vector3	v = BattleFlowComponent.UnitDataArray[nConvWinUnitOffs].unitObj.transform.localPosition;
		v.x += fConvWin_amend_x;
		v.y += fConvWin_amend_y;
		v.z += fConvWin_amend_z;

		// Called each frame in steps 1 and 2, so the window follows a moving speaker.
		transform.position = BattleFlowComponent.TransWorld2Screen(v);
	}

	// 会話したあとの処理まとめ。予約のチェック
	void AfterEndConvSet()
	{
		// This runs first so that IsWhileConv is false when the queued set below is started.
		EndConvSet();

		switch(m_nAfterConvType)
		{
		case CONV_AFTER_NONE:
			BattleFlowComponent.StartTurn(true, false);
			break;
		case CONV_AFTER_CHECK_UNIT_END:
			// 1回でも攻撃していたら、移動無しで終了させる
			if(BattleFlowComponent.CheckAllUnitDamageEnd() == true)
			{
				BattleFlowComponent.EndCurrentUnitAction(false);
			}
			break;
		case CONV_AFTER_DEAD:
			// m_nAfterConvUnitOffs comes from the StartConvSet call and is used as an index here,
			// so the dead and result codes need a real unit.
			BattleFlowComponent.UnitDataArray[m_nAfterConvUnitOffs].StartUnitDead(false);
			break;
		case CONV_AFTER_GAMECLEAR:
			BattleFlowComponent.StartGameClear();
			break;
		case CONV_AFTER_RESULT:
			if(BattleFlowComponent.UnitDataArray[m_nAfterConvUnitOffs].m_nAbility != ABILITY_TYPE.irregular)
			{
				BattleFlowComponent.EndCurrentUnitAction(true);
			}
			break;
		default:
			break;
		}

		//	予約を実施
		if(m_nReserveConvSetNum > 0)
		{
			int	i = 0;
			for(; i < MAX_RESERVE_CONVSET; ++i)
			{
				if(m_bExistReserve[i] == true)
				{
					StartConvSet(m_nReserveSetID[i], m_nReserveAfterConvType[i], m_nReserveUnitOffs[i]);
					m_bExistReserve[i] = false;
					--m_nReserveConvSetNum;
					break;
				}
			}
		}
	}

	// エンディングテスト用
	public void DebugEndConvSet()
	{
		// 会話しているときだけ実行する
		if(nConvStep != -1)
		{
			AfterEndConvSet();
		}
	}


	void ExecNextEvent()
	{
		++nConvOffs;
		
		string	strEvt;
		strEvt = Strs.GetConvStr(nConvOffs).Substring(0, 1);
		
		// Lines are told apart by their first character: "E" ends the set, "T" is an event, and
		// anything else is dialogue.
		if(strEvt == "E")
		{
			AfterEndConvSet();
		}
		else if(strEvt == "T")
		{
			ExecConvEvent();
		}
		else
		{
			// 会話スクリプトとして、次に実行するものを検索する。
			gameObject.SetActive(false);
			// The window stays hidden for the 0.75 s pause of step 0.
			DispConv_Step1();
		}
	}
	
	void _UpdateConv()
	{
		if(nConvStep == -1)
		{
			return;
		}
		
		fConvCounter += Time.deltaTime;
		
		int letterCounter;
		bool	bAdvance;
		bool	bMouseButtonUp;
		
		bMouseButtonUp = Input.GetMouseButtonUp(0);
		
		switch(nConvStep)
		{
		case 0:
			float fMaxWaitTime = 0.75f;
			// A skippable click only lowers that frame's threshold to 0.25 s.
			if(bMouseButtonUp)
			{
				if(m_bSkipAble)
				{
					fMaxWaitTime = 0.25f;
				}
			}
			
			if(fConvCounter > fMaxWaitTime)
			{
				//	会話開始
				DispConv_Step2(false);
			}
			break;
		case 1:
			
			SetConvWinPos();
			
			// The counter advances a second time this frame, so at fLetterFlowSpeed 30 about 60
			// letters appear per second.
			fConvCounter += Time.deltaTime;
			letterCounter = Mathf.CeilToInt(fConvCounter * fLetterFlowSpeed);
			
			// A click while typing jumps straight to the next chunk or line; the rest of the
			// current chunk is not shown first.
			if(bMouseButtonUp && m_bSkipAble)
			{
				nConvStep = 2;
				if(bCurrentConvEnd)
				{
					ExecNextEvent();
				}
				else
				{
					DispConv_Step2(true);
				}
				
			}
			else
			{
				if (letterCounter >= nConvDispCountLen)
				{
					ConvWin_Label.text = str4Count;
					nConvStep = 2;
				}
				else
				{
					ConvWin_Label.text = str4Count.Substring(0, letterCounter);
				}
			}
			
			break;
		case 2:
			SetConvWinPos();

			if(m_bAutoMode)
			{
				// The counter is not reset when typing finishes, so the 2 s auto wait includes the
				// typing time.
				bAdvance = fConvCounter > 2.0f;
			}
			else
			{
				bAdvance = bMouseButtonUp;
			}

			if(bAdvance)
			{
				if(bCurrentConvEnd)
				{
					ExecNextEvent();
				}
				else
				{
					DispConv_Step2(true);
				}
			}
			break;

		case 10:	//	会話を向けた相手だけ消去して
			if(fConvCounter > 0.75f)
			{
				nConvStep = 100;
				fConvCounter = 0;
				BattleFlowComponent.UnitDataArray[nConvWinUnitOffs].SetUnitAction(UNIT_ACTION.jump_erase);
			}
			break;
		case 20:	//	会話を向けた相手だけ表示して
			if(fConvCounter > 0.75f)
			{
				nConvStep = 100;
				fConvCounter = 0;
				BattleFlowComponent.UnitDataArray[nConvWinUnitOffs].SetUnitAction(UNIT_ACTION.appear);
			}
			break;
		case 30:
			if(fConvCounter > 0.75f)
			{
				nConvStep = 100;
				// Starting at 0.9 leaves 0.1 s in step 100 before the next line.
				fConvCounter = 0.9f;

				if(BattleFlowComponent.UnitDataArray[nConvWinUnitOffs].bSlime == true )
				{
					// Slime units take over through occupation and need to be the current unit
					// first; others use possession.
					BattleFlowComponent.nCurrentUnitOffs = nConvWinUnitOffs;
					BattleFlowComponent.StartUnitOccupyProcess(m_nEventTargetUnitOffs);
				}
				else
				{
					BattleFlowComponent.StartUnitPossessionProcess(nConvWinUnitOffs, m_nEventTargetUnitOffs, false);
				}
			}
			break;
		case 40:
			if(BattleFlowComponent.UnitDataArray[nConvWinUnitOffs].nUnitAction == UNIT_ACTION.waitturn 
					|| BattleFlowComponent.UnitDataArray[nConvWinUnitOffs].nUnitAction == UNIT_ACTION.wait_event)
			{
				nConvStep = 100;
				fConvCounter = 0.5f;
			}
			break;
		case 50:
			if(fConvCounter > 0.5f)
			{
				nConvStep = 100;
				fConvCounter = 0.95f;
			}
			break;

		case 60:
			if(FadeInOut.isFade() == false)
			{
				BattleFlowComponent.MainFlowComponent.GoTitleEnding(0);
				nConvStep = 101;
			}
			break;
		case 61:
			if(FadeInOut.isFade() == false)
			{
				BattleFlowComponent.MainFlowComponent.GoTitleEnding(1);
				nConvStep = 101;
			}
			break;
		case 62:
			if(FadeInOut.isFade() == false)
			{
				BattleFlowComponent.GoResult();
				nConvStep = 101;
			}
			break;
		case 63:
		case 64:
		case 65:
			if(FadeInOut.isFade() == false)
			{
				// Steps 63-65 become endings 3-5.
				BattleFlowComponent.MainFlowComponent.GoTitleEnding(nConvStep - 60);
				nConvStep = 101;
			}
			break;
		case 66:
			if(FadeInOut.isFade() == false)
			{
				BattleFlowComponent.MainFlowComponent.Return2TitleTop();
				nConvStep = 101;
			}
			break;
		case 70:
			if(fConvCounter > 0.25f)
			{
				BattleFlowComponent.UnitDataArray[nConvWinUnitOffs].StartUnitDamage(m_nConvEventDamage, false);

				AudioHandler.se.PlayOneShot(SEID.battle_sword, 1.0f);

				nConvStep = 100;
				// Starting at -2.5 makes step 100 wait 3.5 s, leaving time for the damage to play
				// out.
				fConvCounter = -2.5f;
			}
			break;

		case 100:
			if(fConvCounter > 1.0f)
			{
				ExecNextEvent();
			}
			break;
		}
	}
	
	/// <summary>
	/// Not a Unity Update callback, so playback advances only while another object calls this each
	/// frame.
	/// </summary>
	public void UpdateConv()
	{
		if(nConvStep == -1)
		{
			return;
		}
		
		_UpdateConv();
	}
}
