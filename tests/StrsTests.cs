using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

public class StrsTests
{
	// Each screen: the commands that lead to it from the one before, and labels it must show.
	static readonly string[,] s_Screens = {
		{ "option", "send SettingWinObj PushBackButton\nwait 5", "Label_st Label_s1 Label_s2 Label_s3 Label_s4 Label_s5" },
		{ "menu", "send TitleTopObj ReleaseTitleTopButton ButtonOptionBack\nwait 5", "Label_mt Label_m1 Label_m2 Label_m3 Label_m4 Label_m5 Label_m6" },
		{ "title", "send TitleTopObj ReleaseTitleTopButton ButtonBack\nwait 5", "LabelVersion" },
		{ "area select", "send TitleTopObj PushTitleStart\nwait 10\nsend TitleTopObj ReleaseTitleTopButton ButtonGame\nwait 30\nsend prefabAreaButton(Clone)#1 ReleaseButton\nwait 5", "AreaSelectObj/LabelTitle ExpWinLabel_title ExpWinLabel_exp ExpWinLabel_OK" },
		{ "map select", "send AreaSelectObj PushOK\nwait 100", "MapSelectObj/LabelAreaName LabelMapName#0 LabelBtnBack" },
		{ "map explanation", "send MapSelectMarker2(Clone)#0 Select\nclick\nwait 60", "MapExpObj/LabelMapName LabelMapExp LabelLBtn_N LabelOK" },
		{ "squad select", "send MapExpObj PushOK\nwait 60", "UnitSelectObj/labelTitle labelBtnOK labelTitleRight" },
		{ "battle", "send UnitSelectObj PushBackButton\nwait 60\nsend MapSelectObj PushBackButton\nwait 60\nsend prefabAreaButton(Clone)#0 ReleaseButton\nsend AreaSelectObj PushOK\nwait 100\nsend MapSelectMarker2(Clone)#0 Select\nclick\nwait 60\nsend MapExpObj PushOK\nwait 300", "ConvWin_Label SW_LabelName" },
		{ "result", "send MainFlowObject StartGameClear\nwait 200\nsend MainFlowObject PushResultLabel\nwait 60\nsend TutorialWin ClickWin\nwait 400", "LabelMessage" },
	};

	// Runs the screens in one language (switched in the settings first for Japanese) and returns
	// what each screen shows.
	static List<string> Screens(bool bJapanese)
	{
		Run run = new Run();
		run.Do("wait 300");
		// Green Hills' first map is open, for squad select.
		AreaInfoTable.SetAreaOpen(1);
		AreaInfoTable.SetMapOpen(1, 0);
		run.Do("send TitleTopObj PushTitleStart\nwait 10\nsend TitleTopObj ReleaseTitleTopButton ButtonOption\nwait 5\nsend TitleTopObj ReleaseTitleTopButton ButtonSetting\nwait 5");
		if (bJapanese) run.Do("send SettingWinObj ToggleLanguage");
		else run.Do("wait 1");
		List<string> screens = new List<string>();
		for (int i = 0; i < s_Screens.GetLength(0); ++i)
			screens.Add(run.Do(s_Screens[i, 1] + "\nshow"));
		return screens;
	}

	// The labels of a screen, path to text.
	static Dictionary<string, string> Labels(string show)
	{
		Dictionary<string, string> labels = new Dictionary<string, string>();
		foreach (string line in show.Split('\n'))
		{
			int colon = line.IndexOf(": ");
			if (colon > 0 && !line.StartsWith("Sound: ")) labels[line.Substring(0, colon)] = line.Substring(colon + 2);
		}
		return labels;
	}

	static bool HasJapanese(string s)
	{
		return Regex.IsMatch(s, "[\u3040-\u30ff\u4e00-\u9fff]");
	}

	// Every label on the title, menu, option, area select, map select, squad select, battle and
	// result screens holds a text, never empty and never an id's name; in English no Japanese,
	// and after switching to Japanese in the settings the same labels, each word text translated.
	[Fact]
	public void EveryScreenHoldsItsTextsInBothLanguages()
	{
		List<string> enShow = Screens(false);
		List<string> jaShow = Screens(true);
		HashSet<string> ids = new HashSet<string>(Enum.GetNames(typeof(MESSTR_ID)));
		ids.UnionWith(Enum.GetNames(typeof(WORD_ID)));
		Assert.Contains("TitleSprite [00_title_en]", enShow[2]);
		Assert.Contains("TitleSprite [00_title_jp]", jaShow[2]);
		for (int i = 0; i < enShow.Count; ++i)
		{
			string screen = s_Screens[i, 0];
			Dictionary<string, string> en = Labels(enShow[i]), ja = Labels(jaShow[i]);
			foreach (string need in s_Screens[i, 2].Split(' '))
			{
				Assert.True(Find(en, need) != null, screen + ": no " + need + " in English");
				Assert.True(Find(ja, need) != null, screen + ": no " + need + " in Japanese");
			}
			Assert.Equal(new SortedSet<string>(en.Keys), new SortedSet<string>(ja.Keys));
			foreach (KeyValuePair<string, string> l in en)
			{
				string j = ja[l.Key];
				Assert.False(l.Value.Trim() == "" || ids.Contains(l.Value), screen + ": " + l.Key + " is '" + l.Value + "'");
				Assert.False(j.Trim() == "" || ids.Contains(j), screen + ": " + l.Key + " is '" + j + "'");
				Assert.False(HasJapanese(l.Value), screen + ": " + l.Key + " in English is '" + l.Value + "'");
				if (Regex.IsMatch(l.Value, "[a-z]{3}"))
					Assert.True(HasJapanese(j), screen + ": " + l.Key + " in Japanese is '" + j + "'");
			}
		}
	}

	static string Find(Dictionary<string, string> labels, string end)
	{
		foreach (string path in labels.Keys)
			if (path == end || path.EndsWith("/" + end)) return path;
		return null;
	}
}
