/*
 * Drives the settings window through the player's commands, reached two ways: from the menu's
 * option page, and from a running battle's pause window. Each test starts a fresh Run and checks
 * the printed scene and game flags after each toggle. The first test also quits and starts again
 * in the same folder to check that the choices are kept.
 */
using UnityEngine;
using Xunit;

public class SettingsTests
{
	/// <summary>
	/// Goes from the menu to the option page and then to the settings window, and waits after each
	/// step so the next window is open before the next command.
	/// </summary>
	const string Settings = Run.Menu + "\nsend TitleTopObj ReleaseTitleTopButton ButtonOption\nwait 5\nsend TitleTopObj ReleaseTitleTopButton ButtonSetting\nwait 5";
	const string Battle = Run.Menu + "\n" + Run.ToTutorialBattle;

	// J14: the switches show; Japanese switches the labels and the option page behind; high speed
	// toggles; the choices come back after a restart in the same folder.
	[Fact]
	public void SwitchesLanguageAndSpeedAndKeepsThem()
	{
		Run run = new Run();
		string en = run.Do(Settings + "\nshow");
		string title = Strs.GetWord(WORD_ID.word_menu_settings);
		Assert.Contains("SettingWinObj/labelTitle: " + title, en);
		// In each switch label, the text after [808080] is the choice not in force.
		Assert.Contains("SettingWinObj/labelBgmSetting: ON [808080]OFF", en);
		Assert.Contains("SettingWinObj/labelLanguageSetting: [808080]Japanese [FFFFFF]English", en);
		Assert.Contains("SettingWinObj/labelHighSpeedSetting: [808080]ON [FFFFFF]OFF", en);

		string ja = run.Do("send SettingWinObj ToggleLanguage\nsend SettingWinObj ToggleHighSpeed\nwait 1\nshow");
		Assert.NotEqual(title, Strs.GetWord(WORD_ID.word_menu_settings));
		Assert.Contains("SettingWinObj/labelTitle: " + Strs.GetWord(WORD_ID.word_menu_settings), ja);
		// The message's line breaks are escaped because show prints a break as the two characters
		// \n.
		Assert.Contains("SettingWinObj/labelHighSpeedExp: " + Strs.GetMesStr(MESSTR_ID.exp_highspeed).Replace("\n", "\\n"), ja);
		Assert.Contains("SettingWinObj/labelLanguageSetting: Japanese [808080]English", ja);
		Assert.Contains("SettingWinObj/labelHighSpeedSetting: ON [808080]OFF", ja);
		Assert.True(GameData.m_bHighSpeedMode);

		string option = run.Do("send SettingWinObj PushBackButton\nwait 5\nshow");
		Assert.DoesNotContain("SettingWinObj", option);
		Assert.Contains("OptionPageObj/Label_s1: " + Strs.GetWord(WORD_ID.word_menu_settings), option);
		run.Do("quit");

		Run again = new Run(run.m_strDir);
		string back = again.Do(Settings + "\nshow");
		// Run starts with LANG set to English, so false here means the saved choice wins over the
		// system's language.
		Assert.False(GameData.m_bEnglish);
		Assert.Contains("SettingWinObj/labelLanguageSetting: Japanese [808080]English", back);
		Assert.Contains("SettingWinObj/labelHighSpeedSetting: ON [808080]OFF", back);
	}

	// J14 from a battle: the pause window's Settings hides the battle, the switches work there, and
	// back (button or back key) returns to the running battle, not to the option page.
	[Fact]
	public void OpenedFromBattleReturnsToBattle()
	{
		Run run = new Run();
		run.Do(Battle);
		string setting = run.Do("key Escape\nwait 2\nsend PauseWin OpenSetting\nwait 2\nshow");
		Assert.Contains("SettingWinObj/labelBgmSetting: ON [808080]OFF", setting);
		Assert.DoesNotContain("TurnXButtonSprite", setting);
		Assert.DoesNotContain("PauseWin", setting);

		string battle = run.Do("send SettingWinObj ToggleHighSpeed\nsend SettingWinObj PushBackButton\nwait 2\nshow");
		Assert.True(GameData.m_bHighSpeedMode);
		Assert.DoesNotContain("SettingWinObj", battle);
		Assert.DoesNotContain("PauseWin", battle);
		Assert.DoesNotContain("OptionPageObj", battle);
		Assert.Contains("ConvWin_Label", battle);
		// A scale of 1 shows the pause window has not left the battle stopped.
		Assert.Equal(1f, Time.timeScale);

		// Checks that the back key returns to the battle in the same way as the back button.
		battle = run.Do("key Escape\nwait 2\nsend PauseWin OpenSetting\nwait 2\nkey Escape\nwait 2\nshow");
		Assert.DoesNotContain("SettingWinObj", battle);
		Assert.Contains("ConvWin_Label", battle);
	}
}
