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
	// (MainFlow.OpenBattle), won through BattleFlow's own win, and its result label pressed.
	static Run WinBattle(int area, int map, int level, Action setup = null)
	{
		Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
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
		run.Do("wait 400");
		Main.BattleFlowComponent.StartGameClear();
		run.Do("wait 200\nsend MainFlowObject PushResultLabel\nwait 60");
		return run;
	}

	// J9: a first win shows the coming slime, the prize that joins, the level sheet with Next and
	// Share, the newly opened map, and goes back to map select with the map cleared.
	[Fact]
	public void WonBattleShowsPrizeLevelsAndOpenedMap()
	{
		Run run = WinBattle(1, 0, 0);
		Assert.Contains("ResultObj/PrizeMessageObj/LabelMessage: " + Strs.GetMesStr(MESSTR_ID.slime_coming), run.Do("show"));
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
		string full = "TitleConfirmWin/LabelMes: " + Strs.GetMesStr(MESSTR_ID.slime_full).Replace("\n", "\\n");
		Run run = WinBattle(1, 0, 0, fill);
		string ask = run.Do("wait 400\nsend ResultObj PushPrizeMessageWin\nwait 10\nsend UnitWinObj PushConfirm_OK\nwait 40\nshow");
		Assert.Contains(full, ask);
		Assert.Contains("TitleConfirmWin/ExtraButton/Label", ask);
		Assert.Contains("ShopWinObj/LabelTitle", run.Do("send TitleConfirmWin ConfirmExtra\nwait 10\nshow"));
		Assert.Contains("UnitWinObj/ButtonLabelJoinOK", run.Do("key Escape\nwait 10\nshow"));
		Assert.Contains(full, run.Do("send UnitWinObj PushConfirm_OK\nwait 40\nshow"));
		Assert.Contains("UnitWinObj/ButtonLabelJoinNG", run.Do("send TitleConfirmWin ConfirmNo\nwait 10\nshow"));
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
		string fixedPrize = "LabelMessage: " + Name(UNIT_TYPE.s_occupy) + Strs.GetMesStr(MESSTR_ID.slime_looking);
		Action owned = () => SlimeDataTable.DataArray[1].SetData(UNIT_TYPE.s_occupy, 1, 0);

		Assert.Contains(fixedPrize, WinBattle(1, 0, 0, owned).Do("wait 400\nshow"));

		string replay = WinBattle(1, 0, 0, () => { owned(); AreaInfoTable.DebugSetMapClear(1, 0, 0); }).Do("wait 400\nshow");
		Assert.DoesNotContain(fixedPrize, replay);
		Assert.Matches("LabelMessage: (" + Name(UNIT_TYPE.s_zako) + "|" + Name(UNIT_TYPE.s_speed) + "|" + Name(UNIT_TYPE.s_magic) + ")" + Strs.GetMesStr(MESSTR_ID.slime_looking), replay);

		Assert.Contains(fixedPrize, WinBattle(1, 0, 0, () => AreaInfoTable.DebugSetMapClear(1, 0, 0)).Do("wait 400\nshow"));

		Run run = WinBattle(1, 0, 0, () => { owned(); AreaInfoTable.DebugSetMapClear(1, 0, 100); });
		Assert.DoesNotContain(fixedPrize, run.Do("wait 400\nshow"));
		Assert.Equal(0, AreaInfoTable.GetMapClearedLevel(1, 0));
		Assert.False(AreaInfoTable.IsMapOpen(1, 1));
	}
}
