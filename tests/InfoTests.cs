using Xunit;

public class InfoTests
{
	// J18: the information page's labels; each link prints its address; the other-games list opens,
	// its game buttons print their store pages and its back returns to the page; a result's share
	// prints the clear text with the map's name.
	[Fact]
	public void LinksPrintAddressesAndGameListReturnsToInfoPage()
	{
		Run run = Run.AtMenu();
		string info = run.Do("send TitleTopObj ReleaseTitleTopButton ButtonOption\nwait 10\nsend TitleTopObj ReleaseTitleTopButton ButtonInfo\nwait 10\nshow");
		Assert.Contains("InfoWinObj/LabelTitle: " + Strs.GetWord(WORD_ID.word_menu_information), info);
		Assert.Contains("InfoWinObj/Label_pelrolia: " + Strs.GetWord(WORD_ID.word_info_pelrolia), info);
		Assert.DoesNotContain("Label_app", info);
		Assert.DoesNotContain("OptionPageObj", info);

		string links = run.Do("send InfoWinObj PushButtons ButtonBlog\nsend InfoWinObj PushButtons ButtonWebHelp\nsend InfoWinObj PushButtons ButtonFaceBook\nsend InfoWinObj PushButtons ButtonHP\nsend InfoWinObj PushButtons ButtonTwitter");
		Assert.Equal(5, links.Split("OpenURL: http").Length - 1);

		string list = run.Do("send InfoWinObj PushButtons PelroliaButton\nwait 10\nshow\nsend MainFlowObject OpenAlien\nsend MainFlowObject OpenMao\nsend MainFlowObject OpenAKB");
		Assert.Contains("PelroliaGameListObj/LabelExp_alien: " + Strs.GetMesStr(MESSTR_ID.exp_alien), list);
		Assert.DoesNotContain("InfoWinObj", list);
		Assert.Equal(3, list.Split("OpenURL: https://play.google.com/").Length - 1);

		string back = run.Do("key Escape\nwait 10\nshow");
		Assert.Contains("InfoWinObj/LabelTitle", back);
		Assert.DoesNotContain("PelroliaGameListObj", back);

		string share = run.Do("send ResultObj PushSNSButton");
		string map = AreaInfoTable.GetMapName(AreaInfoTable.m_nCurrentAreaID, AreaInfoTable.m_nCurrentMapID);
		Assert.Contains("SocialConnector: share \"｢" + map + "｣ " + Strs.GetWord(WORD_ID.word_level_normal) + Strs.GetWord(WORD_ID.word_clear), share);
	}

	// Opened from the map select's banner, the list's back returns to the map select.
	[Fact]
	public void GameListFromMapSelectBannerReturnsToMapSelect()
	{
		Run run = Run.AtMenu();
		string map = run.Do("send TitleTopObj ReleaseTitleTopButton ButtonGame\nwait 30\nsend prefabAreaButton(Clone)#0 ReleaseButton\nsend AreaSelectObj PushOK\nwait 100\nshow");
		Assert.Contains("LabelBanner_pelrolia: " + Strs.GetWord(WORD_ID.word_info_pelrolia), map);

		string list = run.Do("send MapSelectObj PushPelroliaButton\nwait 10\nshow");
		Assert.Contains("PelroliaGameListObj/LabelTitle", list);
		Assert.DoesNotContain("MapSelectObj", list);

		string back = run.Do("send PelroliaGameListObj PushBackButton\nwait 30\nshow");
		Assert.Contains("MapSelectObj/LabelAreaName", back);
		Assert.Contains("LabelBanner_pelrolia", back);
		Assert.DoesNotContain("PelroliaGameListObj", back);
		Assert.DoesNotContain("InfoWinObj", back);
	}
}
