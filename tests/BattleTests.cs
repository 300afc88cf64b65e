using System;
using UnityEngine;
using Xunit;

public class BattleTests
{
	// From the title to the first tutorial battle of area 0, through its start conversation to the
	// first turn (the tutorial window is open).
	const string Tutorial = "wait 300\nsend TitleTopObj PushTitleStart\nwait 10\nsend TitleTopObj ReleaseTitleTopButton ButtonGame\nwait 30\n" +
		"send prefabAreaButton(Clone)#0 ReleaseButton\nsend AreaSelectObj PushOK\nwait 100\nsend MapSelectMarker2(Clone)#0 Select\nclick\nwait 60\n" +
		"send MapExpObj PushOK\nwait 300\nclick\nwait 60\nclick\nwait 60\nclick\nwait 60\nclick\nwait 300";
	// Pages the tutorial window and the first tip away.
	const string Tips = "send TutorialWin ClickWin\nwait 40\nsend TutorialWin ClickWin\nwait 40\nsend TutorialWin ClickWin\nwait 40\n" +
		"send MainFlowObject CloseMesWin\nwait 40\nsend MainFlowObject CloseMesWin\nwait 40";
	// Turn 1: the three slimes walk up, the turn ends by their End buttons, the enemies walk up.
	const string Turn1 = "tap HC_04_06\nwait 30\nsend MainFlowObject PushActionMoveButton\nwait 150\nsend MainFlowObject PushActionEndButton\nwait 30\n" +
		"tap HC_03_05\nwait 30\nsend MainFlowObject PushActionMoveButton\nwait 150\nsend MainFlowObject PushActionEndButton\nwait 30\n" +
		"tap HC_05_04\nwait 30\nsend MainFlowObject PushActionMoveButton\nwait 150\nsend MainFlowObject PushActionEndButton\nwait 1500";

	static BattleFlow Battle() { return GameObject.Find("MainFlowObject").GetComponent<BattleFlow>(); }
	static string Mes(MESSTR_ID id) { return "BattleMesWin/LabelMes: " + Strs.GetMesStr(id).Replace("\n", "\\n"); }

	// J7: a turn as a person plays it: the turn banner, a slime picked by a tap, moved to a tapped
	// tile, the turn ended with its confirmation, the enemies moving in their turn, then an attack
	// whose damage shows and lowers the enemy's HP.
	[Fact]
	public void PlayerTurnMovesAndAttacksAndEnemiesAct()
	{
		Run run = new Run();
		string s = run.Do(Tutorial.Substring(0, Tutorial.IndexOf("wait 300\nclick") + 9));
		for (int i = 0; i < 6 && !s.Contains("TurnMsgObject/prefabMsg(Clone)#0 [sl_s]"); ++i) s = run.Do("click\nwait 60\nshow");
		Assert.Contains("TurnMsgObject/prefabMsg(Clone)#0 [sl_s]", s);
		run.Do("wait 300\n" + Tips);
		BattleFlow bf = Battle();
		Assert.Contains("ActionMoveButton/Label: " + Strs.GetWord(WORD_ID.word_command_stay), run.Do("tap UH_02\nwait 30\nshow"));
		run.Do("tap HC_05_04\nwait 30\nsend MainFlowObject PushActionMoveButton\nwait 150");
		Assert.Equal(new int[] { 5, 4 }, new int[] { bf.UnitDataArray[2].nPosX, bf.UnitDataArray[2].nPosZ });

		Assert.Contains("BattleConfirmWin/LabelMes: " + Strs.GetMesStr(MESSTR_ID.confirm_end_turn), run.Do("send MainFlowObject OpenTurnEndWin\nwait 40\nshow"));
		Assert.Contains("TurnMsgObject/prefabMsg(Clone)#0 [en_e]", run.Do("send BattleConfirmWin ConfirmYes\nwait 60\nshow"));
		run.Do("wait 1500");
		Assert.True(bf.m_bSlimeTurn);
		Assert.Equal(2, bf.m_nCurrentTurnNo);
		UnitData farmer = bf.UnitDataArray[3];
		Assert.Equal(new int[] { 5, 1 }, new int[] { farmer.nPosX, farmer.nPosZ });

		run.Do("tap UH_02\nwait 30\ntap HC_05_02\nwait 30\nsend MainFlowObject PushActionMoveButton\nwait 150\nsend MainFlowObject CloseMesWin\nwait 40");
		run.Do("send MainFlowObject PushActionAttackButton\nwait 10\nsend MainFlowObject PushActionOKButton\nwait 150");
		Assert.Contains("BattleWin/EnemyUnitDamage/NumSprite_1", run.Do("show"));
		run.Do("wait 500");
		Assert.True(farmer.nHP < farmer.nMAXHP);
		Assert.True(bf.UnitDataArray[2].bActionEnd);
	}

	// J10: the first tutorial battle with its window at the first turn, its tips, and the win window
	// that leads to the result screen. This is also the quickest won battle from the title.
	[Fact]
	public void TutorialBattleShowsItsWindowsAndIsWonByTakingOver()
	{
		Run run = new Run();
		string s = run.Do(Tutorial + "\nshow");
		Assert.Contains("TutorialWin/LabelTitle: " + Strs.GetWord(WORD_ID.word_tut_title), s);
		Assert.Contains("TutorialWin/LabelMes: " + Strs.GetTutorialStr(1).Replace("\n", "\\n"), s);
		s = run.Do("send TutorialWin ClickWin\nwait 40\nsend TutorialWin ClickWin\nwait 40\nsend TutorialWin ClickWin\nwait 40\nshow");
		Assert.Contains("BattleMesWin/LabelMes: " + TutorialMsgHandler.GetTutorialMsg(0, 0).Replace("\n", "\\n"), s);
		run.Do("send MainFlowObject CloseMesWin\nwait 40\nsend MainFlowObject CloseMesWin\nwait 40\n" + Turn1);

		// Next to an enemy, a slime gets the take-over tip; taking over both farmers wins.
		s = run.Do("tap HC_05_04\nwait 30\ntap HC_05_02\nwait 30\nsend MainFlowObject PushActionMoveButton\nwait 150\nshow");
		Assert.Contains("BattleMesWin/LabelMes: " + TutorialMsgHandler.GetTutorialMsg(1, 0).Replace("\n", "\\n"), s);
		run.Do("send MainFlowObject CloseMesWin\nwait 40\nsend MainFlowObject PushActionOccupyButton\nwait 10\nsend MainFlowObject PushActionOKButton\nwait 1200");
		s = run.Do("tap HC_03_05\nwait 30\ntap HC_03_03\nwait 30\nsend MainFlowObject PushActionMoveButton\nwait 150\n" +
			"send MainFlowObject PushActionOccupyButton\nwait 10\nsend MainFlowObject PushActionOKButton\nwait 1200\nshow");
		Assert.True(BattleInfoTable.m_bLatestBattleWin);
		Assert.Contains("BattleResultObj/ResultObj_win [ResultObj_win]", s);
		Assert.DoesNotContain("ResultObj_lose", s);

		s = run.Do("send MainFlowObject PushResultLabel\nwait 40\nshow");
		Assert.Contains("TutorialWin/LabelTitle: " + Strs.GetWord(WORD_ID.word_tut_win), s);
		s = run.Do("send TutorialWin ClickWin\nwait 400\nshow");
		Assert.Contains("ResultObj/", s);
		Assert.DoesNotContain("GameObject_PanelBattle", s);
	}

	// J7: on the enemy turn the lodge's cleric seeks out its wounded ally and heals it.
	[Fact]
	public void EnemyHealerHealsItsWoundedAlly()
	{
		Run run = Run.AtMenu();
		GameObject.Find("MainFlowObject").GetComponent<MainFlow>().StartBattleSC(20);
		run.Do("wait 300\nclick\nwait 200");
		UnitData miner = Array.Find(Battle().UnitDataArray, u => u.nType == UNIT_TYPE.mine);
		miner.nHP = 1;
		string turn = run.Do("send MainFlowObject OpenTurnEndWin\nwait 40\nsend BattleConfirmWin ConfirmYes\nwait 1500");
		Assert.Contains("Sound: effect sound/SE/recover", turn);
		Assert.True(miner.nHP > 1);
	}

	// J7: a revive slime still occupying a farmer from an earlier battle sallies as that farmer; with
	// every unit slot taken, a revive finds no place.
	[Fact]
	public void OccupyingReviveSlimeSalliesInItsUnit()
	{
		Run run = Run.AtMenu();
		SlimeDataTable.DataArray[0].SetData(UNIT_TYPE.s_revive, 5, 0);
		SlimeDataTable.DataArray[0].nOccupyingTurn = 2;
		SlimeDataTable.DataArray[0].nOccupyUnitType = UNIT_TYPE.farmer;
		GameObject.Find("MainFlowObject").GetComponent<MainFlow>().StartBattleSC(20);
		run.Do("wait 300");
		UnitData farmer = Array.Find(Battle().UnitDataArray, u => u.nType == UNIT_TYPE.farmer && u.IsMyUnit());
		Assert.True(farmer.nSlimedType > 0);
		foreach (UnitData u in Battle().UnitDataArray) if (u.nType == UNIT_TYPE.vacant) u.nType = UNIT_TYPE.farmer;
		Assert.Equal(-1, Battle().ReviveSlime(Array.IndexOf(Battle().UnitDataArray, farmer)));
	}

	// Issue 6: the command buttons fit each step of a turn, and the enemy's turn offers none.
	[Fact]
	public void CommandButtonsFollowTheStepsOfATurn()
	{
		Run run = new Run();
		run.Do(Tutorial + "\n" + Tips);
		string s = run.Do("show");
		Assert.Contains("ActionButtonObject/UnitSelectButton/Label: " + Strs.GetWord(WORD_ID.word_command_next), s);
		Assert.DoesNotContain("ActionAttackButton", s);
		s = run.Do("tap HC_05_07\nwait 30\nshow");
		Assert.Contains("ActionMoveButton/Label: " + Strs.GetWord(WORD_ID.word_command_move), s);

		s = run.Do("send MainFlowObject PushActionMoveButton\nwait 150\nshow");
		foreach (string b in new string[] { "ActionAttackButton/Label: " + Strs.GetWord(WORD_ID.word_command_attack), "ActionOccupyButton", "ActionEndButton", "ActionResetButton",
			"ActionAbilityButton/Label: " + Strs.GetAbilityName(ABILITY_TYPE.c_slow) })
			Assert.Contains("ActionButtonObject/" + b, s);
		Assert.DoesNotContain("ActionOKButton", s);

		s = run.Do("send MainFlowObject PushActionAttackButton\nwait 10\nshow");
		Assert.Contains("ActionOKButton/Label: " + Strs.GetWord(WORD_ID.word_decide), s);
		Assert.Contains("ActionCancelButton", s);
		Assert.DoesNotContain("ActionEndButton", s);
		Assert.Contains("ActionEndButton", run.Do("send MainFlowObject PushActionCancelButton\nwait 10\nshow"));

		s = run.Do("send MainFlowObject OpenTurnEndWin\nwait 40\nsend BattleConfirmWin ConfirmYes\nwait 400\nshow");
		Assert.False(Battle().m_bSlimeTurn);
		Assert.DoesNotContain("ActionButtonObject/", s);
	}

	// The pause window: settings over a hidden battle and back, a retry from the start, and the
	// way back to the title.
	[Fact]
	public void PauseWindowOpensSettingsRetriesAndLeaves()
	{
		Run run = new Run();
		run.Do(Tutorial + "\n" + Tips + "\ntap HC_04_06\nwait 30\nsend MainFlowObject PushActionMoveButton\nwait 150");
		string s = run.Do("key Escape\nwait 10\nshow");
		Assert.Contains("PauseWin/PauseItemLabel_1: " + Strs.GetWord(WORD_ID.word_menu_settings), s);
		s = run.Do("send PauseWin OpenSetting\nwait 10\nshow");
		Assert.Contains("SettingWinObj/", s);
		Assert.DoesNotContain("GameObject_PanelBattle", s);
		s = run.Do("key Escape\nwait 10\nshow");
		Assert.DoesNotContain("SettingWinObj/", s);
		Assert.Contains("GameObject_PanelBattle/ActionButtonObject/", s);
		Assert.False(Battle().bPause);

		s = run.Do("send MainFlowObject OpenPauseWin\nwait 10\nsend PauseWin RestartGame\nwait 10\nshow");
		Assert.Contains("BattleConfirmWin/LabelMes: " + Strs.GetMesStr(MESSTR_ID.confirm_restart_battle), s);
		run.Do("send BattleConfirmWin ConfirmYes\nwait 400");
		Assert.Equal(new int[] { 4, 8 }, new int[] { Battle().UnitDataArray[0].nPosX, Battle().UnitDataArray[0].nPosZ });
		Assert.Equal(BATTLE_MODE.conv, Battle().nBattleMode);

		s = run.Do("key Escape\nwait 10\nsend PauseWin Return2TitleTop\nwait 10\nsend BattleConfirmWin ConfirmYes\nwait 400\nshow");
		Assert.Contains("TitlePageObj/LabelVersion", s);
		Assert.DoesNotContain("GameObject_PanelBattle", s);
	}

	// Damage: the defence is lowered from higher ground and by an attribute advantage; a counter is
	// half an attack.
	[Fact]
	public void DamageFollowsHeightAttributeAndCounter()
	{
		new Run().Do(Tutorial);
		BattleFlow bf = Battle();
		UnitData slime = bf.UnitDataArray[0];
		Func<int> hit = () => { UnityEngine.Random.seed = 7; return slime.CalcAttackResult(3); };
		int flat = hit();
		slime.nPosY = 2;
		int high = hit();
		slime.nPosY = 0;
		int low = hit();
		slime.nPosY = 1;
		Assert.True(high > flat && flat > low);

		slime.nAttr = ATTR_TYPE.sun;
		Assert.True(hit() > flat);
		Assert.Equal(1, bf.GetAttrAdvantage(ATTR_TYPE.fire, ATTR_TYPE.grass));
		Assert.Equal(-1, bf.GetAttrAdvantage(ATTR_TYPE.fire, ATTR_TYPE.water));
		Assert.Equal(-1, bf.GetAttrAdvantage(ATTR_TYPE.water, ATTR_TYPE.sun));

		UnitData farmer = bf.UnitDataArray[3];
		farmer.nPosX = 4; farmer.nPosZ = 7;
		UnityEngine.Random.seed = 7;
		int attack = farmer.CalcAttackResult(0);
		UnityEngine.Random.seed = 7;
		Assert.Equal(attack / 2, farmer.CalcCounterResult(0));
		farmer.nPosZ = 5;
		Assert.Equal(-1, farmer.CalcCounterResult(0));
	}

	// Move range: tiles within the move power are offered, farther ones are not, and an enemy
	// blocks the way through its tile.
	[Fact]
	public void MoveRangeFollowsMovePowerAndEnemiesBlock()
	{
		Run run = new Run();
		run.Do(Tutorial + "\n" + Tips);
		Assert.Contains("ActionMoveButton/Label: " + Strs.GetWord(WORD_ID.word_command_move), run.Do("tap HC_04_06\nwait 30\nshow"));
		Assert.DoesNotContain("ActionMoveButton", run.Do("tap HC_04_05\nwait 30\nshow"));

		BattleFlow bf = Battle();
		BattleField field = bf.BattleFieldComponent;
		bf.UnitDataArray[3].nPosZ = 7;
		bf.UnitDataArray[3].nPosX = 4;
		bf.SetActiveUnit(0, false);
		Assert.Equal(-1, field.nMovePointTable[6][4]);
		Assert.True(field.nMovePointTable[7][3] >= 0);
		Assert.DoesNotContain("ActionMoveButton", run.Do("tap HC_04_06\nwait 30\nshow"));

		// A unit that turns from left to right on screen is drawn mirrored, from the front and from the back.
		UnitData u = bf.UnitDataArray[0];
		foreach (UNIT_SPRITE_DIR[] turn in new UNIT_SPRITE_DIR[][] { new[] { UNIT_SPRITE_DIR.FrontLeft, UNIT_SPRITE_DIR.FrontRight }, new[] { UNIT_SPRITE_DIR.BackLeft, UNIT_SPRITE_DIR.BackRight } })
		{
			u.SetUnitAnime(turn[0]);
			float left = u.unitQuad.transform.localScale.x;
			u.SetUnitAnime(turn[1]);
			Assert.Equal(-left, u.unitQuad.transform.localScale.x);
		}
	}

	// Take over: only an adjacent enemy can be taken; a taken enemy joins the player's side and the
	// slime goes into it.
	[Fact]
	public void TakeOverNeedsAnAdjacentEnemyThatThenJoins()
	{
		Run run = new Run();
		run.Do(Tutorial + "\n" + Tips);
		BattleFlow bf = Battle();
		UnitData farmer = bf.UnitDataArray[3];
		farmer.nPosX = 2; farmer.nPosZ = 8;
		farmer.SetFieldPos();
		string s = run.Do("send MainFlowObject PushActionMoveButton\nwait 40\nsend MainFlowObject PushActionOccupyButton\nwait 10\n" +
			"tap HC_02_08\nwait 30\nsend MainFlowObject PushActionOKButton\nwait 10\nshow");
		Assert.Contains(Mes(MESSTR_ID.out_of_range), s);
		Assert.True(farmer.IsEnemyUnit());

		run.Do("send MainFlowObject CloseMesWin\nwait 30\nsend MainFlowObject PushActionCancelButton\nwait 10\nsend MainFlowObject PushActionEndButton\nwait 40\n" +
			"send MainFlowObject PushActionMoveButton\nwait 40\nsend MainFlowObject PushActionOccupyButton\nwait 10\n" +
			"tap HC_02_08\nwait 30\nsend MainFlowObject PushActionOKButton\nwait 1200");
		Assert.True(farmer.IsMyUnit());
		Assert.True(farmer.nSlimedType > 0);
		Assert.Equal(UNIT_TYPE.vacant, bf.UnitDataArray[1].nType);
	}

	// Lose: when the last slime falls the battle ends in the game-over banner, whose label leads back
	// to the title; in the tutorial it opens the lost window, which retries the battle.
	[Fact]
	public void LosingEndsTheBattleInGameOver()
	{
		Run run = new Run();
		run.Do("wait 300\nsend TitleTopObj PushTitleStart\nwait 10\nsend TitleTopObj ReleaseTitleTopButton ButtonGame\nwait 30");
		GameObject.Find("MainFlowObject").GetComponent<MainFlow>().StartBattleSC(4);
		run.Do("wait 300");
		BattleFlow bf = Battle();
		bf.UnitDataArray[0].nHP = 1;
		for (int i = 0; i < 8 && bf.nBattleMode != BATTLE_MODE.result; ++i)
			run.Do("send MainFlowObject OpenTurnEndWin\nwait 40\nsend BattleConfirmWin ConfirmYes\nwait 1500");
		Assert.Equal(BATTLE_MODE.result, bf.nBattleMode);
		string lost = run.Do("show");
		Assert.Contains("BattleResultObj/ResultObj_lose [ResultObj_lose]", lost);
		Assert.DoesNotContain("ResultObj_win", lost);
		Assert.False(BattleInfoTable.m_bLatestBattleWin);
		Assert.Contains("TitlePageObj/LabelVersion", run.Do("wait 200\nsend MainFlowObject PushResultLabel\nwait 400\nshow"));

		run = new Run();
		run.Do(Tutorial + "\n" + Tips);
		Battle().DebugLoseSoon();
		string s = run.Do("send MainFlowObject PushActionEndButton\nwait 200\nsend MainFlowObject PushResultLabel\nwait 40\nshow");
		Assert.Contains("TutorialWin/LabelTitle: " + Strs.GetWord(WORD_ID.word_tut_lost), s);
		run.Do("send TutorialWin ClickWin\nwait 400");
		Assert.Equal(UNIT_TYPE.s_zako, Battle().UnitDataArray[0].nType);
		Assert.Equal(0, Battle().m_nCurrentTurnNo);
	}

	// Issue 5: an ability is used only in its reach, each use counts, a used-up ability says so, and
	// the status window names the attack power AT or MP by the unit's attack type.
	[Fact]
	public void AbilityWorksInReachAndCountsItsUses()
	{
		Run run = new Run();
		run.Do(Tutorial + "\n" + Tips + "\nsend MainFlowObject PushUnitSelectButton\nwait 30\nsend MainFlowObject PushUnitSelectButton\nwait 30");
		BattleFlow bf = Battle();
		UnitData speed = bf.UnitDataArray[2];
		string s = run.Do("send MainFlowObject PushActionMoveButton\nwait 40\nsend MainFlowObject PushActionAbilityButton\nwait 10\n" +
			"tap HC_05_05\nwait 30\nsend MainFlowObject PushActionOKButton\nwait 10\nshow");
		Assert.Contains(Mes(MESSTR_ID.out_of_range), s);
		run.Do("send MainFlowObject CloseMesWin\nwait 30\ntap UH_00\nwait 30\nsend MainFlowObject PushActionOKButton\nwait 200");
		Assert.Equal(1, speed.m_nAbilityCount);
		Assert.Equal(bf.UnitDataArray[0].GetBaseMove() + 1, bf.UnitDataArray[0].nMove);
		Assert.True(speed.bActionEnd);

		speed.SetActionEnd(false);
		speed.m_nAbilityCount = speed.m_nAbilityCountMax;
		bf.SetActiveUnit(2, false);
		s = run.Do("send MainFlowObject PushActionMoveButton\nwait 40\nsend MainFlowObject PushActionAbilityButton\nwait 10\nshow");
		Assert.Contains(Mes(MESSTR_ID.error_ability_limit), s);

		s = run.Do("send MainFlowObject CloseMesWin\nsend StatusWin ChangePage\nshow");
		Assert.Contains("SW_PageATDF/SW_LabelAT: " + Strs.GetWord(WORD_ID.word_status_at), s);
		speed.nAttackType = UNIT_ATTACK.magic;
		bf.SetStatusWin(2);
		Assert.Contains("SW_LabelAT: " + Strs.GetWord(WORD_ID.word_status_mp), run.Do("send StatusWin ChangePage\nshow"));
	}
}
