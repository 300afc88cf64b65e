// J4 area select, J5 map select, J6 squad select: from the menu's Start game to the battle's first frame.
using UnityEngine;
using Xunit;

public class SelectTests
{
	const string Menu = "wait 300\nsend TitleTopObj PushTitleStart\nwait 5\nsend TitleTopObj ReleaseTitleTopButton ButtonGame\nwait 60";

	// The finger goes down on a slime block, moves onto a window or a team place and is lifted there: a drag.
	static string Drag(string block, string win)
	{
		return "tap " + block + "\nsend " + block + " _OnMouseDown\ntap " + win + "\nsend " + block + " _OnMouseRelease\nwait 2";
	}

	// A message as show prints it (line breaks as \n).
	static string Text(MESSTR_ID id)
	{
		return Strs.GetMesStr(id).Replace("\n", "\\n");
	}

	static bool Active(string name)
	{
		GameObject go = Player.Find(name);
		return go != null && go.activeInHierarchy;
	}

	// A player who has cleared the tutorial: area 1 and its first map are open.
	static Run Area1Open()
	{
		Run run = new Run();
		run.Do(Menu);
		AreaInfoTable.SetAreaOpen(1);
		AreaInfoTable.SetMapOpen(1, 0);
		return run;
	}

	static string OpenArea1Map0(Run run)
	{
		return run.Do("send prefabAreaButton(Clone)#1 ReleaseButton\nsend AreaSelectObj PushOK\nwait 60\n" +
			"send MapSelectMarker2(Clone)#0 Select\nclick\nwait 5\nshow");
	}

	// J4: a new user sees the first area open and the others locked, the arrows scroll, an area's
	// explanation opens, and OK opens that area's map select.
	[Fact]
	public void AreaSelectShowsAreasAndOpensMapSelect()
	{
		Run run = new Run();
		string areas = run.Do(Menu + "\nshow");
		Assert.Contains("AreaName#0: " + Strs.GetAreaName(0), areas);
		Assert.Contains("AreaImage#0 [" + Strs.GetAreaImageSpriteName(0, true) + "]", areas);
		Assert.Contains("AreaName#7: " + Strs.GetAreaName(7), areas);
		Assert.Contains("AreaImage#1 [" + Strs.GetAreaImageSpriteName(1, false) + "]", areas);
		Assert.True(Active("AreaSelectObj/ArrowRObj"));
		Assert.False(Active("AreaSelectObj/ArrowLObj"));

		run.Do("send AreaSelectObj PushArrowR\nwait 60");
		Assert.True(Active("AreaSelectObj/ArrowLObj"));
		Assert.Equal(-240f, Player.Find("AreaSelectObj/MainPanel").transform.localPosition.x);
		run.Do("send AreaSelectObj PushArrowL\nwait 60");

		string exp = run.Do("send prefabAreaButton(Clone)#0 ReleaseButton\nwait 2\nshow");
		Assert.Contains("ExpWinObj/ExpWinLabel_title: " + Strs.GetAreaName(0), exp);
		Assert.Contains("ExpWinObj/ExpWinLabel_exp: " + Strs.GetAreaExp(0), exp);
		Assert.Contains("ExpWinButton_OK/ExpWinLabel_OK", exp);

		string map = run.Do("send AreaSelectObj PushOK\nwait 60\nshow");
		Assert.Contains("MapSelectObj/LabelAreaName: " + Strs.GetAreaName(0), map);
		Assert.DoesNotContain("AreaSelectObj", map);
	}

	// J4's rules: a locked area explains itself without OK, the buttons scrolled out of view do not
	// react, and back returns to the menu.
	[Fact]
	public void LockedAndHiddenAreasCannotBeChosenAndBackReturnsToMenu()
	{
		Run run = new Run();
		string locked = run.Do(Menu + "\nsend prefabAreaButton(Clone)#1 ReleaseButton\nwait 2\nshow");
		Assert.Contains("ExpWinLabel_title: " + Strs.GetAreaName(1), locked);
		Assert.DoesNotContain("ExpWinLabel_OK", locked);

		run.Do("send AreaSelectObj PushCancel\nsend AreaSelectObj PushArrowR\nwait 60\nsend prefabAreaButton(Clone)#0 ReleaseButton\nwait 2");
		Assert.False(Active("AreaSelectObj/ExpWinObj"));
		string last = run.Do("send prefabAreaButton(Clone)#7 ReleaseButton\nwait 2\nshow");
		Assert.Contains("ExpWinLabel_finalArea: " + Strs.GetWord(WORD_ID.final_area), last);

		string menu = run.Do("send AreaSelectObj PushCancel\nkey Escape\nwait 5\nshow");
		Assert.Contains("MenuPageObj/Label_m1: " + Strs.GetWord(WORD_ID.word_menu_start), menu);
		Assert.DoesNotContain("AreaSelectObj", menu);
	}

	// J5: the first area's map marker, its explanation with the three tutorial levels, OK starts the
	// tutorial battle (no squad to pick); back steps back to the area select.
	[Fact]
	public void MapSelectExplainsTheMapAndStartsItsBattle()
	{
		Run run = new Run();
		string map = run.Do(Menu + "\nsend prefabAreaButton(Clone)#0 ReleaseButton\nsend AreaSelectObj PushOK\nwait 60\nshow");
		Assert.Contains("MapSelectMarker2(Clone)/LabelMapName: " + AreaInfoTable.GetMapName(0, 0), map);
		Assert.Contains("MapSelectMarker2(Clone)/markerSprite [pin02]", map);
		Assert.Contains("LowBanner_pelrolia/LabelBanner_pelrolia: " + Strs.GetWord(WORD_ID.word_info_pelrolia), map);

		string exp = run.Do("send MapSelectMarker2(Clone)#0 Select\nclick\nwait 5\nshow");
		Assert.Contains("MapExpObj/LabelMapName: " + AreaInfoTable.GetMapName(0, 0), exp);
		Assert.Contains("MapExpObj/LabelMapExp: " + AreaInfoTable.GetMapExp(0, 0, 0), exp);
		Assert.Contains("LevelButtonObj_T/LabelLBtn_T1: " + Strs.GetWord(WORD_ID.word_tuto_lv1), exp);
		Assert.Contains("LevelButtonObj_T/LabelLBtn_T3: " + Strs.GetWord(WORD_ID.word_tuto_lv3), exp);
		Assert.Contains("MapExpObj/Stars/prefabStarSprite(Clone)#0 [00_star02]", exp);
		Assert.DoesNotContain("LevelButtonObj_N", exp);
		Assert.DoesNotContain("MapSelectObj", exp);

		string back = run.Do("key Escape\nwait 5\nkey Escape\nwait 5\nshow");
		Assert.Contains("AreaSelectObj/LabelTitle", back);
		Assert.DoesNotContain("MapSelectObj", back);

		run.Do("send prefabAreaButton(Clone)#0 ReleaseButton\nsend AreaSelectObj PushOK\nwait 60\nsend MapSelectMarker2(Clone)#0 Select\nclick\nwait 5\nsend MapExpObj PushOK\nwait 120");
		Assert.Equal(1, BattleInfoTable.m_nCurrentBattleInfoID);
		Assert.True(GameObject.Find("MainFlowObject").GetComponent<BattleFlow>().m_bTutorialMode);
		Assert.False(Active("UnitSelectObj"));
		Assert.False(Active("MapExpObj"));
	}

	// J5's rules: outside area 0 a locked map tells so, the challenge needs a cleared normal level and
	// its tiers and the beginner choice pick their battle and level for the squad select.
	[Fact]
	public void MapLevelsPickTheirBattle()
	{
		Run run = Area1Open();
		string exp = OpenArea1Map0(run);
		Assert.Contains("LevelButtonObj_N/LabelLBtn_C: " + Strs.GetWord(WORD_ID.word_challenge), exp);
		Assert.DoesNotContain("ChallengeLevelNum", exp);
		Assert.False(Player.Find("MapExpObj/LevelButtonObj_N/ChallengeButton").GetComponent<BoxCollider>().enabled);

		run.Do("send MapExpObj PushBeginner\nwait 2");
		Assert.True(Active("MapExpObj/BeginnerWinObj"));
		run.Do("send MapExpObj CloseBeginnerWin\nsend MapExpObj PushOK\nwait 5");
		Assert.True(AreaInfoTable.m_bBeginnerMode);
		Assert.Equal(4, BattleInfoTable.m_nCurrentBattleInfoID);
		Assert.True(Active("UnitSelectObj"));

		// Back from the squad select comes to the map's explanation again; then to the map select,
		// where a locked map says so.
		run.Do("key Escape\nwait 5\nsend MapExpObj PushCancel\nwait 5\nsend MapSelectMarker2(Clone)#1 Select\nclick\nwait 5");
		Assert.True(Active("MapSelectMarker2(Clone)/infoTag#1"));
		Assert.False(Active("MapSelectMarker2(Clone)/infoTag#0"));
		string ng = run.Do("send MapSelectMarker2(Clone)#1 Select\nclick\nwait 5\nshow");
		Assert.Contains("TitleMesWin/LabelMes: " + Strs.GetMesStr(MESSTR_ID.ng_select_map), ng);
		Assert.Contains("MapSelectMarker2(Clone)/LabelMapName#1: ？？？", ng);

		// The area select marks a cleared area; a map cleared to level 2 shows its stars, the ones past
		// the first in red, and a locked map none.
		AreaInfoTable.DebugSetMapClear(1, 0, 2);
		AreaInfoTable.SetAreaCleared_Normal(1);
		string areas = run.Do("send TitleMesWin CloseWin\nsend MapSelectObj PushBackButton\nwait 5\nshow");
		Assert.Contains("AreaButton(Clone)/SpriteCleared#1 [SpriteCleared]\n", areas);
		Assert.DoesNotContain("SpriteCleared#2", areas);
		string stars = run.Do("send prefabAreaButton(Clone)#1 ReleaseButton\nsend AreaSelectObj PushOK\nwait 60\nshow");
		Assert.Contains("Stars/StarObj_1#0 [StarObj_1]\n", stars);
		Assert.Contains("Stars/StarObj_3#0 [StarObj_3] RGBA(1.000, 0.000, 0.000, 1.000)", stars);
		Assert.DoesNotContain("StarObj_4#0", stars);
		Assert.DoesNotContain("StarObj_1#1", stars);
		exp = run.Do("send MapSelectMarker2(Clone)#0 Select\nclick\nwait 5\nshow");
		Assert.Contains("LevelButtonObj_N/ChallengeLevelNum [10_number3]", exp);
		string tiers = run.Do("send MapExpObj PushChallenge\nwait 2\nshow");
		Assert.Contains("ChallengeWin/ChallengeWinTitle: " + Strs.GetMesStr(MESSTR_ID.title_challenge_win), tiers);
		Assert.Contains("ChallengeWin/LabelCleared_Lv2: CLEAR", tiers);
		Assert.DoesNotContain("LabelCleared_Lv3", tiers);
		run.Do("send MapExpObj PushCLV2\nsend MapExpObj PushOK\nwait 5");
		Assert.False(AreaInfoTable.m_bBeginnerMode);
		Assert.Equal(5, BattleInfoTable.m_nCurrentBattleInfoID);
		Assert.Equal(1, BattleInfoTable.m_nCurrentBattleInfoLevel);
		Assert.Equal(2, AreaInfoTable.m_nCurrentMapLevel);
	}

	// J5's banner row: each opening shows the next of the banners earned by the battles fought, one
	// at a time.
	[Fact]
	public void BannerRowTakesTurns()
	{
		Run run = new Run();
		run.Do(Menu);
		GameData.m_nBattleTurn = 7;
		string open = "send prefabAreaButton(Clone)#0 ReleaseButton\nsend AreaSelectObj PushOK\nwait 60\nshow\nkey Escape\nwait 5";
		string first = run.Do(open), second = run.Do(open), third = run.Do(open);
		Assert.Contains("LabelBanner_pelrolia: " + Strs.GetWord(WORD_ID.word_info_pelrolia), first);
		Assert.Contains("LabelBanner_sns: " + Strs.GetMesStr(MESSTR_ID.req_sns_p), second);
		Assert.DoesNotContain("LabelBanner_pelrolia", second);
		Assert.Contains("LabelBanner_review: " + Strs.GetMesStr(MESSTR_ID.req_googleplay_p), third);
		Assert.DoesNotContain("LabelBanner_sns", third);
	}

	// J6: the owned slimes with their level, two picked and sent: the confirmation, then the battle's
	// first frame with the turn banner and the picked slimes on the field.
	[Fact]
	public void SquadSelectSendsThePickedSlimesToBattle()
	{
		Run run = Area1Open();
		SlimeDataTable.Add(UNIT_TYPE.s_occupy, 3, 1);
		SlimeDataTable.Add(UNIT_TYPE.s_speed, 2, 2);
		run.Do("send prefabAreaButton(Clone)#1 ReleaseButton\nsend AreaSelectObj PushOK\nwait 60\nsend MapSelectMarker2(Clone)#0 Select\nclick\nwait 5");
		string units = run.Do("send MapExpObj PushOK\nwait 5\nshow");
		Assert.Contains("UnitSelectObj/labelTitle: " + Strs.GetMesStr(MESSTR_ID.title_unitselect), units);
		Assert.Contains("RightWin/USBR_00/SpriteUnit [" + Strs.GetUnitSpriteName(UNIT_TYPE.s_occupy, false, UNIT_TYPE.max) + "]", units);
		Assert.Contains("RightWin/USBR_00/LevelNum0 [00_numbermini_white3]", units);
		Assert.Contains("RightWin/USBR_02/LevelNum0 [00_numbermini_white1]", units);
		Assert.Contains("LeftWin/USBL_02/SpriteSheet [06_01]", units);
		Assert.DoesNotContain("USBL_03", units);

		string picked = run.Do(Drag("USBR_00", "USBL_00") + "\n" + Drag("USBR_00", "USBL_01") + "\nshow");
		Assert.Contains("LeftWin/USBL_00/LevelNum0 [00_numbermini_white3]", picked);
		Assert.Contains("LeftWin/USBL_01/LevelNum0 [00_numbermini_white2]", picked);
		Assert.DoesNotContain("USBR_01/SpriteUnit", picked);
		string swapped = run.Do(Drag("USBL_00", "USBL_01") + "\nshow");
		Assert.Contains("LeftWin/USBL_00/LevelNum0 [00_numbermini_white2]", swapped);
		Assert.Contains("LeftWin/USBL_01/LevelNum0 [00_numbermini_white3]", swapped);

		string confirm = run.Do("send UnitSelectObj PushOK\nwait 40\nshow");
		Assert.Contains("TitleConfirmWin/LabelMes: " + Strs.GetMesStr(MESSTR_ID.confirm_sally), confirm);
		string battle = run.Do("send TitleConfirmWin ConfirmYes\nwait 150\nclick\nwait 150\nshow");
		Assert.Contains("TurnMsgObject/prefabMsg(Clone)#0 [sl_s]", battle);
		Assert.DoesNotContain("UnitSelectObj", battle);
		Assert.NotEqual(-1, SlimeDataTable.DataArray[1].nUnitDataOffs);
		Assert.NotEqual(-1, SlimeDataTable.DataArray[2].nUnitDataOffs);
		Assert.Equal(-1, SlimeDataTable.DataArray[0].nUnitDataOffs);
	}

	// J6's rules: the sorts, unpicking, the warnings (none picked, too tired, a type over its limit),
	// a full squad exchanging, the enemy info, and the sally-plus item adding a place.
	[Fact]
	public void SquadSelectSortsWarnsAndTakesTheItem()
	{
		Run run = Area1Open();
		SlimeDataTable.Add(UNIT_TYPE.s_occupy, 3, 5);
		SlimeDataTable.Add(UNIT_TYPE.s_occupy, 2, 3);
		SlimeDataTable.Add(UNIT_TYPE.s_occupy, 4, 4);
		SlimeDataTable.Add(UNIT_TYPE.s_speed, 5, 2);
		SlimeDataTable.Add(UNIT_TYPE.s_speed, 1, 6);
		SlimeDataTable.DataArray[4].SetTired(150);
		OpenArea1Map0(run);
		run.Do("send MapExpObj PushOK\nwait 5");
		string sprite = "USBR_00/SpriteUnit [";
		Assert.Contains(sprite + Strs.GetUnitSpriteName(UNIT_TYPE.s_speed, false, UNIT_TYPE.max), run.Do("show"));
		Assert.True(Active("USBR_00/SpriteTired"));
		Assert.Contains(sprite + Strs.GetUnitSpriteName(UNIT_TYPE.s_zako, false, UNIT_TYPE.max), run.Do("send UnitSelectObj PushTypeSort\nshow"));
		string time = run.Do("send UnitSelectObj PushTimeSort\nshow");
		Assert.Contains("spriteSortButtonTime [06_06_2", time);
		Assert.Contains("USBR_04/LevelNum0 [00_numbermini_white5]", time);

		Assert.Contains("TitleMesWin/LabelMes: " + Strs.GetMesStr(MESSTR_ID.select_unit), run.Do("send UnitSelectObj PushOK\nwait 2\nshow"));
		string tired = run.Do("send TitleMesWin CloseWin\n" + Drag("USBR_04", "LeftWin") + "\nshow");
		Assert.Contains("TitleMesWin/LabelMes: " + Strs.GetUnitTypeName(UNIT_TYPE.s_speed) + Strs.GetMesStr(MESSTR_ID.too_tired), tired);

		// Newest first the list is speed, the occupy slimes joined at 5, 4 and 3, tired speed, zako; the
		// occupy slime joined at 5 is dragged too.
		string middle = run.Do("send TitleMesWin CloseWin\n" + Drag("USBR_01", "USBL_00") + "\nshow");
		Assert.Contains("LeftWin/USBL_00/LevelNum0 [00_numbermini_white3]", middle);
		Assert.DoesNotContain("UnitWinObj", middle);
		run.Do(Drag("USBR_02", "USBL_01"));
		string limit = run.Do(Drag("USBR_01", "USBL_02") + "\nshow");
		Assert.Contains("TitleMesWin/LabelMes: " + Strs.GetUnitTypeName(UNIT_TYPE.s_occupy) + Strs.GetMesStr(MESSTR_ID.over_sally_num), limit);

		// In a full squad a slime dropped on a picked one takes its place.
		string full = run.Do("send TitleMesWin CloseWin\n" + Drag("USBR_03", "USBL_02") + "\n" + Drag("USBR_00", "USBL_01") + "\nshow");
		Assert.Contains("LeftWin/USBL_02/SpriteUnit [" + Strs.GetUnitSpriteName(UNIT_TYPE.s_zako, false, UNIT_TYPE.max), full);
		Assert.Contains("LeftWin/USBL_01/SpriteUnit [" + Strs.GetUnitSpriteName(UNIT_TYPE.s_speed, false, UNIT_TYPE.max), full);
		Assert.Contains("RightWin/USBR_01/SpriteUnit [" + Strs.GetUnitSpriteName(UNIT_TYPE.s_occupy, false, UNIT_TYPE.max), full);
		Assert.DoesNotContain("TitleMesWin", full);
		string unpicked = run.Do(Drag("USBL_02", "RightWin") + "\nshow");
		Assert.Contains("LeftWin/USBL_02/SpriteSheet [06_01]", unpicked);
		Assert.DoesNotContain("USBL_02/SpriteUnit", unpicked);

		string enemy = run.Do("send UnitSelectObj OpenEnemyInfoWin\nwait 2\nshow");
		Assert.Contains("EnemyInfoWin/prefabUnitSprite(Clone)#1 [" + Strs.GetUnitSpriteName(BattleInfoTable.DataArray[4].EnemyInfoArray[1].type, false, UNIT_TYPE.max) + "]", enemy);
		Assert.DoesNotContain("EnemyInfoWin", run.Do("key Escape\nwait 2\nshow"));

		Assert.Contains("TitleConfirmWin/LabelMes: " + Text(MESSTR_ID.no_sallyplus), run.Do("send UnitSelectObj CheckUseItem\nwait 2\nshow"));
		GameData.AddItem(ITEM_TYPE.sallyplus, 1);
		string plus = run.Do("wait 40\nsend TitleConfirmWin ConfirmNo\nwait 2\nsend UnitSelectObj CheckUseItem\nwait 40\nsend ItemUseWin ConfirmYes\nwait 2\nshow");
		Assert.Contains("TitleMesWin/LabelMes: " + Text(MESSTR_ID.use_sallyplus), plus);
		Assert.Contains("LeftWin/USBL_03/SpriteSheet [06_01]", plus);
		Assert.Equal(0, GameData.GetItemNum(ITEM_TYPE.sallyplus));
		run.Do("send TitleMesWin CloseWin\nkey Escape\nwait 5");
		Assert.Equal(1, GameData.GetItemNum(ITEM_TYPE.sallyplus));
	}
}
