/*
 * Drives one slot in a grid of units, which works either in formation mode (choosing units to send
 * out, dragging them between a left and a right window) or in info mode (a unit list that scrolls
 * when dragged). Awake finds the child sprites by name. One of the Init methods sets the mode and
 * its handler. SetData then stores the slime index, id and side, and calls SetDisp and SetPos.
 * Presses arrive through _OnMouseDown, Update checks each frame whether the press has become a
 * drag, and _OnMouseRelease reports the tap or drop to UnitSelectHandler or UnitInfoHandler. The
 * m_bTired and m_bSallyMax flags that SetDisp sets decide whether a formation drag may begin.
 */
using UnityEngine;

public class UnitBlockHandler : MonoBehaviour {
	public Vector3 spriteBasePosition = new Vector3(2,2,0); // UnitŠXvC[WÓ½èWI tvZZÌß
	public float m_fDragStartLen = 16.0f; // hbO½lØè
	public int m_nSpriteUnitBaseDepth = 8; // UnitŠXÌè
	public float m_fCurrentDragBorder = 60.0f; // dlfU
	/// <summary>
	/// Selects both the grid layout and the handler; only Init4FormationMode sets
	/// m_UnitSelectHandler, and only Init4InfoMode sets m_UnitInfoHandler.
	/// </summary>
	private MODE m_nMode;
	private int m_nID; // ñL[ fâå mouse½Û»æÉg

	private UISprite spriteUnit;
	private GameObject spriteTired; //  + ðÈÇo°
	private GameObject spriteBattle;
		private UISprite spriteSheet;
		private UISprite spriteRestNum;
	GameObject labelSallyMax; // êÁßJS

		private GameObject spriteLevelTitle;
		private UISprite spriteLevel_0; // xõ(Ðªà)
		private UISprite spriteLevel_1; // xõ(Ê)

	public GameObject NGUI2CameraObject;
	/// <summary>
	/// Index into SlimeDataTable.DataArray; -1, set in Awake, marks an empty slot.
	/// </summary>
	public int m_nSlimeOffs; //  0`

	private bool m_bDragging;
	private bool m_bMouseDown;
	/// <summary>
	/// The press position, used both to detect a drag and as the anchor for scroll steps.
	/// </summary>
	Vector3 m_posMouseDown;
	Vector3 screenPoint;
	/// <summary>
	/// offset is the gap between the block and the cursor in world space; it keeps the dragged
	/// sprite at the point where it was grabbed.
	/// </summary>
	Vector3 offset;

	UnitInfoHandler		m_UnitInfoHandler;
	private bool		m_bBattle;
	private bool		m_bDragable; // ]©ÂÍ

	UnitSelectHandler	m_UnitSelectHandler;
	/// <summary>
	/// Marks a slot in the left window; in formation this changes how drops are handled and skips
	/// the drag checks.
	/// </summary>
	private bool		m_bLeft; // óÔI
	private bool		m_bTired; //  + ðÈÇo°
	private bool		m_bSallyMax; // êÁßJS

	// Use this for initialization
	public void Awake () {

		spriteSheet = transform.Find("SpriteSheet").gameObject.GetComponent<UISprite>();
		spriteUnit = transform.Find("SpriteUnit").gameObject.GetComponent<UISprite>();
		spriteTired = transform.Find("SpriteTired").gameObject;
		spriteBattle = transform.Find("SpriteBattle").gameObject;
		spriteRestNum = transform.Find("SpriteRestNum").gameObject.GetComponent<UISprite>();
		labelSallyMax = transform.Find("SpriteMax").gameObject;

		spriteLevelTitle = transform.Find("LevelTitle").gameObject;
		spriteLevel_0 = transform.Find("LevelNum0").gameObject.GetComponent<UISprite>();
		spriteLevel_1 = transform.Find("LevelNum1").gameObject.GetComponent<UISprite>();


		m_nSlimeOffs = -1;

		m_bMouseDown = false;
	}

	// Prepare
	public void Init4FormationMode(GameObject obj, GameObject cameraObj) {
		m_nMode = MODE.formation;
		NGUI2CameraObject = cameraObj;
		m_UnitSelectHandler = obj.GetComponent<UnitSelectHandler>();
		m_bMouseDown = false;
	}

	public void Init4InfoMode(GameObject obj, GameObject cameraObj) {
		m_nMode = MODE.info;
		NGUI2CameraObject = cameraObj;
		m_UnitInfoHandler = obj.GetComponent<UnitInfoHandler>();
		m_bMouseDown = false;
	}

	public void SetPos(int posOffs) {
		float x,y;

		// Info mode uses 5 columns 100 apart and rows 90 apart, from (-180, 140): posOffs 7 gives
		// (20, 50). Formation uses 3 columns: posOffs 4 gives (3, -14).
		if ( m_nMode == MODE.info ) {
			x = -180 + (posOffs%5) * 100;
			y =  140 - (posOffs/5) *  90;
		} else { // èóÔI
			x = -93 + (posOffs%3) * 96;
			y =  80 - (posOffs/3) *  94;
		}
		transform.localPosition = new Vector3( x, y, 0.0f ); // ÀW
	}

	public void SetDisp() {

		// These flags are cleared first so that an empty slot or a new unit does not keep the old
		// warnings.
		m_bBattle = false;
		m_bTired = false;
		m_bSallyMax = false;

		if ( m_nSlimeOffs >= 0 ) {
			UNIT_TYPE nType;
			int nLevel;
			string spriteName;

			// An occupying unit shows its remaining-turn count and uses the occupy type and level
			// with an "oc_" sprite prefix. A normal unit uses its own type and level.
			if ( SlimeDataTable.DataArray[m_nSlimeOffs].nOccupyingTurn > 0 ) {
				nType = SlimeDataTable.DataArray[m_nSlimeOffs].nOccupyUnitType;
				nLevel = SlimeDataTable.DataArray[m_nSlimeOffs].nOccupyUnitLevel;

				spriteRestNum.spriteName = EtcFunc.GetNumberSpriteName(SlimeDataTable.DataArray[m_nSlimeOffs].nOccupyingTurn, NUMBER_TYPE.mini_16);
				spriteRestNum.gameObject.SetActive(true);
					// Ò¿
				spriteName = "oc_" + Strs.GetUnitSpriteName(nType, false, SlimeDataTable.DataArray[m_nSlimeOffs].nOccupyUnitOriginalType);

				// . êÁßJS
				if ( m_nMode == MODE.formation && m_bLeft == false ) {
					// The send-out limit is checked only for formation slots in the right window.
					m_bSallyMax = m_UnitSelectHandler.IsSallyNumMax_occupied();
				}
			} else {
				nType = SlimeDataTable.DataArray[m_nSlimeOffs].nType;
				nLevel = SlimeDataTable.DataArray[m_nSlimeOffs].nLevel;

				spriteRestNum.gameObject.SetActive(false);
				spriteName = Strs.GetUnitSpriteName(nType, false, UNIT_TYPE.max);

				// . êÁßJS
				if ( m_nMode == MODE.formation && m_bLeft == false ) {
					m_bSallyMax = m_UnitSelectHandler.IsSallyNumMax(nType);
				}
			}

			spriteUnit.spriteName = spriteName;

			UpdateTired();

			// ðÈÇo°
			if ( m_nMode == MODE.info && m_UnitInfoHandler.m_bDropMode && SlimeDataTable.DataArray[m_nSlimeOffs].nBattleInfoOffs != -1 ) { // op[e[uÅh­¾ÆÁíBŸÈÇA
				m_bBattle = true;
			}
			spriteBattle.SetActive(m_bBattle); 
			labelSallyMax.SetActive(m_bSallyMax);
			spriteSheet.spriteName = "06_01_2";

			// An occupying unit shows a minus sprite in place of a level. Otherwise level 7 shows
			// one digit, and level 37 shows 3 and 7 in two sprites.
			if ( SlimeDataTable.DataArray[m_nSlimeOffs].nOccupyingTurn > 0 ) {
				spriteLevel_0.spriteName = "00_numbermini_whiteminus";
				spriteLevel_0.gameObject.SetActive(true);
				spriteLevel_1.gameObject.SetActive(false);
			} else {
				// xõÉ(ðªàÆÊÉ)
				if ( nLevel < 10 ) {
					// 1Êàº
					spriteLevel_0.spriteName = EtcFunc.GetNumberSpriteName(nLevel, NUMBER_TYPE.mini_16);
					spriteLevel_0.gameObject.SetActive(true);
					spriteLevel_1.gameObject.SetActive(false);
				} else {
					// 2Êàã
					spriteLevel_0.spriteName = EtcFunc.GetNumberSpriteName(nLevel/10, NUMBER_TYPE.mini_16);
					spriteLevel_0.gameObject.SetActive(true);
					spriteLevel_1.spriteName = EtcFunc.GetNumberSpriteName(nLevel%10, NUMBER_TYPE.mini_16);
					spriteLevel_1.gameObject.SetActive(true);
				}
			}
			spriteLevelTitle.SetActive(true);


			//Id
			spriteUnit.transform.localPosition = spriteBasePosition;
			spriteUnit.depth = m_nSpriteUnitBaseDepth;
			spriteUnit.gameObject.SetActive(true);
		} else {
			// An empty slot hides every overlay and shows only the bare sheet.
			spriteSheet.spriteName = "06_01"; // êÈ¢Æ«
			spriteUnit.gameObject.SetActive(false); // ðÈÇo°
			spriteTired.gameObject.SetActive(false); // ðÈÇo°
			spriteBattle.SetActive(false); // ðÈÇo°
			spriteRestNum.gameObject.SetActive(false); // c¢Æ«
			labelSallyMax.SetActive(false);
			spriteLevel_0.gameObject.SetActive(false);
			spriteLevel_1.gameObject.SetActive(false);
			spriteLevelTitle.SetActive(false);

		}
	}

	public void SetData(int slimeOffs, int posOffs, int id, bool bLeft=false) {

		// fZbg
		m_nSlimeOffs = slimeOffs;

		// ID(dlfUObWFNgÌid)
		m_nID = id;

		// óÔI
		m_bLeft = bLeft;

		// ïÊÝè
		SetDisp();

		// È¢Æ«
		SetPos(posOffs); // ÀWÝè
	}

	// pö²(êÁßJSy)]ÂÍ
	public void UpdateTired() {
		// The test is strictly greater than, so fTired of exactly 100 is not tired.
		m_bTired = SlimeDataTable.DataArray[m_nSlimeOffs].fTired > 100.0f;
		spriteTired.SetActive(m_bTired);
	}

	/// <summary>
	/// The send-out limit is checked before fatigue, so only one warning shows: code 2 for an
	/// occupying unit, 1 for a normal one, and 0 for fatigue. Update calls this only for
	/// right-window slots in formation.
	/// </summary>
	public bool CheckUnitDragable() {

		if ( m_nSlimeOffs < 0 ) 
			return false;

		// êÁßJS
		if ( m_bSallyMax ) {
			// x­\¦(Òæð½Îê xi½XbÎêª²¢êÁßJSj
			if (SlimeDataTable.DataArray[m_nSlimeOffs].nOccupyingTurn > 0) {

				m_UnitSelectHandler.DispWarning(m_nSlimeOffs, 2); // D, 2
			} else {

				m_UnitSelectHandler.DispWarning(m_nSlimeOffs, 1); // êÁßJS, 1
			}
			return false;
		}

		// pö²
		if ( m_bTired ) {
			m_UnitSelectHandler.DispWarning(m_nSlimeOffs, 0); // pö², 0
			return false;
		}

		return true;
	}


	// ®mðµ©çÀsêé
	// _É¢ÂJbN³êÄ¢éÞ²bhÉÂ­
	public void _OnMouseDown() {

		// Tapping an empty slot does something only in a formation left-window slot whose id
		// matches an active gem's slot constant, and then it opens that gem's window.
		if ( m_nSlimeOffs == -1 ) { // óÈç
			if ( m_nMode == MODE.formation && m_bLeft ) { // ¬óÔI ÍB
				if ( GameData.IsGemActive(GEM_TYPE.Aquamarine) && m_nID == Defs.GEMSALLYOFFS_Aquamarine ) {
					m_UnitSelectHandler.OpenGemExpWin(GEM_TYPE.Aquamarine);
				} else if ( GameData.IsGemActive(GEM_TYPE.Peridot) && m_nID == Defs.GEMSALLYOFFS_Peridot ) {
					m_UnitSelectHandler.OpenGemExpWin(GEM_TYPE.Peridot);
				} else if ( GameData.IsGemActive(GEM_TYPE.Alexandrite) && m_nID == Defs.GEMSALLYOFFS_Alexandrite ) {
					m_UnitSelectHandler.OpenGemExpWin(GEM_TYPE.Alexandrite);
				} else if ( GameData.IsGemActive(GEM_TYPE.Emerald) && m_nID == Defs.GEMSALLYOFFS_Emerald ) {
					m_UnitSelectHandler.OpenGemExpWin(GEM_TYPE.Emerald);
				}
			}
			return;
		}

		// Refreshes fatigue so that the drag check in Update sees the current value.
		UpdateTired(); // pö²y]ÂÍðXV

		m_bMouseDown = true;
		m_bDragging = false;
		m_posMouseDown = Input.mousePosition; // ¿Ô
		screenPoint = NGUI2CameraObject.camera.WorldToScreenPoint(transform.position);
		// Projects the cursor at the block's screen depth so that offset is measured in the same
		// plane the drag will use.
		offset = transform.position - NGUI2CameraObject.camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
		switch (m_nMode) {
		case MODE.formation:
			m_UnitSelectHandler.OnMouseDownUnitBlock(this.gameObject);
			break;
		}
	}

	/// <summary>
	/// A drag in info mode has already scrolled in Update, so release acts only on taps. In
	/// formation, a drop that fails or lands outside a valid target sets bBack and snaps the sprite
	/// home.
	/// </summary>
	public void _OnMouseRelease() {
		int target;
		bool bBack = false; // ³ÌêÖOu
		if ( m_bMouseDown ) {
			switch (m_nMode) {
			case MODE.info:

				if ( m_bDragging ) { // hbOÉ¿
				} else {
					if ( !m_bBattle ) // NÈ¢Æ«Ì¿ÝÌÝ\¦
						m_UnitInfoHandler.OpenUnitWin(this.gameObject);
				}
				break;
			case MODE.formation:
				if ( m_bDragging ) {
					if ( m_bLeft ) { // óÔI

						// Dropping a left-window unit on the right window returns it to waiting.
						// Dropping it on a left slot (target >= 0) moves it to that slot.
						if ( m_UnitSelectHandler.CheckMouseReleaseOnRightWin() ) { // Zbgðð³(Ü¿{^ðÁµÄ¢é)
							m_UnitSelectHandler.ChangeUnitStatusWait(m_nSlimeOffs);
						} else {
							target = m_UnitSelectHandler.CheckMouseReleaseOnLeftWin(); // ³Ì êÖOu
							if ( target >= 0 ) {
								if ( m_UnitSelectHandler.AlterUnitOffsGoBattle(m_nSlimeOffs, target) ) {
								} else {
									bBack = true;
								}
							} else {
								bBack = true;
							}
						}
					} else { // óÈµ
						target = m_UnitSelectHandler.CheckMouseReleaseOnLeftWin(); // óÔI
						// Only -2 counts as a miss here; the target, including -1, goes to
						// ChangeUnitStatusGoBattle.
						if ( target != -2 ) {
							if ( m_UnitSelectHandler.ChangeUnitStatusGoBattle(m_nSlimeOffs, target) ) {
							} else {
								bBack = true;
							}
						} else { // ª©«ÓàÈçO
							bBack = true;
						}
					}
				} else { // hbOÈµ

					m_UnitSelectHandler.PushExp(); // Jµón{^·ÅhbOµv}üÜdbO
				}
				if ( bBack ) {
					spriteUnit.transform.localPosition = spriteBasePosition;
					spriteUnit.depth = m_nSpriteUnitBaseDepth;
				}
				break;
			}
		}

		// Cleared on every release, so a press that Update cancelled or never started has no
		// effect.
		m_bMouseDown = false;
	}

	// hbO
	public void Update() {
		if ( m_bMouseDown ) {

			switch (m_nMode) {
			case MODE.info:

				if ( m_bDragging ) {
					// Only vertical movement counts. Each time it passes m_fCurrentDragBorder
					// (60), the list moves one step and the anchor resets, so a steady 130-pixel
					// drag gives two steps. A negative difference.y means the cursor moved up the
					// screen.
					Vector3 difference = m_posMouseDown - Input.mousePosition;
					difference.x = 0.0f;
					if ( difference.magnitude > m_fCurrentDragBorder ) { // ÐœÀè³ð­¦¢è·¬é

						// ÐSV
						if ( difference.y < 0 ) {
							m_UnitInfoHandler.ChangeTopOffs(false);
						} else {
							m_UnitInfoHandler.ChangeTopOffs(true);
						}
						m_UnitInfoHandler.SetScrollBar();

						// J
						m_posMouseDown = Input.mousePosition;
						screenPoint = NGUI2CameraObject.camera.WorldToScreenPoint(transform.position);
						offset = transform.position - NGUI2CameraObject.camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));

					}
				} else {
					// Scrolling starts only when the list can scroll and the vertical movement
					// passes m_fDragStartLen (16).
					if ( m_UnitInfoHandler.m_bScrollAble ) { // ÐÍÂåàðhbOü©Îdl
						Vector3 difference = m_posMouseDown - Input.mousePosition;
						if (Mathf.Abs(difference.y) > m_fDragStartLen) { // yÍÝè³®è³ÌÝÉOÌÉ
							m_bDragging = true;
						}
					}
				}
				break;
			case MODE.formation:
				if ( m_bDragging ) {
					// hbOÄ¢éUnitÌX^[Xðã£ÉÚ®
					var currentScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
					var currentPosition = NGUI2CameraObject.camera.ScreenToWorldPoint(currentScreenPoint) + offset;
					// Only the child unit sprite follows the cursor; the block stays in its grid
					// position.
					spriteUnit.transform.position = currentPosition;
				} else {
					Vector3 difference = m_posMouseDown - Input.mousePosition;
					// Formation uses the full distance in any direction. A right-window unit that
					// fails CheckUnitDragable cancels the press, so the release that follows does
					// nothing.
					if (difference.magnitude > m_fDragStartLen) {

						// pö²]ÂÍzñL·êÎóÓÌÝhbO
						if ( m_bLeft == false && CheckUnitDragable() == false ) {
							m_bMouseDown = false;
							return;
						}

						m_bDragging = true;
						// Raising the depth by one draws the dragged sprite above the neighbouring
						// blocks.
						spriteUnit.depth = m_nSpriteUnitBaseDepth + 1; // hbONgªO
					}
				}
				break;
			}
		}
	}

	public enum MODE {
		formation,
		info,
	}

}
