/// <summary>
/// Every battle of the game, indexed by battle ID, and the state of the current battle. Prepare
/// must run before any other member is used.
///
/// IDs follow AreaInfoTable: each map owns two IDs from its area's first ID on, the normal
/// battle and the challenge battle (beginner mode reuses the normal one). Area 0's one map is the
/// tutorial at 1 to 3. ID 46 (Defs.BATTLEINFOID_ENDING_M) sits between areas 4 and 5, and 73 to 77
/// are the ending battles that follow area 7. ID 0 is a spare battle on the tutorial map that no
/// map hands out.
/// </summary>
public static class BattleInfoTable
{
	public static BattleInfoData[]	DataArray;

	public static int		m_nCurrentBattleInfoID;
	public static int		m_nCurrentBattleInfoLevel;
	public static bool		m_bLatestBattleWin;

	/// <summary>
	/// Every battle holds this many levels with the same squad limit and enemy count. Only the
	/// challenge battles use levels above 0 (challenge tiers 1 to 5), and an enemy's level is its
	/// table level plus the current level.
	/// </summary>
	private static int		LEVEL_NUM = 5;

	/// <summary>
	/// Start tiles of the player's slimes, three ints each: x, z, direction. Slot i of the squad
	/// stands on tile i. A battle uses its squad limit plus one (the item that adds a slot), and
	/// the tutorial battles use up to four. They lie in rows 7 and 8 of columns 1 to 7, which every
	/// map in MapModelTable keeps walkable.
	/// </summary>
	private static int[]	MyStartRaw = new int[] {
		4, 8, 0,
		3, 8, 0,
		5, 8, 0,
		2, 8, 0,
		6, 8, 0,
		1, 8, 0,
		7, 8, 0,
		4, 7, 0,
		3, 7, 0
	};

	/// <summary>
	/// One row per battle ID from 0 to 77, in order:
	/// map ID, difficulty, squad limit, start conversation set, win conversation set (-1 for none),
	/// first clear prize (-1 for none), three prize unit types, their three rates in percent (they
	/// add up to 100), enemy count, then four ints per enemy: unit type, level, x, z.
	/// Enemies face south, act with ALGO_TYPE.active (healers with ALGO_TYPE.heal), belong to no
	/// group and have no event conversation. Outside the tutorial and the endings, battle N opens
	/// with conversation set N and its win with set 78 + N (Strs); their lines name speaker 00,
	/// the row's first enemy.
	/// Every type of the enemy book (CollectionHandler) stands in some battle that a map hands out,
	/// in the order of strength of UnitTypeTable: the types whose takeover can fail (occupy base
	/// below 100) or never succeeds (0 or less) stand on the later maps and on each area's last
	/// map, at levels below the battle's, and can be defeated instead (slow and adhesive raise
	/// the takeover rate).
	/// In the ending battles the units are the story's cast; on 46 the units from slot 2 on are
	/// replaced by the player's strongest slimes (BattleFlow.CreateUnitEnding).
	/// </summary>
	private static int[]	BattleRaw = new int[] {
//		map dif  my  cvS  cvW  1st  pz0  pz1  pz2  rt0  rt1  rt2  num   type, lv,  x,  z ...
		// 0: spare
		  0,   1,   3,   0,  78,  -1,   1,   2,   3,  60,  30,  10,   1,   27,  1,  4,  0,
		// 1: tutorial 1
		  0,   1,   3,   1,  -1,   2,   1,   2,   3,  60,  30,  10,   2,   27,  1,  4,  0,  27,  1,  3,  0,
		// 2: tutorial 2
		  0,   2,   3,   2,  -1,   3,   1,   2,   3,  60,  30,  10,   3,   27,  2,  4,  0,  28,  2,  3,  0,  29,  2,  5,  0,
		// 3: tutorial 3
		  0,   3,   4,   3,  -1,   4,   1,   2,   3,  60,  30,  10,   4,   27,  3,  4,  0,  28,  3,  3,  0,  29,  3,  5,  0,  27,  3,  2,  1,
		// 4: map_2_1 normal
		  1,   1,   3,   4,  82,   2,   1,   3,   4,  60,  30,  10,   2,   27,  1,  4,  0,  28,  1,  3,  0,
		// 5: map_2_1 challenge
		  1,   3,   3,   5,  83,  -1,   1,   3,   4,  60,  30,  10,   3,   27,  3,  4,  0,  28,  3,  3,  0,  29,  3,  5,  0,
		// 6: map_2_2 normal
		  2,   1,   3,   6,  84,   3,   1,   3,   4,  60,  30,  10,   2,   27,  1,  4,  0,  33,  2,  3,  0,
		// 7: map_2_2 challenge
		  2,   3,   3,   7,  85,  -1,   1,   3,   4,  60,  30,  10,   3,   27,  3,  4,  0,  33,  3,  3,  0,  28,  3,  5,  0,
		// 8: map_2_3 normal
		  3,   2,   3,   8,  86,   4,   1,   3,   4,  60,  30,  10,   3,   29,  2,  4,  0,  30,  2,  3,  0,  27,  2,  5,  0,
		// 9: map_2_3 challenge
		  3,   4,   3,   9,  87,  -1,   1,   3,   4,  60,  30,  10,   4,   29,  4,  4,  0,  30,  4,  3,  0,  27,  4,  5,  0,  29,  4,  2,  1,
		// 10: map_2_4 normal
		  4,   2,   3,  10,  88,   5,   1,   3,   4,  60,  30,  10,   3,   34,  1,  4,  0,  27,  1,  3,  0,  44,  1,  5,  0,
		// 11: map_2_4 challenge
		  4,   4,   3,  11,  89,  -1,   1,   3,   4,  60,  30,  10,   4,   34,  3,  4,  0,  30,  3,  3,  0,  44,  2,  5,  0,  29,  4,  2,  1,
		// 12: map_3_1 normal
		  5,   4,   4,  12,  90,   6,   2,   5,   8,  60,  30,  10,   3,   28,  4,  4,  0,  29,  4,  3,  0,  30,  4,  5,  0,
		// 13: map_3_1 challenge
		  5,   6,   4,  13,  91,  -1,   2,   5,   8,  60,  30,  10,   4,   28,  6,  4,  0,  30,  6,  3,  0,  34,  6,  5,  0,  29,  6,  2,  1,
		// 14: map_3_2 normal
		  6,   4,   4,  14,  92,   8,   2,   5,   8,  60,  30,  10,   3,   46,  4,  4,  0,  28,  4,  3,  0,  34,  4,  5,  0,
		// 15: map_3_2 challenge
		  6,   6,   4,  15,  93,  -1,   2,   5,   8,  60,  30,  10,   4,   46,  6,  4,  0,  34,  6,  3,  0,  29,  6,  5,  0,  30,  6,  2,  1,
		// 16: map_3_3 normal
		  7,   5,   4,  16,  94,   9,   2,   5,   8,  60,  30,  10,   3,   30,  5,  4,  0,  34,  5,  3,  0,  29,  5,  5,  0,
		// 17: map_3_3 challenge
		  7,   7,   4,  17,  95,  -1,   2,   5,   8,  60,  30,  10,   4,   30,  7,  4,  0,  29,  7,  3,  0,  34,  7,  5,  0,  28,  7,  2,  1,
		// 18: map_3_4 normal
		  8,   5,   4,  18,  96,  11,   2,   5,   8,  60,  30,  10,   3,   28,  5,  4,  0,  34,  5,  3,  0,  30,  5,  5,  0,
		// 19: map_3_4 challenge
		  8,   7,   4,  19,  97,  -1,   2,   5,   8,  60,  30,  10,   4,   28,  7,  4,  0,  34,  7,  3,  0,  30,  7,  5,  0,  46,  7,  2,  1,
		// 20: map_3_5 normal
		  9,   6,   4,  20,  98,  12,   2,   5,   8,  60,  30,  10,   4,   28,  6,  4,  0,  30,  6,  3,  0,  40,  6,  5,  0,  29,  6,  2,  1,
		// 21: map_3_5 challenge
		  9,   8,   4,  21,  99,  -1,   2,   5,   8,  60,  30,  10,   5,   28,  8,  4,  0,  30,  8,  3,  0,  40,  8,  5,  0,  34,  8,  2,  1,  29,  8,  6,  1,
		// 22: map_3_6 normal
		 10,   6,   4,  22, 100,  14,   2,   5,   8,  60,  30,  10,   4,   31,  3,  4,  0,  29,  6,  3,  0,  30,  6,  5,  0,  28,  6,  2,  1,
		// 23: map_3_6 challenge
		 10,   8,   4,  23, 101,  -1,   2,   5,   8,  60,  30,  10,   5,   31,  5,  4,  0,  29,  8,  3,  0,  30,  8,  5,  0,  34,  8,  2,  1,  28,  8,  6,  1,
		// 24: map_4_1 normal
		 11,   8,   4,  24, 102,  15,   3,   9,  11,  60,  30,  10,   4,   34,  8,  4,  0,  35,  8,  3,  0,  46,  8,  5,  0,  30,  8,  2,  1,
		// 25: map_4_1 challenge
		 11,  10,   4,  25, 103,  -1,   3,   9,  11,  60,  30,  10,   5,   34, 10,  4,  0,  35, 10,  3,  0,  46, 10,  5,  0,  30, 10,  2,  1,  35, 10,  6,  1,
		// 26: map_4_2 normal
		 12,   8,   4,  26, 104,  21,   3,   9,  11,  60,  30,  10,   4,   32,  8,  4,  0,  46,  8,  3,  0,  30,  8,  5,  0,  34,  8,  2,  1,
		// 27: map_4_2 challenge
		 12,  10,   4,  27, 105,  -1,   3,   9,  11,  60,  30,  10,   5,   32, 10,  4,  0,  46, 10,  3,  0,  30, 10,  5,  0,  34, 10,  2,  1,  35, 10,  6,  1,
		// 28: map_4_3 normal
		 13,   9,   4,  28, 106,  22,   3,   9,  11,  60,  30,  10,   4,   29,  9,  4,  0,  30,  9,  3,  0,  34,  9,  5,  0,  35,  9,  2,  1,
		// 29: map_4_3 challenge
		 13,  11,   4,  29, 107,  -1,   3,   9,  11,  60,  30,  10,   5,   29, 11,  4,  0,  30, 11,  3,  0,  34, 11,  5,  0,  35, 11,  2,  1,  29, 11,  6,  1,
		// 30: map_4_4 normal
		 14,   9,   4,  30, 108,  23,   3,   9,  11,  60,  30,  10,   4,   46,  9,  4,  0,  47,  9,  3,  0,  34,  9,  5,  0,  30,  9,  2,  1,
		// 31: map_4_4 challenge
		 14,  11,   4,  31, 109,  -1,   3,   9,  11,  60,  30,  10,   5,   46, 11,  4,  0,  47, 11,  3,  0,  34, 11,  5,  0,  30, 11,  2,  1,  46, 11,  6,  1,
		// 32: map_4_5 normal
		 15,  10,   4,  32, 110,  24,   3,   9,  11,  60,  30,  10,   5,   45,  8,  4,  0,  40, 10,  3,  0,  34, 10,  5,  0,  30, 10,  2,  1,  35, 10,  6,  1,
		// 33: map_4_5 challenge
		 15,  12,   4,  33, 111,  -1,   3,   9,  11,  60,  30,  10,   6,   45, 11,  4,  0,  44, 11,  3,  0,  40, 12,  5,  0,  33, 12,  2,  1,  34, 12,  6,  1,  35, 12,  4,  1,
		// 34: map_4_6 normal
		 16,  10,   4,  34, 112,  25,   3,   9,  11,  60,  30,  10,   5,   34, 10,  4,  0,  44,  9,  3,  0,  35, 10,  5,  0,  46, 10,  2,  1,  40, 10,  6,  1,
		// 35: map_4_6 challenge
		 16,  12,   4,  35, 113,  -1,   3,   9,  11,  60,  30,  10,   6,   34, 12,  4,  0,  44, 11,  3,  0,  35, 12,  5,  0,  46, 12,  2,  1,  30, 12,  6,  1,  46, 12,  4,  1,
		// 36: map_5_1 normal
		 17,  12,   5,  36, 114,   7,   4,  12,  14,  60,  30,  10,   4,   69, 12,  4,  0,  35, 12,  3,  0,  46, 12,  5,  0,  38, 12,  2,  1,
		// 37: map_5_1 challenge
		 17,  14,   5,  37, 115,  -1,   4,  12,  14,  60,  30,  10,   5,   69, 14,  4,  0,  46, 14,  3,  0,  38, 14,  5,  0,  35, 14,  2,  1,  46, 14,  6,  1,
		// 38: map_5_2 normal
		 18,  12,   5,  38, 116,  13,   4,  12,  14,  60,  30,  10,   4,   36, 10,  4,  0,  34, 12,  3,  0,  69, 12,  5,  0,  46, 12,  2,  1,
		// 39: map_5_2 challenge
		 18,  14,   5,  39, 117,  -1,   4,  12,  14,  60,  30,  10,   5,   36, 13,  4,  0,  69, 14,  3,  0,  35, 14,  5,  0,  38, 14,  2,  1,  34, 14,  6,  1,
		// 40: map_5_3 normal
		 19,  13,   5,  40, 118,  16,   4,  12,  14,  60,  30,  10,   4,   37, 11,  4,  0,  69, 13,  3,  0,  38, 13,  5,  0,  35, 13,  2,  1,
		// 41: map_5_3 challenge
		 19,  15,   5,  41, 119,  -1,   4,  12,  14,  60,  30,  10,   5,   37, 11,  4,  0,  52,  8,  3,  0,  38, 15,  5,  0,  35, 15,  2,  1,  46, 15,  6,  1,
		// 42: map_5_4 normal
		 20,  13,   5,  42, 120,  17,   4,  12,  14,  60,  30,  10,   5,   38, 13,  4,  0,  69, 13,  3,  0,  35, 13,  5,  0,  39, 12,  2,  1,  41, 13,  6,  1,
		// 43: map_5_4 challenge
		 20,  15,   5,  43, 121,  -1,   4,  12,  14,  60,  30,  10,   6,   38, 15,  4,  0,  69, 15,  3,  0,  35, 15,  5,  0,  39, 12,  2,  1,  41, 15,  6,  1,  38, 15,  4,  1,
		// 44: map_5_5 normal
		 21,  14,   5,  44, 122,  10,   4,  12,  14,  60,  30,  10,   4,   50,  4,  4,  0,  36,  8,  3,  0,  35, 13,  5,  0,  69, 13,  2,  1,
		// 45: map_5_5 challenge
		 21,  16,   5,  45, 123,  -1,   4,  12,  14,  60,  30,  10,   6,   50,  6,  4,  0,  52,  7,  3,  0,  36, 10,  5,  0,  35, 16,  2,  1,  38, 16,  6,  1,  41, 16,  4,  1,
		// 46: ending M
		 21,  20,   0,  46,  -1,  -1,   4,  12,  14,  60,  30,  10,   6,   33, 20,  4,  0,  34, 20,  3,  0,   1, 10,  4,  8,   1, 10,  3,  8,   1, 10,  5,  8,   1, 10,  2,  8,
		// 47: map_6_1 normal
		 22,  16,   5,  47, 125,   2,   6,  15,  21,  60,  30,  10,   4,   70, 16,  4,  0,  47, 16,  3,  0,  46, 16,  5,  0,  69, 16,  2,  1,
		// 48: map_6_1 challenge
		 22,  18,   5,  48, 126,  -1,   6,  15,  21,  60,  30,  10,   5,   70, 18,  4,  0,  47, 18,  3,  0,  69, 18,  5,  0,  46, 18,  2,  1,  70, 18,  6,  1,
		// 49: map_6_2 normal
		 23,  16,   5,  49, 127,   3,   6,  15,  21,  60,  30,  10,   4,   45, 15,  4,  0,  70, 16,  3,  0,  47, 16,  5,  0,  41, 16,  2,  1,
		// 50: map_6_2 challenge
		 23,  18,   5,  50, 128,  -1,   6,  15,  21,  60,  30,  10,   5,   45, 17,  4,  0,  70, 18,  3,  0,  44, 17,  5,  0,  47, 18,  2,  1,  41, 18,  6,  1,
		// 51: map_6_3 normal
		 24,  17,   5,  51, 129,   4,   6,  15,  21,  60,  30,  10,   4,   42, 14,  4,  0,  43, 14,  3,  0,  47, 17,  5,  0,  46, 17,  2,  1,
		// 52: map_6_3 challenge
		 24,  19,   5,  52, 130,  -1,   6,  15,  21,  60,  30,  10,   5,   42, 16,  4,  0,  43, 16,  3,  0,  70, 19,  5,  0,  47, 19,  2,  1,  46, 19,  6,  1,
		// 53: map_6_4 normal
		 25,  17,   5,  53, 131,   5,   6,  15,  21,  60,  30,  10,   5,   51,  7,  4,  0,  69, 17,  3,  0,  70, 17,  5,  0,  47, 17,  2,  1,  40, 17,  6,  1,
		// 54: map_6_4 challenge
		 25,  19,   5,  54, 132,  -1,   6,  15,  21,  60,  30,  10,   6,   51,  9,  4,  0,  69, 19,  3,  0,  70, 19,  5,  0,  47, 19,  2,  1,  41, 19,  6,  1,  46, 19,  4,  1,
		// 55: map_6_5 normal
		 26,  18,   5,  55, 133,   6,   6,  15,  21,  60,  30,  10,   5,   62, 18,  4,  0,  60, 11,  3,  0,  69, 18,  5,  0,  70, 18,  2,  1,  47, 18,  6,  1,
		// 56: map_6_5 challenge
		 26,  20,   5,  56, 134,  -1,   6,  15,  21,  60,  30,  10,   6,   62, 20,  4,  0,  60, 13,  3,  0,  69, 20,  5,  0,  70, 20,  2,  1,  47, 20,  6,  1,  46, 20,  4,  1,
		// 57: map_7_1 normal
		 27,  20,   6,  57, 135,   8,  23,  24,  22,  60,  30,  10,   5,   70, 20,  4,  0,  48, 20,  3,  0,  34, 20,  5,  0,  38, 20,  2,  1,  70, 20,  6,  1,
		// 58: map_7_1 challenge
		 27,  22,   6,  58, 136,  -1,  23,  24,  22,  60,  30,  10,   6,   48, 22,  4,  0,  34, 22,  3,  0,  38, 22,  5,  0,  70, 22,  2,  1,  48, 22,  6,  1,  34, 22,  4,  1,
		// 59: map_7_2 normal
		 28,  20,   6,  59, 137,   9,  23,  24,  22,  60,  30,  10,   5,   49, 20,  4,  0,  48, 20,  3,  0,  34, 20,  5,  0,  70, 20,  2,  1,  46, 20,  6,  1,
		// 60: map_7_2 challenge
		 28,  22,   6,  60, 138,  -1,  23,  24,  22,  60,  30,  10,   6,   49, 22,  4,  0,  48, 22,  3,  0,  38, 22,  5,  0,  70, 22,  2,  1,  34, 22,  6,  1,  34, 22,  4,  1,
		// 61: map_7_3 normal
		 29,  21,   6,  61, 139,  11,  23,  24,  22,  60,  30,  10,   6,   47, 21,  4,  0,  48, 21,  3,  0,  70, 21,  5,  0,  34, 21,  2,  1,  38, 21,  6,  1,  42, 20,  4,  1,
		// 62: map_7_3 challenge
		 29,  23,   6,  62, 140,  -1,  23,  24,  22,  60,  30,  10,   7,   47, 23,  4,  0,  48, 23,  3,  0,  70, 23,  5,  0,  34, 23,  2,  1,  38, 23,  6,  1,  42, 22,  4,  1,  43, 22,  1,  0,
		// 63: map_7_4 normal
		 30,  21,   6,  63, 141,  12,  23,  24,  22,  60,  30,  10,   6,   76, 16,  4,  0,  77, 18,  3,  0,  62, 18,  5,  0,  70, 21,  2,  1,  48, 21,  6,  1,  38, 21,  4,  1,
		// 64: map_7_4 challenge
		 30,  23,   6,  64, 142,  -1,  23,  24,  22,  60,  30,  10,   7,   76, 18,  4,  0,  77, 20,  3,  0,  62, 20,  5,  0,  77, 20,  2,  1,  70, 23,  6,  1,  48, 23,  4,  1,  38, 23,  1,  0,
		// 65: map_8_1 normal
		 31,  24,   6,  65, 143,  14,  25,  17,  16,  60,  30,  10,   5,   53, 11,  4,  0,  62, 24,  3,  0,  69, 24,  5,  0,  70, 24,  2,  1,  48, 24,  6,  1,
		// 66: map_8_1 challenge
		 31,  26,   6,  66, 144,  -1,  25,  17,  16,  60,  30,  10,   6,   53, 13,  4,  0,  76, 22,  3,  0,  69, 26,  5,  0,  70, 26,  2,  1,  48, 26,  6,  1,  49, 26,  4,  1,
		// 67: map_8_2 normal
		 32,  24,   6,  67, 145,  15,  25,  17,  16,  60,  30,  10,   5,   71, 11,  4,  0,  72, 24,  3,  0,  49, 24,  5,  0,  69, 24,  2,  1,  48, 24,  6,  1,
		// 68: map_8_2 challenge
		 32,  26,   6,  68, 146,  -1,  25,  17,  16,  60,  30,  10,   5,   71, 10,  4,  0,  72, 26,  3,  0,  71, 10,  5,  0,  49, 26,  2,  1,  69, 26,  6,  1,
		// 69: map_8_3 normal
		 33,  25,   6,  69, 147,  21,  25,  17,  16,  60,  30,  10,   5,   58, 10,  4,  0,  73,  2,  3,  0,  74,  2,  5,  0,  70, 25,  2,  1,  48, 25,  6,  1,
		// 70: map_8_3 challenge
		 33,  27,   6,  70, 148,  -1,  25,  17,  16,  60,  30,  10,   6,   58, 12,  4,  0,  73,  3,  3,  0,  74,  3,  5,  0,  70, 27,  2,  1,  48, 27,  6,  1,  69, 27,  4,  1,
		// 71: map_8_4 normal
		 34,  25,   6,  71, 149,  22,  25,  17,  16,  60,  30,  10,   5,   61, 12,  4,  0,  78,  9,  3,  0,  69, 25,  5,  0,  70, 25,  2,  1,  35, 25,  6,  1,
		// 72: map_8_4 challenge
		 34,  27,   6,  72, 150,  -1,  25,  17,  16,  60,  30,  10,   6,   61, 14,  4,  0,  78, 11,  3,  0,  75,  7,  5,  0,  70, 27,  2,  1,  35, 27,  6,  1,  69, 27,  4,  1,
		// 73: ending
		  1,  10,   0,  73,  -1,  -1,   1,   3,   4,  60,  30,  10,   3,   33, 10,  4,  0,  32, 10,  3,  0,  27, 10,  5,  0,
		// 74: ending
		  1,  10,   0,  74,  -1,  -1,   1,   3,   4,  60,  30,  10,   3,   33, 10,  4,  0,  32, 10,  3,  0,  27, 10,  5,  0,
		// 75: ending
		  1,  10,   0,  75,  -1,  -1,   1,   3,   4,  60,  30,  10,   3,   33, 10,  4,  0,  32, 10,  3,  0,  27, 10,  5,  0,
		// 76: ending
		  1,  10,   0,  76,  -1,  -1,   1,   3,   4,  60,  30,  10,   3,   33, 10,  4,  0,  32, 10,  3,  0,  27, 10,  5,  0,
		// 77: ending
		  1,  10,   0,  77,  -1,  -1,   1,   3,   4,  60,  30,  10,   3,   33, 10,  4,  0,  32, 10,  3,  0,  27, 10,  5,  0,
	};

	public static void		Prepare()
	{
		MapModelTable.Prepare();

		DataArray = new BattleInfoData[Defs.BATTLEINFO_DATA_MAX];

		int		offs = 0;

		for( int i = 0; i < Defs.BATTLEINFO_DATA_MAX; i++ )
		{
			BattleInfoData	data = new BattleInfoData();
			DataArray[ i ] = data;

			data.SetMapID( (MAP_ID)BattleRaw[ offs++ ] );
			data.SetDifficulty( BattleRaw[ offs++ ] );
			int		nMyMax = BattleRaw[ offs++ ];
			int		nConvStart = BattleRaw[ offs++ ];
			int		nConvWin = BattleRaw[ offs++ ];
			data.SetConvID( nConvStart, -1, nConvWin );
			data.SetFirstPrize( BattleRaw[ offs++ ] );
			int		nPrize_0 = BattleRaw[ offs++ ];
			int		nPrize_1 = BattleRaw[ offs++ ];
			int		nPrize_2 = BattleRaw[ offs++ ];
			int		nRate_0 = BattleRaw[ offs++ ];
			int		nRate_1 = BattleRaw[ offs++ ];
			int		nRate_2 = BattleRaw[ offs++ ];
			int		nEnemyNum = BattleRaw[ offs++ ];

			data.SetLevelNum( LEVEL_NUM );
			for( int lv = 0; lv < LEVEL_NUM; lv++ )
			{
				data.SetSallyNum( lv, nMyMax, nEnemyNum );
				data.SetPrizeType( lv, nPrize_0, nPrize_1, nPrize_2 );
				data.SetPrizeRate( lv, nRate_0, nRate_1, nRate_2 );
			}

			// One more start tile than the squad limit, for the slot that the item adds; the
			// tutorial's third battle places four slimes.
			int		nMyArrayNum = nMyMax + 1;
			if( IsTutorialID( i ) == true && nMyArrayNum < 4 )
			{
				nMyArrayNum = 4;
			}
			data.SetUnitInfoArray( nMyArrayNum, nEnemyNum );

			for( int n = 0; n < nMyArrayNum; n++ )
			{
				data.SetMyData( n, MyStartRaw[ n*3 ], MyStartRaw[ n*3+1 ], (DIR)MyStartRaw[ n*3+2 ] );
			}

			for( int n = 0; n < nEnemyNum; n++ )
			{
				UNIT_TYPE	type = (UNIT_TYPE)BattleRaw[ offs++ ];
				int			level = BattleRaw[ offs++ ];
				int			x = BattleRaw[ offs++ ];
				int			z = BattleRaw[ offs++ ];

				// Enemies take their type's own attribute; UnitTypeTable is prepared before this table.
				// Healers act with the heal AI, which seeks out their wounded allies.
				ALGO_TYPE	algo = ( UnitTypeTable.DataArray[ (int)type ].nAttackType == UNIT_ATTACK.heal ) ? ALGO_TYPE.heal : ALGO_TYPE.active;
				data.SetEnemyData( n, x, z, DIR.s, type, UnitTypeTable.DataArray[ (int)type ].nAttr, level,
					algo, 0, -1, algo, -1, -1, -1, -1, -1, -1, -1, 0 );
			}
		}
	}

	public static void		InitSaveData()
	{
		m_nCurrentBattleInfoID = 0;
		m_nCurrentBattleInfoLevel = 0;
		m_bLatestBattleWin = false;
	}

	/// <summary>
	/// The current battle is kept so that a result reopened from a save reads the same battle.
	/// </summary>
	public static void		Save( int nSlotNo )
	{
		EtcFunc.SaveInt( "m_nCurrentBattleInfoID",		nSlotNo, m_nCurrentBattleInfoID );
		EtcFunc.SaveInt( "m_nCurrentBattleInfoLevel",	nSlotNo, m_nCurrentBattleInfoLevel );
		EtcFunc.SaveBool( "m_bLatestBattleWin",			nSlotNo, m_bLatestBattleWin );
	}

	public static void		Load( int nSlotNo )
	{
		m_nCurrentBattleInfoID = EtcFunc.LoadInt( "m_nCurrentBattleInfoID", nSlotNo );
		m_nCurrentBattleInfoLevel = EtcFunc.LoadInt( "m_nCurrentBattleInfoLevel", nSlotNo );
		m_bLatestBattleWin = EtcFunc.LoadBool( "m_bLatestBattleWin", nSlotNo );
	}

	private static bool		IsTutorialID( int nID )
	{
		return	( nID >= 1 ) && ( nID <= 3 );
	}

	public static bool		IsCurrentDataTutorial()
	{
		return	IsTutorialID( m_nCurrentBattleInfoID );
	}

	public static bool		IsCurrentDataEnding()
	{
		return	( m_nCurrentBattleInfoID == Defs.BATTLEINFOID_ENDING_M ) ||
				( ( m_nCurrentBattleInfoID >= Defs.BATTLEINFOID_ENDING_F_0 ) && ( m_nCurrentBattleInfoID <= Defs.BATTLEINFOID_ENDING_C_LV5 ) );
	}

	public static MAP_ID	GetCurrentMapID()
	{
		return	DataArray[ m_nCurrentBattleInfoID ].nMapID;
	}

	/// <summary>
	/// The battle's strength as a unit level: the table value plus the current level, as the
	/// enemies' levels rise.
	/// </summary>
	public static int		GetCurrentDataDifficulty()
	{
		return	DataArray[ m_nCurrentBattleInfoID ].nDifficulty + m_nCurrentBattleInfoLevel;
	}

	public static int		GetCurrentDataFirstPrizeType()
	{
		return	DataArray[ m_nCurrentBattleInfoID ].nFirstPrize;
	}

	/// <summary>
	/// Prize candidates are the set types of the current level, counted from the first until a -1.
	/// </summary>
	public static int		GetCurrentDataPrizeNum()
	{
		int		n = 0;

		while( n < Defs.PRIZE_CANDIDATE_MAX && GetPrizeTypeRaw( n ) != -1 )
		{
			n++;
		}
		return	n;
	}

	public static UNIT_TYPE	GetCurrentDataPrizeType( int n )
	{
		return	(UNIT_TYPE)GetPrizeTypeRaw( n );
	}

	public static int		GetCurrentDataPrizeGetRate( int n )
	{
		BattleInfoData	data = DataArray[ m_nCurrentBattleInfoID ];
		int				lv = m_nCurrentBattleInfoLevel;

		switch( n )
		{
		case 0:
			return	data.nPrizeRate_0[ lv ];
		case 1:
			return	data.nPrizeRate_1[ lv ];
		default:
			return	data.nPrizeRate_2[ lv ];
		}
	}

	private static int		GetPrizeTypeRaw( int n )
	{
		BattleInfoData	data = DataArray[ m_nCurrentBattleInfoID ];
		int				lv = m_nCurrentBattleInfoLevel;

		switch( n )
		{
		case 0:
			return	data.nPrizeType_0[ lv ];
		case 1:
			return	data.nPrizeType_1[ lv ];
		default:
			return	data.nPrizeType_2[ lv ];
		}
	}

	/// <summary>
	/// Counts one more defeat on the record of each enemy type of the battle just won (the count
	/// that the unit window shows for non-slime types). In beginner mode the enemies are the ones
	/// BattleFlow creates there: etcFlag 100 and up stands for type etcFlag/100, and 10 to 99 for
	/// no unit.
	/// </summary>
	public static void		AddEnemyBattleTurn()
	{
		BattleInfoData	data = DataArray[ m_nCurrentBattleInfoID ];
		int				nNum = data.nEnemyUnitNum[ m_nCurrentBattleInfoLevel ];

		for( int i = 0; i < nNum; i++ )
		{
			EnemyBattleInfo	info = data.EnemyInfoArray[ i ];
			UNIT_TYPE		type = info.type;

			if( AreaInfoTable.m_bBeginnerMode )
			{
				if( info.etcFlag >= 100 )
				{
					type = (UNIT_TYPE)( info.etcFlag / 100 );
				}
				else if( info.etcFlag >= 10 )
				{
					continue;
				}
			}
			if( UnitTypeTable.DataArray[ (int)type ].bSlime == false )
			{
				UnitTypeTable.DataArray[ (int)type ].m_nBattleTurn++;
			}
		}
	}
}
