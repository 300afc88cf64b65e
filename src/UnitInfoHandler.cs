/*
 * Lists the player's occupied slime slots in a scrollable grid of 5 columns by 4 rows, with three
 * sort orders and a draggable scroll bar, and lets the player open, release or drop a unit.
 * Prepare must run once before Open, since it caches MainFlow, builds the pool of 20 reusable
 * blocks and allocates the index table. Open and each sort button call InitUnitBlock, which
 * compacts and sorts the slot indices, resets scrolling and refreshes the blocks and scroll bar.
 * m_nUnitTopOffs is shared by the paging, scroll-bar and block-filling methods: block i shows
 * table entry i + m_nUnitTopOffs. The detail window reports back through ExecExitUnit and
 * ExecDropSlime, which act on the block remembered by OpenUnitWin.
 */
using UnityEngine;
using System;

public class UnitInfoHandler : MonoBehaviour {

	GameObject	MainFlowObj;
	MainFlow	MainFlowComponent;

	public GameObject	NGUI2CameraObject;
	public GameObject	ResultObj;

	public bool			m_bDropMode;

	public GameObject	UnitSheet;
	public GameObject	UnitWin;

	public UILabel	LabelCurrentUnitNum;
	public UILabel	LabelMaxUnitNum;
	public UISprite	CurrentUnitNum_0;
	public UISprite	CurrentUnitNum_1;
	public UISprite	MaxUnitNum_0;
	public UISprite	MaxUnitNum_1;

	GameObject		prefabUnitBlock;
	/// <summary>
	/// Fixed pool of block objects reused for every page; only the data shown in each block changes
	/// when scrolling.
	/// </summary>
	GameObject[]	UnitBlock;
	int				UNIT_BLOCK_NUM_X = 5;
	int				UNIT_BLOCK_NUM_Y = 4;
	/// <summary>
	/// Equals UNIT_BLOCK_NUM_X * UNIT_BLOCK_NUM_Y, so one page fills the whole pool.
	/// </summary>
	int				MAX_UNIT_BLOCK   = 20;

	public UISprite	SortButtonLevel;
	public UISprite	SortButtonType;
	public UISprite	SortButtonTime;

	int				m_nSortType;
	/// <summary>
	/// Table index of the unit in the top-left block; it starts at 0 and every change is a step of
	/// UNIT_BLOCK_NUM_X, so it stays a multiple of 5.
	/// </summary>
	int				m_nUnitTopOffs;
	public int		m_nUnitNum;
	/// <summary>
	/// Slot indices into SlimeDataTable.DataArray; only the first m_nUnitNum entries are valid
	/// after InitUnitBlock.
	/// </summary>
	public int[]	m_nUnitTable;
	public bool		m_bScrollAble;

	public UILabel	LabelTitle;
	public UILabel	LabelBtnBack;

	/// <summary>
	/// Index into the UnitBlock pool, not into m_nUnitTable, of the block last opened.
	/// </summary>
	int				m_nCurrentSelectUnitOffs;

	public GameObject ScrollBarObj;
	public GameObject ScrollBaseObj;

	public float	m_fScrollBarTop = 190.0f;
	public float	m_fScrollWinHeight = 380.0f;
	public float	m_fScrollBarHeightMin = 48.0f;

	float			m_fCurrentScrollBarHeight;
	int				m_nCurrentLineNum;
	public float	m_fCounter;
	bool			m_bScrollDragging;
	/// <summary>
	/// Pointer travel that scrolls one row while dragging; set by SetScrollBar.
	/// </summary>
	float			m_fCurrentDragBorder;
	Vector3			m_posMouseDown;
	Vector3			m_screenPoint;
	Vector3			m_mouseOffset;

	// Use this for initialization
	public void Prepare( GameObject obj ) {
		// Must run before Open, because Open and every later method use MainFlowComponent and the
		// block pool.
		MainFlowObj = obj;
		MainFlowComponent = MainFlowObj.GetComponent<MainFlow>();

		prefabUnitBlock = (GameObject)Resources.Load("Prefabs/UnitSelectBlock");
		UnitBlock       = new GameObject[MAX_UNIT_BLOCK];
		for( int i = 0; i < MAX_UNIT_BLOCK; i++ ) {
			UnitBlock[i]         = (GameObject)Instantiate(prefabUnitBlock);
			String obj_name;
			// Names are always two digits ("UB_00" to "UB_19"), because OpenUnitWin reads
			// characters 3 and 4 of the name back as the pool index.
			if( i < 10 ) {
				obj_name = "UB_0"+i;
			} else {
				obj_name = "UB_"+i;
			}
			UnitBlock[i].name         = obj_name;
			UnitBlock[i].transform.parent     = UnitSheet.transform;
			UnitBlock[i].transform.localScale = Vector3.one;
			UnitBlock[i].GetComponent<UnitBlockHandler>().Init4InfoMode( gameObject, NGUI2CameraObject );
			UnitBlock[i].SetActive( false );
		}

		// Sized to SLIME_DATA_MAX so the table can hold any number of occupied slots.
		m_nUnitTable = new int[Defs.SLIME_DATA_MAX];

		float		size_change;
		Vector3		scl;
		size_change          = EtcFunc.GetOptimizedFontScale( 2.67f );
		scl                  = new Vector3( size_change, size_change, 1.0f );
		LabelCurrentUnitNum.transform.localScale = scl;
		LabelMaxUnitNum.transform.localScale     = scl;

		// The panel stays hidden until Open.
		gameObject.SetActive( false );
	}

	/// <summary>
	/// In drop mode, closing resumes the result screen, and the back button does not return to the
	/// title menu.
	/// </summary>
	public void Open( bool bDropMode ) {
		MainFlowComponent.nTitleMode = TITLE_MODE.unit_info;
		m_bDropMode                  = bDropMode;
		UnitWin.SetActive( false );
		m_bScrollDragging = false;

		LabelTitle.text   = Strs.GetWord(       WORD_ID.word_menu_unitinfo );
		LabelBtnBack.text = Strs.GetWord(       WORD_ID.word_back );
		LabelCurrentUnitNum.text = Strs.GetWord(WORD_ID.word_unitnum_current);
		LabelMaxUnitNum.text     = Strs.GetWord(WORD_ID.word_unitnum_max);

		// The sort type must be set before InitUnitBlock reads it, and SetUnitNum must come after,
		// because it reads the count that InitUnitBlock produces.
		SetSortType( 0 );
		InitUnitBlock();
		SetUnitNum();

		gameObject.SetActive( true );
	}
	/// <summary>
	/// Shows only the tens and ones digits with a leading zero, so 7 shows as 0 and 7, and 105
	/// shows as 0 and 5.
	/// </summary>
	public void SetUnitNum() {
		int			val;
		int			val_digit;

		val      = m_nUnitNum;
		val_digit = (val /10) %10;
		CurrentUnitNum_0.spriteName = EtcFunc.GetNumberSpriteName(  val_digit, NUMBER_TYPE.menu_32 );
		val_digit = val %10;
		CurrentUnitNum_1.spriteName = EtcFunc.GetNumberSpriteName(  val_digit, NUMBER_TYPE.menu_32 );

		val      = SlimeDataTable.m_nUserSlimeMax;
		val_digit = (val /10) %10;
		MaxUnitNum_0.spriteName     = EtcFunc.GetNumberSpriteName(  val_digit, NUMBER_TYPE.menu_32 );
		val_digit = val %10;
		MaxUnitNum_1.spriteName     = EtcFunc.GetNumberSpriteName(  val_digit, NUMBER_TYPE.menu_32 );
	}
	public void InitUnitBlock() {
		int			counter;
		int			i, j;

		counter = 0;
		// Compacts the occupied slots into m_nUnitTable and skips empty slots of type vacant. It
		// then runs an in-place exchange sort that is O(n^2) but only swaps, so it always reorders
		// the same table.
		for( i = 0; i < SlimeDataTable.m_nUserSlimeMax; i++ ) {
			UNIT_TYPE	unit;
			unit     = SlimeDataTable.DataArray[i].nType;
			if( unit == UNIT_TYPE.vacant ) {
				continue;
			}
			m_nUnitTable[counter] = i;
			counter ++;
		}
		// With no occupied slots this is 0, the sort loops do nothing and every block is hidden.
		m_nUnitNum = counter;

		for( i = 0; i < m_nUnitNum-1; i++ ) {
			for( j = i+1; j < m_nUnitNum; j++ ) {
				int			level_i;
				int			level_j;
				int			exp_i;
				int			exp_j;
				bool		bSwap;
				int			temp;

				bSwap = false;
				// Occupying units count as level 99 and exp 99, so the level sort places them
				// first and they rank highest among units of the same type.
				if( SlimeDataTable.DataArray[m_nUnitTable[i]].nOccupyingTurn > 0 ) {
					level_i = 99;
					exp_i   = 99;
				} else {
					level_i = SlimeDataTable.DataArray[m_nUnitTable[i]].nLevel;
					exp_i   = SlimeDataTable.DataArray[m_nUnitTable[i]].nExp;
				}
				if( SlimeDataTable.DataArray[m_nUnitTable[j]].nOccupyingTurn > 0 ) {
					level_j = 99;
					exp_j   = 99;
				} else {
					level_j = SlimeDataTable.DataArray[m_nUnitTable[j]].nLevel;
					exp_j   = SlimeDataTable.DataArray[m_nUnitTable[j]].nExp;
				}
				if( m_nSortType == 0 ) {
					// leve sort
					if( level_i < level_j ) {
						bSwap = true;
					} else if( level_i == level_j && exp_i < exp_j ) {
						bSwap = true;
					}
				} else if( m_nSortType == 1 ) {
					// type sort
					UNIT_TYPE	type_i;
					UNIT_TYPE	type_j;

					if( SlimeDataTable.DataArray[m_nUnitTable[i]].nOccupyingTurn > 0 ) {
						type_i = SlimeDataTable.DataArray[m_nUnitTable[i]].nOccupyUnitType;
					} else {
						type_i = SlimeDataTable.DataArray[m_nUnitTable[i]].nType;
					}
					if( SlimeDataTable.DataArray[m_nUnitTable[j]].nOccupyingTurn > 0 ) {
						type_j = SlimeDataTable.DataArray[m_nUnitTable[j]].nOccupyUnitType;
					} else {
						type_j = SlimeDataTable.DataArray[m_nUnitTable[j]].nType;
					}

					// The type sort is ascending by type, with the occupied type used for
					// occupying units; equal types are ordered by descending level.
					if( type_i > type_j ) {
						bSwap = true;
					} else if( type_i == type_j && level_i < level_j ) {
						bSwap = true;
					}
				} else { // m_nSortType == 2
					// turn sort
					if( SlimeDataTable.DataArray[m_nUnitTable[i]].nJoinTurn < SlimeDataTable.DataArray[m_nUnitTable[j]].nJoinTurn ) {
						bSwap = true;
					}
				}
				if( bSwap ) {
					temp                  = m_nUnitTable[i];
					m_nUnitTable[i]       = m_nUnitTable[j];
					m_nUnitTable[j]       = temp;
				}
			}
		}

		// The order has changed, so the view returns to the top before the blocks and the bar are
		// redrawn.
		m_nUnitTopOffs = 0;
		SetUnitBlock();
		SetScrollBar();
	}
	public void CheckUnitTopOffs() {
		// Clamps the offset so that the last row with data sits on the fourth block row. With 23
		// units, (22)/5*5 - 15 = 5, so the view shows entries 5 to 24. With 12 units the result is
		// -5, which the next check raises to 0.
		if( m_nUnitTopOffs + UNIT_BLOCK_NUM_X*(UNIT_BLOCK_NUM_Y-1) >= m_nUnitNum ) {
			m_nUnitTopOffs = (m_nUnitNum-1)/UNIT_BLOCK_NUM_X*UNIT_BLOCK_NUM_X - UNIT_BLOCK_NUM_X*(UNIT_BLOCK_NUM_Y-1);
		}
		if( m_nUnitTopOffs < 0 ) {
			m_nUnitTopOffs = 0;
		}
	}

	/// <summary>
	/// Each block gets the slime slot, its pool index and its table index; blocks past the end of
	/// the table are hidden.
	/// </summary>
	public void SetUnitBlock() {
		for( int i = 0; i < MAX_UNIT_BLOCK; i++ ) {
			if( i + m_nUnitTopOffs < m_nUnitNum ) {
				UnitBlock[i].GetComponent<UnitBlockHandler>().SetData( m_nUnitTable[i+m_nUnitTopOffs], i, i+m_nUnitTopOffs, false );
				UnitBlock[i].SetActive( true );
			} else {
				UnitBlock[i].SetActive( false );
			}
		}
	}

	public void Close() {
		gameObject.SetActive( false );
		// Hands control back to the result flow that opened this panel in drop mode.
		if( m_bDropMode ) {
			ResultObj.GetComponent<ResultHandler>().ContinueResult();
		}
	}

	public void PushBackButton() {
		// While the detail window is open, the back button closes only that window.
		if( UnitWin.activeInHierarchy ) {
			UnitWin.GetComponent<UnitWinHandler>().Close();
		} else {
			AudioHandler.se.PlayOneShot( SEID.cancel, 1.0f );
			// ボタン色を初期化
			gameObject.GetComponent<ButtonColor>().ResetButtonColor();
			Close();
			if( m_bDropMode == false ) {
				MainFlowComponent.OpenTitleMenu();
			}
		}
	}

	/// <summary>
	/// The selected button uses the "_2" variant of its sprite name and the other two use the plain
	/// name; both get the language suffix.
	/// </summary>
	public void SetSortType( int type ) {
		m_nSortType = type;
		if( type == 0 ) {
			SortButtonLevel.spriteName = "06_04_2"+EtcFunc.GetLangExt();
		} else {
			SortButtonLevel.spriteName = "06_04"+EtcFunc.GetLangExt();
		}
		if( type == 1 ) {
			SortButtonType.spriteName  = "06_05_2"+EtcFunc.GetLangExt();
		} else {
			SortButtonType.spriteName  = "06_05"+EtcFunc.GetLangExt();
		}
		if( type == 2 ) {
			SortButtonTime.spriteName  = "06_06_2"+EtcFunc.GetLangExt();
		} else {
			SortButtonTime.spriteName  = "06_06"+EtcFunc.GetLangExt();
		}
	}
	public void PushLevelSort() {
		SetSortType( 0 );
		InitUnitBlock();
		AudioHandler.se.PlayOneShot( SEID.click, 1.0f );
	}
	public void PushTypeSort() {
		SetSortType( 1 );
		InitUnitBlock();
		AudioHandler.se.PlayOneShot( SEID.click, 1.0f );
	}
	public void PushTimeSort() {
		SetSortType( 2 );
		InitUnitBlock();
		AudioHandler.se.PlayOneShot( SEID.click, 1.0f );
	}

	public void OpenUnitWin( GameObject obj ) {
		int			sel_offs;
		string		str_offs;
		int			offs;
		// Parses the pool index from the block's name, so "UB_07" gives 7; the slime slot then
		// comes from that block.
		str_offs = obj.name.Substring( 3, 2 );
		int.TryParse( str_offs, out offs );
		m_nCurrentSelectUnitOffs = offs;
		sel_offs = UnitBlock[offs].GetComponent<UnitBlockHandler>().m_nSlimeOffs;
		if( m_bDropMode ) {
			UnitWin.GetComponent<UnitWinHandler>().OpenDropMode( gameObject, sel_offs );
		} else {
			UnitWin.GetComponent<UnitWinHandler>().OpenInfoMode( gameObject, sel_offs );
		}
		// The list is hidden while the detail window is shown.
		gameObject.SetActive( false );
		AudioHandler.se.PlayOneShot( SEID.click, 1.0f );
	}
	public void UpdateUnitBlock() {
		UnitBlock[m_nCurrentSelectUnitOffs].GetComponent<UnitBlockHandler>().SetDisp();
	}
	/// <summary>
	/// Moves the view by one row. Blocks are refilled only when the clamped offset really changed,
	/// so pressing up at the top does nothing.
	/// </summary>
	public void ChangeTopOffs( bool bUp ) {
		int			prev_offs;
		prev_offs = m_nUnitTopOffs;
		if( bUp ) {
			m_nUnitTopOffs -= UNIT_BLOCK_NUM_X;
		} else {
			m_nUnitTopOffs += UNIT_BLOCK_NUM_X;
		}
		CheckUnitTopOffs();
		if( prev_offs != m_nUnitTopOffs ) {
			SetUnitBlock();
		}
	}

	public void SetScrollBar() {
		float		ratio;

		// Rounds up to whole rows: 23 units give (23+4)/5 = 5 rows.
		m_nCurrentLineNum = (m_nUnitNum+(UNIT_BLOCK_NUM_X-1))/UNIT_BLOCK_NUM_X;
		if( m_nCurrentLineNum <= UNIT_BLOCK_NUM_Y ) {
			ScrollBarObj.SetActive( false );
			ScrollBaseObj.SetActive( false );
			m_bScrollAble = false;
		} else {
			// With 5 rows the bar is 4/5 of the track, 380 * 0.8 = 304. The 48 minimum applies
			// from 32 rows on, since 4/32 * 380 = 47.5.
			ratio = (float)UNIT_BLOCK_NUM_Y/(float)m_nCurrentLineNum;
			m_fCurrentScrollBarHeight = m_fScrollWinHeight*ratio;
			if( m_fCurrentScrollBarHeight < m_fScrollBarHeightMin ) {
				m_fCurrentScrollBarHeight = m_fScrollBarHeightMin;
			}
			ScrollBarObj.transform.SetLocalScaleY( m_fCurrentScrollBarHeight/m_fScrollWinHeight );

			// One row's share of the track (380/5 = 76 for 5 rows), scaled by the camera's
			// orthographic size.
			m_fCurrentDragBorder = m_fScrollWinHeight/m_nCurrentLineNum;
			m_fCurrentDragBorder = m_fCurrentDragBorder / NGUI2CameraObject.camera.orthographicSize;

			SetScrollBarPos();

			ScrollBarObj.SetActive( true );
			ScrollBaseObj.SetActive( true );
			m_bScrollAble = true;
		}
	}

	void SetScrollBarPos() {
		float		currentScrollPosRate;
		float		viewLength;
		float		currentScrollTop;
		int			currentLine;

		currentLine           = m_nUnitTopOffs / UNIT_BLOCK_NUM_X;
		// Maps the current row onto the free track. With 5 rows and offset 5: row 1, rate 1/1,
		// free length 380 - 304 = 76, so the top is 190 - 76 = 114.
		currentScrollPosRate  = (float)currentLine/(float)(m_nCurrentLineNum-UNIT_BLOCK_NUM_Y);
		viewLength            = m_fScrollWinHeight - m_fCurrentScrollBarHeight;
		currentScrollTop      = m_fScrollBarTop - (viewLength*currentScrollPosRate);
		ScrollBarObj.transform.SetLocalPositionY( currentScrollTop );
	}

	/// <summary>
	/// Records the pointer's start and its offset from the bar in world space, so the bar keeps its
	/// grip point instead of jumping to the pointer.
	/// </summary>
	public void PressScrollBar() {
		m_bScrollDragging = true;
		m_posMouseDown    = Input.mousePosition;
		m_screenPoint = NGUI2CameraObject.camera.WorldToScreenPoint( ScrollBarObj.transform.position );
		m_mouseOffset = ScrollBarObj.transform.position - NGUI2CameraObject.camera.ScreenToWorldPoint( new Vector3( Input.mousePosition.x, Input.mousePosition.y, m_screenPoint.z ));
	}
	public void ReleaseScrollBar() {
		m_bScrollDragging = false;
		// Snaps the freely dragged bar back to the position of the current row.
		SetScrollBarPos();
	}
	public void PushScrollBarBase() {
		if( m_bScrollDragging ) {
			return;
		}
		m_posMouseDown  = Input.mousePosition;
		m_screenPoint = NGUI2CameraObject.camera.WorldToScreenPoint( ScrollBarObj.transform.position );
		m_mouseOffset = ScrollBarObj.transform.position - NGUI2CameraObject.camera.ScreenToWorldPoint( new Vector3( Input.mousePosition.x, Input.mousePosition.y, m_screenPoint.z ));
		// A negative y offset means the pointer is above the bar's position, so the view pages up
		// one row; otherwise it pages down.
		if( m_mouseOffset.y < 0 ) {
			ChangeTopOffs( true );
		} else {
			ChangeTopOffs( false );
		}
		SetScrollBarPos();
	}
	void UpdateScrollBar() {
		Vector3		delta;
		m_fCounter += Time.deltaTime;
		// Pulses the bar's alpha between 0.5 and 1.0 over time.
		ScrollBarObj.GetComponent<UISprite>().color = new Color(0, 0, 1, 0.75f+0.25f*Mathf.Sin(m_fCounter*3) );

		if( m_bScrollDragging ) {
			Vector3		curScreenPos;
			Vector3		curWorldPos;

			delta         = m_posMouseDown - Input.mousePosition;
			delta.x       = 0;

			curScreenPos     = new Vector3( Input.mousePosition.x, Input.mousePosition.y, m_screenPoint.z );
			curWorldPos      = NGUI2CameraObject.camera.ScreenToWorldPoint(curScreenPos) + m_mouseOffset;
			curWorldPos.x    = ScrollBarObj.transform.position.x;
			ScrollBarObj.transform.position = curWorldPos;

			// Keeps the bar inside the track, between its top and the top minus the track height
			// plus the bar height.
			if( ScrollBarObj.transform.localPosition.y > m_fScrollBarTop ) {
				ScrollBarObj.transform.SetLocalPositionY( m_fScrollBarTop );
			}
			if( ScrollBarObj.transform.localPosition.y < (m_fScrollBarTop-m_fScrollWinHeight+m_fCurrentScrollBarHeight) ) {
				ScrollBarObj.transform.SetLocalPositionY( m_fScrollBarTop-m_fScrollWinHeight+m_fCurrentScrollBarHeight );
			}

			// Once the pointer has moved farther than one row's border, the view steps one row,
			// and PressScrollBar re-anchors so that a long drag steps once for each border
			// crossed. A positive delta.y means the pointer moved down the screen.
			if( delta.magnitude > m_fCurrentDragBorder ) {
				if( delta.y > 0 ) {
					ChangeTopOffs( false );
				} else {
					ChangeTopOffs( true );
				}
				PressScrollBar();
			}
		}
	}

	void Update() {
		// The pulse and the drag run only while the bar is shown.
		if( ScrollBarObj.activeInHierarchy ) {
			UpdateScrollBar();
		}
	}

	public void ExecExitUnit() {
		int			sel_offs;
		AudioHandler.se.PlayOneShot( SEID.click, 1.0f );
		sel_offs = UnitBlock[m_nCurrentSelectUnitOffs].GetComponent<UnitBlockHandler>().m_nSlimeOffs;
		SlimeDataTable.DataArray[sel_offs].ResetOccupying();
		// The order is not rebuilt here, so only the selected block is redrawn.
		UpdateUnitBlock();
	}

	public void ExecDropSlime() {
		int			sel_offs;
		AudioHandler.se.PlayOneShot( SEID.click, 1.0f );
		sel_offs = UnitBlock[m_nCurrentSelectUnitOffs].GetComponent<UnitBlockHandler>().m_nSlimeOffs;
		SlimeDataTable.DataArray[sel_offs].DelData();
		// Deleting a unit changes the set of slots, so the table, the view and the count are all
		// rebuilt.
		InitUnitBlock();
		SetUnitNum();
	}
}
