using UnityEngine;
using Xunit;

public class RankingTests
{
	const string Ranking = "send TitleTopObj ReleaseTitleTopButton ButtonOption\nwait 5\nsend TitleTopObj ReleaseTitleTopButton ButtonRanking\nwait 5";
	const string MapSelect = "send TitleTopObj ReleaseTitleTopButton ButtonGame\nwait 30\nsend prefabAreaButton(Clone)#0 ReleaseButton\nsend AreaSelectObj PushOK\nwait 100";

	static bool Banner(Run run)
	{
		return run.Do("show").Contains("DummyAdBanner [DummyAdBanner]");
	}

	// J17: the ranking window shows the points of the cleared maps and each area's maps with their
	// cleared level; the leaderboard button signs the local player in and prints the board with that
	// total, the achievements button the achievements earned in the save; back returns to the option page.
	[Fact]
	public void ShowsPointsPerAreaAndTheBoardsPrintThem()
	{
		Run run = Run.AtMenu();
		// Maps cleared: Green Hills' first at normal (1 point) and second at level 3 (7 points),
		// Stone Valley's first at easy (no points); the tutorial's achievement earned.
		AreaInfoTable.SetAreaOpen(1);
		AreaInfoTable.SetMapOpen(1, 0);
		AreaInfoTable.SetMapOpen(1, 1);
		AreaInfoTable.DebugSetMapClear(1, 0, 0);
		AreaInfoTable.DebugSetMapClear(1, 1, 3);
		AreaInfoTable.SetAreaOpen(2);
		AreaInfoTable.SetMapOpen(2, 0);
		AreaInfoTable.DebugSetMapClear(2, 0, 100);
		GameData.m_bAchivementResult_local[(int)ACHIEVEMENT_TYPE.tutorial] = true;

		string win = run.Do(Ranking + "\nshow");
		Assert.Contains("RankingWinObj/RankingNum_0 [" + EtcFunc.GetNumberSpriteName(8, NUMBER_TYPE.menu_24) + "]", win);
		Assert.Contains("labelAreaName#0: " + Strs.GetAreaName(1), win);
		Assert.Contains("labelMapName1#0: " + AreaInfoTable.GetMapName(1, 0), win);
		Assert.Contains("labelMapStatus1#0: " + Strs.GetWord(WORD_ID.word_normal), win);
		Assert.Contains("labelMapStatus2#0: Lv.3", win);
		Assert.Contains("labelMapName3#0: ----", win);
		Assert.Contains("labelMapStatus1#1: " + Strs.GetWord(WORD_ID.word_easy), win);
		Assert.Contains("labelAreaName#2: " + Strs.GetAreaName(3), win);
		Assert.DoesNotContain("labelAreaName#3", win);

		string board = run.Do("send RankingWinObj PushRankingButton\nwait 3\nshow");
		Assert.Contains("leaderboard\n  1. local player  8", board);
		Assert.DoesNotContain("TitleMesWin", board);
		Assert.False(AdAccess.m_bSocialBusy);
		Assert.Contains("SignInService: achievements: tutorial", run.Do("send RankingWinObj PushAchievementButton\nwait 3"));

		string option = run.Do("key Escape\nwait 5\nshow");
		Assert.DoesNotContain("RankingWinObj", option);
		Assert.Contains("OptionPageObj/Label_s2: " + Strs.GetWord(WORD_ID.word_menu_ranking), option);
	}

	// The banner placeholder: hidden on the title, shown on map select, hidden while a map's
	// explanation is open, shown in the battle and hidden in the settings opened from it. The
	// settings' ad switch shows only ON and changes nothing until a purchase unlocks it; switched
	// off, the banner stays hidden on map select and in the battle, and stays off after a restart.
	[Fact]
	public void BannerShowsWhereTheScreensAskUnlessSwitchedOff()
	{
		Run run = Run.AtMenu();
		Assert.False(Banner(run));
		run.Do(MapSelect);
		Assert.True(Banner(run));
		run.Do("send MapSelectMarker2(Clone)#0 Select\nclick\nwait 60");
		Assert.False(Banner(run));
		run.Do("send MapExpObj PushOK\nwait 300");
		Assert.True(Banner(run));
		run.Do("key Escape\nwait 2\nsend PauseWin OpenSetting\nwait 2");
		Assert.False(Banner(run));

		string locked = run.Do("send SettingWinObj ToggleAd\nwait 1\nshow");
		Assert.Contains("SettingWinObj/labelAdSetting: ON\n", locked);
		Assert.Contains("SettingWinObj/labelAdExp: ", locked);
		Assert.False(GameData.m_bAdOff);
		run.Do("send SettingWinObj PushBackButton\nwait 2");
		Assert.True(Banner(run));

		// What a purchase in the shop unlocks.
		GameData.m_bEnabelAdOff = true;
		string off = run.Do("key Escape\nwait 2\nsend PauseWin OpenSetting\nwait 2\nsend SettingWinObj ToggleAd\nwait 1\nshow");
		Assert.Contains("SettingWinObj/labelAdSetting: [808080]ON [FFFFFF]OFF", off);
		Assert.DoesNotContain("labelAdExp", off);
		run.Do("send SettingWinObj PushBackButton\nwait 2");
		Assert.False(Banner(run));
		run.Do("key Escape\nwait 2\nsend PauseWin Return2TitleTop\nwait 2\nsend BattleConfirmWin ConfirmYes\nwait 400\nquit");

		Run again = new Run(run.m_strDir);
		again.Do(Run.Menu + "\n" + MapSelect);
		Assert.True(GameData.m_bAdOff);
		Assert.False(Banner(again));
	}

	// Achievements: the last tutorial level won earns the tutorial achievement (the result checks it);
	// the signed-in player's service is told of it once.
	[Fact]
	public void EarnedAchievementIsReportedOnce()
	{
		Run run = Run.AtMenu();
		run.Do(Ranking + "\nsend RankingWinObj PushAchievementButton\nwait 3\nkey Escape\nwait 5\nsend TitleTopObj ReleaseTitleTopButton ButtonOptionBack\nwait 5");
		Assert.True(AdAccess.m_bSignedIn);
		// The first two tutorial levels are cleared.
		AreaInfoTable.DebugSetMapClear(0, 0, 1);
		run.Do(MapSelect + "\nsend MapSelectMarker2(Clone)#0 Select\nclick\nwait 60\nsend MapExpObj PushLevel3\nsend MapExpObj PushOK\nwait 300");
		// The battle's win (the battle's own test plays one) and its result.
		string result = run.Do("send MainFlowObject StartGameClear\nwait 200\nsend MainFlowObject PushResultLabel\nwait 60\n" +
			"send TutorialWin ClickWin\nwait 30\nsend TutorialWin ClickWin\nwait 30\nsend TutorialWin ClickWin\nwait 400\n" + Ranking + "\nsend RankingWinObj PushAchievementButton\nwait 3");
		Assert.True(AreaInfoTable.IsAreaCleared(0));
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(result, "achievement unlocked: tutorial"));
		Assert.Contains("SignInService: achievements: tutorial", result);
	}
}
