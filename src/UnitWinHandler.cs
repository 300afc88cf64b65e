/*
 * A MonoBehaviour that shows a detail window for one unit. Prepare runs once: it caches MainFlow
 * and scales the fonts. After that, one of the Open*Mode calls sets m_nMode and the data source.
 * Those calls set up the buttons for that mode and then call DispInfo. DispInfo reads the slime's
 * record in SlimeDataTable, its occupying unit, or a bare unit type, and turns the stats into
 * digit sprites. Button handlers then hand control back through ParentObject's ResultHandler,
 * UnitSelectHandler or UnitInfoHandler, or through MainFlow's confirm, message and item windows.
 * m_nMode, m_nSlimeOffs and m_bDispOccupyUnitInfo carry the window's state between these calls.
 */
using UnityEngine;

public class UnitWinHandler : MonoBehaviour
{
	public enum MODE
	{
		Formation,
		Info,
		Result,
		Drop
	}
	/// <summary>
	/// Decides three things. It picks which buttons OpenSub shows. It picks whether DispInfo reads
	/// a slime record or m_nJoinUnitType. It picks which parent handler ExecExitUnit and UseItem
	/// call.
	/// </summary>
	public MODE m_nMode;
	GameObject MainFlowObj;
	MainFlow MainFlowComponent;

	public UISprite ListSpriteLeft;
	public UISprite ListSpriteRight;
	public UISprite slimeSprite;
	public UILabel slimeTypeLabel;
	public UISprite AttrSprite;
	public UISprite GenderSprite;
	public UISprite spriteLevelNum0;
	public UISprite spriteLevelNum1;
	public UISprite spriteExpNum1;
	public UISprite spriteExpNum2;
	public UISprite spriteExpNum3;
	public UISprite spriteTiredMarker;
	public UISprite spriteTiredNum1;
	public UISprite spriteTiredNum2;
	public UISprite spriteTiredNum3;
	public GameObject OccupyRestObj;
	public UISprite	OccupyRestNumSprite;
	public UILabel LabelOccupyTitle;
	public GameObject RecoverTimeObj;
	public UILabel LabelRecoverTime;
	public UISprite SallyLimitNumSprite;
	public UISprite HPNumSprite_1;
	public UISprite HPNumSprite_2;
	public UISprite HPNumSprite_3;
	public UISprite ATNumSprite_1;
	public UISprite ATNumSprite_2;
	public UISprite ATNumSprite_3;
	public UISprite DFNumSprite_1;
	public UISprite DFNumSprite_2;
	public UISprite DFNumSprite_3;
	public UISprite ATCountNumSprite;
	public UISprite MoveNumSprite;
	public UISprite ReachNumSprite;
	public UILabel UnitExpLabel;
	public UILabel UnitSkillLabel;
	public UISprite RareRankSprite;
	public GameObject ButtonExitUnit;
	public GameObject ButtonDrop;
	public GameObject ButtonClose;
	public GameObject ButtonJoinOK;
	public GameObject ButtonJoinNG;
	public GameObject ButtonItem;
	public GameObject ButtonChangeInfo;
	public UILabel ButtonLabelClose;
	public UILabel ButtonLabelDrop;
	public UILabel ButtonLabelJoinNG;
	public UILabel ButtonLabelJoinOK;
	public UILabel ButtonLabelRelease;
	public UILabel ButtonLabelItem;
	public UILabel ButtonLabelPage;
	public GameObject ParentObject;

	/// <summary>
	/// Index into SlimeDataTable.DataArray for the slime being shown. Only OpenSub sets it;
	/// OpenResultMode leaves the last value in place.
	/// </summary>
	private int m_nSlimeOffs;
	/// <summary>
	/// When true, DispInfo shows the unit the slime is occupying instead of the slime itself.
	/// OpenSub starts it from nOccupyingTurn &gt; 0, and ToggleInfo flips it.
	/// </summary>
	private bool m_bDispOccupyUnitInfo;
	/// <summary>
	/// Unit type shown in Result mode, which has no slime record behind it.
	/// </summary>
	private UNIT_TYPE m_nJoinUnitType;

	/// <summary>
	/// Must run before any open or confirm call, because it fills MainFlowComponent, which later
	/// handlers use without a null check. It scales the labels in three font-size groups and leaves
	/// the window hidden.
	/// </summary>
	public void Prepare(GameObject obj)
	{
		MainFlowObj = obj;
		MainFlowComponent = MainFlowObj.GetComponent<MainFlow>();

		float	fScale = EtcFunc.GetOptimizedFontScale(2.501f);
		Vector3	vecFont = new Vector3(fScale, fScale, 1f);
		UnitExpLabel.gameObject.transform.localScale = vecFont;
		ButtonLabelClose.gameObject.transform.localScale = vecFont;
		ButtonLabelDrop.gameObject.transform.localScale = vecFont;
		ButtonLabelJoinNG.gameObject.transform.localScale = vecFont;
		ButtonLabelJoinOK.gameObject.transform.localScale = vecFont;
		ButtonLabelRelease.gameObject.transform.localScale = vecFont;
		ButtonLabelItem.gameObject.transform.localScale = vecFont;
		ButtonLabelPage.gameObject.transform.localScale = vecFont;

		fScale = EtcFunc.GetOptimizedFontScale(2.670f);
		vecFont = new Vector3(fScale, fScale, 1f);
 		slimeTypeLabel.gameObject.transform.localScale = vecFont;

		fScale = EtcFunc.GetOptimizedFontScale(2.26f);
		vecFont = new Vector3(fScale, fScale, 1f);
		UnitSkillLabel.gameObject.transform.localScale = vecFont;
		LabelRecoverTime.gameObject.transform.localScale = vecFont;
		LabelOccupyTitle.gameObject.transform.localScale = vecFont;
		// Places the remaining-turn digit after the title label by scaling an 80-unit width with
		// the title's font scale. For example, a scale of 1 gives -71 + 80 + 12 = 21.
		OccupyRestNumSprite.gameObject.transform.SetLocalPositionX(-71f + 80f * fScale + 12f);

		gameObject.SetActive(false);
	}

	/// <summary>
	/// The button text names the view the button will switch to. While occupied-unit data is shown
	/// it offers slime info; otherwise it offers unit info.
	/// </summary>
	public void SetChangeButtonLabel()
	{
		if (m_bDispOccupyUnitInfo)
		{
			ButtonLabelPage.text = Strs.GetWord(WORD_ID.word_slime_info);
		}
		else
		{
			ButtonLabelPage.text = Strs.GetWord(WORD_ID.word_unit_info);
		}
	}

	/// <summary>
	/// Shared body of the Formation, Info and Drop opens. Callers must set m_nMode first, because
	/// the item and drop button choices read it.
	/// </summary>
	public void OpenSub(GameObject obj, int slimeOffs)
	{
		ParentObject = obj;
		m_nSlimeOffs = slimeOffs;
		LabelOccupyTitle.text = Strs.GetWord(WORD_ID.word_rest_carryover);

		ListSpriteLeft.spriteName  = "10_01" + EtcFunc.GetLangExt();
		ListSpriteRight.spriteName = "10_02" + EtcFunc.GetLangExt();
		float	fScale = EtcFunc.GetOptimizedFontScale(2.501f);
		Vector3 vecFont = new Vector3(fScale, fScale, 1f);
		UnitExpLabel.gameObject.transform.localScale = vecFont;
		// Dividing by the scale keeps the on-screen width at 556 after the label is scaled. For
		// example, a scale of 2 gives a widget width of 278.
		float	fWidth = 556f / fScale;
		UnitExpLabel.GetComponent<UIWidget>().width  = Mathf.CeilToInt(fWidth);

		// A slime that is occupying opens on its occupied unit's view and gets the change-view and
		// exit buttons. The drop button is hidden for it further down.
		m_bDispOccupyUnitInfo = SlimeDataTable.DataArray[slimeOffs].nOccupyingTurn > 0;
		if (m_bDispOccupyUnitInfo)
		{
			SetChangeButtonLabel();
			ButtonLabelRelease.text = Strs.GetWord(WORD_ID.word_exit);
		}
		ButtonChangeInfo.SetActive(m_bDispOccupyUnitInfo);

		ButtonExitUnit.SetActive(m_bDispOccupyUnitInfo);

		// Drop mode is the only mode that hides the item button.
		if (m_nMode == MODE.Drop)
		{
			ButtonItem.SetActive(false);
		}
		else
		{
			ButtonLabelItem.text = Strs.GetWord(WORD_ID.word_item);
			ButtonItem.SetActive(true);
		}

		ButtonLabelClose.text =  Strs.GetWord(WORD_ID.word_close);
		ButtonClose.SetActive(true);
		ButtonJoinOK.SetActive(false);
		ButtonJoinNG.SetActive(false);

		// Drop is offered only for a slime that is not occupying, and only in Info or Drop mode,
		// so Formation mode never shows it.
		if (m_bDispOccupyUnitInfo)
		{
			ButtonDrop.SetActive(false);
		}
		else
		{
			ButtonLabelDrop.text = Strs.GetWord(WORD_ID.word_drop);
			ButtonDrop.SetActive(m_nMode == MODE.Info || m_nMode == MODE.Drop);
		}

		DispInfo();
	}

	public void OpenFormationMode(GameObject obj, int slimeOffs)
	{
		m_nMode = MODE.Formation;
		OpenSub(obj, slimeOffs);
	}

	public void OpenInfoMode(GameObject obj, int slimeOffs)
	{
		m_nMode = MODE.Info;
		OpenSub(obj, slimeOffs);
	}

	public void OpenDropMode(GameObject obj, int slimeOffs)
	{
		m_nMode = MODE.Drop;
		OpenSub(obj, slimeOffs);
	}

	/// <summary>
	/// Shows only the join OK/NG buttons for the given unit type. With bDisableNGButton set, the NG
	/// collider is switched off and its Background and Label children are greyed. Otherwise both
	/// are reset to white, because the same objects keep their colours from the previous open. Both
	/// children must exist, since Find's results are used without a check.
	/// </summary>
	public void OpenResultMode(GameObject obj, UNIT_TYPE type, bool bDisableNGButton)
	{
		m_nMode = MODE.Result;
		ParentObject = obj;
		m_nJoinUnitType = type;
		m_bDispOccupyUnitInfo = false;

		ListSpriteLeft.spriteName  = "10_01" + EtcFunc.GetLangExt();
		ListSpriteRight.spriteName = "10_02" + EtcFunc.GetLangExt();
		ButtonLabelJoinOK.text = Strs.GetWord(WORD_ID.word_join_ok);
		ButtonLabelJoinNG.text = Strs.GetWord(WORD_ID.word_join_ng);

		ButtonChangeInfo.SetActive(false);
		ButtonExitUnit.SetActive(false);
		ButtonItem.SetActive(false);
		ButtonClose.SetActive(false);
		ButtonDrop.SetActive(false);

		ButtonJoinOK.SetActive(true);
		ButtonJoinNG.SetActive(true);
		BoxCollider bc = ButtonJoinNG.GetComponent<BoxCollider>();
		bc.enabled = !bDisableNGButton;
		if (bDisableNGButton)
		{
			ButtonJoinNG.transform.Find("Background").gameObject.GetComponent<UISprite>().color = Color.gray;
			ButtonJoinNG.transform.Find("Label").gameObject.GetComponent<UILabel>().color = Color.gray;
		}
		else
		{
			ButtonJoinNG.transform.Find("Background").gameObject.GetComponent<UISprite>().color = Color.white;
			ButtonJoinNG.transform.Find("Label").gameObject.GetComponent<UILabel>().color = Color.white;
		}

		DispInfo();
	}

	public void ReOpen()
	{
		DispInfo();
	}

	/// <summary>
	/// Only tiredness above 100 costs time. The excess is multiplied by Defs.RecoverTime seconds,
	/// and an active FireOpal gem scales that by 10/17. The total is floored to whole seconds and
	/// written with the largest unit first. Fields after the first are zero-padded to two digits.
	/// For example, 3725 seconds gives 1, hour word, 02, minute word, 05, second word. A tiredness
	/// of 100 or less gives "0" plus the second word.
	/// </summary>
	public string GetRecoverTimeStr(int nLevel, float fTired)
	{
		// 休息するのにかかる時間(秒)
		float fTime;
		if (fTired < 100f)
		{
			fTime = 0f;
		}
		else
		{
			fTime = fTired - 100f;

			fTime *= Defs.RecoverTime;

			if (GameData.IsGemActive(GEM_TYPE.FireOpal))
			{
				fTime *= 10f;
				fTime /= 17f;
			}
		}
		int nSec = Mathf.FloorToInt(fTime);

		int nNum;
		string str;
		// The branches go from largest unit to smallest, so a value of exactly 3600 seconds prints
		// as 1 hour, 00 minutes, 00 seconds.
		if (nSec >= 3600)
		{
			nNum = nSec / 3600;
			str = nNum + Strs.GetWord(WORD_ID.word_hour);

			nNum = nSec / 60 % 60;
			if (nNum < 10)
			{
				str += "0";
			}
			str += nNum + Strs.GetWord(WORD_ID.word_minute);

			nNum = nSec % 60;
			if (nNum < 10)
			{
				str += "0";
			}
			str += nNum + Strs.GetWord(WORD_ID.word_second);
		}
		else if (nSec >= 60)
		{
			nNum = nSec / 60;
			str = nNum + Strs.GetWord(WORD_ID.word_minute);

			nNum = nSec % 60;
			if (nNum < 10)
			{
				str += "0";
			}
			str += nNum + Strs.GetWord(WORD_ID.word_second);
		}
		else
		{
			str = nSec + Strs.GetWord(WORD_ID.word_second);
		}

		return str;
	}

	/// <summary>
	/// Collects type, level, attribute, tiredness and experience from one of three sources. It then
	/// writes every field, taking stats from UnitTypeTable at that level. It finishes by activating
	/// the window, so ReOpen, ToggleInfo and UseItem also show it.
	/// </summary>
	public void DispInfo()
	{
		UNIT_TYPE unitType;
		int nLevel;
		ATTR_TYPE nAttr;
		int nTired;
		int nLimit;
		int nExp;
		string strTex;
		if (m_nMode == MODE.Result)
		{
			// A Result-mode unit is shown at level 1 with zero tiredness and zero experience.
			unitType = m_nJoinUnitType;
			nLevel = 1;
			nAttr = UnitTypeTable.DataArray[(int)unitType].nAttr;
			nTired = 0;
			strTex = Strs.GetUnitSpriteName(unitType, false, UNIT_TYPE.max);
			nExp = 0;
		}
		else
		{
			if (m_bDispOccupyUnitInfo)
			{
				unitType = SlimeDataTable.DataArray[m_nSlimeOffs].nOccupyUnitType;
				nLevel = SlimeDataTable.DataArray[m_nSlimeOffs].nOccupyUnitLevel;
				nAttr = SlimeDataTable.DataArray[m_nSlimeOffs].nOccupyUnitAttr;
				
				// The occupied view takes its attribute from the slime record, not the type table.
				// It builds its sprite name with an "oc_" prefix and the occupied unit's original
				// type, and it shows no experience.
				strTex = "oc_" + Strs.GetUnitSpriteName(unitType, false, SlimeDataTable.DataArray[m_nSlimeOffs].nOccupyUnitOriginalType);
			    nExp = 0;
			}
			else
			{
				unitType = SlimeDataTable.DataArray[m_nSlimeOffs].nType;
				nLevel = SlimeDataTable.DataArray[m_nSlimeOffs].nLevel;
				nAttr = UnitTypeTable.DataArray[(int)unitType].nAttr;
				
				strTex = Strs.GetUnitSpriteName(unitType, false, UNIT_TYPE.max);
				nExp = SlimeDataTable.DataArray[m_nSlimeOffs].nExp;
			}

			// Tiredness is rounded up, so 99.2 counts as 100 and turns red. Negative values are
			// clamped to 0. Both views read the same slime record.
			nTired = Mathf.CeilToInt(SlimeDataTable.DataArray[m_nSlimeOffs].fTired);
			if (nTired < 0)
			{
				nTired = 0;
			}
		}
		slimeSprite.spriteName = strTex;

		slimeTypeLabel.text =  Strs.GetUnitTypeName(unitType);

		// 属性
		AttrSprite.spriteName = Strs.GetAttrSpriteName(nAttr);

		// 性別
		GENDER_TYPE nGender = UnitTypeTable.DataArray[(int)unitType].nGender;
		if (nGender == GENDER_TYPE.neutral)
		{
			GenderSprite.gameObject.SetActive(false);
		}
		else
		{
			GenderSprite.spriteName = Strs.GetGenderSpriteName(nGender);
			GenderSprite.gameObject.SetActive(true);
		}

		// The occupied view shows a minus sprite in place of the level digits.
		if (m_bDispOccupyUnitInfo)
		{
			spriteLevelNum1.spriteName = "00_numbermini_whiteminus";
			spriteLevelNum0.gameObject.SetActive(false);
		}
		else
		{
			// Two digit sprites show the level. For example, 27 gives 2 and 7. Levels from 100 up
			// show only their last two digits.
			if (nLevel >= 10)
			{
				spriteLevelNum0.spriteName = EtcFunc.GetNumberSpriteName(nLevel / 10 % 10, NUMBER_TYPE.menu_24);
				spriteLevelNum1.spriteName = EtcFunc.GetNumberSpriteName(nLevel % 10, NUMBER_TYPE.menu_24);
				spriteLevelNum0.gameObject.SetActive(true);
			}
			else
			{
				spriteLevelNum0.gameObject.SetActive(false);
				spriteLevelNum1.spriteName = EtcFunc.GetNumberSpriteName(nLevel, NUMBER_TYPE.menu_24);
			}
		}
		// Experience, tiredness, HP, attack and defence each use three sprites for ones, tens and
		// hundreds. For example, 245 gives 5, 4 and 2.
		spriteExpNum1.spriteName = EtcFunc.GetNumberSpriteName(nExp % 10, NUMBER_TYPE.menu_24);
		spriteExpNum2.spriteName = EtcFunc.GetNumberSpriteName(nExp / 10 % 10, NUMBER_TYPE.menu_24);
		spriteExpNum3.spriteName = EtcFunc.GetNumberSpriteName(nExp / 100 % 10, NUMBER_TYPE.menu_24);

		spriteTiredNum1.spriteName = EtcFunc.GetNumberSpriteName(nTired % 10, NUMBER_TYPE.menu_24);
		spriteTiredNum2.spriteName = EtcFunc.GetNumberSpriteName(nTired / 10 % 10, NUMBER_TYPE.menu_24);
		spriteTiredNum3.spriteName = EtcFunc.GetNumberSpriteName(nTired / 100 % 10, NUMBER_TYPE.menu_24);
		// Uses the same 100 threshold as DispRecoverTime, so red digits and the recovery-time line
		// always appear together.
		if (nTired >= 100)
		{
			spriteTiredNum1.color = Color.red;
			spriteTiredNum2.color = Color.red;
			spriteTiredNum3.color = Color.red;
		}
		else
		{
			spriteTiredNum1.color = Color.white;
			spriteTiredNum2.color = Color.white;
			spriteTiredNum3.color = Color.white;
		}
		spriteTiredMarker.spriteName = EtcFunc.GetTiredIconName(nTired);

		nLimit = UnitTypeTable.DataArray[(int)unitType].nSallyLimit;
		// A limit of 0 shows the "00_mugen" sprite instead of a digit. Attack count and move below
		// follow the same rule.
		if (nLimit == 0)
		{
			SallyLimitNumSprite.spriteName = "00_mugen";
		}
		else
		{
			SallyLimitNumSprite.spriteName = EtcFunc.GetNumberSpriteName(UnitTypeTable.DataArray[(int)unitType].nSallyLimit, NUMBER_TYPE.menu_24);
		}

		if (m_bDispOccupyUnitInfo)
		{
			OccupyRestNumSprite.spriteName = EtcFunc.GetNumberSpriteName(SlimeDataTable.DataArray[m_nSlimeOffs].nOccupyingTurn, NUMBER_TYPE.menu_24);
			OccupyRestObj.SetActive(true);
		}
		else
		{
			OccupyRestObj.SetActive(false);
		}

		DispRecoverTime(nTired);

		int nHP = UnitTypeTable.DataArray[(int)unitType].GetMaxHP(nLevel);
		HPNumSprite_1.spriteName = EtcFunc.GetNumberSpriteName(nHP % 10, NUMBER_TYPE.menu_24);
		HPNumSprite_2.spriteName = EtcFunc.GetNumberSpriteName(nHP / 10 % 10, NUMBER_TYPE.menu_24);
		HPNumSprite_3.spriteName = EtcFunc.GetNumberSpriteName(nHP / 100 % 10, NUMBER_TYPE.menu_24);

		int nAT = UnitTypeTable.DataArray[(int)unitType].GetAttackPower(nLevel);
		ATNumSprite_1.spriteName = EtcFunc.GetNumberSpriteName(nAT % 10, NUMBER_TYPE.menu_24);
		ATNumSprite_2.spriteName = EtcFunc.GetNumberSpriteName(nAT / 10 % 10, NUMBER_TYPE.menu_24);
		ATNumSprite_3.spriteName = EtcFunc.GetNumberSpriteName(nAT / 100 % 10, NUMBER_TYPE.menu_24);

		int nDF = UnitTypeTable.DataArray[(int)unitType].GetDefencePower(nLevel);
		DFNumSprite_1.spriteName = EtcFunc.GetNumberSpriteName(nDF % 10, NUMBER_TYPE.menu_24);
		DFNumSprite_2.spriteName = EtcFunc.GetNumberSpriteName(nDF / 10 % 10, NUMBER_TYPE.menu_24);
		DFNumSprite_3.spriteName = EtcFunc.GetNumberSpriteName(nDF / 100 % 10, NUMBER_TYPE.menu_24);

		if (UnitTypeTable.DataArray[(int)unitType].nAttackCountMax == 0)
		{
			ATCountNumSprite.spriteName = "00_mugen";
		}
		else
		{
			ATCountNumSprite.spriteName = EtcFunc.GetNumberSpriteName(UnitTypeTable.DataArray[(int)unitType].nAttackCountMax, NUMBER_TYPE.menu_24);
		}

		int nMove = UnitTypeTable.DataArray[(int)unitType].nMove;
		if (nMove == 0)
		{
			MoveNumSprite.spriteName = "00_mugen";
		}
		else
		{
			// Move gains 1 when the unit's level-up bonus is move and its level has reached
			// nLvupBorder. For example, with a border of 5, move 3 at level 5 shows 4.
			if (UnitTypeTable.DataArray[(int)unitType].nLvupBonus == LVBONUS.move && nLevel >= UnitTypeTable.DataArray[(int)unitType].nLvupBorder)
			{
				nMove++;
			}
			MoveNumSprite.spriteName = EtcFunc.GetNumberSpriteName(nMove, NUMBER_TYPE.menu_24);
		}

		ReachNumSprite.spriteName = EtcFunc.GetNumberSpriteName(UnitTypeTable.DataArray[(int)unitType].nAttackLen, NUMBER_TYPE.menu_24);

		UnitExpLabel.text = Strs.GetUnitTypeExp(unitType);
		// The skill label's x position depends on the language: 12 in English, 14 otherwise.
		if (GameData.m_bEnglish)
		{
			UnitSkillLabel.gameObject.transform.SetLocalPositionX(12f);
		}
		else
		{
			UnitSkillLabel.gameObject.transform.SetLocalPositionX(14f);
		}
		UnitSkillLabel.text =  Strs.GetAbilityName(UnitTypeTable.DataArray[(int)unitType].nAbility);

		RareRankSprite.spriteName = EtcFunc.GetRareRankSpriteName_L(UnitTypeTable.DataArray[(int)unitType].nRareRank);

		gameObject.SetActive(true);
	}

	/// <summary>
	/// Shown only at a rounded tiredness of 100 or more. The time string itself is computed from
	/// the slime record's raw fTired, not from the rounded value.
	/// </summary>
	void DispRecoverTime(int nTired)
	{
		if (nTired >= 100)
		{
			RecoverTimeObj.SetActive(true);
			LabelRecoverTime.text = Strs.GetWord(WORD_ID.word_recovertime) + GetRecoverTimeStr(SlimeDataTable.DataArray[m_nSlimeOffs].nLevel, SlimeDataTable.DataArray[m_nSlimeOffs].fTired);
		}
		else
		{
			RecoverTimeObj.SetActive(false);
		}
	}

	/// <summary>
	/// Reactivates ParentObject, so one of the open calls must have set it first. Buttons get their
	/// colour reset before the window hides.
	/// </summary>
	public void Close()
	{
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();
		gameObject.SetActive(false);
		ParentObject.SetActive(true);
		AudioHandler.se.PlayOneShot(SEID.click, 1f);
	}

	/// <summary>
	/// The label is updated before DispInfo so the button names the view it will switch to next.
	/// </summary>
	public void ToggleInfo()
	{
		m_bDispOccupyUnitInfo = !m_bDispOccupyUnitInfo;
		SetChangeButtonLabel();
		DispInfo();
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();
	}

	/// <summary>
	/// Requires a ResultHandler on ParentObject, which OpenResultMode's caller provides.
	/// </summary>
	public void PushConfirm_OK()
	{
		ParentObject.GetComponent<ResultHandler>().JoinOK(true);
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();
	}

	public void PushConfirm_NG()
	{
		ParentObject.GetComponent<ResultHandler>().JoinNG();
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();
	}

	/// <summary>
	/// Only opens the occupy_end confirmation through MainFlow. The exit itself happens in
	/// ExecExitUnit.
	/// </summary>
	public void OpenReleaseConfirm()
	{
		MainFlowComponent.OpenConfirmWin(CONFIRM_TYPE.occupy_end, Strs.GetMesStr(MESSTR_ID.confirm_exit));
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();
	}

	/// <summary>
	/// Close runs first, so the parent is active again before its handler runs. Formation mode goes
	/// to UnitSelectHandler; every other mode goes to UnitInfoHandler.
	/// </summary>
	public void ExecExitUnit()
	{
		Close();
		if (m_nMode == MODE.Formation)
		{
			ParentObject.GetComponent<UnitSelectHandler>().ExecExitUnit();
		}
		else
		{
			ParentObject.GetComponent<UnitInfoHandler>().ExecExitUnit();
		}
	}

	/// <summary>
	/// The message names the slime's own type, even if the occupied-unit view is on screen.
	/// </summary>
	public void OpenDropConfirm()
	{
		string	strMess = "";
		UNIT_TYPE	type = SlimeDataTable.DataArray[m_nSlimeOffs].nType;
		strMess = Strs.GetUnitTypeName(type) + Strs.GetMesStr(MESSTR_ID.confirm_leave);
		MainFlowComponent.OpenConfirmWin(CONFIRM_TYPE.drop_unit_unitwin, strMess);
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();
	}

	/// <summary>
	/// Always goes to UnitInfoHandler, which matches the drop button being shown only in Info and
	/// Drop modes.
	/// </summary>
	public void ExecDropSlime()
	{
		Close();
		ParentObject.GetComponent<UnitInfoHandler>().ExecDropSlime();
	}

	/// <summary>
	/// A potion is offered only when tiredness is above zero. If none are held, a shop confirmation
	/// opens instead. At zero or below, a message says no potion is needed.
	/// </summary>
	public void CheckUseItem()
	{
		if (SlimeDataTable.DataArray[m_nSlimeOffs].fTired > 0)
		{
			if (GameData.GetItemNum(ITEM_TYPE.potion) > 0)
			{
				MainFlowComponent.OpenItemUseWin(ITEM_TYPE.potion);
			}
			else
			{
				MainFlowComponent.OpenConfirmWin(CONFIRM_TYPE.open_shop_unitwin, Strs.GetMesStr(MESSTR_ID.confirm_buy_potion));
			}
		}
		else
		{
			MainFlowComponent.OpenMesWin( Strs.GetMesStr(MESSTR_ID.no_need_potion) );
		}
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();
	}

	/// <summary>
	/// Applies the item to the slime record and removes one from the inventory. It then redraws
	/// this window and the parent's unit block, choosing the parent handler by mode as ExecExitUnit
	/// does. The message names the slime's own type.
	/// </summary>
	public void UseItem(ITEM_TYPE nItemID)
	{
		SlimeDataTable.DataArray[m_nSlimeOffs].UseItem(nItemID);
		GameData.SubItem(nItemID, 1);

		DispInfo();

		if (m_nMode == MODE.Formation)
		{
			ParentObject.GetComponent<UnitSelectHandler>().UpdateUnitBlock();
		}
		else
		{
			ParentObject.GetComponent<UnitInfoHandler>().UpdateUnitBlock();
		}

		UNIT_TYPE unitType = SlimeDataTable.DataArray[m_nSlimeOffs].nType;
		string strMess = Strs.GetUnitTypeName(unitType) + Strs.GetMesStr(MESSTR_ID.use_potion);
		MainFlowComponent.OpenMesWin(strMess);
	}

	void Update ()
	{

	}
}
