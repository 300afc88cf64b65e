/*
 * Drives the game through a Run's text script and checks both the listing that show returns and
 * the shared tables the script changed; send calls a named method on a named object, wait lets
 * time pass, and key and click feed input. Each test starts from Run.AtMenu and seeds
 * SlimeDataTable, GameData or UnitTypeTable before the first send that builds a screen, so the
 * screen is built from the seeded values. Rows are named UB_00 onward in display order, so every
 * row assertion depends on the sort in force.
 */
using UnityEngine;
using Xunit;

public class SlimeScreensTests
{
	// A text as show prints it.
	static string Shown(string text)
	{
		// show prints a line break as a backslash followed by n, so an expected text that holds
		// line breaks must pass through here before Contains can match it.
		return text.Replace("\n", "\\n");
	}

	static string Open(Run run, string block)
	{
		// Sends the press and then the release to the named row, as a tap does, waits 2 and
		// returns the listing, so the caller sees whatever window the tap opened.
		return run.Do("send " + block + " _OnMouseDown\nsend " + block + " _OnMouseRelease\nwait 2\nshow");
	}

	// J12: the list sorted by level, a slime's details, a potion on a tired slime, the shop and back
	// when none is left, and a release that takes the slime off the list.
	[Fact]
	public void SlimeListShowsDetailsUsesPotionAndReleases()
	{
		Run run = Run.AtMenu();
		SlimeDataTable.Add(UNIT_TYPE.s_speed, 5, 1);
		SlimeDataTable.Add(UNIT_TYPE.s_magic, 12, 2);
		// Tiredness 150 is above 100, where the third test shows recovery time starts to count, so
		// both added slimes are tired while the slime at index 0 stays fresh.
		SlimeDataTable.DataArray[1].fTired = 150;
		SlimeDataTable.DataArray[2].fTired = 150;
		GameData.SetItemNum(ITEM_TYPE.potion, 1);

		// Type sort is pressed before level sort, so the listing is checked in level order: level
		// 12 s_magic at UB_00, level 5 s_speed at UB_01, the slime at index 0 last.
		string list = run.Do("send TitleTopObj ReleaseTitleTopButton ButtonSlime\nwait 5\nsend UnitInfoObj PushTypeSort\nsend UnitInfoObj PushLevelSort\nshow");
		Assert.Contains("UnitInfoObj/LabelTitle: " + Strs.GetWord(WORD_ID.word_menu_unitinfo), list);
		Assert.Contains("UB_00/SpriteUnit [slime04]", list);
		Assert.Contains("UB_01/SpriteUnit [slime03]", list);
		Assert.Contains("UB_02/SpriteUnit [slime01]", list);
		Assert.Contains("UB_00/SpriteTired [SpriteTired]", list);
		Assert.DoesNotContain("UB_02/SpriteTired", list);
		Assert.Contains("SortButtonLevel [06_04_2_en]", list);

		// In level order UB_00 holds the tired s_magic slime, so its window must name that type
		// and show the recovery label but no occupy title.
		string win = Open(run, "UB_00");
		Assert.DoesNotContain("UnitInfoObj", win);
		Assert.Contains("UnitWinObj/slimeTypeLabel: " + Strs.GetUnitTypeName(UNIT_TYPE.s_magic), win);
		Assert.Contains("UnitWinObj/UnitSkillLabel: " + Strs.GetAbilityName(UnitTypeTable.DataArray[(int)UNIT_TYPE.s_magic].nAbility), win);
		Assert.Contains("LabelRecoverTime: " + Strs.GetWord(WORD_ID.word_recovertime), win);
		Assert.DoesNotContain("LabelOccupyTitle", win);

		string use = run.Do("send UnitWinObj CheckUseItem\nwait 2\nshow");
		Assert.Contains("ItemUseWin/LabelNum: x1", use);
		// Confirming spends the only potion and sets the s_magic slime's tiredness to 0; the
		// message is the type name joined directly to the use_potion text, and the recovery label
		// is gone since the slime is no longer tired.
		string used = run.Do("send ItemUseWin ConfirmYes\nwait 2\nshow");
		Assert.Equal(0f, SlimeDataTable.DataArray[2].fTired);
		Assert.Equal(0, GameData.GetItemNum(ITEM_TYPE.potion));
		Assert.Contains("TitleMesWin/LabelMes: " + Strs.GetUnitTypeName(UNIT_TYPE.s_magic) + Strs.GetMesStr(MESSTR_ID.use_potion), used);
		Assert.DoesNotContain("LabelRecoverTime", used);

		run.Do("send TitleMesWin CloseWin\nsend UnitWinObj Close");
		Open(run, "UB_01");
		// UB_01 is the tired s_speed slime and no potion is left, so CheckUseItem asks through
		// TitleConfirmWin, and Yes replaces the slime window with the shop.
		string shop = run.Do("send UnitWinObj CheckUseItem\nwait 40\nsend TitleConfirmWin ConfirmYes\nwait 2\nshow");
		Assert.Contains("ShopWinObj/LabelTitle", shop);
		Assert.DoesNotContain("UnitWinObj", shop);
		// Escape closes the shop and must bring back the same slime's window rather than the list.
		string back = run.Do("key Escape\nwait 2\nshow");
		Assert.Contains("UnitWinObj/slimeTypeLabel: " + Strs.GetUnitTypeName(UNIT_TYPE.s_speed), back);
		Assert.DoesNotContain("ShopWinObj", back);

		// Dropping sets DataArray[1] to vacant; the list keeps two rows, so the index 0 slime
		// moves up to UB_01 and UB_02 disappears.
		string gone = run.Do("send UnitWinObj OpenDropConfirm\nwait 40\nsend TitleConfirmWin ConfirmYes\nwait 2\nshow");
		Assert.Equal(UNIT_TYPE.vacant, SlimeDataTable.DataArray[1].nType);
		Assert.Contains("UB_01/SpriteUnit [slime01]", gone);
		Assert.DoesNotContain("UB_02", gone);
		Assert.DoesNotContain("UnitWinObj", gone);
	}

	// The list's rules: occupying slimes rank first by level and by the type they occupy as, the
	// time sort puts the newest first, letting go of the occupied unit brings the slime back, and
	// the scroll steps a row and stops at the last one.
	[Fact]
	public void ListSortsOccupyingSlimesAndScrollsToTheLastRow()
	{
		Run run = Run.AtMenu();
		SlimeDataTable.Add(UNIT_TYPE.s_speed, 5, 2);
		SlimeDataTable.Add(UNIT_TYPE.s_occupy, 2, 1);
		// Index 2 is set to occupy a farmer for 2 turns, so its row shows an oc_ sprite; the three
		// orders below put that row at UB_00, UB_02 and UB_01 in turn.
		SlimeDataTable.DataArray[2].nOccupyingTurn = 2;
		SlimeDataTable.DataArray[2].nOccupyUnitType = UNIT_TYPE.farmer;
		string level = run.Do("send TitleTopObj ReleaseTitleTopButton ButtonSlime\nwait 2\nshow");
		Assert.Contains("UB_00/SpriteUnit [oc_", level);
		Assert.Contains("UB_01/SpriteUnit [slime03]", level);
		string type = run.Do("send UnitInfoObj PushTypeSort\nshow");
		Assert.Contains("UB_00/SpriteUnit [slime01]", type);
		Assert.Contains("UB_02/SpriteUnit [oc_", type);
		string time = run.Do("send UnitInfoObj PushTimeSort\nshow");
		Assert.Contains("UB_01/SpriteUnit [oc_", time);
		Assert.Contains("UB_00/SpriteUnit [slime03]", time);
		string occ = Open(run, "UB_01");
		// An occupying slime's window offers the exit and info-page buttons in place of the drop
		// button.
		Assert.Contains("ButtonExitUnit/ButtonLabelRelease: " + Strs.GetWord(WORD_ID.word_exit), occ);
		Assert.Contains("ButtonChangeInfo/ButtonLabelPage: " + Strs.GetWord(WORD_ID.word_slime_info), occ);
		Assert.DoesNotContain("ButtonLabelDrop", occ);
		// Releasing through the confirm window clears the occupying turns and that row returns to
		// a slime sprite.
		string freed = run.Do("send UnitWinObj OpenReleaseConfirm\nwait 40\nsend TitleConfirmWin ConfirmYes\nwait 2\nshow");
		Assert.Equal(0, SlimeDataTable.DataArray[2].nOccupyingTurn);
		Assert.Contains("UB_01/SpriteUnit [slime02]", freed);
		UnitInfoHandler info = Player.Find("UnitInfoObj").GetComponent<UnitInfoHandler>();
		// With three slimes the list fits, so the scroll bar is hidden.
		Assert.False(info.ScrollBarObj.activeSelf);

		// Twenty more s_zako slimes bring the count to 23; sorting again rebuilds the list, and
		// the scroll bar turns active.
		for (int i = 3; i < 23; ++i) SlimeDataTable.Add(UNIT_TYPE.s_zako, 1, i);
		run.Do("send UnitInfoObj PushLevelSort");
		Assert.True(info.ScrollBarObj.activeSelf);
		Assert.Contains("UB_19/SpriteUnit", run.Do("show"));
		Assert.Contains("UB_17/SpriteUnit", run.Do("click\nsend UnitInfoObj PushScrollBarBase\nshow"));
		// A second push after the first scroll still ends on UB_17 with no UB_18, showing the
		// scroll stops at the last row.
		string end = run.Do("send UnitInfoObj PushScrollBarBase\nshow");
		Assert.Contains("UB_17/SpriteUnit", end);
		Assert.DoesNotContain("UB_18/SpriteUnit", end);
	}

	// A potion is refused for a fresh slime; the recovery time counts ten minutes a point over 100,
	// cut to 10/17 by the Fire Opal.
	[Fact]
	public void PotionNeedsTirednessAndRecoveryTimeFollowsTheGem()
	{
		Run run = Run.AtMenu();
		GameData.SetItemNum(ITEM_TYPE.potion, 1);
		run.Do("send TitleTopObj ReleaseTitleTopButton ButtonSlime\nwait 2");
		Open(run, "UB_00");
		// The slime at index 0 is fresh, so CheckUseItem gives the no_need_potion message without
		// opening ItemUseWin and the potion count stays 1.
		string mes = run.Do("send UnitWinObj CheckUseItem\nwait 2\nshow");
		Assert.Contains("TitleMesWin/LabelMes: " + Shown(Strs.GetMesStr(MESSTR_ID.no_need_potion)), mes);
		Assert.DoesNotContain("ItemUseWin", mes);
		Assert.Equal(1, GameData.GetItemNum(ITEM_TYPE.potion));

		UnitWinHandler win = Player.Find("UnitWinObj").GetComponent<UnitWinHandler>();
		string h = Strs.GetWord(WORD_ID.word_hour), m = Strs.GetWord(WORD_ID.word_minute), sec = Strs.GetWord(WORD_ID.word_second);
		// 150 is 50 points over 100, 50 × 10 = 500 minutes, 8 h 20 min 00 s; 100.5 gives 0.5 × 10
		// = 5 min 00 s with no hour part; 90 is below 100 and gives 0 s. Units after the first are
		// two digits.
		Assert.Equal("8" + h + "20" + m + "00" + sec, win.GetRecoverTimeStr(1, 150f));
		Assert.Equal("5" + m + "00" + sec, win.GetRecoverTimeStr(1, 100.5f));
		Assert.Equal("0" + sec, win.GetRecoverTimeStr(1, 90f));
		// Status -1 puts the Fire Opal in effect: 500 × 10/17 ≈ 294.12 minutes, that is 4 h 54 min
		// and about 7 s.
		GameData.m_nGemStatus[(int)GEM_TYPE.FireOpal] = -1;
		Assert.Equal("4" + h + "54" + m + "07" + sec, win.GetRecoverTimeStr(1, 150f));
	}

	// J13: the slime and enemy books show seen types and hide unseen ones; a seen one opens its
	// details, whose variation button steps through the unlocked artwork only.
	[Fact]
	public void CollectionShowsSeenTypesAndTheirVariations()
	{
		Run run = Run.AtMenu();
		// sword_w is marked seen, its underwear variant unlocked and its battle turn set to 3,
		// which the details window shows beside the turn word.
		UnitTypeData sword = UnitTypeTable.DataArray[(int)UNIT_TYPE.sword_w];
		sword.SetCollectionEnable();
		sword.SetCollectionUnderWearEnable();
		sword.m_nBattleTurn = 3;

		// ButtonOption is released before ButtonCollection to reach the collection root.
		string root = run.Do("send TitleTopObj ReleaseTitleTopButton ButtonOption\nsend TitleTopObj ReleaseTitleTopButton ButtonCollection\nwait 2\nshow");
		Assert.Contains("CollectionRootObj/LabelBtnEnemy: " + Strs.GetWord(WORD_ID.word_enemyunit), root);

		string slimes = run.Do("send CollectionRootObj PushSlime\nwait 2\nshow");
		Assert.Contains("UB_00/SpriteUnit [slime01]", slimes);
		Assert.DoesNotContain("UB_00/LabelQ", slimes);
		Assert.DoesNotContain("UB_01/SpriteUnit", slimes);
		// An unseen slime type shows no sprite, only a ? label.
		Assert.Contains("UB_01/LabelQ: ?", slimes);
		string zako = Open(run, "UB_00");
		Assert.Contains("UnitWin2/LabelUnitName: " + Strs.GetUnitTypeName(UNIT_TYPE.s_zako), zako);
		Assert.DoesNotContain("LabelVariation", zako);

		// Two Escapes close the details window and the slime book, returning to the root.
		string enemies = run.Do("key Escape\nkey Escape\nsend CollectionRootObj PushEnemy\nwait 2\nshow");
		Assert.Contains("CollectionObj/LabelTitle: " + Strs.GetWord(WORD_ID.word_col_enemy), enemies);
		Assert.Contains("UB_08/SpriteUnit", enemies);
		Assert.DoesNotContain("UB_00/SpriteUnit", enemies);
		// Tapping an unseen enemy row opens no details window.
		Assert.DoesNotContain("UnitWin2", Open(run, "UB_00"));

		string win = Open(run, "UB_08");
		Assert.Contains("UnitWin2/LabelUnitName: " + Strs.GetUnitTypeName(UNIT_TYPE.sword_w), win);
		Assert.Contains("UnitWin2/LabelSubInfoNum: 3" + Strs.GetWord(WORD_ID.word_turn), win);
		Assert.Contains("UnitWin2/LabelUnitExp: " + Strs.GetUnitTypeExp(UNIT_TYPE.sword_w), win);
		Assert.Contains("LabelVariation", win);
		// Only the underwear variant is unlocked besides the base, so one press shows
		// underwear_w's text and the next returns to sword_w's.
		Assert.Contains("LabelUnitExp: " + Strs.GetUnitTypeExp(UNIT_TYPE.underwear_w), run.Do("send UnitWin2 PushVariationButton\nshow"));
		Assert.Contains("LabelUnitExp: " + Strs.GetUnitTypeExp(UNIT_TYPE.sword_w), run.Do("send UnitWin2 PushVariationButton\nshow"));
	}

	// J16: each gem with its parts found, the completed one marked, and the explanation of the one
	// picked.
	[Fact]
	public void GemWindowShowsPartsAndExplanations()
	{
		Run run = Run.AtMenu();
		// Status -1 marks gem 0 complete; 2 gives gem 1 two parts found.
		GameData.m_nGemStatus[0] = -1;
		GameData.m_nGemStatus[1] = 2;

		string gems = run.Do("send TitleTopObj ReleaseTitleTopButton ButtonGem\nwait 2\nshow");
		// The window opens on the first gem, StarRuby, explained for its status -1.
		Assert.Contains("GemWinObj/ExpWinLabel_title: " + Strs.GetGemTypeName(GEM_TYPE.StarRuby), gems);
		Assert.Contains("GemWinObj/ExpWinLabel_exp: " + Shown(Strs.GetGemExpStr(GEM_TYPE.StarRuby, -1)), gems);
		Assert.Contains("SpriteGem#6 [" + Strs.GetGemTypeSpriteName(GEM_TYPE.Emerald, true) + "]", gems);
		Assert.Contains("num/num_c#0 [" + EtcFunc.GetNumberSpriteName(GameData.m_nGemPartsNum[0], NUMBER_TYPE.battle_page) + "]", gems);
		Assert.Contains("num/num_c#1 [" + EtcFunc.GetNumberSpriteName(2, NUMBER_TYPE.battle_page) + "]", gems);
		// The completed gem's count is drawn yellow, the one still gathering parts white.
		Assert.Equal(Color.yellow, Player.Find("num/num_c#0").GetComponent<UISprite>().color);
		Assert.Equal(Color.white, Player.Find("num/num_c#1").GetComponent<UISprite>().color);

		// Selecting the second gem button switches the text to Aquamarine, explained for status 2.
		string aqua = run.Do("send prefabGemButton(Clone)#1 Select\nshow");
		Assert.Contains("GemWinObj/ExpWinLabel_title: " + Strs.GetGemTypeName(GEM_TYPE.Aquamarine), aqua);
		Assert.Contains("GemWinObj/ExpWinLabel_exp: " + Shown(Strs.GetGemExpStr(GEM_TYPE.Aquamarine, 2)), aqua);
	}
}
