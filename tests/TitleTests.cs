using Xunit;

public class TitleTests
{
	// J1: the logo, then the title page with the version and the title sprite for the language.
	[Fact]
	public void StartShowsTitlePageInTheSystemLanguage()
	{
		string en = new Run().Do("wait 60\nshow");
		Assert.DoesNotContain("TitleSprite", en);
		en = new Run().Do("wait 300\nshow");
		Assert.Contains("LabelVersion: Ver.4.01", en);
		Assert.Contains("TitleSprite [00_title_en]", en);

		string ja = new Run(null, "ja_JP.UTF-8").Do("wait 300\nshow");
		Assert.Contains("TitleSprite [00_title_jp]", ja);
	}

	// J2: start leads to the menu, Option to the option page, back steps back and on the title asks to
	// quit, whose Yes ends the program.
	[Fact]
	public void MenusStepBackAndQuit()
	{
		Run run = new Run();
		run.Do("wait 300\nsend TitleTopObj PushTitleStart\nwait 5");
		string menu = run.Do("show");
		Assert.Contains("MenuPageObj/Label_m1: " + Strs.GetWord(WORD_ID.word_menu_start), menu);
		Assert.Contains("MenuPageObj/Label_m6: " + Strs.GetWord(WORD_ID.word_menu_returntitle), menu);
		Assert.DoesNotContain("TitleSprite", menu);

		string option = run.Do("send TitleTopObj ReleaseTitleTopButton ButtonOption\nwait 5\nshow");
		Assert.Contains("OptionPageObj/Label_s1: " + Strs.GetWord(WORD_ID.word_menu_settings), option);
		Assert.DoesNotContain("MenuPageObj", option);

		string title = run.Do("key Escape\nkey Escape\nwait 5\nshow");
		Assert.Contains("TitleSprite [00_title_en]", title);
		Assert.DoesNotContain("OptionPageObj", title);

		string quit = run.Do("key Escape\nwait 60\nshow");
		Assert.Contains("TitleConfirmWin/LabelMes: " + Strs.GetMesStr(MESSTR_ID.terminate_app), quit);
		run.Do("send TitleConfirmWin ConfirmYes\nwait 1");
		Assert.True(run.m_Player.m_bQuit);
	}
}
