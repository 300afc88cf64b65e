/*
 * Runs a ranking screen that shows a progress point total as up to three digit sprites followed by
 * a points label, plus a row of per-area status panels that scrolls sideways. Prepare must run
 * before anything else: it binds the MainFlow component, scales the labels, positions the digits,
 * creates the area panels and hides the screen. Open recomputes the points, fills in the texts and
 * panel data, resets the scroll offset and shows the screen. The arrow handlers move the offset
 * and scroll every panel, while Update polls the result of a social request started by the ranking
 * or achievement buttons.
 */
using UnityEngine;

public class RankingWin : MonoBehaviour 
{
	private GameObject	MainFlowObj;
	private MainFlow	MainFlowComponent;

	public GameObject	Label_point;
	public GameObject	Label_pts;
	public GameObject	Label_pointexp;
	public UILabel		LabelBack;
	public UILabel		Label_btn_ranking;
	public UILabel		Label_btn_achievement;
	public UISprite		RankingNum_0;
	public UISprite		RankingNum_1;
	public UISprite		RankingNum_2;

	private int 		m_nCurrentOffs;
	public GameObject	ArrowLObj;
	public GameObject	ArrowRObj;

	public GameObject	prefabAreaStatus;
	private GameObject[] mAreaStatusObj;

	private int			m_nRankingPoint;
	private float 		m_fPtsPosXBase;

	private bool		m_bWaitAdAccess = false;

	public void	Prepare( GameObject obj )
	{
		MainFlowObj        = obj;
		MainFlowComponent  = MainFlowObj.GetComponent<MainFlow>();

		float fScale = EtcFunc.GetOptimizedFontScale( 4.01f );
		Vector3 vScale = new Vector3( fScale, fScale, 1 );
		Label_point.transform.localScale = vScale;
		Label_pts.transform.localScale = vScale;
		// Digits sit 48 units apart from 100 times the scale; with a scale of 1 they land at 100,
		// 148 and 196.
		RankingNum_0.gameObject.transform.SetLocalPositionX( 100.0f * fScale );
		RankingNum_1.gameObject.transform.SetLocalPositionX( 100.0f * fScale + 48.0f );
		RankingNum_2.gameObject.transform.SetLocalPositionX( 100.0f * fScale + 96.0f );
		// Puts the points label 12 units past the second digit's origin, so a one-digit total puts
		// it at 160 when the scale is 1; Open adds 48 for each further digit.
		m_fPtsPosXBase = 100.0f * fScale + 48.0f + 12.0f;

		fScale = EtcFunc.GetOptimizedFontScale( 2.01f );
		vScale = new Vector3( fScale, fScale, 1 );
		Label_pointexp.transform.localScale = vScale;

		// エリア情報生成
		mAreaStatusObj = new GameObject[ Defs.MAX_AREA_NUM-1 ];
		for ( int i = 0; i < ( Defs.MAX_AREA_NUM-1 ); i++ )
		{
			mAreaStatusObj[ i ] = Instantiate( prefabAreaStatus ) as GameObject;
			mAreaStatusObj[ i ].transform.parent = transform;
			mAreaStatusObj[ i ].transform.localScale = Vector3.one;
			mAreaStatusObj[ i ].GetComponent<AreaStatusHandler>().Prepare();
			mAreaStatusObj[ i ].SetActive( false );
		}

		gameObject.SetActive( false );
	}

	public void	Open()
	{
		MainFlowComponent.nTitleMode  = TITLE_MODE.ranking;

		m_nRankingPoint = AreaInfoTable.CalcRankingPoint();
		// Chooses how many digit sprites to show; 357 shows 3, 5, 7, and totals of 1000 or more
		// show only their last three digits.
		if ( m_nRankingPoint < 10 )
		{
			RankingNum_0.spriteName = EtcFunc.GetNumberSpriteName( ( m_nRankingPoint % 10 ), NUMBER_TYPE.menu_24 );
			RankingNum_1.gameObject.SetActive( false );
			RankingNum_2.gameObject.SetActive( false );

			Label_pts.transform.SetLocalPositionX( m_fPtsPosXBase );
		}
		else if ( m_nRankingPoint < 100 )
		{
			RankingNum_0.spriteName = EtcFunc.GetNumberSpriteName( ( m_nRankingPoint / 10 ) % 10, NUMBER_TYPE.menu_24 );
			RankingNum_1.spriteName = EtcFunc.GetNumberSpriteName( ( m_nRankingPoint % 10 ), NUMBER_TYPE.menu_24 );
			RankingNum_1.gameObject.SetActive( true );
			RankingNum_2.gameObject.SetActive( false );

			Label_pts.transform.SetLocalPositionX( m_fPtsPosXBase + 48.0f );
		}
		else
		{
			RankingNum_0.spriteName = EtcFunc.GetNumberSpriteName( ( m_nRankingPoint / 100 ) % 10, NUMBER_TYPE.menu_24 );
			RankingNum_1.spriteName = EtcFunc.GetNumberSpriteName( ( m_nRankingPoint / 10 ) % 10, NUMBER_TYPE.menu_24 );
			RankingNum_2.spriteName = EtcFunc.GetNumberSpriteName( ( m_nRankingPoint % 10 ), NUMBER_TYPE.menu_24 );
			RankingNum_1.gameObject.SetActive( true );
			RankingNum_2.gameObject.SetActive( true );

			Label_pts.transform.SetLocalPositionX( m_fPtsPosXBase + 96.0f );
		}

		LabelBack.text  = Strs.GetWord( WORD_ID.word_back );
		// Picks one of two explanation texts by the label scale set in Prepare, with 1.74 as the
		// cutoff.
		if ( Label_pointexp.transform.localScale.x > 1.74f )
		{
			Label_pointexp.GetComponent<UILabel>().text = Strs.GetMesStr( MESSTR_ID.exp_progress_point );
		}
		else
		{
			Label_pointexp.GetComponent<UILabel>().text = Strs.GetMesStr( MESSTR_ID.exp_progress_point2 );
		}
		Label_point.GetComponent<UILabel>().text = Strs.GetWord( WORD_ID.word_ranking_progresspoint );
		Label_btn_ranking.text     = Strs.GetWord( WORD_ID.word_menu_ranking );
		Label_btn_achievement.text = Strs.GetWord( WORD_ID.word_ranking_achivement );

		// エリア開放状況
		m_nCurrentOffs = 0;
		DispArrow();
		for ( int i = 0; i < ( Defs.MAX_AREA_NUM-1 ); i++ )
		{
			mAreaStatusObj[ i ].GetComponent<AreaStatusHandler>().SetData( i, ( i+1 ) );
		}

		// Clears any pending wait so a social result from an earlier visit is not reported.
		m_bWaitAdAccess = false;
		gameObject.SetActive( true );
	}

	public void	Close()
	{
		gameObject.SetActive( false );
	}

	private void	DispArrow()
	{
		ArrowLObj.SetActive( ( m_nCurrentOffs >= 1 ) );
		// The right arrow stays visible until the offset reaches MAX_AREA_NUM-4, the largest
		// offset PushArrowR can produce.
		ArrowRObj.SetActive( ( m_nCurrentOffs <= ( Defs.MAX_AREA_NUM-5 ) ) );
	}

	public void	PushArrowL()
	{
		// Repeats the DispArrow rule so a press while the arrow is hidden does nothing.
		if ( m_nCurrentOffs < 1 ) return;
		StartInfoScroll( true );
	}

	public void	PushArrowR()
	{
		if ( m_nCurrentOffs > ( Defs.MAX_AREA_NUM-5 ) ) return;
		StartInfoScroll( false );
	}

	private void	StartInfoScroll( bool bLeft )
	{
		AudioHandler.se.PlayOneShot( SEID.click, 1.0f );

		if ( bLeft == true )
		{
			m_nCurrentOffs--;
		}
		else
		{
			m_nCurrentOffs++;
		}

		DispArrow();
		for ( int i = 0; i < ( Defs.MAX_AREA_NUM-1 ); i++ )
		{
			// Each panel gets its index relative to the new offset, so panels scrolled past the
			// left edge get negative values.
			mAreaStatusObj[ i ].GetComponent<AreaStatusHandler>().StartScroll( ( i-m_nCurrentOffs ) );
		}
	}

	public void	PushBackButton()
	{
		AudioHandler.se.PlayOneShot( SEID.cancel, 1.0f );

		gameObject.GetComponent<ButtonColor>().ResetButtonColor();

		Close();
		MainFlowComponent.OpenTitleOption();
	}

	public void	PushRankingButton()
	{
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();

		// A request starts only when no social call is busy, and the flag makes Update poll for
		// its result.
		if ( AdAccess.m_bSocialBusy == false )
		{
			AdAccess.OpenLeaderBoard( m_nRankingPoint );
			m_bWaitAdAccess = true;
		}
	}

	public void	PushAchievementButton()
	{
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();

		if ( AdAccess.m_bSocialBusy == false )
		{
			AdAccess.OpenAchievementBoard();
			m_bWaitAdAccess = true;
		}
	}

	private void	Update()
	{
		if ( m_bWaitAdAccess == false ) return;

		// -1 means no result yet; any other value ends the wait, but only a positive value shows
		// the network error.
		if ( AdAccess.m_nResult_Social != -1 )
		{
			m_bWaitAdAccess = false;

			if ( AdAccess.m_nResult_Social > 0 )
			{
				MainFlowComponent.OpenMesWin( Strs.GetMesStr( MESSTR_ID.ranking_network_error ), 0 );
			}
		}
	}
}
