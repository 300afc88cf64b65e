// Save and load across restarts of the player in the same folder (J3), a battle resumed after a
// restart (J8), tiredness falling with the time that passes (J19), and the save rules they rest on.
// A restart is a new Run in the same folder. The clock that SlimeDataTable.UpdateRecover reads is
// System.DateTime.Now against the time it last counted (m_latestUpdateTime, saved with the game):
// the tests let time pass by setting that time back, in memory while playing and before leaving.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests
{
	const string StartBattle = Run.Menu + "\n" + Run.ToTutorialBattle;

	static BattleFlow Battle() { return GameObject.Find("MainFlowObject").GetComponent<BattleFlow>(); }

	// The units on the field, their places and HP, and the turn.
	static string Units()
	{
		BattleFlow bf = Battle();
		string s = "turn " + bf.m_nCurrentTurnNo + ":";
		foreach (UnitData u in bf.UnitDataArray)
			if (u.nType != UNIT_TYPE.vacant) s += " " + u.nType + "@" + u.nPosX + "," + u.nPosZ + " hp" + u.nHP;
		return s;
	}

	// Edits the save file between two runs: each key gets its value, or is removed where the value is null.
	static void EditSave(Run run, Dictionary<string, string> edits)
	{
		string path = Path.Combine(run.m_strDir, "PlayerPrefs.txt");
		List<string> lines = File.ReadAllLines(path).Where(l => !edits.ContainsKey(l.Split('\t')[0])).ToList();
		foreach (KeyValuePair<string, string> kv in edits)
			if (kv.Value != null) lines.Add(kv.Key + "\t" + Uri.EscapeDataString(kv.Value));
		File.WriteAllLines(path, lines);
	}

	// J3: settings changed on the title and a cleared map (with the slime it brought) come back after
	// a restart. Beating the enemies is the battle's part: the test ends the tutorial battle as won.
	[Fact]
	public void ProgressAndSettingsComeBackAfterARestart()
	{
		Run run = new Run();
		run.Do("wait 300\nsend TitleTopObj PushTitleStart\nwait 10\nsend TitleTopObj ReleaseTitleTopButton ButtonOption\nsend TitleTopObj ReleaseTitleTopButton ButtonSetting\nwait 5");
		run.Do("send SettingWinObj ToggleBgm\nsend SettingWinObj ToggleLanguage\nsend SettingWinObj PushBackButton\nsend TitleTopObj ReleaseTitleTopButton ButtonOptionBack\nwait 5");
		run.Do(Run.ToTutorialBattle + "\nclick\nwait 30\nclick\nwait 230");
		Battle().StartGameClear();
		run.Do("wait 150\nsend MainFlowObject PushResultLabel\nwait 40\nsend TutorialWin ClickWin\nwait 300");
		run.Do("send ResultObj PushPrizeMessageWin\nwait 60\nsend UnitWinObj PushConfirm_OK\nwait 100\nsend ResultObj PushPrizeMessageWin\nwait 100\nsend ResultObj CloseMessageWin\nwait 100");
		Assert.Equal(TITLE_MODE.map_sel, GameObject.Find("MainFlowObject").GetComponent<MainFlow>().nTitleMode);
		run.Do("quit");

		string title = new Run(run.m_strDir).Do("wait 300\nshow");
		Assert.Contains("Data load OK", title);
		Assert.Contains("TitleSprite [00_title_jp]", title);
		Assert.False(GameData.m_bBgmON);
		Assert.Equal(0, AreaInfoTable.m_AreaInfo[0].m_MapInfo[0].m_nClearedLevel);
		Assert.Equal(UNIT_TYPE.s_occupy, SlimeDataTable.DataArray[1].nType);
		Assert.Equal(1, GameData.m_nBattleTurn);
	}

	// J8: the battle saved at the start of the slime's turn, left from the pause window, comes back
	// after a restart with the "start from battle" message, the same units in the same places and the
	// same turn. Leaving on that message keeps the saved battle.
	[Fact]
	public void BattleLeftFromThePauseWindowResumesAfterARestart()
	{
		Run run = new Run();
		run.Do(StartBattle + "\nclick\nwait 30\nclick\nwait 230");
		for (int i = 0; i < 8; i++) run.Do("send TutorialWin ClickWin\nwait 40");
		run.Do("send MainFlowObject OpenTurnEndWin\nwait 40\nsend BattleConfirmWin ConfirmYes\nwait 1200");
		string units = Units();
		Assert.StartsWith("turn 2:", units);
		Assert.Contains("PauseWin/PauseItemLabel_3: " + Strs.GetWord(WORD_ID.word_return_title), run.Do("send MainFlowObject CloseMesWin\nwait 40\nsend MainFlowObject CloseMesWin\nwait 40\nsend MainFlowObject CloseMesWin\nwait 40\nkey Escape\nwait 10\nshow"));
		run.Do("quit");

		run = new Run(run.m_strDir);
		Assert.Contains("TitleMesWin/LabelMes: " + Strs.GetMesStr(MESSTR_ID.start_from_battle), run.Do("wait 300\nshow"));
		run.Do("quit");

		run = new Run(run.m_strDir);
		Assert.Contains("TitleMesWin/LabelMes: " + Strs.GetMesStr(MESSTR_ID.start_from_battle), run.Do("wait 300\nshow"));
		string battle = run.Do("send TitleMesWin CloseWin\nwait 300\nshow");
		Assert.Equal(units, Units());
		Assert.Contains("ActionButtonObject", battle);
		Assert.DoesNotContain("TitlePageObj", battle);
	}

	// J19: a tired slime recovers one point per Defs.RecoverTime of time away and of time on the
	// title screens; the power stone bought in the shop makes every slime fresh and keeps it so.
	[Fact]
	public void TirednessFallsWithTimeAwayAndWhilePlaying()
	{
		Run run = new Run();
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("th-TH");	// left where dates count the Buddhist era, back where they do not
		try {
			run.Do("wait 300");
			SlimeDataTable.DataArray[0].fTired = 30;
			SlimeDataTable.m_latestUpdateTime = DateTime.Now.AddSeconds(-2.5 * Defs.RecoverTime);
			run.Do("quit");
		} finally {
			CultureInfo.CurrentCulture = culture;
		}

		run = new Run(run.m_strDir);
		run.Do("wait 300");
		Assert.Equal(27.5f, SlimeDataTable.DataArray[0].fTired, 1);

		SlimeDataTable.m_latestUpdateTime = SlimeDataTable.m_latestUpdateTime.AddSeconds(-Defs.RecoverTime);
		run.Do("wait 1");
		Assert.Equal(26.5f, SlimeDataTable.DataArray[0].fTired, 1);

		GoogleIAB.setTestPaid(true);
		try {
			run.Do("send TitleTopObj PushTitleStart\nwait 10\nsend TitleTopObj ReleaseTitleTopButton ButtonShop\nwait 120\nsend ShopWinObj PushBuy_x0\nwait 60");
		} finally {
			GoogleIAB.setTestPaid(false);
		}
		Assert.Equal(0f, SlimeDataTable.DataArray[0].fTired);
		SlimeDataTable.DataArray[0].AddTiredAfterBattle();	// what a battle's result does to a slime that fought
		Assert.Equal(0f, SlimeDataTable.DataArray[0].fTired);
		run.Do("quit");

		new Run(run.m_strDir).Do("wait 300");
		Assert.True(GameData.IsPowerStoneActive());
		Assert.Equal(0f, SlimeDataTable.DataArray[0].fTired);
	}

	// The header says whether there is a save at all, and an older version shows the update notice
	// once: leaving saves the current version.
	[Fact]
	public void HeaderAndVersionDecideNewGameAndUpdateNotice()
	{
		Run run = new Run();
		Assert.Contains("No save data", run.Do("wait 300\nquit"));

		EditSave(run, new Dictionary<string, string> { { "Version", (Defs.SAVEDATA_VERSION - 1).ToString() } });
		run = new Run(run.m_strDir);
		Assert.Contains("UpdateWinObj/UpdateWinLabel: " + Strs.GetMesStr(MESSTR_ID.updateMes), run.Do("wait 300\nshow"));
		run.Do("wait 130\nsend TitleTopObj CloseUpdateWin\nwait 5\nquit");

		run = new Run(run.m_strDir);
		string title = run.Do("wait 300\nshow");
		Assert.Contains("Data load OK", title);
		Assert.DoesNotContain("UpdateWinLabel", title);
		run.Do("quit");

		EditSave(run, new Dictionary<string, string> { { "Header", null }, { "MD0_0m_nClearedLevel", "2" } });
		Assert.Contains("No save data", new Run(run.m_strDir).Do("wait 300"));
		Assert.Equal(-1, AreaInfoTable.m_AreaInfo[0].m_MapInfo[0].m_nClearedLevel);
	}

	// Keys that an older save lacks fall back as the tables say: the language stays the system's, and
	// an area never saved opens when the last map of the area before it was cleared.
	[Fact]
	public void MissingKeysFallBackAsTheTablesSay()
	{
		Run run = new Run();
		run.Do("wait 300\nquit");
		Assert.False(AreaInfoTable.m_AreaInfo[1].m_bOpen);

		Dictionary<string, string> edits = new Dictionary<string, string> { { "m_bEnglish", null }, { "MD0_0m_nClearedLevel", "2" } };
		foreach (string line in File.ReadAllLines(Path.Combine(run.m_strDir, "PlayerPrefs.txt")))
			if (line.StartsWith("AD1") || line.StartsWith("MD1_")) edits[line.Split('\t')[0]] = null;
		EditSave(run, edits);

		string title = new Run(run.m_strDir, "ja_JP.UTF-8").Do("wait 300\nshow");
		Assert.Contains("TitleSprite [00_title_jp]", title);
		Assert.True(AreaInfoTable.m_AreaInfo[1].m_bOpen);
		Assert.True(AreaInfoTable.m_AreaInfo[1].m_MapInfo[0].m_bOpen);
		Assert.False(AreaInfoTable.m_AreaInfo[1].m_MapInfo[1].m_bOpen);
	}

	// Erasing the save data starts over: the tables are new and leaving saves the new game.
	[Fact]
	public void EraseStartsOver()
	{
		Run run = new Run();
		run.Do("wait 300\nquit");
		EditSave(run, new Dictionary<string, string> { { "MD0_0m_nClearedLevel", "2" }, { "SD1nType", ((int)UNIT_TYPE.s_occupy).ToString() } });

		run = new Run(run.m_strDir);
		run.Do("wait 300");
		Assert.Equal(2, AreaInfoTable.m_AreaInfo[0].m_MapInfo[0].m_nClearedLevel);
		GameObject.Find("MainFlowObject").GetComponent<MainFlow>().EraseSaveData();
		Assert.Equal(-1, AreaInfoTable.m_AreaInfo[0].m_MapInfo[0].m_nClearedLevel);
		run.Do("wait 5\nquit");

		new Run(run.m_strDir).Do("wait 300");
		Assert.Equal(-1, AreaInfoTable.m_AreaInfo[0].m_MapInfo[0].m_nClearedLevel);
		Assert.Equal(UNIT_TYPE.vacant, SlimeDataTable.DataArray[1].nType);
	}
}
