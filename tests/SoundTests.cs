using System;
using UnityEngine;
using Xunit;

public class SoundTests
{

	// The tune the stand-in is playing, or null.
	static string Tune()
	{
		AudioSource a = AudioHandler.bgm.GetComponent<AudioSource>();
		return a.isPlaying ? a.clip.name : null;
	}

	// The effect played last, or null; cleared on reading.
	static string Effect()
	{
		AudioSource a = AudioHandler.se.GetComponent<AudioSource>();
		string s = a.m_LastOneShot != null ? a.m_LastOneShot.name : null;
		a.m_LastOneShot = null;
		return s;
	}

	// J20: the title tune, the battle's tune, the effect of each button, the pause stopping the tune
	// until the pause window closes, and the title tune again back on the title; the speaker prints each.
	[Fact]
	public void EachScreenHasItsTuneAndEachActionItsEffect()
	{
		Run run = new Run();
		Assert.Contains("Sound: play sound/BGM/title\nSound: effect sound/SE/start\n", run.Do(Run.Menu));
		Assert.Equal("title", Tune());
		Assert.Equal("start", Effect());
		run.Do("send TitleTopObj ReleaseTitleTopButton ButtonOption\nwait 5");
		Assert.Equal("click", Effect());
		run.Do("send TitleTopObj ReleaseTitleTopButton ButtonRanking\nwait 5\nsend RankingWinObj PushBackButton\nwait 5");
		Assert.Equal("cancel", Effect());
		run.Do("send TitleTopObj ReleaseTitleTopButton ButtonOptionBack\nwait 5\n" + Run.ToTutorialBattle);
		Assert.Equal("battle_plane", Tune());
		Assert.Contains("Sound: pause sound/BGM/battle_plane", run.Do("key Escape\nwait 2"));
		Assert.Equal("pause", Effect());
		Assert.Null(Tune());
		run.Do("send PauseWin ClosePauseWin\nwait 2");
		Assert.Equal("battle_plane", Tune());
		run.Do("key Escape\nwait 2\nsend PauseWin Return2TitleTop\nwait 2\nsend BattleConfirmWin ConfirmYes\nwait 400");
		Assert.Equal("title", Tune());
	}

	// With BGM and SE off nothing plays, on the title or in the next battle; switched on again from
	// the battle's settings, the battle's tune comes back, not the title's.
	[Fact]
	public void NothingPlaysWhileSwitchedOff()
	{
		Run run = new Run();
		run.Do(Run.Menu + "\nsend TitleTopObj ReleaseTitleTopButton ButtonOption\nwait 5\nsend TitleTopObj ReleaseTitleTopButton ButtonSetting\nwait 5");
		run.Do("send SettingWinObj ToggleSe\nsend SettingWinObj ToggleBgm\nwait 5");
		Assert.Null(Tune());
		Effect();
		Assert.DoesNotContain("Sound:", run.Do("send SettingWinObj PushBackButton\nwait 5\nsend TitleTopObj ReleaseTitleTopButton ButtonOptionBack\nwait 5\n" + Run.ToTutorialBattle + "\nkey Escape\nwait 2"));
		Assert.Null(Tune());
		Assert.Null(Effect());

		run.Do("send PauseWin OpenSetting\nwait 2\nsend SettingWinObj ToggleBgm\nsend SettingWinObj ToggleSe\nwait 2");
		Assert.Null(Tune());
		Assert.Null(Effect());
		run.Do("send SettingWinObj PushBackButton\nwait 100");
		Assert.Equal("cancel", Effect());
		Assert.Equal("battle_plane", Tune());
	}
}
