/*
 * Runs an area-selection screen: Prepare builds a fixed pool of area buttons once and hides the
 * screen, and Open shows one button per table area and picks which of two horizontal panel
 * positions to start at. The arrow handlers switch between those two positions and set a target
 * that Update eases the panel toward. Tapping an area opens an explanation window. Its OK stores
 * the chosen ID in AreaInfoTable, closes the screen and opens map selection, while back and cancel
 * return to the title menu or the area list.
 */
using UnityEngine;


public class AreaSelectHandler : MonoBehaviour {

	private GameObject			MainFlowObj;
	private MainFlow			MainFlowComponent;

	public GameObject			MainPanel;
	public GameObject			ArrowLObj;
	public GameObject			ArrowRObj;
	public GameObject			prefabAreaButton;

	private GameObject[]		AreaButton;

	public UISprite				BackButtonSprite;

	public GameObject			ExpWinObj;
	public UILabel				ExpWinLabel_title;
	public UILabel				ExpWinLabel_exp;
	public UISprite				ExpWinSprite_pic;
	public GameObject			ExpWinButton_OK;
	public UILabel				ExpWinLabel_OK;
	public UILabel				ExpWinLabel_NG;
	public UILabel				ExpWinLabel_finalArea;

	public UILabel				LabelTitle;
	public UILabel				LabelBtnBack;

	private int					m_nCurrentAreaID;

	/// <summary>
	/// Only 0 or 2 are assigned here: 0 puts the panel at x 0 with the right arrow shown, 2 puts it
	/// at x -240 with the left arrow shown.
	/// </summary>
	public int					m_nPanelTopOffs;
	private bool				m_bScroll;
	private float				m_fTargetX;

	private bool				m_bExpActive;

	public  void Prepare( GameObject obj )
	{
		MainFlowObj			= obj;
		MainFlowComponent	= MainFlowObj.GetComponent<MainFlow>();

		// The pool has MAX_AREA_NUM entries and Open indexes it up to AreaInfoTable.m_nAreaNum, so
		// the area count must not exceed MAX_AREA_NUM.
		AreaButton	= new GameObject[Defs.MAX_AREA_NUM];
		for( int i=0; i<Defs.MAX_AREA_NUM; i++ ){
			AreaButton[i]		= (GameObject)Instantiate( prefabAreaButton );
			AreaButton[i].transform.parent		= MainPanel.transform;
			AreaButton[i].transform.localScale	= Vector3.one;
			AreaButton[i].SetActive(false);
		}

		float fFontScale = EtcFunc.GetOptimizedFontScale( 4.01f );
		Vector3 vFontScale = new Vector3( fFontScale, fFontScale, 1f );
		ExpWinLabel_title.gameObject.transform.localScale = vFontScale;

		fFontScale = EtcFunc.GetOptimizedFontScale( 2.01f );
		vFontScale = new Vector3( fFontScale, fFontScale, 1f );
		ExpWinLabel_finalArea.gameObject.transform.localScale = vFontScale;

		// The screen stays hidden until Open is called.
		gameObject.SetActive( false );
	}

	public void Open( int nDefault )
	{
		MainFlowComponent.nTitleMode	= TITLE_MODE.area_sel;

		LabelTitle.text		= Strs.GetMesStr(MESSTR_ID.title_areaselect);
		LabelBtnBack.text	= Strs.GetWord(WORD_ID.word_back);

		float fFontScale;
		if( GameData.m_bEnglish == true ){
			fFontScale = EtcFunc.GetOptimizedFontScale( 2.26f );
		}else{
			fFontScale = EtcFunc.GetOptimizedFontScale( 2.67f );
		}
		Vector3 vFontScale = new Vector3( fFontScale, fFontScale, 1f );
		ExpWinLabel_exp.gameObject.transform.localScale = vFontScale;

		float basePixel = 320f;
		// The widget width is divided by the font scale so the scaled label stays about 320 units
		// wide, e.g. scale 2 gives width 160.
		float width = basePixel / fFontScale;
		ExpWinLabel_exp.gameObject.GetComponent<UIWidget>().width = Mathf.CeilToInt( width );
		for( int i=0; i<AreaInfoTable.m_nAreaNum; i++ ){
			AreaButton[i].GetComponent<AreaButtonHandler>().SetData( gameObject, i );

			// Buttons fill two rows, column by column, 240 apart: i=0 at (-240,156), i=1 at
			// (-240,-36), i=2 at (0,156), i=3 at (0,-36).
			float x = -240f + (i / 2) * 240f;
			float y = (i % 2) == 0 ? 156f : -36f;
			AreaButton[i].transform.localPosition	= new Vector3( x, y, 0f );

			AreaButton[i].SetActive(true);
		}

		for( int i=AreaInfoTable.m_nAreaNum; i<Defs.MAX_AREA_NUM; i++ ){
			AreaButton[i].SetActive(false);
		}

		ExpWinObj.SetActive(false);

		gameObject.SetActive(true);

		// A value of -1 means start from the latest area.
		if( nDefault == -1 ){
			nDefault = AreaInfoTable.GetLatestAreaNo();
		}

		// Areas 2 and up sit in the second column or later, so the panel starts shifted left by
		// one column.
		if( nDefault >= 2 ){
			m_nPanelTopOffs	= 2;
		}else{
			m_nPanelTopOffs	= 0;
		}

		SetPanelPos();
		SetPanelArrow();
		// Open places the panel directly, with no eased scroll.
		m_bScroll	= false;
	}
	
	public void Close()
	{
		gameObject.SetActive(false);
	}

	public void PushBackButton()
	{
		AudioHandler.se.PlayOneShot( SEID.cancel, 1f );

		Close();

		MainFlowComponent.OpenTitleMenu();
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();
	}

	private void SetPanelPos()
	{
		float x;

		if( m_nPanelTopOffs == 0 ){
			 x = 0f;
		}else{
			 x = -240f;
		}

		MainPanel.transform.SetLocalPositionX( x );
	}

	private void SetPanelArrow()
	{
		ArrowLObj.SetActive( m_nPanelTopOffs != 0 );
		ArrowRObj.SetActive( m_nPanelTopOffs == 0 );
	}

	public void PushArrowL()
	{
		if( m_nPanelTopOffs == 0 ){
			return;
		}

		StartPanelScroll( true );
	}

	public void PushArrowR()
	{
		if( m_nPanelTopOffs != 0 ){
			return;
		}
		
		StartPanelScroll( false );
	}

	private void StartPanelScroll( bool bLeft )
	{
		AudioHandler.se.PlayOneShot( SEID.click, 1f );

		if( bLeft == true ){
			m_nPanelTopOffs	= 0;
		}else{
			m_nPanelTopOffs	= 2;
		}

		SetPanelArrow();

		m_bScroll		= true;
		// The arrows change at once. The panel itself moves in Update toward the same x that
		// SetPanelPos would use.
		m_fTargetX		= (m_nPanelTopOffs == 0) ? 0f : -240f;
	}

	private void UpdateAreaSelectWin()
	{
		if( m_bScroll == true ){
			float x = EtcFunc.SmoothFloat( MainPanel.transform.localPosition.x, m_fTargetX, 0.825f, 2f );
			MainPanel.transform.SetLocalPositionX( x );

			// bSmoothFloatEnd is shared state on EtcFunc, so it is read right after this
			// SmoothFloat call.
			if( EtcFunc.bSmoothFloatEnd == true ){
				m_bScroll	= false;
			}
		}
	}

	public void OpenExpWin( int nAreaID )
	{
		AudioHandler.se.PlayOneShot( SEID.click, 1f );

		m_nCurrentAreaID	= nAreaID;

		// For a closed area the OK button is hidden, so PushOK cannot be reached from the window,
		// and the picture is chosen by the open state.
		m_bExpActive		= AreaInfoTable.IsAreaOpen(nAreaID);

		ExpWinLabel_title.text	= Strs.GetAreaName( nAreaID );
		// Area ID 7 alone gets the extra final-area label.
		if( nAreaID == 7 ){
			ExpWinLabel_finalArea.text	= Strs.GetWord(WORD_ID.final_area);
			ExpWinLabel_finalArea.gameObject.SetActive(true);
		}else{
			ExpWinLabel_finalArea.gameObject.SetActive(false);
		}

		ExpWinLabel_exp.text	= Strs.GetAreaExp( nAreaID );
		ExpWinSprite_pic.spriteName	= Strs.GetAreaImageSpriteName( nAreaID, m_bExpActive );
		ExpWinButton_OK.SetActive( m_bExpActive );

		ExpWinLabel_OK.text	= Strs.GetWord(WORD_ID.word_decide);
		ExpWinLabel_NG.text	= Strs.GetWord(WORD_ID.word_cancel);

		ExpWinObj.SetActive(true);
	}

	public void PushOK()
	{
		AudioHandler.se.PlayOneShot( SEID.ok, 1f );

		Close();

		// The ID saved by OpenExpWin is written to the shared table before map selection opens.
		AreaInfoTable.m_nCurrentAreaID	= m_nCurrentAreaID;

		MainFlowComponent.OpenMapSelect();
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();
	}

	public void PushCancel()
	{
		AudioHandler.se.PlayOneShot( SEID.cancel, 1f );
		ExpWinObj.SetActive(false);
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();
	}

	void Update()
	{
		// While the explanation window is up, any scroll pauses mid-way and resumes once the
		// window is hidden.
		if( ExpWinObj.activeInHierarchy == true ){
			return;
		}

		UpdateAreaSelectWin();
	}

}
