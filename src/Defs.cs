/*
 * Holds game-wide numbers as mutable public static fields: version stamps, slime slot sizes,
 * fatigue and battle calculation bases, table sizes, fixed battle-table indices, achievement
 * offsets and two UI colours. Several fields are computed from earlier ones when the class
 * initializes, so their order in the file matters.
 */
using UnityEngine;

// 定数・型定義
public static class Defs {

	// デバッグオプションが切れるハードコードを固める時はコメントアウトしず
	public static bool DEBUG_ENABLE = false;

	// バージョン
	public static int DISP_VERSION = 401; // 確認書の表示用
	public static int SAVEDATA_VERSION = 400; // 実々者情報更新の確認用

	// 更新情報ページ数
	public static int UPDATEINFO_PAGENUM = 1;

	// ユーザーごとのスライム記憶可能数
	public static int DEFAULT_USER_SLIME_MAX = 25;
	public static int UNIT_DATA_MAX = 32;
	public static int ENEMYUNIT_MAX = 20;
	// ユーザーごとのスライムを記憶可能とするための領域の展開場所です
	// チュートリアル用スライムが直後に配置されています
	// USER_SLIME_MAX が伸びたらその後ろに配置してください
	public static int USER_SLIME_MAX = DEFAULT_USER_SLIME_MAX + 20; // 将来の拡張用
	public static int TUTORIAL_SLIME_OFFS = USER_SLIME_MAX; // USER + TUTORIAL + EXTRA
	public static int SLIME_DATA_MAX = USER_SLIME_MAX + 7; // USER + TUTORIAL + EXTRA


	// 攻撃計算時の経験地の100%を１反映される経験値量
	public static int MAX_EXP = 100;


	// 疲労度回復量計算
	// 10分で1回復
	public static float RecoverTime = 600f; // 10 min
	/// <summary>
	/// Computed once at class initialization as 1/600 ≈ 0.00167; assigning RecoverTime later does
	/// not update it.
	/// </summary>
	public static float RecoverValue = 1f/RecoverTime;

	// 怪物のレベルアップに伴う疲労度加算値
	public static int ADD_TIRED_LV1  = 5;
	public static int ADD_TIRED_LV10 = 20;
	public static int ADD_TIRED_LV15 = 40;
	public static int ADD_TIRED_LV20 = 60;
	public static int ADD_TIRED_LV25 = 75;
	public static int ADD_TIRED_LV30 = 90;
	public static int ADD_TIRED_LV35 = 105;

	// 回復スライム回復計算用基礎値
	public static int RECOVER_CALC_BASE = 84;
	public static int ATTACK_CALC_BASE  = 60;
	public static int EXEC_HEAL_HPRATE = 33;
	public static int PARAM_UPRATE_SAMEATTR = 25;

	// エリア数
	public static int MAX_AREA_NUM = 8;

	// データテーブルの最大数
	public static int BATTLEINFO_DATA_MAX = 78;

	// バトル報酬用スライム展開数
	public static int PRIZE_CANDIDATE_MAX = 3;

	// エンディング用のインデックス
	public static int BATTLEINFOID_NORMAL_54 = 42;
	/// <summary>
	/// These fixed IDs index the battle-info table, so each must stay below BATTLEINFO_DATA_MAX;
	/// the largest, BATTLEINFOID_ENDING_C_LV5 = 77, is the last of the 78 entries.
	/// </summary>
	public static int BATTLEINFOID_CHALLENGE_54 = 43;
	public static int BATTLEINFOID_NORMAL_55 = 44;
	public static int BATTLEINFOID_CHALLENGE_55 = 45;
	public static int BATTLEINFOID_ENDING_M = 46;

	public static int BATTLEINFOID_NORMAL_65 = 55;
	public static int BATTLEINFOID_CHALLENGE_65 = 56;
	public static int BATTLEINFOID_NORMAL_74 = 63;
	public static int BATTLEINFOID_NORMAL_82 = 67;
	public static int BATTLEINFOID_NORMAL_83 = 69;
	public static int BATTLEINFOID_NORMAL_84 = 71;

	public static int BATTLEINFOID_ENDING_F_0 = 73;
	public static int BATTLEINFOID_ENDING_F_1 = 74;
	public static int BATTLEINFOID_ENDING_F_2 = 75;
	public static int BATTLEINFOID_ENDING_C_LV1 = 76;
	public static int BATTLEINFOID_ENDING_C_LV5 = 77;

	// Achievement slots: area clears start at tutorial (area 0), challenge clears at challenge_lv1 (level 1)
	public static int ACHIVEMENT_CLEAR_AREA_BASEOFFS = (int)ACHIEVEMENT_TYPE.tutorial;
	/// <summary>
	/// Both offsets are read from the enum once at initialization, so reordering ACHIEVEMENT_TYPE
	/// shifts them.
	/// </summary>
	public static int ACHIVEMENT_CLEAR_MAP_BASEOFFS = (int)ACHIEVEMENT_TYPE.challenge_lv1;

	public static int GEMSALLYOFFS_Aquamarine = 0;
	public static int GEMSALLYOFFS_Peridot = 1;
	public static int GEMSALLYOFFS_Alexandrite = 2;
	public static int GEMSALLYOFFS_Emerald = 3;

	/// <summary>
	/// Channels are 0–255 values divided by 255, so orange is (1, 0.6, 0.2) and gray is 0.4 on each
	/// channel, with alpha left at its default of 1.
	/// </summary>
	public static Color ColorOrange = new Color(255.0f/255.0f,153.0f/255.0f,51.0f/255.0f);
	public static Color ColorGray = new Color(102.0f/255.0f,102.0f/255.0f,102.0f/255.0f);
}
