/*
 * Shows a signed number of up to three digits as sprites, white with a plus sign or red with a
 * minus sign. StartDisp sets the digits, the sign position and the colors, then activates the
 * object. Update then advances a timer and makes the sign and each digit in turn hop, giving a
 * wave. The object hides itself after m_fDispTime, or earlier through EndDisp.
 */
using UnityEngine;

public class BattleDamageController : MonoBehaviour
{
	public UISprite NumSprite_sign;
	public UISprite NumSprite_1;
	public UISprite NumSprite_2;
	public UISprite NumSprite_3;

	public float m_fDispTime = 2.0f;
	public float m_fEffectTime = 0.3f;
	public float m_fEffectInterval = 0.15f;
	public float m_fEffectHeight = 18.0f;
	public float m_fEffectStartTime = 0.3f;

	private int m_nValue;
	private float m_fCounter;

	// ダメージ表示開始
	public void StartDisp(int value, bool bPlus)
	{
		m_nValue = value;
		m_fCounter = 0;
		
		int nDigit;
		float x;
		
		// For 237, the ones digit is 7, the tens digit (237/10)%10 is 3 and the hundreds digit is
		// 2; digits above the hundreds are not shown.
		nDigit = value % 10;
		NumSprite_1.spriteName = EtcFunc.GetNumberSpriteName(nDigit, NUMBER_TYPE.mini_18);
		
		if(value >= 10)
		{
			nDigit = (value / 10) % 10;
			NumSprite_2.spriteName = EtcFunc.GetNumberSpriteName(nDigit, NUMBER_TYPE.mini_18);
			NumSprite_2.gameObject.SetActive(true);
			
			if(value >= 100)
			{
				nDigit = (value / 100) % 10;
				NumSprite_3.spriteName = EtcFunc.GetNumberSpriteName(nDigit, NUMBER_TYPE.mini_18);
				NumSprite_3.gameObject.SetActive(true);
				
				// The sign moves left as digits are added: -26 for three digits, 0 for two and 26
				// for one.
				x = -26;
			}
			else
			{
				NumSprite_3.gameObject.SetActive(false);
				
				x = 0;
			}
		}
		else
		{
			NumSprite_2.gameObject.SetActive(false);
			NumSprite_3.gameObject.SetActive(false);
			
			x = 26;
		}
		
		NumSprite_sign.gameObject.transform.SetLocalPositionX(x);
		
		if(bPlus)
		{
			NumSprite_sign.spriteName = "00_whiteplus";
			NumSprite_sign.color = Color.white;
			NumSprite_1.color = Color.white;
			NumSprite_2.color = Color.white;
			NumSprite_3.color = Color.white;
		}
		else
		{
			NumSprite_sign.spriteName = "00_whiteminus";
			NumSprite_sign.color = Color.red;
			NumSprite_1.color = Color.red;
			NumSprite_2.color = Color.red;
			NumSprite_3.color = Color.red;
		}


		gameObject.SetActive(true);
	}

	private void SetNumberEffectPos(GameObject _obj, float fCounter)
	{
		float y;
		// Outside 0 to m_fEffectTime the sprite rests at 0; inside, it follows a half sine arc,
		// and with the defaults a counter of 0.15 reaches the full 18.
		if(fCounter < 0 || fCounter > m_fEffectTime)
		{
			y = 0;
		}
		else
		{
			y = m_fEffectHeight * Mathf.Sin(fCounter * Mathf.PI / m_fEffectTime);
		}
		_obj.transform.SetLocalPositionY(y);
	}
	
	// ダメージ表示終了
	public void EndDisp()
	{
		gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update ()
	{
		m_fCounter += Time.deltaTime;
		// StartDisp resets the counter; once it passes m_fDispTime the object deactivates, which
		// stops further Update calls.
		if (m_fCounter > m_fDispTime) {
			gameObject.SetActive (false);
			return;
		}
		
		// Each later sprite starts m_fEffectInterval after the one before it; with the defaults
		// and a two-digit value, the sign hops at 0.3 s, the tens at 0.45 s and the ones at 0.6 s.
		SetNumberEffectPos (NumSprite_sign.gameObject, m_fCounter - m_fEffectStartTime);
		if (m_nValue >= 100) {
			SetNumberEffectPos (NumSprite_3.gameObject, m_fCounter - m_fEffectStartTime - m_fEffectInterval);
			SetNumberEffectPos (NumSprite_2.gameObject, m_fCounter - m_fEffectStartTime - m_fEffectInterval * 2);
			SetNumberEffectPos (NumSprite_1.gameObject, m_fCounter - m_fEffectStartTime - m_fEffectInterval * 3);
		} else if (m_nValue >= 10) {
			SetNumberEffectPos (NumSprite_2.gameObject, m_fCounter - m_fEffectStartTime - m_fEffectInterval);
			SetNumberEffectPos (NumSprite_1.gameObject, m_fCounter - m_fEffectStartTime - m_fEffectInterval * 2);
		} else {
			SetNumberEffectPos (NumSprite_1.gameObject, m_fCounter - m_fEffectStartTime - m_fEffectInterval);
		}
	}
}
