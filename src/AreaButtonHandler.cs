/*
 * Sets up one area button in the area-select screen and forwards presses on it to the
 * AreaSelectHandler found on another object. SetData must run first: it stores the area ID and
 * caches the handler and label, scales the label, and shows the area's name, image and clear mark.
 * The press and release handlers use those cached references. They only act while the button
 * counts as active for the handler's current panel offset.
 */
using UnityEngine;

public class AreaButtonHandler : MonoBehaviour
{
	private AreaSelectHandler		AreaSelectComponent;
	private UILabel		labelAreaName;
	private int			m_nAreaID;

	public AreaButtonHandler()
	{
	}

	/// <summary>
	/// The object passed in must carry an AreaSelectHandler. This child must have children named
	/// AreaName, AreaImage and SpriteCleared.
	/// </summary>
	public	void	SetData( GameObject obj, int nID )
	{
		m_nAreaID = nID;

		AreaSelectComponent = obj.GetComponent<AreaSelectHandler>();

		labelAreaName = transform.Find( "AreaName" ).gameObject.GetComponent<UILabel>();

		float	fScale;
		if( GameData.m_bEnglish == true )
		{
			fScale = EtcFunc.GetOptimizedFontScale( 2.51f );
		}
		else
		{
			fScale = EtcFunc.GetOptimizedFontScale( 3.01f );
		}
		labelAreaName.transform.localScale = new Vector3( fScale, fScale, 1.0f );

		labelAreaName.text = Strs.GetAreaName( nID );

		// マップ画像
		var areaImage = transform.Find( "AreaImage" ).gameObject.GetComponent<UISprite>();
		areaImage.spriteName = Strs.GetAreaImageSpriteName( nID, AreaInfoTable.IsAreaOpen( nID ) );

		// クリアマーク
		GameObject clearObject = transform.Find( "SpriteCleared" ).gameObject;
		// The mark color goes by the strongest state: red for a challenge clear, then green for an
		// easy clear, else white.
		if( AreaInfoTable.IsAreaCleared( nID ) == true )
		{
			clearObject.SetActive( true );
			if( AreaInfoTable.IsAreaChallengeCleared( nID ) == true )
			{
				clearObject.GetComponent<UISprite>().color = Color.red;
			}
			else if( AreaInfoTable.IsAreaCleared_Easy( nID ) == true )
			{
				clearObject.GetComponent<UISprite>().color = Color.green;
			}
			else
			{
				clearObject.GetComponent<UISprite>().color = Color.white;
			}
		}
		else
		{
			clearObject.SetActive( false );
		}
	}

	/// <summary>
	/// At panel offset 0, only areas 0 to 5 respond. At any other offset, only areas 2 and up
	/// respond.
	/// </summary>
	private	bool	IsButtonActive()
	{
		bool	bActive = true;

		if( AreaSelectComponent.m_nPanelTopOffs == 0 )
		{
			if( m_nAreaID >= 6 )
			{
				bActive = false;
			}
		}
		else
		{
			if( m_nAreaID < 2 )
			{
				bActive = false;
			}
		}

		return	bActive;
	}

	private void PressButton()
	{
		if( IsButtonActive() == true )
		{
			labelAreaName.color = Defs.ColorOrange;
		}
	}

	private void ReleaseButton()
	{
		if( IsButtonActive() == true )
		{
			// The label returns to white only after a release on an active button.
			AreaSelectComponent.OpenExpWin( m_nAreaID );
			labelAreaName.color = Color.white;
		}
	}
}
