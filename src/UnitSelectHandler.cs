/*
 * Runs the pre-battle formation screen. The left grid holds sally slots, up to nine, sized from
 * the current battle's unit limit, and the right grid shows a scrollable 3x3 page of waiting units
 * taken from SlimeDataTable. Prepare builds both block pools once and must run before Open; Open
 * clears every slime's nBattleInfoOffs, empties the left slots and rebuilds the waiting list.
 * Moves between grids write nBattleInfoOffs and then call InitWaitUnitBlock, which rescans, sorts,
 * clamps the scroll offset and redraws. A shared pair of selection fields ties the button handlers
 * together, and Update animates and drags the scrollbar while it is shown.
 */
using UnityEngine;

public class UnitSelectHandler : MonoBehaviour
{
	// 左ウィンドウ関連
	private GameObject MainFlowObj;
	/// <summary>
	/// Cached in Prepare; every message, confirm, item and map-select window opened from this
	/// screen goes through it.
	/// </summary>
	private MainFlow MainFlowComponent;
	public GameObject LeftWin;
	public GameObject RightWin;
	public GameObject NGUI2CameraObject;
	public GameObject UnitWin;
	public UISprite	spriteSortButtonLevel;
	public UISprite	spriteSortButtonType;
	public UISprite	spriteSortButtonTime;
	public UILabel		labelTitleLeft;
	public UILabel		labelTitleRight;
	public UILabel		labelTitle;
	public UILabel		labelBtnBack;
	public UILabel		labelBtnEnemy;
	public UILabel		labelBtnItem;
	public UILabel		labelBtnOK;
	public UILabel		labelEnemyUnitTitle;
	private GameObject prefabUnitBlock;
	/// <summary>
	/// These are compared with the absolute offset from a window centre, so they act as
	/// half-extents; they are multiplied by orthographicSize/480 before the test.
	/// </summary>
	public float m_fLeftWinWidth = 300;
	public float m_fLeftWinHeight = 300;
	public float m_fRightWinWidth = 300;
	public float m_fRightWinHeight = 300;
	/// <summary>
	/// Half-extents of one unit block, used only by CheckMouseReleaseOnLeftWin to find which slot
	/// the cursor is over.
	/// </summary>
	public float m_fUnitBlockWidth = 72;
	public float m_fUnitBlockHeight = 72;
	/// <summary>
	/// Three columns by three rows; MAX_UNIT_BLOCK equals their product and is the size of both
	/// block pools, so the left grid can never exceed nine slots.
	/// </summary>
	private int UNIT_BLOCK_NUM_X = 3;
	private int UNIT_BLOCK_NUM_Y = 3;
	private int MAX_UNIT_BLOCK = 9;
	private GameObject[]	UnitBlock_R;
	private GameObject[]	UnitBlock_L;
	/// <summary>
	/// Count of active left slots: clamped to MAX_UNIT_BLOCK in Open and raised by one in UseItem.
	/// Loops over UnitBlock_L stop here.
	/// </summary>
	private int m_nSelectAbleUnitNum;
	private bool m_bSallyNumMax_occupied;

	/// <summary>
	/// 0 sorts by level, 1 by unit type, 2 by join turn; the value also picks the highlighted sort
	/// button.
	/// </summary>
	private int m_nSortType;
	/// <summary>
	/// Index into m_nWaitUnitTable of the unit shown in right block 0. It starts at 0 and moves in
	/// steps of UNIT_BLOCK_NUM_X, so it stays on a row boundary.
	/// </summary>
	private int m_nWaitUnitTopOffs;
	private int m_nWaitUnitNum;
	/// <summary>
	/// Sorted SlimeDataTable indices of units not placed in a sally slot; only the first
	/// m_nWaitUnitNum entries are valid.
	/// </summary>
	private int[] m_nWaitUnitTable;
	/// <summary>
	/// Per-type counts of non-occupying units in the left slots, compared with UnitTypeTable
	/// nSallyLimit by IsSallyNumMax.
	/// </summary>
	private int[] m_nSallyNum;

	// カレント(選択中)ユニット
	// ボタンドンした時、カレントにする or ドラッグはずれた時
	private bool m_bCurrentSelectWinLeft;
	/// <summary>
	/// Block index, not slime index, within the window picked by m_bCurrentSelectWinLeft; -1 means
	/// nothing is selected.
	/// </summary>
	private int m_nCurrentSelectUnitOffs;

	// ジェム
	public GameObject GemSprite_Aquamarine;
	public GameObject GemSprite_Peridot;
	public GameObject GemSprite_Alexandrite;
	public GameObject GemSprite_Emerald;

	// スクロールバー
	public float m_fScrollBarTop = 100;
	public float m_fScrollWinHeight = 288;
	public float m_fScrollBarHeightMin = 48;
	public GameObject		ScrollBarObj;
	public GameObject		ScrollBaseObj;
	/// <summary>
	/// Thumb height in the same local units as m_fScrollWinHeight; set by SetScrollBar and used for
	/// positioning and drag clamping.
	/// </summary>
	private float		m_fCurrentScrollBarHeight;
	/// <summary>
	/// Rows needed for the whole waiting list, i.e. m_nWaitUnitNum divided by UNIT_BLOCK_NUM_X,
	/// rounded up.
	/// </summary>
	private int m_nCurrentLineNum;
	public float m_fCounter;	// 点滅用カウンタ

	// ドラッグ関連
	private bool m_bScrollDragging = false;
	/// <summary>
	/// Mouse travel needed during a drag before the list scrolls by one row.
	/// </summary>
	private float m_fCurrentDragBorder;
	/// <summary>
	/// Set by PressScrollBar and PushScrollBarBase; UpdateScrollBar measures drag distance from
	/// this point.
	/// </summary>
	private Vector3 m_posMouseDown;
	private Vector3 m_screenPoint;
	/// <summary>
	/// World-space gap between the thumb and the cursor at press time, added back while dragging so
	/// the grab point stays under the cursor.
	/// </summary>
	private Vector3 m_mouseOffset;

	// 敵情報ウィンドウ
	public GameObject EnemyInfoWin;
	public GameObject prefabUnitSprite;
	private GameObject[]	EnemyUnitObj;

	/// <summary>
	/// The enemy info sprites are built lazily on first open; Open clears this so a new battle's
	/// enemies are rebuilt.
	/// </summary>
	private bool m_bInitInfoWin;

	public GameObject SallyWarningWin;
	public UILabel LabelSallyWarning;	// バーストブロックを使う旨の警告

	// ItemButton
	public GameObject ItemButton;
	/// <summary>
	/// True once a sally-plus item has been consumed on this visit; PushBackButton returns the item
	/// and clears it.
	/// </summary>
	public bool m_bUseSallyuplus;

	//---------------------------------------------------------------------
	// 外部公開用（UnitSelectScript.Prepare()から呼ばれる）
	public void Prepare (GameObject obj)
	{
		// MainFlowのGameObjectとその関数
		MainFlowObj = obj;
		MainFlowComponent = MainFlowObj.GetComponent<MainFlow>();

		// Each block is named USBL_0n or USBR_0n; OnMouseDownUnitBlock parses side and index back
		// out of that name, so the naming must stay in step with that parser.
		prefabUnitBlock = (GameObject)Resources.Load("Prefabs/UnitSelectBlock");

		// プレハブをインスタンス化して使う（★クローンを使わない）
		UnitBlock_L = new GameObject[MAX_UNIT_BLOCK];
		UnitBlock_R = new GameObject[MAX_UNIT_BLOCK];

		int i;
		string objname;

		for ( i=0; i<MAX_UNIT_BLOCK; i++ ) {

			UnitBlock_L[i] = (GameObject)GameObject.Instantiate(prefabUnitBlock);
			objname = "USBL_0"+i;
			UnitBlock_L[i].name = objname;
			UnitBlock_L[i].transform.parent = LeftWin.transform;
			UnitBlock_L[i].transform.localScale = new Vector3(1,1,1);
			UnitBlock_L[i].GetComponent<UnitBlockHandler>().Init4FormationMode( this.gameObject, NGUI2CameraObject );
			UnitBlock_L[i].SetActive(false);
		}

		for ( i=0; i<MAX_UNIT_BLOCK; i++ ) {

			UnitBlock_R[i] = (GameObject)GameObject.Instantiate(prefabUnitBlock);
			objname = "USBR_0"+i;
			UnitBlock_R[i].name = objname;
			UnitBlock_R[i].transform.parent = RightWin.transform;
			UnitBlock_R[i].transform.localScale = new Vector3(1,1,1);
			UnitBlock_R[i].GetComponent<UnitBlockHandler>().Init4FormationMode( this.gameObject, NGUI2CameraObject );
			UnitBlock_R[i].SetActive(false);
		}

		// Sized for every user slime, so the table can hold all units even when none are in sally
		// slots.
		m_nWaitUnitTable = new int[Defs.USER_SLIME_MAX];
		// Indexed by UNIT_TYPE value.
		m_nSallyNum = new int[(int)UNIT_TYPE.max];

		PrepareEnemyInfoWin();
		PrepareSallyWarningWin();

		// ラベルスケール調整
		float font_scale = EtcFunc.GetOptimizedFontScale(2.67f);
		Vector3 scale_vec = new Vector3(font_scale,font_scale,1);
		labelTitleLeft.gameObject.transform.localScale = scale_vec;	// 出発させるユニット
		labelTitleRight.gameObject.transform.localScale = scale_vec;	// 待機ユニット
		labelBtnItem.gameObject.transform.localScale = scale_vec;	// 出発バースト　ボタン

		// The screen stays hidden until Open is called.
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows each gem whose GameData flag is on, then hides Peridot, Alexandrite and Emerald below
	/// 2, 3 and 4 slots. For example, with 3 slots Emerald is hidden even if active. UseItem calls
	/// it again because the slot count grows.
	/// </summary>
	void SetGemSprite()
	{
		// ジェム
		GemSprite_Aquamarine.SetActive( GameData.IsGemActive( GEM_TYPE.Aquamarine ) );
		GemSprite_Peridot.SetActive( GameData.IsGemActive( GEM_TYPE.Peridot ) );
		GemSprite_Alexandrite.SetActive( GameData.IsGemActive( GEM_TYPE.Alexandrite ) );
		GemSprite_Emerald.SetActive( GameData.IsGemActive( GEM_TYPE.Emerald ) );

		if (m_nSelectAbleUnitNum < 2) {
			GemSprite_Peridot.SetActive( false );
		}
		if (m_nSelectAbleUnitNum < 3) {
			GemSprite_Alexandrite.SetActive( false );
		}
		if (m_nSelectAbleUnitNum < 4) {
			GemSprite_Emerald.SetActive( false );
		}
	}

	// 開く
	// STAGE_SELECT_WIN開く前に次処理を行っている
	// ・バトルステージ種別によって出撃数初期値を変える
	// ・無敵モードフラグを操作する
	public void Open()
	{
		this.MainFlowComponent.nTitleMode = TITLE_MODE.unit_sel;

		// Forces the enemy window to be rebuilt on its next open, since the current battle may
		// have changed since the last visit.
		m_bInitInfoWin = false;
		EnemyInfoWin.SetActive(false);
		UnitWin.SetActive(false);
		SallyWarningWin.SetActive(false);

		m_fCounter = 0;
		m_bScrollDragging = false;

		InitItem();	// UnitSelectScriptのInit()が起動されるのはシーン開始時だけなので、InitItem()は必要

		// 出撃可能数
		// BattleTypeでシーン内容が変わる
		// ステージセレクトでシーン移動する時に、シーン移動前の処理で出撃可能数を変えている
		// ・バトルの場合、BattleInfoTable.DataArray[].nMyUnitMax[level]
		m_nSelectAbleUnitNum = BattleInfoTable.DataArray[BattleInfoTable.m_nCurrentBattleInfoID].nMyUnitMax[BattleInfoTable.m_nCurrentBattleInfoLevel];
		// Example: a battle allowing 12 units is cut to 9, the size of the left pool.
		if ( m_nSelectAbleUnitNum > MAX_UNIT_BLOCK ) m_nSelectAbleUnitNum = MAX_UNIT_BLOCK;

		int i;

		for ( i=0; i<m_nSelectAbleUnitNum; i++ ) {
			// Arguments are slime index (-1 for empty), block index, list index and left-window
			// flag; every active left slot starts empty.
			UnitBlock_L[i].GetComponent<UnitBlockHandler>().SetData( -1, i, i, true );
			UnitBlock_L[i].SetActive(true);
		}
		for ( ; i<MAX_UNIT_BLOCK; i++ ) {
			UnitBlock_L[i].SetActive(false);
		}

		SetGemSprite();

		// ジェム
		GemSprite_Aquamarine.SetActive( GameData.IsGemActive( GEM_TYPE.Aquamarine ) );
		GemSprite_Peridot.SetActive( GameData.IsGemActive( GEM_TYPE.Peridot ) );
		GemSprite_Alexandrite.SetActive( GameData.IsGemActive( GEM_TYPE.Alexandrite ) );
		GemSprite_Emerald.SetActive( GameData.IsGemActive( GEM_TYPE.Emerald ) );

		if (m_nSelectAbleUnitNum < 2) {
			GemSprite_Peridot.SetActive( false );
		}
		if (m_nSelectAbleUnitNum < 3) {
			GemSprite_Alexandrite.SetActive( false );
		}
		if (m_nSelectAbleUnitNum < 4) {
			GemSprite_Emerald.SetActive( false );
		}

		m_nSortType = 0;

		// Clearing every assignment first makes all units count as waiting; it must come before
		// InitWaitUnitBlock, which filters on this field.
		for ( i=0; i<Defs.SLIME_DATA_MAX; i++ ) SlimeDataTable.DataArray[i].nBattleInfoOffs = -1;
		this.InitWaitUnitBlock( true );

		this.labelTitle.text = Strs.GetMesStr( MESSTR_ID.title_unitselect );
		this.labelTitleLeft.text = Strs.GetWord( WORD_ID.word_sallyunit );	// 出撃ユニット
		this.labelTitleRight.text = Strs.GetWord( WORD_ID.word_waitunit );	// 待機ユニット
		this.labelBtnBack.text = Strs.GetWord( WORD_ID.word_back );			// もどる
		this.labelBtnEnemy.text = Strs.GetWord( WORD_ID.word_enemyunit2 );	// 敵ユニット情報
		this.labelBtnItem.text = Strs.GetWord( WORD_ID.word_sallyplus );		// 出撃バースト
		this.labelBtnOK.text = Strs.GetWord( WORD_ID.word_gobattle );			// いざ戦闘
		this.labelEnemyUnitTitle.text = Strs.GetWord( WORD_ID.word_enemyunit2 );

		this.UpdateSortButton();
		// Selection is cleared only after both grids have been rebuilt, since old block indices no
		// longer mean anything.
		this.SetSelectUnitOffs(-1);

		this.gameObject.SetActive(true);
	}
	public void ReOpen()
	{
		this.Open();		// このままOpenでOK
	}

	// 待機ユニット取得により、待機ブロックデータを更新する
	public void InitWaitUnitBlock( bool bResetTopOffs )
	{
		int i, j;

		// 待機ユニットをテーブルにすくいあげる
		int tmp_nWaitUnitNum = 0;
		// Skips vacant entries and units already in a sally slot (nBattleInfoOffs not -1); the
		// survivors are packed from index 0.
		for ( i=0; i<Defs.USER_SLIME_MAX; i++ ) {
			UNIT_TYPE tmp_type = SlimeDataTable.DataArray[i].nType;
			if ( tmp_type == UNIT_TYPE.vacant ) continue;
			if ( SlimeDataTable.DataArray[i].nBattleInfoOffs != -1 ) continue;
			m_nWaitUnitTable[tmp_nWaitUnitNum++] = i;
		}
		m_nWaitUnitNum = tmp_nWaitUnitNum;

		//-----------------------------
		// ソート
		for ( i=0; i<m_nWaitUnitNum-1; i++ ) {
			for ( j=i+1; j<m_nWaitUnitNum; j++ ) {

				bool bSortOn = false;

				// 比較対象内,先に置いてあるほうのユニット
				int iLevel, iExp;
				// A unit with nOccupyingTurn above 0 is ranked as level 99, exp 99, so such units
				// sort ahead of everything in level mode and within their type in type mode.
				if ( SlimeDataTable.DataArray[m_nWaitUnitTable[i]].nOccupyingTurn > 0 ) {
					iLevel = 99;
					iExp = 99;
				} else {
					iLevel = SlimeDataTable.DataArray[m_nWaitUnitTable[i]].nLevel;
					iExp = SlimeDataTable.DataArray[m_nWaitUnitTable[i]].nExp;
				}

				// 比較対象内,あとに置いてあるほうのユニット
				int jLevel, jExp;
				if ( SlimeDataTable.DataArray[m_nWaitUnitTable[j]].nOccupyingTurn > 0 ) {
					jLevel = 99;
					jExp = 99;
				} else {
					jLevel = SlimeDataTable.DataArray[m_nWaitUnitTable[j]].nLevel;
					jExp = SlimeDataTable.DataArray[m_nWaitUnitTable[j]].nExp;
				}

				if ( m_nSortType == 0 ) {
					if ( iLevel < jLevel ) bSortOn = true;
					else if ( iLevel == jLevel && iExp < jExp ) bSortOn = true;
				} else if ( m_nSortType == 1 ) {
					UNIT_TYPE iType, jType;
					if ( SlimeDataTable.DataArray[m_nWaitUnitTable[i]].nOccupyingTurn > 0 ) {
						iType = SlimeDataTable.DataArray[m_nWaitUnitTable[i]].nOccupyUnitType;
					} else {
						iType = SlimeDataTable.DataArray[m_nWaitUnitTable[i]].nType;
					}

					if ( SlimeDataTable.DataArray[m_nWaitUnitTable[j]].nOccupyingTurn > 0 ) {
						jType = SlimeDataTable.DataArray[m_nWaitUnitTable[j]].nOccupyUnitType;
					} else {
						jType = SlimeDataTable.DataArray[m_nWaitUnitTable[j]].nType;
					}

					// Type mode orders by ascending UNIT_TYPE value, and breaks ties with higher
					// level first; occupying units are placed by nOccupyUnitType instead of nType.
					if ( iType > jType ) bSortOn = true;
					else if ( iType == jType && iLevel < jLevel ) bSortOn = true;
				} else {
					// 新しい順。入手順
					if ( SlimeDataTable.DataArray[m_nWaitUnitTable[i]].nJoinTurn < SlimeDataTable.DataArray[m_nWaitUnitTable[j]].nJoinTurn ) bSortOn = true;
				}

				if ( bSortOn ) {
					int tmp_nOffs = m_nWaitUnitTable[i];
					m_nWaitUnitTable[i] = m_nWaitUnitTable[j];
					m_nWaitUnitTable[j] = tmp_nOffs;
				}
			}
		}

		// A new sort or a fresh open returns to the top; unit moves keep the page and only clamp
		// it, because the list may have shrunk.
		if ( bResetTopOffs ) m_nWaitUnitTopOffs = 0;
		else this.CheckWaitUnitTopOffs();

		// Blocks are refreshed before the scrollbar, which reads m_nWaitUnitNum and
		// m_nWaitUnitTopOffs to size and place the thumb.
		this.SetWaitUnitBlock();
		this.SetScrollBar();
	}
	public void CheckWaitUnitTopOffs()
	{
		// Clamps so that the row holding the last unit is at most the bottom row. With 10 units,
		// any top of 4 or more becomes (9/3)*3-6 = 3, showing units 3 to 9. With 5 units the
		// result is -3; with 0 units it is (-1/3)*3-6 = -6, which is 0-6 because integer division
		// truncates. Both fall to 0 on the next line.
		if ( m_nWaitUnitTopOffs+UNIT_BLOCK_NUM_X*(UNIT_BLOCK_NUM_Y-1) >= m_nWaitUnitNum ) m_nWaitUnitTopOffs = ( m_nWaitUnitNum - 1 ) / UNIT_BLOCK_NUM_X * UNIT_BLOCK_NUM_X - UNIT_BLOCK_NUM_X*(UNIT_BLOCK_NUM_Y-1);
		if ( m_nWaitUnitTopOffs < 0 ) m_nWaitUnitTopOffs = 0;
	}
	public bool IsSallyNumMax( UNIT_TYPE type )
	{
		// A limit of 0 means the type has no sally limit. Otherwise the result depends on
		// m_nSallyNum having been refreshed by SetSallyNumTable.
		if ( UnitTypeTable.DataArray[(int)type].nSallyLimit == 0 ) return false;
		return ( m_nSallyNum[(int)type] >= UnitTypeTable.DataArray[(int)type].nSallyLimit );
	}
	/// <summary>
	/// 出撃ユニットに協力中のユニットが存在するか確認して m_bSallyNumMax_occupied を設定
	/// </summary>
	public void SetIsSallyNumMax_occupied()
	{
		int i;

		// 協力中ユニットの出撃個数
		int nNumOccu = 0;
		for ( i=0; i<m_nSelectAbleUnitNum; i++ ) {
			int slimeOffs = UnitBlock_L[i].GetComponent<UnitBlockHandler>().m_nSlimeOffs;
			if ( slimeOffs >= 0 ) {
				if ( SlimeDataTable.DataArray[slimeOffs].nOccupyingTurn > 0 ) {
					nNumOccu++;
				}
			}
		}

		// 協力者の出撃可能数
		int nSallyNumMax;
		// Allowance for occupying units by map level: 1 at level 0, 2 at level 1, and effectively
		// unlimited above. Example: at level 1 with two occupying units placed, the flag becomes
		// true.
		if ( AreaInfoTable.m_nCurrentMapLevel == 0 ) nSallyNumMax = 1;			// 〜3章(Normal)
		else if ( AreaInfoTable.m_nCurrentMapLevel == 1 ) nSallyNumMax = 2;	// 4・5章(Advanced)
		else nSallyNumMax = 100;		// EX以上

		//　出撃可能数超えチェック
		m_bSallyNumMax_occupied = ( nNumOccu >= nSallyNumMax );
	}
	public bool IsSallyNumMax_occupied()
	{
		return m_bSallyNumMax_occupied;
	}
	public void SetSallyNumTable()
	{
		int j;
		for ( j=0; j<(int)UNIT_TYPE.max; j++ ) m_nSallyNum[j] = 0;

		for ( j=0; j<m_nSelectAbleUnitNum; j++ ) {
			int tmp_nSlimeOffs = UnitBlock_L[j].GetComponent<UnitBlockHandler>().m_nSlimeOffs;
			// Occupying units are left out of the per-type counts; SetIsSallyNumMax_occupied
			// counts them separately.
			if ( tmp_nSlimeOffs >= 0 && SlimeDataTable.DataArray[tmp_nSlimeOffs].nOccupyingTurn == 0 ) {

				UNIT_TYPE tmp_type = SlimeDataTable.DataArray[tmp_nSlimeOffs].nType;
				m_nSallyNum[(int)tmp_type]++;
			}
		}
	}

	// 待機ブロック更新
	public void SetWaitUnitBlock()
	{
		// 出撃数の計算
		this.SetSallyNumTable();
		// Both tables are recomputed here so the counts match the current left slots whenever the
		// waiting page is redrawn.
		this.SetIsSallyNumMax_occupied();

		// 更新
		for ( int i=0; i<MAX_UNIT_BLOCK; i++ ) {

			// Right block i shows list entry i plus the top offset; blocks past the end of the
			// list are hidden.
			if ( i+m_nWaitUnitTopOffs < m_nWaitUnitNum ) {
				UnitBlock_R[i].GetComponent<UnitBlockHandler>().SetData( m_nWaitUnitTable[i+m_nWaitUnitTopOffs], i, i+m_nWaitUnitTopOffs, false );
				UnitBlock_R[i].SetActive(true);
			} else {
				UnitBlock_R[i].SetActive(false);
			}
		}
	}

	private int GetSelectedUnitNum()
	{
		int i;
		int nNum = 0;
		for ( i=0; i<m_nSelectAbleUnitNum; i++ ) {
			// Counts filled sally slots; PushOK refuses to continue when the count is zero.
			if ( UnitBlock_L[i].GetComponent<UnitBlockHandler>().m_nSlimeOffs >= 0 ) nNum++;
		}
		return nNum;
	}

	// 閉じる
	public void Close()
	{
		this.gameObject.SetActive(false);
	}

	// どのユニットブロックを選択しているか
	private void SetSelectUnitOffs( int offs, bool bLeft = false )
	{
		// 右側はリストが画面を越えている場合もあるので、正常なデータ取得の為にここで処理する
		if ( !bLeft && offs != -1 ) {
			// A right block past the end of the list holds no unit. Example: with 7 waiting units
			// and top 3, block 4 would map to entry 7, so the selection becomes none.
			if ( offs + m_nWaitUnitTopOffs >= m_nWaitUnitNum ) {
				// 選択ユニット無し扱いにする
				offs = -1;
			}
		}
		m_bCurrentSelectWinLeft = bLeft;	// カレント左ウィンドウ？右ウィンドウ？
		m_nCurrentSelectUnitOffs = offs;	// カレントオフセット
	}

	// UnitBlockをドラッグ動作無しで押した時　ドラッグの場合は、UnitTouchDrag()で処理
	public void OnMouseDownUnitBlock( GameObject obj )
	{
		// For "USBL_03", character 3 is "L" and characters 5 and 6 are "03", giving left slot 3.
		// If parsing fails, TryParse leaves 0.
		string winNo = obj.name.Substring(3,1);
		bool bLeft;
		if (winNo == "L") {
			bLeft = true;
		} else {
			bLeft = false;
		}
		string bkNo = obj.name.Substring(5,2);
		int bkOffs;
		int.TryParse(bkNo, out bkOffs);
		this.SetSelectUnitOffs( bkOffs, bLeft );
	}

	// ユニット強化ボタンを押した時
	public void PushExp()
	{
		int slimeOffs;
		// Does nothing without a selection or when the selected slot is empty.
		if ( m_nCurrentSelectUnitOffs == -1 ) return;

		if ( m_bCurrentSelectWinLeft ) {
			slimeOffs = UnitBlock_L[m_nCurrentSelectUnitOffs].GetComponent<UnitBlockHandler>().m_nSlimeOffs;
		} else {
			slimeOffs = UnitBlock_R[m_nCurrentSelectUnitOffs].GetComponent<UnitBlockHandler>().m_nSlimeOffs;
		}

		if ( slimeOffs == -1 ) return;

		// ユニットウィンドウを開く
		UnitWin.GetComponent<UnitWinHandler>().OpenFormationMode( gameObject, slimeOffs );
		// This screen is hidden while the unit window is open.
		this.gameObject.SetActive(false);
		AudioHandler.se.PlayOneShot( SEID.click, 1.0f );		// 出撃ボタン押下音
	}

	// OKボタンを押した時
	public void PushOK()
	{
		int nUnitNum = this.GetSelectedUnitNum();	// 出撃可能ユニット数

		// With no unit placed, a prompt is shown; otherwise the confirm window decides whether
		// battle starts.
		if ( nUnitNum == 0 ) {
			MainFlowComponent.OpenMesWin( Strs.GetMesStr( MESSTR_ID.select_unit ),0 );
		} else {
			MainFlowComponent.OpenConfirmWin( CONFIRM_TYPE.unit_select_end, Strs.GetMesStr( MESSTR_ID.confirm_sally ) );
		}
		this.gameObject.GetComponent<ButtonColor>().ResetButtonColor();
	}

	// バックボタンを押した時
	public void PushBackButton()
	{
		// One press closes only the innermost open subwindow, checked in order: unit window, enemy
		// info, sally warning. Only when none is open does it leave the screen.
		if ( UnitWin.activeInHierarchy ) {
			UnitWin.GetComponent<UnitWinHandler>().Close();
			return;
		}

		if ( EnemyInfoWin.activeInHierarchy ) {
			this.CloseEnemyInfoWin();
			return;
		}

		if ( SallyWarningWin.activeInHierarchy ) {
			this.CloseSallyWarningWin();
			return;
		}

		AudioHandler.se.PlayOneShot( SEID.cancel, 1.0f );		// キャンセルボタン押下音
		this.gameObject.GetComponent<ButtonColor>().ResetButtonColor();

		// 消費済アイテムを返却する
		if( m_bUseSallyuplus )
		{
			// A sally-plus item used on this visit is returned, because leaving cancels the extra
			// slot.
			GameData.AddItem( ITEM_TYPE.sallyplus, 1 );
			m_bUseSallyuplus = false;
			Debug.Log( "Restore:SallyPlus" );
		}
		this.Close();
		MainFlowComponent.OpenMapSelect_Exp();	// マップ選択がレベル選択を抱えているはずだからExpに判別させる
	}

	// 各種ボタン
	public void PushLevelSort()
	{
		m_nSortType = 0;
		// Each sort button sets its mode, rebuilds the list from the top and redraws the button
		// highlights.
		this.InitWaitUnitBlock( true );	// ソート変更はリセット
		this.UpdateSortButton();
		AudioHandler.se.PlayOneShot( SEID.click, 1.0f );		// パカッと押した感のある音
	}
	public void PushTypeSort()
	{
		m_nSortType = 1;
		this.InitWaitUnitBlock( true );	// ソート変更はリセット
		this.UpdateSortButton();
		AudioHandler.se.PlayOneShot( SEID.click, 1.0f );		// パカッと押した感のある音
	}
	public void PushTimeSort()
	{
		m_nSortType = 2;
		this.InitWaitUnitBlock( true );	// ソート変更はリセット
		this.UpdateSortButton();
		AudioHandler.se.PlayOneShot( SEID.click, 1.0f );		// パカッと押した感のある音
	}

	// Sortボタンの押されている画像　ソート変更に合わせて再描画する
	public void UpdateSortButton()
	{
		// レベル順
		if ( m_nSortType == 0 ) {
			// The active sort's button uses the "_2" sprite name and the others use the plain
			// name; the language suffix from EtcFunc is appended to both.
			spriteSortButtonLevel.spriteName = "06_04_2" + EtcFunc.GetLangExt();
		} else {
			spriteSortButtonLevel.spriteName = "06_04" + EtcFunc.GetLangExt();
		}

		// 属性順
		if ( m_nSortType == 1 ) {
			spriteSortButtonType.spriteName = "06_05_2" + EtcFunc.GetLangExt();
		} else {
			spriteSortButtonType.spriteName = "06_05" + EtcFunc.GetLangExt();
		}

		// 入手順
		if ( m_nSortType == 2 ) {
			spriteSortButtonTime.spriteName = "06_06_2" + EtcFunc.GetLangExt();
		} else {
			spriteSortButtonTime.spriteName = "06_06" + EtcFunc.GetLangExt();
		}
	}

	// ジェムをタップした時
	public void OpenGemExpWin( GEM_TYPE type )
	{
		int nLargeType = 0;
		// With English text the message window is opened with large type 1 instead of 0.
		if ( GameData.m_bEnglish ) nLargeType = 1;

		if ( type == GEM_TYPE.Aquamarine ) {
			MainFlowComponent.OpenMesWin( Strs.GetMesStr( MESSTR_ID.gemexp_Aquamarine ),nLargeType );
		} else if ( type == GEM_TYPE.Peridot ) {
			MainFlowComponent.OpenMesWin( Strs.GetMesStr( MESSTR_ID.gemexp_Peridot ),nLargeType );
		} else if ( type == GEM_TYPE.Alexandrite ) {
			MainFlowComponent.OpenMesWin( Strs.GetMesStr( MESSTR_ID.gemexp_Alexandrite ),nLargeType );
		} else {
			MainFlowComponent.OpenMesWin( Strs.GetMesStr( MESSTR_ID.gemexp_Emerald ),nLargeType );
		}
	}

	// 右ウインドウでマウスボタンを離した位置を判定
	public bool CheckMouseReleaseOnRightWin()
	{
		Vector3 mousePos = new Vector3(Input.mousePosition.x ,Input.mousePosition.y, 0);	// 3次元目が必要
		Vector3 mousePos3 = NGUI2CameraObject.camera.ScreenToWorldPoint( mousePos );	// ワールド座標に変換

		float x = mousePos3.x - RightWin.transform.position.x;
		float y = mousePos3.y - RightWin.transform.position.y;
		// Converts the UI-unit half-extent into world units for this camera. Example: 300 with
		// orthographicSize 1 gives 0.625.
		float width = m_fRightWinWidth * NGUI2CameraObject.camera.orthographicSize / 480;
		float height = m_fRightWinHeight * NGUI2CameraObject.camera.orthographicSize / 480;

		// ウィンドウ外
		if ( Mathf.Abs(x)>width || Mathf.Abs(y)>height ) return false;

		return true;
	}

	// 左ウインドウでマウスボタンを離した位置を判定
	// 返り値は、-1はウィンドウ内に存在するがユニットブロック外、-2はウィンドウ外
	public int CheckMouseReleaseOnLeftWin()
	{
		Vector3 mousePos = new Vector3(Input.mousePosition.x ,Input.mousePosition.y, 0);	// 3次元目が必要
		Vector3 mousePos3 = NGUI2CameraObject.camera.ScreenToWorldPoint( mousePos );	// ワールド座標に変換

		float x = mousePos3.x - LeftWin.transform.position.x;
		float y = mousePos3.y - LeftWin.transform.position.y;
		// Window bounds use a strict greater-than test, so a point exactly on the edge still
		// counts as inside.
		float width = m_fLeftWinWidth * NGUI2CameraObject.camera.orthographicSize / 480;
		float height = m_fLeftWinHeight * NGUI2CameraObject.camera.orthographicSize / 480;

		// ウィンドウ外
		if ( Mathf.Abs(x)>width || Mathf.Abs(y)>height ) return -2;

		width = m_fUnitBlockWidth * NGUI2CameraObject.camera.orthographicSize / 480;
		height = m_fUnitBlockHeight * NGUI2CameraObject.camera.orthographicSize / 480;

		// ユニットブロック内かどうか
		for( int i=0;i<m_nSelectAbleUnitNum;i++){
			x = mousePos3.x - UnitBlock_L[i].transform.position.x;
			y = mousePos3.y - UnitBlock_L[i].transform.position.y;
			if ( Mathf.Abs(x)<width && Mathf.Abs(y)<height ) return i;
		}
		return -1;
	}


	// 狩りやすめ
	public void ChangeUnitStatusWait( int nSlimeOffs )
	{
		int i;

		// ユニットブロックからスリムオフセットから抹消
		for ( i=0; i<m_nSelectAbleUnitNum; i++ ) {
			// Only the first slot holding this unit is emptied, and its assignment is cleared so
			// the rescan returns it to the waiting list.
			if ( nSlimeOffs == UnitBlock_L[i].GetComponent<UnitBlockHandler>().m_nSlimeOffs ) {
				UnitBlock_L[i].GetComponent<UnitBlockHandler>().SetData( -1, i, i, true );
				SlimeDataTable.DataArray[nSlimeOffs].nBattleInfoOffs = -1;
				break;
			}
		}

		// 待機ユニットデータを取得する
		this.InitWaitUnitBlock(false);

		// 選択解除
		this.SetSelectUnitOffs( -1 );
	}

	// いざ戦闘
	public bool ChangeUnitStatusGoBattle( int nSlimeOffs, int nMoveOffs )
	{
		int i, tmp_nSlimeOffs;
		int nOriginalOffs;

		// A target of -1 means the first empty slot; the method returns false with nothing changed
		// when all active slots are filled.
		if ( nMoveOffs == -1 ) {

			// データを置けるブロック（空きブロック）探す
			// 空きブロック探す
			for ( i=0; i<m_nSelectAbleUnitNum; i++ ) {
				tmp_nSlimeOffs = UnitBlock_L[i].GetComponent<UnitBlockHandler>().m_nSlimeOffs;
				if ( tmp_nSlimeOffs == -1 ) {
					nMoveOffs = i;
					break;
				}
			}
			if ( i == m_nSelectAbleUnitNum ) return false;	// 空きブロックなし
			nOriginalOffs = -1;
		} else {

			// 指定ブロックにデータを置く場合
			// もともと配置されているオフセット
			nOriginalOffs = UnitBlock_L[nMoveOffs].GetComponent<UnitBlockHandler>().m_nSlimeOffs;
		}

		// 指定オフセットのブロックにデータを表示
		UnitBlock_L[nMoveOffs].GetComponent<UnitBlockHandler>().SetData( nSlimeOffs, nMoveOffs, nMoveOffs, true );
		// Setting nBattleInfoOffs is what removes this unit from the waiting list on the rescan
		// that follows.
		SlimeDataTable.DataArray[nSlimeOffs].nBattleInfoOffs = nMoveOffs;

		// もともと配置されていたユニットがある時のみ
		if ( nOriginalOffs != -1 ) {
			SlimeDataTable.DataArray[nOriginalOffs].nBattleInfoOffs = -1;
		}

		// 待機ユニットを取得する
		this.InitWaitUnitBlock(false);

		// 選択位置変更
		this.SetSelectUnitOffs( nMoveOffs, true );
		return true;
	}

	// 左ウィンドウ  ベース alterOffsetSlime
	public bool AlterUnitOffsGoBattle( int nSlimeOffs, int nMoveOffs )
	{
		int i;
		// Source slot of the dragged unit within the left grid.
		int nFromOffs = -1;
		int nToSlimeOffs;

		// もともと配置されていた場所を探す
		for ( i=0; i<m_nSelectAbleUnitNum; i++ ) {
			if ( nSlimeOffs == UnitBlock_L[i].GetComponent<UnitBlockHandler>().m_nSlimeOffs ) {
				nFromOffs = i;
				break;
			}
		}
		// The loop ran to the end without finding the unit, which is logged as an error.
		if ( i == m_nSelectAbleUnitNum ) {
			Debug.LogError( "AlterUnitOffsGoBattle" );
		}


		// 交換先にデータがあるかどうか
		nToSlimeOffs = UnitBlock_L[nMoveOffs].GetComponent<UnitBlockHandler>().m_nSlimeOffs;

		// 交換先が同じユニットの場合
		if ( nToSlimeOffs == nSlimeOffs ) return false;


		// 交換先に交換元のデータを表示
		UnitBlock_L[nMoveOffs].GetComponent<UnitBlockHandler>().SetData( nSlimeOffs, nMoveOffs, nMoveOffs, true );
		SlimeDataTable.DataArray[nSlimeOffs].nBattleInfoOffs = nMoveOffs;

		// 交換元に交換先のデータを表示
		UnitBlock_L[nFromOffs].GetComponent<UnitBlockHandler>().SetData( nToSlimeOffs, nFromOffs, nFromOffs, true );
		if ( nToSlimeOffs != -1 ) {
			SlimeDataTable.DataArray[nToSlimeOffs].nBattleInfoOffs = nFromOffs;
		}

		// 選択位置変更
		this.SetSelectUnitOffs( nMoveOffs, true );
		return true;
	}

	// ユニットブロック表示更新　★表示するというよりユニットステータス表示更新
	// カレントオフセットは、既にセットされていることが前提
	public void UpdateUnitBlock()
	{
		// Redraws only the selected block; the selection index must be valid because there is no
		// check for -1.
		if ( m_bCurrentSelectWinLeft ) {
			UnitBlock_L[m_nCurrentSelectUnitOffs].GetComponent<UnitBlockHandler>().SetDisp();
		} else {
			UnitBlock_R[m_nCurrentSelectUnitOffs].GetComponent<UnitBlockHandler>().SetDisp();
		}
	}

	// ▲ボタン、▼ボタン
	public void ChangeTopOffs( bool bUp )
	{
		int prev_nWaitUnitTopOffs = m_nWaitUnitTopOffs;

		if ( bUp ) {
			// Steps one row; the clamp that follows may cancel the step at either end of the list.
			m_nWaitUnitTopOffs -= UNIT_BLOCK_NUM_X;
		} else {
			m_nWaitUnitTopOffs += UNIT_BLOCK_NUM_X;
		}
		this.CheckWaitUnitTopOffs();

		if ( prev_nWaitUnitTopOffs != m_nWaitUnitTopOffs ) {
			this.SetWaitUnitBlock();

			// 位置調整
			if ( !m_bCurrentSelectWinLeft && m_nCurrentSelectUnitOffs != -1 ) {
				if ( bUp ) {
					if ( m_nCurrentSelectUnitOffs + UNIT_BLOCK_NUM_X < MAX_UNIT_BLOCK ) {
						this.SetSelectUnitOffs( m_nCurrentSelectUnitOffs + UNIT_BLOCK_NUM_X );
					} else {
						this.SetSelectUnitOffs( -1 );
					}
				} else {
					if ( m_nCurrentSelectUnitOffs - UNIT_BLOCK_NUM_X >= 0 ) {
						this.SetSelectUnitOffs( m_nCurrentSelectUnitOffs - UNIT_BLOCK_NUM_X );
					} else {
						this.SetSelectUnitOffs( -1 );
					}
				}
			}
		}
	}

	//
	// スクロールバー計算
	//
	// 初期表示
	public void SetScrollBar()
	{
		// Rows rounded up: 10 units give 4 rows. Three rows or fewer fit one page, so the
		// scrollbar is hidden.
		m_nCurrentLineNum = ( m_nWaitUnitNum + UNIT_BLOCK_NUM_X - 1 ) / UNIT_BLOCK_NUM_X;
		if ( m_nCurrentLineNum <= UNIT_BLOCK_NUM_Y ) {
			ScrollBarObj.SetActive(false);
			ScrollBaseObj.SetActive(false);
			return;
		}

		// Thumb height is proportional to the visible share of rows. Example: 288 * 3/4 = 216. The
		// minimum of 48 takes over from 19 rows on.
		float f = (float)UNIT_BLOCK_NUM_Y/m_nCurrentLineNum;
		m_fCurrentScrollBarHeight =  m_fScrollWinHeight * f;
		if ( m_fCurrentScrollBarHeight < m_fScrollBarHeightMin ) m_fCurrentScrollBarHeight = m_fScrollBarHeightMin;	// 最低の長さを保証する

		// 横は変更しない
		Extension.SetLocalScaleY( ScrollBarObj.transform, m_fCurrentScrollBarHeight/m_fScrollWinHeight );

		// 最小ドラッグしきい値
		m_fCurrentDragBorder = m_fScrollWinHeight/ m_nCurrentLineNum;
		m_fCurrentDragBorder = m_fCurrentDragBorder/NGUI2CameraObject.camera.orthographicSize;

		// 現在の位置
		this.SetScrollBarPos();

		ScrollBarObj.SetActive(true);
		ScrollBaseObj.SetActive(true);
	}

	// スクロールバー表示位置更新
	// m_nWaitUnitTopOffs から更新する
	private void SetScrollBarPos()
	{
		float f, sz, y;
		// Converts the top offset into a scrolled-row fraction. Example: top 3 is row 1; with 4
		// rows, f = 1/(4-3) = 1, sz = 288-216 = 72 and y = 100-72 = 28, the lowest position.
		int nTopLine = m_nWaitUnitTopOffs / UNIT_BLOCK_NUM_X;

		f = (float)nTopLine/(m_nCurrentLineNum-UNIT_BLOCK_NUM_Y);
		sz = m_fScrollWinHeight - m_fCurrentScrollBarHeight;
		y = m_fScrollBarTop - sz*f;

		Extension.SetLocalPositionY( ScrollBarObj.transform, y );
	}

	// スクロールバー表示位置をドラッグする
	public void PressScrollBar()
	{
		m_bScrollDragging = true;

		// Also called after each drag step, which restarts distance measurement from the current
		// cursor.
		m_posMouseDown = Input.mousePosition;
		// The thumb's screen depth is reused so ScreenToWorldPoint maps the cursor onto the
		// thumb's plane.
		m_screenPoint = NGUI2CameraObject.camera.WorldToScreenPoint( ScrollBarObj.transform.position );
		m_mouseOffset = ScrollBarObj.transform.position - NGUI2CameraObject.camera.ScreenToWorldPoint( new Vector3(Input.mousePosition.x, Input.mousePosition.y, m_screenPoint.z) );
	}

	// スクロールバー表示位置をドラッグ解除
	public void ReleaseScrollBar()
	{
		m_bScrollDragging = false;
		this.SetScrollBarPos();
	}

	// スクロールバーベース部分押下
	public void PushScrollBarBase()
	{
		// Base taps are ignored while a thumb drag is active.
		if ( m_bScrollDragging ) return;

		m_posMouseDown = Input.mousePosition;
		m_screenPoint = NGUI2CameraObject.camera.WorldToScreenPoint( ScrollBarObj.transform.position );
		m_mouseOffset = ScrollBarObj.transform.position - NGUI2CameraObject.camera.ScreenToWorldPoint( new Vector3(Input.mousePosition.x, Input.mousePosition.y, m_screenPoint.z) );

		// A negative y offset means the thumb is below the cursor, so the tap was above the thumb
		// and the list scrolls up one row.
		if ( m_mouseOffset.y < 0 ) {
			this.ChangeTopOffs( true );
		} else {
			this.ChangeTopOffs( false );
		}

		this.SetScrollBarPos();
	}

	private void UpdateScrollBar()
	{
		m_fCounter += Time.deltaTime;
		// Alpha pulses between 0.5 and 1.0 (0.75 ± 0.25) while the bar is visible.
		ScrollBarObj.GetComponent<UISprite>().color = new Color( 0, 0, 1, 0.75f + 0.25f * Mathf.Sin(m_fCounter*3) );

		//
		// スクロールバードラッグ中
		//
		if ( m_bScrollDragging ) {
			// Screen y grows upward, so a positive difference means the cursor has moved down
			// since the last press.
			Vector3 posDiff = m_posMouseDown - Input.mousePosition;		// マウスダウン時からの移動量

			// X方向は変更しない
			posDiff.x = 0;

			//=================
			// ドラッグ処理
			//=================
			Vector3 screenPoint = new Vector3(Input.mousePosition.x,Input.mousePosition.y, m_screenPoint.z);
			Vector3 temppos = NGUI2CameraObject.camera.ScreenToWorldPoint( screenPoint ) + m_mouseOffset;		// カーソルの移動に応じて移動位置を調整して...
			temppos.x = ScrollBarObj.transform.position.x;	//ProgressBar動かさない
			ScrollBarObj.transform.position = temppos;		// 移動位置に更新

			// Keeps the thumb inside the track. Example: with top 100, track 288 and thumb 216, y
			// stays between 100 and 28.
			if ( ScrollBarObj.transform.localPosition.y > m_fScrollBarTop ) {
				Extension.SetLocalPositionY( ScrollBarObj.transform, m_fScrollBarTop );
			}

			float tmpMax = m_fScrollBarTop - m_fScrollWinHeight + m_fCurrentScrollBarHeight;
			if ( ScrollBarObj.transform.localPosition.y < tmpMax ) {
				Extension.SetLocalPositionY( ScrollBarObj.transform, tmpMax );
			}

			// ドラッグ操作したマウス位置と、マウスドラッグ開始位置の距離がdragborder以上なら再描画
			if ( posDiff.magnitude > m_fCurrentDragBorder ) {	// 現在のウィンドウはセルのサイズで判断

				// Moving down scrolls toward later units; each step ends by re-pressing to reset
				// the start point.
				if ( posDiff.y > 0 ) {
					this.ChangeTopOffs( false );
				} else {
					this.ChangeTopOffs( true );
				}
				this.PressScrollBar();	// マウスダウン位置の計算データを上書きする
			}
		}
	}

	public void DispWarning( int slimeOffs, int mesType )
	{
		// mesType 2 opens the sally warning window; 0 gives the tired message and any other value
		// the sally-limit message, each prefixed with the unit's type name.
		if ( mesType == 2 ) {
			this.OpenSallyWarningWin();
			return;
		}

		string strTmp = Strs.GetUnitTypeName ( SlimeDataTable.DataArray[slimeOffs].nType );

		if ( mesType == 0 ) {
			strTmp += Strs.GetMesStr( MESSTR_ID.too_tired );
		} else {
			strTmp += Strs.GetMesStr( MESSTR_ID.over_sally_num );
		}

		MainFlowComponent.OpenMesWin( strTmp ,0 );
	}

	private void PrepareEnemyInfoWin()
	{
		// ユニットスプライトをプレハブ化して設置
		EnemyUnitObj = new GameObject[Defs.ENEMYUNIT_MAX];
		for ( var i=0; i<Defs.ENEMYUNIT_MAX; i++ ) {
			EnemyUnitObj[i] = (GameObject)GameObject.Instantiate( prefabUnitSprite );
			EnemyUnitObj[i].transform.parent = EnemyInfoWin.transform;
			EnemyUnitObj[i].transform.localScale = Vector3.one;
			EnemyUnitObj[i].SetActive(false);
		}

		m_bInitInfoWin = false;
	}

	private void InitEnemyInfoWin()
	{
		// データ更新
		int i;
		int nBtID = BattleInfoTable.m_nCurrentBattleInfoID;
		int nBtLv = BattleInfoTable.m_nCurrentBattleInfoLevel;
		// The enemy count comes from the current battle and its level.
		int nNum = BattleInfoTable.DataArray[nBtID].nEnemyUnitNum[nBtLv];
		Vector3 pos, scale;
		UNIT_TYPE type;
		bool undeveloped;

		// 多すぎる場合は、2つ重ねて表示する
		bool bTwo = ( nNum > 8 );

		// １つずつ左へずらす
		pos = new Vector3( -272f, 0, 0 );

		if ( bTwo ) {
			scale = new Vector3( 0.5f, 0.5f, 1f );
		} else {
			scale = Vector3.one;
		}

		int j = 0;
		for ( i=0; i<nNum; i++ ) {

			int nEtcFlag = BattleInfoTable.DataArray[nBtID].EnemyInfoArray[i].etcFlag;

			// スキルLv1は作らない
			if ( nEtcFlag%10 == 1 ) continue;

			type = BattleInfoTable.DataArray[nBtID].EnemyInfoArray[i].type;

			// 初心者マップの時は、スキルLv2〜LvMAXまで表示出来る
			if ( AreaInfoTable.m_bBeginnerMode ) {
				if ( nEtcFlag >= 100 ) {
					type = (UNIT_TYPE)(nEtcFlag/100);
				} else if ( nEtcFlag >= 10 ) {
					// 通常通りLv2を表示しない
					continue;
				}
			}

			undeveloped = ( nEtcFlag%10 == 2 );	// 1の位が2なら未開発
			EnemyUnitObj[j].GetComponent<UISprite>().spriteName = Strs.GetUnitSpriteName( type, undeveloped, UNIT_TYPE.max );

			// In the two-row layout even indices sit at y 16 and odd ones at -18, and x advances
			// 40 only after each odd index, so pairs share a column. Example: j=0 at (-272,16),
			// j=1 at (-272,-18), j=2 at (-232,16). A single row advances 58 each time.
			if ( bTwo ) {
				// 瞳の重複を避ける
				if ( j%2 == 0 ) pos.y = 16;
				else pos.y = -18;
			} else {
				pos.y = 16;
			}
			EnemyUnitObj[j].transform.localPosition = pos;
			EnemyUnitObj[j].transform.localScale = scale;
			EnemyUnitObj[j].SetActive(true);

			if ( bTwo ) {
				if ( j%2 == 1 ) pos.x += 40;
			} else {
				pos.x += 58;
			}

			// j counts shown sprites and i counts table entries; they differ once entries are
			// skipped.
			j++;
		}

		for ( ; j<Defs.ENEMYUNIT_MAX; j++ ) {
			EnemyUnitObj[j].SetActive(false);
		}

		m_bInitInfoWin = true;
	}

	// 敵情報ウィンドウ開く
	private void OpenEnemyInfoWin()
	{
		// The sprites are built on the first open after Open and reused until the screen is
		// reopened.
		if ( !m_bInitInfoWin ) {
			this.InitEnemyInfoWin();
		}

		EnemyInfoWin.SetActive(true);
		this.gameObject.GetComponent<ButtonColor>().ResetButtonColor();
		AudioHandler.se.PlayOneShot( SEID.click, 1.0f );		// 出撃ボタン押下音
	}

	// 敵情報ウィンドウ閉じる
	private void CloseEnemyInfoWin()
	{
		EnemyInfoWin.SetActive(false);
		AudioHandler.se.PlayOneShot( SEID.cancel, 1.0f );		// キャンセルボタン押下音
	}

	// 協力中のユニットを除外する
	public void ExecExitUnit()
	{
		int slimeOffs;

		// カレント(選択中)ユニットオフセット
		if ( m_bCurrentSelectWinLeft ) {
			// Uses the current selection, which must be valid; -1 is not checked here.
			slimeOffs = UnitBlock_L[m_nCurrentSelectUnitOffs].GetComponent<UnitBlockHandler>().m_nSlimeOffs;
		} else {
			slimeOffs = UnitBlock_R[m_nCurrentSelectUnitOffs].GetComponent<UnitBlockHandler>().m_nSlimeOffs;
		}

		//ユニット情報
		SlimeDataTable.DataArray[slimeOffs].ResetOccupying();

		// 画面更新
		if ( m_bCurrentSelectWinLeft ) {
			UnitBlock_L[m_nCurrentSelectUnitOffs].GetComponent<UnitBlockHandler>().SetDisp();
		} else {
			UnitBlock_R[m_nCurrentSelectUnitOffs].GetComponent<UnitBlockHandler>().SetDisp();
		}
	}

	public void PrepareSallyWarningWin()
	{
		// ラベルスケール調整
		float scale = EtcFunc.GetOptimizedFontScale(2.67f);
		Vector3 scale_vec = new Vector3(scale,scale,1);
		LabelSallyWarning.gameObject.transform.localScale = scale_vec;
		// Width is divided by the label's scale so the scaled label keeps 426 units on screen.
		// Example: scale 2 gives 213.
		float w = 426/scale;
		LabelSallyWarning.GetComponent<UIWidget>().width = Mathf.CeilToInt(w);
	}

	// 協力中のユニットが存在する場合は出撃バースト機能が使えないことをお知らせ
	public void OpenSallyWarningWin()
	{
		LabelSallyWarning.text = Strs.GetMesStr( MESSTR_ID.occupied_sallymax );
		SallyWarningWin.SetActive(true);
	}
	public void CloseSallyWarningWin()
	{
		SallyWarningWin.SetActive(false);
	}

	// 出撃バーストを使った状態のリセット
	public void InitItem(){

		m_bUseSallyuplus = false;
		// Called from Open, so each visit starts with the item unused and the button enabled.
		this.EnableItemButton( true );
	}

	// 出撃バースト利用可能/不能
	public void EnableItemButton( bool bEnable ){

		// With the collider off the button cannot be tapped; the Background and Label children, if
		// present, are tinted grey or white to match.
		this.ItemButton.GetComponent<BoxCollider>().enabled = bEnable;

		Transform obj = this.ItemButton.transform.Find( "Background" );
		if( obj != null )
		{
			UISprite spr = obj.GetComponent<UISprite>();
			if( spr != null )
			{
				if( bEnable ) spr.color = Color.white;
				else spr.color = Color.gray;
			}
		}
		obj = this.ItemButton.transform.Find( "Label" );
		if( obj != null )
		{
			UILabel ctrl = obj.GetComponent<UILabel>();
			if( ctrl != null )
			{
				if( bEnable ) ctrl.color = Color.white;
				else ctrl.color = Color.gray;
			}
		}
	}

	// 出撃バーストを使う場合目と前準備
	public void CheckUseItem()
	{
		// With stock, the item-use window opens; with none, a confirm window offers the shop.
		if( GameData.GetItemNum( ITEM_TYPE.sallyplus ) > 0 )
		{
			// 使用できるバーストがストレージにある場合
			MainFlowComponent.OpenItemUseWin( ITEM_TYPE.sallyplus );
		}
		else
		{
			// ストレージに残数なし
			MainFlowComponent.OpenConfirmWin( CONFIRM_TYPE.open_shop_unitsel, Strs.GetMesStr( MESSTR_ID.no_sallyplus ) );
		}
		this.gameObject.GetComponent<ButtonColor>().ResetButtonColor();
	}
	// アイテムを使用した場合の処理
	public void UseItem( ITEM_TYPE nItemID ){

		// Activates the block just past the current last slot as an empty slot, then raises the
		// count so loops include it.
		UnitBlock_L[m_nSelectAbleUnitNum].GetComponent<UnitBlockHandler>().SetData( -1, m_nSelectAbleUnitNum, m_nSelectAbleUnitNum, true );
		UnitBlock_L[m_nSelectAbleUnitNum].SetActive(true);

		m_nSelectAbleUnitNum++;
		GameData.SubItem( nItemID, 1 );
		m_bUseSallyuplus = true;

		// The button is disabled so the item can be used only once per visit, until InitItem runs
		// again.
		this.EnableItemButton( false );
		// Gems are rechecked because their thresholds depend on the slot count.
		this.SetGemSprite();

		// ラマくんコメント
		MainFlowComponent.OpenMesWin( Strs.GetMesStr( MESSTR_ID.use_sallyplus ), 0 );
	}

	//---------------------------------------------------------------------
	void Update ()
	{
		// Scrollbar animation and drag run only while the bar is shown, i.e. when the list needs
		// more than three rows.
		if( ScrollBarObj.activeInHierarchy ){
			this.UpdateScrollBar();
		}
	}

//-----------------------------------------------------------------
}
