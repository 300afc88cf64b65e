using System;
using UnityEngine;
using Xunit;

// J9 the result screen and J11 the endings, with the rules they rest on.
public class ResultTests
{
	static MainFlow Main { get { return GameObject.Find("MainFlowObject").GetComponent<MainFlow>(); } }

	static string Name(UNIT_TYPE type) { return Strs.GetUnitTypeName(type); }

	// The state a won battle leaves, reached through the game's own steps: the map and level as map
	// select sets them, slot 0 in the squad as squad select sets it, the battle started
	// (MainFlow.OpenBattle), won through BattleFlow's own win (StartGameClear), and its result label
	// pressed.
	static Run WinBattle(int area, int map, int level, Action setup = null)
	{
		Run run = new Run();
		run.Do("wait 300");
		AreaInfoTable.SetAreaOpen(area);
		AreaInfoTable.SetMapOpen(area, map);
		AreaInfoTable.m_nCurrentAreaID = area;
		AreaInfoTable.m_nCurrentMapID = map;
		AreaInfoTable.m_nCurrentMapLevel = level;
		BattleInfoTable.m_nCurrentBattleInfoLevel = 0;
		BattleInfoTable.m_nCurrentBattleInfoID = AreaInfoTable.GetBattleInfoID(area, map, level);
		for (int i = 0; i < Defs.SLIME_DATA_MAX; i++) SlimeDataTable.DataArray[i].nBattleInfoOffs = -1;
		SlimeDataTable.DataArray[0].nBattleInfoOffs = 0;
		if (setup != null) setup();
		Main.OpenBattle();
		run.Do("wait 400\nclick\nwait 200\nsend MainFlowObject StartGameClear\nwait 200\nsend MainFlowObject PushResultLabel\nwait 60");
		return run;
	}

	// J9: a first win shows the coming slime, the prize that joins, the level sheet with Next and
	// Share, the newly opened map, and goes back to map select with the map cleared.
	[Fact]
	public void WonBattleShowsPrizeLevelsAndOpenedMap()
	{
		Run run = WinBattle(1, 0, 0);
		Assert.Contains("PrizeMessageObj/LabelMessage: " + Strs.GetMesStr(MESSTR_ID.slime_coming), run.Do("show"));
		string looking = run.Do("wait 400\nshow");
		Assert.Contains("LabelMessage: " + Name(UNIT_TYPE.s_occupy) + Strs.GetMesStr(MESSTR_ID.slime_looking), looking);

		string join = run.Do("send ResultObj PushPrizeMessageWin\nwait 10\nshow");
		Assert.Contains("UnitWinObj/slimeTypeLabel: " + Name(UNIT_TYPE.s_occupy), join);
		Assert.DoesNotContain("ResultObj/", join);
		string joined = run.Do("send UnitWinObj PushConfirm_OK\nwait 70\nshow");
		Assert.Contains("LabelMessage: " + Name(UNIT_TYPE.s_occupy) + Strs.GetMesStr(MESSTR_ID.slime_join), joined);
		Assert.Equal(UNIT_TYPE.s_occupy, SlimeDataTable.DataArray[1].nType);

		string sheet = run.Do("send ResultObj PushPrizeMessageWin\nwait 4000\nshow");
		Assert.Contains("LevelUpObj/prefabUnitLevelUpSheet(Clone)/LabelName: " + Name(UNIT_TYPE.s_zako), sheet);
		Assert.Contains("LevelUpObj/NextButtonObj/LabelNextButton: " + Strs.GetWord(WORD_ID.word_next), sheet);
		Assert.Contains("LevelUpObj/SNSButtonObj/LabelSNSButton: " + Strs.GetWord(WORD_ID.word_report_sns), sheet);
		Assert.DoesNotContain("PrizeMessageObj", sheet);
		Assert.Contains("SocialConnector: share", run.Do("send ResultObj PushSNSButton"));

		string open = run.Do("send ResultObj PushLevelUpNext\nwait 60\nshow");
		Assert.Contains("OpenMessageObj/LabelOpenMessage: " + Strs.GetWord(WORD_ID.word_map) + "[00FF4F]｢" + AreaInfoTable.GetMapName(1, 1) + "｣", open);
		Assert.DoesNotContain("LevelUpObj", open);
		string mapSelect = run.Do("send ResultObj CloseMessageWin\nwait 60\nshow");
		Assert.Contains("MapSelectObj/MapSelectMarker2(Clone)/LabelMapName#1: " + AreaInfoTable.GetMapName(1, 1), mapSelect);
		Assert.DoesNotContain("ResultObj/", mapSelect);
		Assert.Equal(0, AreaInfoTable.GetMapClearedLevel(1, 0));
		Assert.Equal(1, GameData.m_nBattleTurn);
	}

	// J9 from a battle won by play (the first tutorial battle, as BattleTests plays it): the result
	// offers the map's slime, which joins, announces the next tutorial part and goes back to map
	// select with the part cleared.
	[Fact]
	public void TutorialBattleWonByPlayEndsInTheResult()
	{
		Run run = new Run();
		run.Do("wait 300\nsend TitleTopObj PushTitleStart\nwait 10\nsend TitleTopObj ReleaseTitleTopButton ButtonGame\nwait 30\n" +
			"send prefabAreaButton(Clone)#0 ReleaseButton\nsend AreaSelectObj PushOK\nwait 100\nsend MapSelectMarker2(Clone)#0 Select\nclick\nwait 60\n" +
			"send MapExpObj PushOK\nwait 300\nclick\nwait 60\nclick\nwait 60\nclick\nwait 60\nclick\nwait 300\n" +
			"send TutorialWin ClickWin\nwait 40\nsend TutorialWin ClickWin\nwait 40\nsend TutorialWin ClickWin\nwait 40\nsend MainFlowObject CloseMesWin\nwait 40\n" +
			"tap HC_04_06\nwait 30\nsend MainFlowObject PushActionMoveButton\nwait 150\nsend MainFlowObject PushActionEndButton\nwait 30\n" +
			"tap HC_03_05\nwait 30\nsend MainFlowObject PushActionMoveButton\nwait 150\nsend MainFlowObject PushActionEndButton\nwait 30\n" +
			"tap HC_05_04\nwait 30\nsend MainFlowObject PushActionMoveButton\nwait 150\nsend MainFlowObject PushActionEndButton\nwait 1500\n" +
			"tap HC_05_04\nwait 30\ntap HC_05_02\nwait 30\nsend MainFlowObject PushActionMoveButton\nwait 150\nsend MainFlowObject CloseMesWin\nwait 40\n" +
			"send MainFlowObject PushActionOccupyButton\nwait 10\nsend MainFlowObject PushActionOKButton\nwait 1200\n" +
			"tap HC_03_05\nwait 30\ntap HC_03_03\nwait 30\nsend MainFlowObject PushActionMoveButton\nwait 150\n" +
			"send MainFlowObject PushActionOccupyButton\nwait 10\nsend MainFlowObject PushActionOKButton\nwait 1200\nwait 200\n" +
			"send MainFlowObject PushResultLabel\nwait 40\nsend TutorialWin ClickWin");
		Assert.Contains("PrizeMessageObj/LabelMessage: " + Strs.GetMesStr(MESSTR_ID.slime_coming), run.Do("wait 60\nshow"));
		string looking = run.Do("wait 400\nshow");
		Assert.Contains("LabelMessage: " + Name(UNIT_TYPE.s_occupy) + Strs.GetMesStr(MESSTR_ID.slime_looking), looking);
		Assert.DoesNotContain("GameObject_PanelBattle", looking);
		Assert.Contains("UnitWinObj/slimeTypeLabel: " + Name(UNIT_TYPE.s_occupy), run.Do("send ResultObj PushPrizeMessageWin\nwait 10\nshow"));
		Assert.Contains("LabelMessage: " + Name(UNIT_TYPE.s_occupy) + Strs.GetMesStr(MESSTR_ID.slime_join), run.Do("send UnitWinObj PushConfirm_OK\nwait 70\nshow"));
		string open = run.Do("send ResultObj PushPrizeMessageWin\nwait 60\nshow");
		Assert.Contains("OpenMessageObj/LabelOpenMessage: " + Strs.GetWord(WORD_ID.word_tutorial) + "[00FF4F]｢" + Strs.GetWord(WORD_ID.word_level) + "2｣", open);
		Assert.DoesNotContain("LevelUpObj", open);
		Assert.Contains("MapSelectObj/MapSelectMarker2(Clone)/LabelMapName: " + AreaInfoTable.GetMapName(0, 0), run.Do("send ResultObj CloseMessageWin\nwait 60\nshow"));
		Assert.Equal(0, AreaInfoTable.GetMapClearedLevel(0, 0));
		Assert.Equal(UNIT_TYPE.s_occupy, SlimeDataTable.DataArray[1].nType);
	}

	// Exp and level-up: each squad slime's exp shrinks with its lead over the battle's difficulty
	// and carries over into the next level; crossing its type's border level earns the bonus message,
	// a slime already past it earns none.
	[Fact]
	public void ExpCarriesOverLevelsAndTheBorderGivesTheBonus()
	{
		Run run = WinBattle(1, 0, 0, () => {
			SlimeDataTable.DataArray[0].SetData(UNIT_TYPE.s_zako, 9, 0);
			SlimeDataTable.DataArray[0].nExp = 99;
			SlimeDataTable.DataArray[1].SetData(UNIT_TYPE.s_zako, 10, 0);
			SlimeDataTable.DataArray[1].nBattleInfoOffs = 1;
		});
		Assert.Equal(10, UnitTypeTable.DataArray[(int)UNIT_TYPE.s_zako].nLvupBorder);
		Assert.Equal(17, SlimeDataTable.DataArray[0].m_nGetExp);	// 64 / ((9 - 1 + 3) / 3)
		Assert.Equal(16, SlimeDataTable.DataArray[1].m_nGetExp);	// 64 / ((10 - 1 + 3) / 3)
		run.Do("wait 400\nsend ResultObj PushPrizeMessageWin\nwait 10\nsend UnitWinObj PushConfirm_OK\nwait 70\nsend ResultObj PushPrizeMessageWin\nwait 60");
		Assert.Equal(10, SlimeDataTable.DataArray[0].nLevel);
		Assert.Equal(16, SlimeDataTable.DataArray[0].nExp);
		Assert.Equal(10, SlimeDataTable.DataArray[1].nLevel);
		Assert.Equal(16, SlimeDataTable.DataArray[1].nExp);

		string bonus = run.Do("wait 1500\nshow");
		Assert.Contains("prefabUnitLevelUpSheet(Clone)/LevelNow/LevelNum0#0 [00_numbermini_white9]", bonus);
		Assert.Contains("prefabUnitLevelUpSheet(Clone)/LevelNext/LevelNum0#0 [00_numbermini_white1]", bonus);
		Assert.Contains("prefabUnitLevelUpSheet(Clone)/LevelNext/LevelNum1#0 [00_numbermini_white0]", bonus);
		Assert.DoesNotContain("LevelNext/LevelNum0#1", bonus);
		string mes = Name(UNIT_TYPE.s_zako) + Strs.GetMesStr(MESSTR_ID.get_lvbonus) + Strs.GetMesStr(MESSTR_ID.lvbonus_ability);
		Assert.Contains("TitleMesWin/LabelMes: " + mes.Replace("\n", "\\n"), bonus);
		Assert.DoesNotContain("NextButtonObj", bonus);

		string next = run.Do("send TitleMesWin CloseWin\nwait 10\nshow");
		Assert.DoesNotContain("TitleMesWin", next);
		Assert.Contains("NextButtonObj/LabelNextButton", next);
	}

	// The prize with a full slime box: Take asks to leave one behind (with the shop offered); the
	// shop and No come back to the prize, which may then pass and go away; Yes opens the slime list
	// where one is left behind, and going back lets the prize join.
	[Fact]
	public void PrizeWithAFullBoxAsksToLeaveOneBehind()
	{
		Action fill = () => {
			for (int i = 1; i < SlimeDataTable.m_nUserSlimeMax; i++) SlimeDataTable.DataArray[i].SetData(UNIT_TYPE.s_zako, 1, 0);
		};
		Run run = WinBattle(1, 0, 0, fill);
		string full = "TitleConfirmWin/LabelMes: " + Strs.GetMesStr(MESSTR_ID.slime_full).Replace("\n", "\\n");
		string ask = run.Do("wait 400\nsend ResultObj PushPrizeMessageWin\nwait 10\nsend UnitWinObj PushConfirm_OK\nwait 40\nshow");
		Assert.Contains(full, ask);
		Assert.Contains("TitleConfirmWin/ExtraButton/Label", ask);
		Assert.Contains("ShopWinObj/LabelTitle", run.Do("send TitleConfirmWin ConfirmExtra\nwait 10\nshow"));
		Assert.Contains("/ButtonLabelJoinOK: " + Strs.GetWord(WORD_ID.word_join_ok), run.Do("key Escape\nwait 10\nshow"));
		Assert.Contains(full, run.Do("send UnitWinObj PushConfirm_OK\nwait 40\nshow"));
		Assert.Contains("/ButtonLabelJoinNG: " + Strs.GetWord(WORD_ID.word_join_ng), run.Do("send TitleConfirmWin ConfirmNo\nwait 10\nshow"));
		string gone = run.Do("send UnitWinObj PushConfirm_NG\nwait 10\nshow");
		Assert.Contains("LabelMessage: " + Name(UNIT_TYPE.s_occupy) + Strs.GetMesStr(MESSTR_ID.slime_leave), gone);
		Assert.False(SlimeDataTable.IsExistSlimeType(UNIT_TYPE.s_occupy));

		run = WinBattle(1, 0, 0, fill);
		run.Do("wait 400\nsend ResultObj PushPrizeMessageWin\nwait 10\nsend UnitWinObj PushConfirm_OK\nwait 40");
		Assert.Contains("UnitInfoObj/LabelTitle", run.Do("send TitleConfirmWin ConfirmYes\nwait 10\nshow"));
		run.Do("send UB_01 _OnMouseDown\nsend UB_01 _OnMouseRelease\nwait 5\nsend UnitWinObj OpenDropConfirm\nwait 40\nsend TitleConfirmWin ConfirmYes\nwait 5");
		string joined = run.Do("key Escape\nwait 10\nshow");
		Assert.Contains("LabelMessage: " + Name(UNIT_TYPE.s_occupy) + Strs.GetMesStr(MESSTR_ID.slime_join), joined);
		Assert.Equal(UNIT_TYPE.s_occupy, SlimeDataTable.DataArray[1].nType);
	}

	// The first-clear prize: the map's fixed prize comes on a first normal clear or while the team
	// has none of its type; a replay, or a normal clear of a map only cleared in beginner mode, draws
	// from the map's candidates (and the beginner case opens no map).
	[Fact]
	public void TheFixedPrizeComesOnAFirstClearOrWhenTheTypeIsMissing()
	{
		Action owned = () => SlimeDataTable.DataArray[1].SetData(UNIT_TYPE.s_occupy, 1, 0);
		Run first = WinBattle(1, 0, 0, owned);
		string fixedPrize = "LabelMessage: " + Name(UNIT_TYPE.s_occupy) + Strs.GetMesStr(MESSTR_ID.slime_looking);
		Assert.Contains(fixedPrize, first.Do("wait 400\nshow"));

		string replay = WinBattle(1, 0, 0, () => { owned(); AreaInfoTable.DebugSetMapClear(1, 0, 0); }).Do("wait 400\nshow");
		Assert.DoesNotContain(fixedPrize, replay);
		Assert.Matches("LabelMessage: (" + Name(UNIT_TYPE.s_zako) + "|" + Name(UNIT_TYPE.s_speed) + "|" + Name(UNIT_TYPE.s_magic) + ")" + Strs.GetMesStr(MESSTR_ID.slime_looking), replay);

		Assert.Contains(fixedPrize, WinBattle(1, 0, 0, () => AreaInfoTable.DebugSetMapClear(1, 0, 0)).Do("wait 400\nshow"));

		Run run = WinBattle(1, 0, 0, () => { owned(); AreaInfoTable.DebugSetMapClear(1, 0, 100); });
		Assert.DoesNotContain(fixedPrize, run.Do("wait 400\nshow"));
		Assert.Equal(0, AreaInfoTable.GetMapClearedLevel(1, 0));
		Assert.False(AreaInfoTable.IsMapOpen(1, 1));
	}

	// Clearing an area's last map announces the area it opens (with its first map) and notes the
	// area's achievement; a clear in beginner mode notes none.
	[Fact]
	public void ClearingAnAreaOpensTheNextAndNotesItsAchievement()
	{
		Action cleared = () => { for (int m = 0; m < 3; m++) AreaInfoTable.DebugSetMapClear(1, m, 0); };
		Run run = WinBattle(1, 3, 0, cleared);
		string open = run.Do("wait 400\nsend ResultObj PushPrizeMessageWin\nwait 10\nsend UnitWinObj PushConfirm_OK\nwait 70\nsend ResultObj PushPrizeMessageWin\nwait 1500\nsend ResultObj PushLevelUpNext\nwait 60\nshow");
		Assert.Contains("OpenMessageObj/LabelOpenMessage: " + Strs.GetWord(WORD_ID.word_area) + "[00FF4F]｢" + Strs.GetAreaName(2) + "｣", open);
		Assert.True(AreaInfoTable.IsAreaOpen(2));
		Assert.True(AreaInfoTable.IsMapOpen(2, 0));
		Assert.True(AreaInfoTable.IsAreaCleared(1));
		Assert.True(GameData.m_bAchivementResult_local[(int)ACHIEVEMENT_TYPE.area_1]);

		WinBattle(1, 3, 0, () => { cleared(); AreaInfoTable.m_bBeginnerMode = true; });
		Assert.True(AreaInfoTable.IsAreaCleared_Easy(1));
		Assert.False(GameData.m_bAchivementResult_local[(int)ACHIEVEMENT_TYPE.area_1]);
	}

	// A result left by quitting comes back on the next start, after the resume message, with the same
	// prize drawn from the same stored seed.
	[Fact]
	public void AResultLeftByQuittingComesBackWithTheSamePrize()
	{
		Run run = WinBattle(1, 0, 0, () => { SlimeDataTable.DataArray[1].SetData(UNIT_TYPE.s_occupy, 1, 0); AreaInfoTable.DebugSetMapClear(1, 0, 0); });
		string before = run.Do("wait 400\nshow");
		string prize = before.Substring(before.IndexOf("PrizeMessageObj/LabelMessage: "));
		prize = prize.Substring(0, prize.IndexOf('\n'));
		int seed = GameData.m_nResultRandomSeed;
		run.Do("quit");

		run = new Run(run.m_strDir);
		UnityEngine.Random.seed = 2;	// another start draws other numbers
		Assert.Contains("TitleMesWin/LabelMes: " + Strs.GetMesStr(MESSTR_ID.start_from_battle), run.Do("wait 300\nshow"));
		Assert.Contains(prize, run.Do("send TitleMesWin CloseWin\nwait 600\nshow"));
		Assert.Equal(seed, GameData.m_nResultRandomSeed);
	}

	static string Mes(MESSTR_ID id) { return Strs.GetMesStr(id).Replace("\n", "\\n"); }

	// Pages on: a click, then time for the next page, conversation line or battle to come.
	static string Pages(Run run, int n)
	{
		string all = "";
		for (int i = 0; i < n; i++) all += run.Do("click\nwait 400\nshow");
		return all;
	}

	// Asserts that the texts appear in this order.
	static void InOrder(string all, params string[] texts)
	{
		int at = 0;
		foreach (string t in texts)
		{
			int i = all.IndexOf(t, at);
			Assert.True(i >= 0, "missing after " + at + ": " + t);
			at = i + t.Length;
		}
	}

	// Takes the prize, lets the level sheet count up and presses Next.
	static string TakePrizeAndNext(Run run)
	{
		return run.Do("wait 900\nsend ResultObj PushPrizeMessageWin\nwait 10\nsend UnitWinObj PushConfirm_OK\nwait 70\nsend ResultObj PushPrizeMessageWin\nwait 1500\nsend ResultObj PushLevelUpNext\nwait 400\nshow");
	}

	static readonly Action s_Strong = () => SlimeDataTable.DataArray[0].SetData(UNIT_TYPE.s_zako, 40, 0);

	// J11: winning the last map starts the doctor's talk and question; refusing leads to the result,
	// then the finale: its pages, the three ending battles with their talk, and back to the title.
	[Fact]
	public void RefusingTheDoctorPlaysTheFinaleBattlesAndPagesToTheTitle()
	{
		Run run = WinBattle(7, 3, 0, s_Strong);
		string ask = run.Do("click\nwait 120\nclick\nwait 120\nclick\nwait 120\nshow");
		Assert.Contains("BattleConfirmWin/LabelMes: " + Mes(MESSTR_ID.confirm_devil), ask);
		string result = run.Do("send BattleConfirmWin ConfirmNo\nwait 120\nclick\nwait 120\nclick\nwait 120\nclick\nwait 400\nshow");
		Assert.Contains("PrizeMessageObj/LabelMessage", result);

		string all = TakePrizeAndNext(run) + Pages(run, 12);
		InOrder(all, "EndingObj/LabelEndingMes: " + Mes(MESSTR_ID.ending_f_0), "LabelEndingMes: " + Mes(MESSTR_ID.ending_f_1),
			"ConvWin_Label", "LabelEndingMes: " + Mes(MESSTR_ID.ending_f_2),
			"ConvWin_Label", "LabelEndingMes: " + Mes(MESSTR_ID.ending_f_3),
			"ConvWin_Label", "LabelEndingMes: " + Mes(MESSTR_ID.ending_f_4), "LabelEndingMes: " + Mes(MESSTR_ID.ending_f_5),
			"TitlePageObj/TitleSprite");
		Assert.Equal(Defs.BATTLEINFOID_ENDING_F_2, BattleInfoTable.m_nCurrentBattleInfoID);
		string title = run.Do("show");
		Assert.Contains("TitlePageObj/TitleSprite", title);
		Assert.DoesNotContain("ResultObj/", title);
	}

	// Accepting the doctor's offer pages through the bad end and goes back to the title.
	[Fact]
	public void AcceptingTheDoctorPagesThroughTheBadEnd()
	{
		Run run = WinBattle(7, 3, 0, s_Strong);
		run.Do("click\nwait 120\nclick\nwait 120\nclick\nwait 120");
		string all = run.Do("send BattleConfirmWin ConfirmYes\nwait 120\nclick\nwait 120\nclick\nwait 120\nclick\nwait 400\nshow") + Pages(run, 5);
		InOrder(all, "EndingObj/LabelEndingMes: " + Mes(MESSTR_ID.badend_1), "LabelEndingMes: " + Mes(MESSTR_ID.badend_2),
			"LabelEndingMes: " + Mes(MESSTR_ID.badend_3), "LabelEndingMes: " + Mes(MESSTR_ID.badend_4), "TitlePageObj/TitleSprite");
		Assert.DoesNotContain("PrizeMessageObj", all);
	}

	// Winning the castle's last map leads to its ending battle, which opens the next area once; when
	// the area is already open (the title's number key 0 on a later start) it goes straight to map
	// select.
	[Fact]
	public void TheCastleEndingOpensTheForestOnce()
	{
		Run run = WinBattle(4, 4, 0, s_Strong);
		string open = "OpenMessageObj/LabelOpenMessage: " + Strs.GetWord(WORD_ID.word_area) + "[00FF4F]｢" + Strs.GetAreaName(5) + "｣";
		string all = TakePrizeAndNext(run) + Pages(run, 3);
		InOrder(all, "ConvWin_Label", open);
		Assert.True(AreaInfoTable.IsAreaOpen(5));
		Assert.True(AreaInfoTable.IsMapOpen(5, 0));
		Assert.Contains("MapSelectObj/LabelAreaName", run.Do("send ResultObj CloseMessageWin\nwait 60\nshow"));

		run = new Run(run.m_strDir);
		string again = run.Do("wait 300\nkey Alpha0\nwait 400") + Pages(run, 3);
		InOrder(again, "ConvWin_Label", "MapSelectObj/LabelAreaName");
		Assert.DoesNotContain(open, again);
	}

	// Clearing the last challenge 1 of every area (a first clear at that level) completes the gem and
	// then plays the challenge ending battle, which goes back to the title.
	[Fact]
	public void ClearingEveryChallengeOnePlaysItsEnding()
	{
		Run run = WinBattle(1, 0, 1, () => {
			s_Strong();
			for (int a = 1; a <= 7; a++)
				for (int m = 0; m < AreaInfoTable.GetMapNum(a); m++) AreaInfoTable.DebugSetMapClear(a, m, (a == 1 && m == 0) ? 0 : 1);
		});
		string gem = TakePrizeAndNext(run);
		Assert.Contains("GemMessageObj/GemMessageSprite [" + Strs.GetGemTypeSpriteName(GEM_TYPE.StarRuby, true) + "]", gem);
		string full = run.Do("send ResultObj CloseGemMessage\nwait 60\nshow");
		Assert.Contains("GemMessage2Obj/GemMessage2Title: " + Strs.GetGemAllGetTitle(GEM_TYPE.StarRuby), full);
		string all = run.Do("send ResultObj CloseGemMessage2\nwait 400\nshow") + Pages(run, 3);
		InOrder(all, "ConvWin_Label", "TitlePageObj/TitleSprite");
		Assert.Equal(Defs.BATTLEINFOID_ENDING_C_LV1, BattleInfoTable.m_nCurrentBattleInfoID);
	}
}
