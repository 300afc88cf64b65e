/*
 * Drives one cell of a 7-column unit collection grid. SetData stores the unit type, whether it is
 * a slime and whether UnitTypeTable marks it unlocked, then calls SetDisp and SetPos. A press and
 * release with no vertical drag opens the unit window through CollectionHandler, but only for
 * unlocked units. A vertical drag instead scrolls the collection one row step at a time in Update.
 */
using UnityEngine;

public class UnitCollectionBlock : MonoBehaviour {
	public float m_fCurrentDragBorder = 60.0f; // dlfU
	public float m_fDragStartLen = 16.0f; // hbO½lØè

	private UISprite spriteUnit;
	private UISprite spriteRareRank;
		private UISprite spriteSheet;
		private GameObject labelQ;
		private CollectionHandler CollectionHandlerComponent;


		private bool m_bSlime; // TfI
		private UNIT_TYPE m_nUnitType; // TfI
		private bool m_bEnableOpen; // JÂÛ
	public GameObject NGUI2CameraObject;

	private bool m_bDragging;
	private bool m_bMouseDown;
	Vector3 m_posMouseDown;

	// Use this for initialization
	public void Awake () {

		spriteSheet = transform.Find("SpriteSheet").gameObject.GetComponent<UISprite>();
		spriteUnit = transform.Find("SpriteUnit").gameObject.GetComponent<UISprite>();
		spriteRareRank = transform.Find("RareRank").gameObject.GetComponent<UISprite>();
		labelQ = transform.Find("LabelQ").gameObject;
		m_bMouseDown = false;
	}

	// Prepare
	public void Init(GameObject obj, GameObject cameraObj) {
		CollectionHandlerComponent = obj.GetComponent<CollectionHandler>();
		NGUI2CameraObject = cameraObj;
		m_bMouseDown = false;
	}

	public void SetPos(int posOffs) {
		float x,y;

		// Columns are 102 apart and rows 95 apart from the origin: posOffs 9 gives (204, -95).
		x = 0 + (posOffs%7) * 102;
		y = 0 - (posOffs/7) * 95;
		transform.localPosition = new Vector3( x, y, 0.0f ); // ÀW
	}

	public void SetDisp() {

		// A locked unit shows the label in place of its sprite, but the frame and rare rank below
		// still follow m_bSlime.
		if ( m_bEnableOpen ) {
			string spriteName;
			spriteName = Strs.GetUnitSpriteName(m_nUnitType, false, UNIT_TYPE.max);
			spriteUnit.spriteName = spriteName;
			spriteUnit.gameObject.SetActive(true);

			labelQ.SetActive(false);
		} else {
			spriteUnit.gameObject.SetActive(false);
			labelQ.SetActive(true);
		}
		if ( m_bSlime ) {
			spriteSheet.spriteName = "00_waku_5";
			// The rare rank is looked up by the unit type's index into UnitTypeTable.DataArray.
			spriteRareRank.spriteName = EtcFunc.GetRareRankSpriteName(UnitTypeTable.DataArray[(int)m_nUnitType].nRareRank);
			spriteRareRank.gameObject.SetActive(true);
		} else {
			spriteSheet.spriteName = "06_01";
			spriteRareRank.gameObject.SetActive(false);
		}

	}

	public void SetData(int posOffs, UNIT_TYPE type, bool bSlime) {

		// TfI
		m_bSlime = bSlime;
		// êÞÊ
		m_nUnitType = type;
		// JÂúÝè
		m_bEnableOpen = UnitTypeTable.DataArray[(int)m_nUnitType].m_bUnitCollectionEnable;

		// ïÊÝè
		SetDisp();

		// ÀWÝè
		SetPos(posOffs);
	}


	public void _OnMouseDown() {
		m_bMouseDown = true;
		m_bDragging = false;
		m_posMouseDown = Input.mousePosition;
	}


	public void SelectItem() {

		// A tap on a locked unit does nothing.
		if ( m_bEnableOpen ) {
			CollectionHandlerComponent.OpenUnitWin2(m_nUnitType);
		}
	}



	public void _OnMouseRelease() {
		if( m_bMouseDown ) {
			// A release after a drag is ignored, because the drag has already scrolled the list.
			if ( m_bDragging ) { // hbO¡à©
			} else {
				SelectItem();
			}
		}
		m_bMouseDown = false;
	}

	// hbO
	public void Update() {
		if ( m_bMouseDown ) {
			if ( m_bDragging ) {
				// Horizontal movement is ignored. Each 60-unit step of vertical movement scrolls
				// once and resets the anchor, with the direction taken from the sign of
				// difference.y.
				Vector3 difference = m_posMouseDown - Input.mousePosition;
				difference.x = 0.0f;
				if ( difference.magnitude > m_fCurrentDragBorder ) { // ÐœÀè³ð­¦¢è·¬é

					// ÐSV
					if ( difference.y < 0 ) {
						CollectionHandlerComponent.ChangeTopOffs(false);
					} else {
						CollectionHandlerComponent.ChangeTopOffs(true);
					}
					CollectionHandlerComponent.SetScrollBar();

					// J
					m_posMouseDown = Input.mousePosition;
				}
			} else {
				// The press becomes a drag only when the collection can scroll and the vertical
				// movement passes 16.
				if ( CollectionHandlerComponent.m_bScrollAble ) { // ÐÍÂåàðhbOü©Îdl
					Vector3 difference = m_posMouseDown - Input.mousePosition;
					if (Mathf.Abs(difference.y) > m_fDragStartLen) { // yÍÝè³®è³ÌÝÉOÌÉ
						m_bDragging = true;
					}
				}
			}
		}
	}

}
