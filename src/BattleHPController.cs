/*
 * Shows a unit's HP as three-digit current and max numbers plus a cover bar, and animates HP
 * changes. SetParam sets the max, the current value and a status icon. ChangeHP starts a timed
 * change, and Update moves toward it each frame, redrawing through SetCurrentHP. m_nCurrentHP
 * holds the settled value and only moves when an animation finishes.
 */
using UnityEngine;

public class BattleHPController : MonoBehaviour
{
	public UISprite	NumSprite_C1;
	public UISprite	NumSprite_C2;
	public UISprite	NumSprite_C3;

	public UISprite	NumSprite_M1;
	public UISprite	NumSprite_M2;
	public UISprite	NumSprite_M3;

	public GameObject	HPHideBar;
	public UISprite	StatusSprite;

	float					HPBarLenBase;
	int						m_nCurrentHP;
	int						m_nMaxHP;
	bool					m_bChangeEffect;
	int						m_nChangeValue;

	float					m_fEffectTime;
	float					m_fCounter;


	public void SetParam( int nCurrent, int nMax, UNIT_STATUS status )
	{
		HPBarLenBase = 1.0f;	//100%

		m_nCurrentHP	= nCurrent;
		m_nMaxHP		= nMax;
		m_bChangeEffect	= false;

		SetCurrentHP( nCurrent );

		// Only the hundreds, tens and ones digits are drawn, so a max of 1234 displays as 234.
		int nDigit = (nMax/100) % 10;
		NumSprite_M3.spriteName = EtcFunc.GetNumberSpriteName( nDigit, NUMBER_TYPE.mini_16 );

		nDigit = (nMax/10) % 10;
		NumSprite_M2.spriteName = EtcFunc.GetNumberSpriteName( nDigit, NUMBER_TYPE.mini_16 );

		nDigit = nMax % 10;
		NumSprite_M1.spriteName = EtcFunc.GetNumberSpriteName( nDigit, NUMBER_TYPE.mini_16 );

		// ステータス異常をスタイル変えて表示
		switch( status )
		{
		case UNIT_STATUS.slow:
		case UNIT_STATUS.adhesive:
			StatusSprite.spriteName = "00_dokuro";
			StatusSprite.gameObject.SetActive( true );
			break;
		case UNIT_STATUS.betrayal_L:
			StatusSprite.spriteName = "heart";
			StatusSprite.gameObject.SetActive( true );
			break;
		case UNIT_STATUS.betrayal_M:
			StatusSprite.spriteName = "en";
			StatusSprite.gameObject.SetActive( true );
			break;
		case UNIT_STATUS.betrayal_K:
			StatusSprite.spriteName = "goo";
			StatusSprite.gameObject.SetActive( true );
			break;
		default:
			StatusSprite.gameObject.SetActive( false );
			break;
		}
	}

	public void SetCurrentHP( int nCurrent )
	{
		if( nCurrent < 0 ) nCurrent = 0;

		int nDigit = (nCurrent/100) % 10;
		NumSprite_C3.spriteName = EtcFunc.GetNumberSpriteName( nDigit, NUMBER_TYPE.mini_16 );

		nDigit = (nCurrent/10) % 10;
		NumSprite_C2.spriteName = EtcFunc.GetNumberSpriteName( nDigit, NUMBER_TYPE.mini_16 );

		nDigit = nCurrent % 10;
		NumSprite_C1.spriteName = EtcFunc.GetNumberSpriteName( nDigit, NUMBER_TYPE.mini_16 );


		// カバーのゲージ更新
		float fLen = nCurrent;
		float fMax = m_nMaxHP;
		// Covered share of the bar: with 30 of 120 HP, 1 - 30/120 = 0.75 is covered; at full HP
		// the result is 0 and is raised below.
		fLen = 1.0f - ( HPBarLenBase * fLen / fMax );
		if( fLen <= 0 ) fLen = 0.001f;		// 0をセットすると表示がなくなってしまうので

		HPHideBar.transform.SetLocalScaleX( fLen );
	}

	public void ChangeHP( int hp )
	{
		m_bChangeEffect	= true;
		// The difference is taken from the settled value, not the displayed one, so a call during
		// a running animation restarts from m_nCurrentHP toward the new target.
		m_nChangeValue	= hp - m_nCurrentHP;

		// 数値によって演出時間変更
		float fChangeSize = Mathf.Abs(m_nChangeValue);
		// Longer changes run longer, growing with the square root: a change of 25 lasts 0.5 + 5 *
		// 0.08 = 0.9 seconds.
		m_fEffectTime = 0.5f + Mathf.Sqrt( fChangeSize ) * 0.08f;
		m_fCounter = 0;
	}

	void Update()
	{
		// 変化演出中	
		if( m_bChangeEffect == false ) return;

		m_fCounter += Time.deltaTime;
		if( m_fCounter >= m_fEffectTime )
		{
			// 演出時間終了
			m_nCurrentHP += m_nChangeValue;
			SetCurrentHP( m_nCurrentHP );
			m_bChangeEffect = false;
			return;
		}

		// 演出時間中
		int nShownChange;
		float fShownChange = (float)m_nChangeValue * m_fCounter / m_fEffectTime;

		// Rounds toward zero so the shown value never passes the target early; halfway through a
		// -25 change, -12.5 shows as -12.
		if( fShownChange > 0 )
		{
			nShownChange = Mathf.FloorToInt( fShownChange );
		}
		else
		{
			nShownChange = Mathf.CeilToInt( fShownChange );
		}

		SetCurrentHP( m_nCurrentHP + nShownChange );
	}
}
