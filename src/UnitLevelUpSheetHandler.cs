/*
 * Shows one unit's experience gain after a battle, as one sheet in a two-column grid. Awake caches
 * the child objects by name. SetData records the level and exp before and after calling AddExp on
 * the slime record, shows the starting state, picks up to four gem icons and adds one to the
 * type's battle counter. StartEffect then lets Update animate the exp bar from the old value to
 * the target, wrapping at Defs.MAX_EXP once for each level gained, until IsWhileEffect turns
 * false. IsGetLevelUpBonus compares the old and target levels with the type's level-up border.
 */
using UnityEngine;

public class UnitLevelUpSheetHandler : MonoBehaviour {

	UISprite		spriteUnit;
	GameObject		spriteDead;

	UILabel	labelName;
	GameObject	LevelNow;
	GameObject	LevelNow_Num0;
	GameObject	LevelNow_Num1;
	GameObject	LevelNext;
	GameObject	LevelNext_Num0;
	GameObject	LevelNext_Num1;
	UISprite		spriteExp_old;
	UISprite		spriteExp_new;
	UISprite		spriteExpTitle;
	GameObject	LevelUpObj;

	public UNIT_TYPE m_nUnitType;
	/// <summary>
	/// Kept apart from m_nCurrentLevel, which the animation raises, so the bonus check still sees
	/// the level before the battle.
	/// </summary>
	int				m_nOldLevel;
	int				m_nCurrentLevel;
	int				m_nTargetLevel;
	int				m_nCurrentExp;
	int				m_nTargetExp;
	float			m_fCurrentExp;
	public float	m_fCountSpeedMin = 1.0f;
	/// <summary>
	/// Exp units per second for the bar animation; set in SetData from m_fCountSpeedMin.
	/// </summary>
	float			m_fCountSpeed;
	bool			m_bEffect;

	int				MAX_GEM_SPRT = 4;
	/// <summary>
	/// Four icon slots filled in order by SetData.
	/// </summary>
	GameObject[]	GemObj;
	GameObject		GemObj_1;
	GameObject		GemObj_2;
	GameObject		GemObj_3;
	GameObject		GemObj_4;

	// Use this for initialization
	void Awake () {
		spriteUnit      = transform.Find("SpriteUnit").gameObject.GetComponent<UISprite>();
		spriteDead      = transform.Find("SpriteDead").gameObject;
		spriteExp_old   = transform.Find("SpriteExpBar1").gameObject.GetComponent<UISprite>();
		spriteExp_new   = transform.Find("SpriteExpBar2").gameObject.GetComponent<UISprite>();
		spriteExpTitle  = transform.Find("SpriteExp").gameObject.GetComponent<UISprite>();
		LevelUpObj      = transform.Find("SpriteLevelUp").gameObject;
		labelName       = transform.Find("LabelName").gameObject.GetComponent<UILabel>();
		LevelNow        = transform.Find("LevelNow").gameObject;
		LevelNow_Num0   = LevelNow.transform.Find("LevelNum0").gameObject;
		LevelNow_Num1   = LevelNow.transform.Find("LevelNum1").gameObject;
		LevelNext       = transform.Find("LevelNext").gameObject;
		LevelNext_Num0  = LevelNext.transform.Find("LevelNum0").gameObject;
		LevelNext_Num1  = LevelNext.transform.Find("LevelNum1").gameObject;

		GemObj   = new GameObject[MAX_GEM_SPRT];
		GemObj_1 = transform.Find("GemSprite1").gameObject;
		GemObj_2 = transform.Find("GemSprite2").gameObject;
		GemObj_3 = transform.Find("GemSprite3").gameObject;
		GemObj_4 = transform.Find("GemSprite4").gameObject;
		GemObj        = new GameObject[MAX_GEM_SPRT];
		GemObj[0]     = GemObj_1;
		GemObj[1]     = GemObj_2;
		GemObj[2]     = GemObj_3;
		GemObj[3]     = GemObj_4;

		m_bEffect       = false;
	}

	/// <summary>
	/// Two columns 368 apart and rows 96 apart: id 0 goes to (-184, 176), id 1 to (184, 176), id 2
	/// to (-184, 80).
	/// </summary>
	private void SetPos( int id ) {
		float		x;
		float		y;

		x = -184.0f + (id % 2) * 368.0f;
		y = 192.0f - 16.0f - (id/2) * 96.0f;
		transform.localPosition = new Vector3( x, y, 0 );
	}

	public void SetData( int id, int slimeOffs ) {
		UNIT_TYPE	unit_type;

		// Stops any animation from an earlier use of this sheet until StartEffect is called.
		m_bEffect = false;

		SetPos( id );

		spriteExpTitle.spriteName = "08_keiken"+EtcFunc.GetLangExt();

		unit_type         = SlimeDataTable.DataArray[slimeOffs].nType;
		m_nUnitType       = unit_type;
		m_nCurrentLevel   = SlimeDataTable.DataArray[slimeOffs].nLevel;
		m_nCurrentExp     = SlimeDataTable.DataArray[slimeOffs].nExp;
		m_nOldLevel = m_nCurrentLevel;

		spriteUnit.spriteName = Strs.GetUnitSpriteName(unit_type, false, UNIT_TYPE.max);
		spriteDead.SetActive(SlimeDataTable.DataArray[slimeOffs].bDeadWhileBattle);
		labelName.gameObject.transform.localScale = new Vector3( EtcFunc.GetOptimizedFontScale( 3.01f ), EtcFunc.GetOptimizedFontScale( 3.01f ), 1 );
		labelName.text    = Strs.GetUnitTypeName( unit_type );

		if( m_nCurrentLevel >= 10 ) {
			LevelNow_Num0.GetComponent<UISprite>().spriteName = EtcFunc.GetNumberSpriteName( m_nCurrentLevel/10%10, NUMBER_TYPE.mini_16 );
			LevelNow_Num1.GetComponent<UISprite>().spriteName = EtcFunc.GetNumberSpriteName( m_nCurrentLevel%10, NUMBER_TYPE.mini_16 );
			LevelNow_Num1.SetActive(true);
		} else {
			LevelNow_Num0.GetComponent<UISprite>().spriteName = EtcFunc.GetNumberSpriteName( m_nCurrentLevel, NUMBER_TYPE.mini_16 );
			LevelNow_Num1.SetActive(false);
		}
		LevelNext.SetActive( false );

		if( m_nCurrentExp == 0 ) {
			spriteExp_old.transform.SetLocalScaleX( 0.0001f );
		} else {
			spriteExp_old.transform.SetLocalScaleX( ((float)m_nCurrentExp) / Defs.MAX_EXP );
		}
		spriteExp_old.gameObject.SetActive( true );
		spriteExp_new.transform.SetLocalScaleX( 0.00001f );
		spriteExp_new.gameObject.SetActive( true );

		// AddExp changes the slime record, so the values read before this call are the animation
		// start and the values read after are its end.
		SlimeDataTable.DataArray[slimeOffs].AddExp();

		m_nTargetLevel    = SlimeDataTable.DataArray[slimeOffs].nLevel;
		m_nTargetExp      = SlimeDataTable.DataArray[slimeOffs].nExp;

		m_fCountSpeed     = m_fCountSpeedMin;
		// Speeds up large gains: a gain of 2 levels gives 1.5 times the minimum and a gain of 3
		// gives 2.0; a gain of 0 or 1 keeps the minimum.
		int lvDiff = m_nTargetLevel - m_nCurrentLevel;
		if( lvDiff >= 2 ) {
			m_fCountSpeed = m_fCountSpeed * ( 0.5f + lvDiff*0.5f );
		}

		// i counts the icons shown; each one found takes the next slot, and the loop below hides
		// the slots that are left.
		int i = 0;
		if( GameData.IsGemActive(GEM_TYPE.StarRuby) ) {
			GemObj[i].GetComponent<UISprite>().spriteName = Strs.GetGemTypeSpriteName(GEM_TYPE.StarRuby, true);
			GemObj[i++].SetActive(true);
		}
		if( GameData.IsGemActive(GEM_TYPE.Aquamarine) && (SlimeDataTable.DataArray[slimeOffs].nBattleInfoOffs==Defs.GEMSALLYOFFS_Aquamarine) ) {
			GemObj[i].GetComponent<UISprite>().spriteName = Strs.GetGemTypeSpriteName(GEM_TYPE.Aquamarine, true);
			GemObj[i++].SetActive(true);
		}
		if( GameData.IsGemActive(GEM_TYPE.FireOpal) ) {
			GemObj[i].GetComponent<UISprite>().spriteName = Strs.GetGemTypeSpriteName(GEM_TYPE.FireOpal, true);
			GemObj[i++].SetActive(true);
		}
		if( GameData.IsGemActive(GEM_TYPE.Peridot) && (SlimeDataTable.DataArray[slimeOffs].nBattleInfoOffs==Defs.GEMSALLYOFFS_Peridot) ) {
			GemObj[i].GetComponent<UISprite>().spriteName = Strs.GetGemTypeSpriteName(GEM_TYPE.Peridot, true);
			GemObj[i++].SetActive(true);
		}
		if( GameData.IsGemActive(GEM_TYPE.Alexandrite) && (SlimeDataTable.DataArray[slimeOffs].nBattleInfoOffs==Defs.GEMSALLYOFFS_Alexandrite) ) {
			GemObj[i].GetComponent<UISprite>().spriteName = Strs.GetGemTypeSpriteName(GEM_TYPE.Alexandrite, true);
			GemObj[i++].SetActive(true);
		}
		if( GameData.IsGemActive(GEM_TYPE.Citrine) && SlimeDataTable.DataArray[slimeOffs].bDeadWhileBattle ) {
			GemObj[i].GetComponent<UISprite>().spriteName = Strs.GetGemTypeSpriteName(GEM_TYPE.Citrine, true);
			GemObj[i++].SetActive(true);
		}
		if( GameData.IsGemActive(GEM_TYPE.Emerald) && (SlimeDataTable.DataArray[slimeOffs].nBattleInfoOffs==Defs.GEMSALLYOFFS_Emerald) ) {
			GemObj[i].GetComponent<UISprite>().spriteName = Strs.GetGemTypeSpriteName(GEM_TYPE.Emerald, true);
			GemObj[i++].SetActive(true);
		}
		int	j;
		for( j = i; j < MAX_GEM_SPRT; j++ ) {
			GemObj[j].SetActive( false );
		}

		// Adds one battle to the unit type each time a sheet is filled.
		UnitTypeTable.DataArray[(int)unit_type].m_nBattleTurn += 1;

		LevelUpObj.SetActive( false );
	}

	public bool IsGetLevelUpBonus() {
		int			border;
		border = UnitTypeTable.DataArray[(int)m_nUnitType].nLvupBorder;
		// True only when this battle crossed the border: old 4, border 5 and new 6 give true; old
		// 5 gives false.
		if( m_nOldLevel < border && m_nTargetLevel >= border ) {
			return true;
		}
		return false;
	}

	public void StartEffect() {
		m_bEffect = true;
		m_fCurrentExp = m_nCurrentExp;
	}

	public bool IsWhileEffect() {
		return m_bEffect;
	}

	void Update () {
		if( m_bEffect == false ) {
			return;
		}

		// While the mouse button is held, five more times the speed is added, so the bar fills 6
		// times as fast.
		m_fCurrentExp += Time.deltaTime * m_fCountSpeed;
		if( Input.GetMouseButton(0) ) {
			m_fCurrentExp += Time.deltaTime * m_fCountSpeed * 5;
		}

		// On the target level the bar stops exactly at the target exp and the effect ends.
		if( m_nCurrentLevel == m_nTargetLevel ) {
			if( m_fCurrentExp >= m_nTargetExp ) {
				m_fCurrentExp = m_nTargetExp;
				m_bEffect = false;
			}
		} else {
			// Each full bar adds one level, shows it in the next-level digits, hides the old bar
			// and plays the level-up sound; the exp beyond MAX_EXP is dropped when the bar resets
			// to 0.
			if( m_fCurrentExp >= Defs.MAX_EXP ) {
				m_fCurrentExp = 0;
				m_nCurrentLevel++;
				if( m_nCurrentLevel >= 10 ) {
					LevelNext_Num0.GetComponent<UISprite>().spriteName = EtcFunc.GetNumberSpriteName( m_nCurrentLevel/10%10, NUMBER_TYPE.mini_16 );
					LevelNext_Num1.GetComponent<UISprite>().spriteName = EtcFunc.GetNumberSpriteName( m_nCurrentLevel%10, NUMBER_TYPE.mini_16 );
					LevelNext_Num1.SetActive(true);
				} else {
					LevelNext_Num0.GetComponent<UISprite>().spriteName = EtcFunc.GetNumberSpriteName( m_nCurrentLevel, NUMBER_TYPE.mini_16 );
					LevelNext_Num1.SetActive(false);
				}
				LevelNext.SetActive( true );
				spriteExp_old.gameObject.SetActive( false );
				LevelUpObj.SetActive( true  );
				AudioHandler.se.PlayOneShot( SEID.lvup, 0.6f );
			}
		}
		if( m_fCurrentExp <= 0 ) {
			spriteExp_new.transform.SetLocalScaleX( 0.00001f );
		} else {
			spriteExp_new.transform.SetLocalScaleX( m_fCurrentExp / Defs.MAX_EXP );
		}
	}
}
