// BattleInfoTable's rules that the jobs rest on: the ids the areas hand out, the tutorial and ending ids, the
// current battle kept in the save, the enemies the battles place and their talks.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BattleInfoTableTests
{
	static bool Walkable(MAP_ID map, int x, int z)
	{
		int sx = MapModelTable.GetMapSizeX(map);
		if (x < 0 || z < 0 || x >= sx || z >= MapModelTable.GetMapSizeZ(map)) return false;
		return MapModelTable.GetFieldTypeArray(map)[z * sx + x] >= 1;
	}

	// Every level of every map (normal, challenge, beginner; the tutorial's three) is a battle on that
	// map, whose squad (plus the sally-plus place) and enemies stand on walkable tiles of their own.
	[Fact]
	public void IdsTheAreasHandOutAreBattlesOnTheirMap()
	{
		new Run().Do("wait 1");
		for (int area = 0; area < Defs.MAX_AREA_NUM; area++)
		{
			for (int map = 0; map < AreaInfoTable.GetMapNum(area); map++)
			{
				for (int level = 0; level < 3; level++)
				{
					int id = AreaInfoTable.GetBattleInfoID(area, map, level);
					Assert.InRange(id, 0, Defs.BATTLEINFO_DATA_MAX - 1);
					BattleInfoData data = BattleInfoTable.DataArray[id];
					Assert.Equal("map_" + (area + 1) + "_" + (map + 1), data.nMapID.ToString());
					for (int lv = 0; lv < 5; lv++)
					{
						HashSet<int> tiles = new HashSet<int>();
						Assert.InRange(data.nMyUnitMax[lv] + 1, 2, data.m_nMyUnitArrayNum);
						for (int i = 0; i < data.m_nMyUnitArrayNum; i++)
						{
							Assert.True(Walkable(data.nMapID, data.MyInfoArray[i].x, data.MyInfoArray[i].z), "start tile of battle " + id);
							Assert.True(tiles.Add(data.MyInfoArray[i].x * 100 + data.MyInfoArray[i].z));
						}
						Assert.InRange(data.nEnemyUnitNum[lv], 1, System.Math.Min(data.m_nEnemyUnitArrayNum, Defs.ENEMYUNIT_MAX));
						for (int i = 0; i < data.nEnemyUnitNum[lv]; i++)
						{
							Assert.True(Walkable(data.nMapID, data.EnemyInfoArray[i].x, data.EnemyInfoArray[i].z), "enemy tile of battle " + id);
							Assert.True(tiles.Add(data.EnemyInfoArray[i].x * 100 + data.EnemyInfoArray[i].z), "shared tile in battle " + id);
						}
					}
				}
			}
		}
	}

	// Area 0's three levels and only they are the tutorial; the ending ids that Defs names are the
	// endings and no map hands them out. Both kinds open with their conversation.
	[Fact]
	public void TutorialAndEndingIds()
	{
		new Run().Do("wait 1");
		HashSet<int> maps = new HashSet<int>();
		for (int area = 0; area < Defs.MAX_AREA_NUM; area++)
			for (int map = 0; map < AreaInfoTable.GetMapNum(area); map++)
				for (int level = 0; level < 3; level++)
				{
					BattleInfoTable.m_nCurrentBattleInfoID = AreaInfoTable.GetBattleInfoID(area, map, level);
					maps.Add(BattleInfoTable.m_nCurrentBattleInfoID);
					Assert.Equal(area == 0, BattleInfoTable.IsCurrentDataTutorial());
					Assert.False(BattleInfoTable.IsCurrentDataEnding());
					if (area == 0) Assert.NotEqual(-1, BattleInfoTable.DataArray[BattleInfoTable.m_nCurrentBattleInfoID].nConvID_start);
				}
		int[] endings = { Defs.BATTLEINFOID_ENDING_M, Defs.BATTLEINFOID_ENDING_F_0, Defs.BATTLEINFOID_ENDING_F_1,
			Defs.BATTLEINFOID_ENDING_F_2, Defs.BATTLEINFOID_ENDING_C_LV1, Defs.BATTLEINFOID_ENDING_C_LV5 };
		foreach (int id in endings)
		{
			BattleInfoTable.m_nCurrentBattleInfoID = id;
			Assert.True(BattleInfoTable.IsCurrentDataEnding());
			Assert.False(BattleInfoTable.IsCurrentDataTutorial());
			Assert.DoesNotContain(id, maps);
			Assert.NotEqual(-1, BattleInfoTable.DataArray[id].nConvID_start);
		}
		BattleInfoTable.m_nCurrentBattleInfoID = 0;
		Assert.False(BattleInfoTable.IsCurrentDataTutorial() || BattleInfoTable.IsCurrentDataEnding());
	}

	// The current battle, its level and whether it was won come back after a restart; a new save
	// starts from none.
	[Fact]
	public void CurrentBattleSurvivesRestart()
	{
		Run run = new Run();
		run.Do("wait 300");
		Assert.Equal(0, BattleInfoTable.m_nCurrentBattleInfoID);
		Assert.False(BattleInfoTable.m_bLatestBattleWin);
		BattleInfoTable.m_nCurrentBattleInfoID = 45;
		BattleInfoTable.m_nCurrentBattleInfoLevel = 3;
		BattleInfoTable.m_bLatestBattleWin = true;
		run.Do("quit");
		// The statics outlive the player in this process: cleared as a new process would have them.
		BattleInfoTable.InitSaveData();

		new Run(run.m_strDir).Do("wait 5");
		Assert.Equal(45, BattleInfoTable.m_nCurrentBattleInfoID);
		Assert.Equal(3, BattleInfoTable.m_nCurrentBattleInfoLevel);
		Assert.True(BattleInfoTable.m_bLatestBattleWin);
		Assert.Equal(MAP_ID.map_5_5, BattleInfoTable.GetCurrentMapID());
	}

	// J13: every enemy of the enemy book stands in some battle that a map hands out, so it can be met.
	[Fact]
	public void EveryEnemyOfTheBookIsMetInAMapBattle()
	{
		new Run().Do("wait 1");
		HashSet<UNIT_TYPE> met = new HashSet<UNIT_TYPE>();
		for (int area = 0; area < Defs.MAX_AREA_NUM; area++)
			for (int map = 0; map < AreaInfoTable.GetMapNum(area); map++)
				for (int level = 0; level < 3; level++)
				{
					BattleInfoData data = BattleInfoTable.DataArray[AreaInfoTable.GetBattleInfoID(area, map, level)];
					for (int i = 0; i < data.nEnemyUnitNum[0]; i++) met.Add(data.EnemyInfoArray[i].type);
				}
		CollectionHandler book = GameObject.Find("MainFlowObject").GetComponent<MainFlow>().CollectionObj.GetComponent<CollectionHandler>();
		UNIT_TYPE[] enemies = (UNIT_TYPE[])typeof(CollectionHandler).GetField("m_enemy_array", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(book);
		Assert.NotEmpty(enemies);
		foreach (UNIT_TYPE type in enemies) Assert.Contains(type, met);
	}

	// J7: every map battle after the tutorial opens with its start talk, set N, and its win with its
	// win talk, set 78 + N; both are sets of the script, spoken by speaker 00 (the first enemy).
	[Fact]
	public void MapBattlesOpenAndEndWithTheirTalks()
	{
		new Run().Do("wait 1");
		List<int> sets = new List<int> { 0 };	// the first line of each set: a set ends at "E"
		for (int i = 0; Strs.GetConvStr(i) != "F"; i++) if (Strs.GetConvStr(i) == "E") sets.Add(i + 1);
		for (int area = 1; area < Defs.MAX_AREA_NUM; area++)
			for (int map = 0; map < AreaInfoTable.GetMapNum(area); map++)
				for (int level = 0; level < 3; level++)
				{
					int id = AreaInfoTable.GetBattleInfoID(area, map, level);
					BattleInfoData data = BattleInfoTable.DataArray[id];
					Assert.Equal(new int[] { id, 78 + id }, new int[] { data.nConvID_start, data.nConvID_win });
					Assert.StartsWith("00 ", Strs.GetConvStr(sets[id]));
					Assert.StartsWith("00 ", Strs.GetConvStr(sets[78 + id]));
				}
	}

	// J7: taking over an enemy that is hard to take over (the bandit chief of the valley's last map,
	// 1%) fails, and the field says so.
	[Fact]
	public void TakeOverOfAHardEnemyFails()
	{
		Run run = Run.AtMenu();
		GameObject.Find("MainFlowObject").GetComponent<MainFlow>().StartBattleSC(22);
		run.Do("wait 300");
		UnitData chief = Array.Find(GameObject.Find("MainFlowObject").GetComponent<BattleFlow>().UnitDataArray, u => u.nType == UNIT_TYPE.thief_boss);
		chief.nPosX = 4;	// next to the first slime, while the start talk shows
		chief.nPosZ = 7;
		chief.SetFieldPos();
		string s = run.Do("click\nwait 400\nsend MainFlowObject PushActionMoveButton\nwait 40\nsend MainFlowObject PushActionOccupyButton\nwait 10\n" +
			"tap HC_04_07\nwait 30\nsend MainFlowObject PushActionOKButton\nwait 600\nshow");
		Assert.Contains("OccupyResultObj [07_no", s);
		Assert.True(chief.IsEnemyUnit());
	}
}
