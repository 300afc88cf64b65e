/*
 * Shows a unit type's profile: its name, explanation text, a turn count labelled by slime or
 * non-slime, and its battle picture. Open reads the flags and values from UnitTypeTable, resets
 * the view to variation 0 and calls SetUnitTextureExp. PushVariationButton steps to the next
 * unlocked variation and redraws through the same method. The variation button is shown only when
 * at least one extra variation is unlocked.
 */
using UnityEngine;

public class UnitWinHandler2 : MonoBehaviour
{
	UNIT_TYPE	m_UnitType;

	public UILabel LabelUnitName;
	public UILabel LabelUnitExp;
	public UILabel LabelSubInfoTitle;
	public UILabel LabelSubInfoNum;
	public UISprite SpriteBattleChara;

	public GameObject VariationButtonObj;
	public UILabel LabelVariation;

	/// <summary>
	/// 0 is the normal look, 1 is underwear and 2 is naked. Open resets it to 0.
	/// </summary>
	int	m_nDispVariation = 0;
	bool m_bUnderWearOpen = false;
	bool m_bNakedOpen = false;

	public Shader BattleShaderNormal;

	public void Open(UNIT_TYPE type)
	{
		m_UnitType = type;

		float	fScale = EtcFunc.GetOptimizedFontScale(3.010f);
		Vector3	vecFont = new Vector3(fScale, fScale, 1f);
		LabelUnitName.gameObject.transform.localScale = vecFont;
		LabelVariation.gameObject.transform.localScale = vecFont;

		// English text uses the smaller 2.26 scale for the turn number; other languages keep the
		// name label's 3.010 scale.
		if (GameData.m_bEnglish)
		{
			fScale = EtcFunc.GetOptimizedFontScale(2.26f);
			vecFont = new Vector3(fScale, fScale, 1f);
		}
		LabelSubInfoNum.gameObject.transform.localScale = vecFont;

		fScale = EtcFunc.GetOptimizedFontScale(2.501f);
		vecFont = new Vector3(fScale, fScale, 1f);
		LabelUnitExp.gameObject.transform.localScale = vecFont;
		float fWidth = 556f / fScale;
		LabelUnitExp.GetComponent<UIWidget>().width  = Mathf.CeilToInt(fWidth);

		fScale = EtcFunc.GetOptimizedFontScale(2.26f);
		vecFont = new Vector3(fScale, fScale, 1f);
		LabelSubInfoTitle.gameObject.transform.localScale = vecFont;

		m_bUnderWearOpen = UnitTypeTable.DataArray[(int)type].m_bUnderWearOpen;
		m_bNakedOpen = UnitTypeTable.DataArray[(int)type].m_bNakedOpen;
		LabelVariation.text = Strs.GetWord(WORD_ID.word_change);

		VariationButtonObj.SetActive(m_bUnderWearOpen || m_bNakedOpen);

		m_nDispVariation = 0;

		LabelUnitName.text = Strs.GetUnitTypeName(type);

		if (UnitTypeTable.DataArray[(int)type].bSlime)
		{
			// ターン制限
			LabelSubInfoTitle.text = Strs.GetWord(WORD_ID.word_battle_turn);
		}
		else
		{
			LabelSubInfoTitle.text = Strs.GetWord(WORD_ID.word_beat_turn);
		}
		LabelSubInfoNum.text = UnitTypeTable.DataArray[(int)type].m_nBattleTurn + Strs.GetWord(WORD_ID.word_turn);

		// The shader here, and the texture in SetUnitTextureExp, are set on the atlas material
		// itself rather than on this sprite alone.
		SpriteBattleChara.atlas.spriteMaterial.shader = BattleShaderNormal;

		SetUnitTextureExp();

		gameObject.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);
		AudioHandler.se.PlayOneShot(SEID.click, 1f);
	}

	/// <summary>
	/// Variation 0 passes the real type with vacant as the second texture key. Variations 1 and 2
	/// swap the first key for a gendered type: female units get the _w types and all others the _m
	/// types. The real type stays as the second key. The explanation text follows the swapped type.
	/// </summary>
	private void SetUnitTextureExp()
	{
		UNIT_TYPE	type = m_UnitType;
		UNIT_TYPE	typeTex = m_UnitType;

		if (m_nDispVariation == 0)
		{
			typeTex = UNIT_TYPE.vacant;
		}
		else if (m_nDispVariation == 1)
		{
			if (UnitTypeTable.DataArray[(int)type].nGender == GENDER_TYPE.female)
			{
				type = UNIT_TYPE.underwear_w;
			}
			else
			{
				type = UNIT_TYPE.underwear_m;
			}
		}
		else if (m_nDispVariation == 2)
		{
			if (UnitTypeTable.DataArray[(int)type].nGender == GENDER_TYPE.female)
			{
				type = UNIT_TYPE.naked_w;
			}
			else
			{
				type = UNIT_TYPE.naked_m;
			}
		}

		LabelUnitExp.text = Strs.GetUnitTypeExp(type);
		SpriteBattleChara.atlas.spriteMaterial.mainTexture = UnitTex.GetTexture(type, typeTex);
		// Turning the sprite object off and on again re-runs its disable and enable handling after
		// the material texture changes.
		SpriteBattleChara.gameObject.SetActive(false);
		SpriteBattleChara.gameObject.SetActive(true);
	}

	/// <summary>
	/// Cycles 0, 1, 2, 0 and skips locked steps. With underwear locked and naked unlocked, 0 goes
	/// to 1 and is moved on to 2. With naked locked, 1 goes to 2 and is moved on to 0.
	/// </summary>
	public void PushVariationButton()
	{
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();

		m_nDispVariation = (m_nDispVariation + 1) % 3;

		if (m_nDispVariation == 1 && !m_bUnderWearOpen)
		{
			m_nDispVariation = 2;
		}

		if (m_nDispVariation == 2 && !m_bNakedOpen)
		{
			m_nDispVariation = 0;
		}
		SetUnitTextureExp();
	}
}
