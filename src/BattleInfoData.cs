/*
 * Carries one map's battle setup: per-level sally counts and prize tables, placement records for
 * player and enemy units, event conversation IDs and a first-clear prize. BattleInfoData is filled
 * through setters in order. SetLevelNum allocates every per-level array that SetSallyNum,
 * SetPrizeType and SetPrizeRate index by level. SetUnitInfoArray allocates the records that
 * SetMyData and SetEnemyData write by offset. MyBattleInfo and EnemyBattleInfo are plain field
 * holders with no logic.
 */
using UnityEngine;

public class MyBattleInfo
{
	public int		x;
	public int		z;
	public DIR		lookDir;
}

/// <summary>
/// Placement and behaviour settings of one enemy, written together through
/// BattleInfoData.SetEnemyData.
/// </summary>
public class EnemyBattleInfo
{
	public int		x;
	public int		z;
	public DIR		lookDir;
	
	public UNIT_TYPE		type;
	public ATTR_TYPE		attr;
	public int				level;
	
	public ALGO_TYPE		algo;
	public int				algoSub;		// Random用
	public int				algoChangeTurn;	// Boss用
	public ALGO_TYPE		nextAlgo;		// Boss用
	public int				algoBossOffs;	// Boss用

	public int				groupID;
	
	/// <summary>
	/// Two target coordinate pairs, copied from the tx/tz and trx/trz arguments of SetEnemyData.
	/// </summary>
	public int				targetX;
	public int				targetZ;
	public int				targetRX;
	public int				targetRZ;
	
	public int				eventConvID;
	public int				etcFlag;

}

public class BattleInfoData
{
	public MAP_ID			nMapID;
	public int				nDataLevelNum;

	/// <summary>
	/// Indexed by level, with length nDataLevelNum once SetLevelNum has run.
	/// </summary>
	public int[]			nMyUnitMax;
	public int[]			nEnemyUnitNum;

	public MyBattleInfo[]		MyInfoArray;
	public EnemyBattleInfo[ ]	EnemyInfoArray;

	public int				nDifficulty;	// 0...agaressive, 1...normal, 2...defencive

	/// <summary>
	/// Record counts passed to SetUnitInfoArray, kept beside the arrays they describe.
	/// </summary>
	public int				m_nMyUnitArrayNum;
	public int				m_nEnemyUnitArrayNum;

	public int				nConvID_start;				// イベント用ID
	public int				nConvID_occupy;
	public int				nConvID_win;

	public int				nFirstPrize;				//初回クリア報酬
	public int[]			nPrizeType_0;				//スタミナ満タン報酬のid
	public int[]			nPrizeType_1;				//スタミナ２報酬のid
	public int[]			nPrizeType_2;				//スタミナ１報酬のid
	public int[]			nPrizeRate_0;				//ドロップ率に乗算する値
	public int[]			nPrizeRate_1;				//ドロップ率に乗算する値
	public int[]			nPrizeRate_2;				//ドロップ率に乗算する値

	public void SetMapID( MAP_ID nID )
	{
		nMapID = nID;
	}
	
	public void SetLevelNum( int num )
	{
		nDataLevelNum = num;
		// Calling again replaces all eight per-level arrays with zero-filled ones, dropping any
		// counts, prize types and rates already set.
		nMyUnitMax    = new int[nDataLevelNum];
		nEnemyUnitNum = new int[nDataLevelNum]; 

		nPrizeType_0  = new int[nDataLevelNum];
		nPrizeType_1  = new int[nDataLevelNum];
		nPrizeType_2  = new int[nDataLevelNum];
		nPrizeRate_0  = new int[nDataLevelNum];
		nPrizeRate_1  = new int[nDataLevelNum];
		nPrizeRate_2  = new int[nDataLevelNum];
	}

	public void SetDifficulty( int dif )
	{
		nDifficulty = dif;
	}

	public void SetUnitInfoArray( int myUnitNum, int enemyUnitNum )
	{
		// Each slot gets a fresh record so SetMyData and SetEnemyData can assign fields without
		// meeting a null slot; a repeat call discards earlier placements.
		MyInfoArray = new MyBattleInfo[myUnitNum];			// とりあえずここで初期化
		for( int i = 0; i < myUnitNum; i++ )
		{
			MyInfoArray[i] = new MyBattleInfo();
		}
		EnemyInfoArray = new EnemyBattleInfo[enemyUnitNum];
		for( int i = 0; i < enemyUnitNum; i++ )
		{
			EnemyInfoArray[i] = new EnemyBattleInfo();
		}

		m_nMyUnitArrayNum = myUnitNum;
		m_nEnemyUnitArrayNum = enemyUnitNum;
	}
	
	public void SetSallyNum( int nLevel, int myUnitNum, int enemyUnitNum )
	{
		// nLevel must lie in 0..nDataLevelNum-1, otherwise the array access throws
		// IndexOutOfRangeException.
		nMyUnitMax[nLevel]  = myUnitNum;
		nEnemyUnitNum[nLevel] = enemyUnitNum;
	}

	public void SetMyData( int offs, int x, int z, DIR lookDir )
	{
		// offs must be below the myUnitNum given to SetUnitInfoArray.
		MyInfoArray[offs].x = x;
		MyInfoArray[offs].z = z;
		MyInfoArray[offs].lookDir = lookDir;
	}

	public void SetEnemyData( int offs, int x, int z, DIR lookDir, UNIT_TYPE type, ATTR_TYPE attr, int level,
		ALGO_TYPE algo, int algoSub, int algoChangeTurn, ALGO_TYPE nextAlgo, int algoBossOffs, int group, int tx, int tz, int trx, int trz, int conv, int etcFlag )
	{
		EnemyInfoArray[offs].x    = x;
		EnemyInfoArray[offs].z    = z;
		EnemyInfoArray[offs].lookDir = lookDir;
		EnemyInfoArray[offs].type = type;
		EnemyInfoArray[offs].attr = attr;
		EnemyInfoArray[offs].level= level;
		EnemyInfoArray[offs].algo = algo;
		EnemyInfoArray[offs].algoSub = algoSub;
		EnemyInfoArray[offs].algoChangeTurn = algoChangeTurn;
		EnemyInfoArray[offs].nextAlgo = nextAlgo;
		EnemyInfoArray[offs].algoBossOffs = algoBossOffs;
		EnemyInfoArray[offs].groupID = group;
		EnemyInfoArray[offs].targetX = tx;
		EnemyInfoArray[offs].targetZ = tz;
		EnemyInfoArray[offs].targetRX = trx;
		EnemyInfoArray[offs].targetRZ = trz;
		EnemyInfoArray[offs].eventConvID	 = conv;
		EnemyInfoArray[offs].etcFlag = etcFlag;
	}
	
	public void SetConvID( int convID_start, int convID_occupy, int convID_win )
	{
		nConvID_start		= convID_start;
		nConvID_occupy		= convID_occupy;
		nConvID_win			= convID_win;
	}

	public void SetFirstPrize( int prize )
	{
		nFirstPrize = prize;
	}

	public void SetPrizeType( int nLevel, int type_0, int type_1, int type_2 )
	{
		// The three prize columns for one level are written together; SetPrizeRate fills the
		// matching rate columns the same way.
		nPrizeType_0[nLevel]  = type_0;
		nPrizeType_1[nLevel]  = type_1;
		nPrizeType_2[nLevel]  = type_2;
	}
	
	public void SetPrizeRate( int nLevel, int rate_0, int rate_1, int rate_2 )
	{
		nPrizeRate_0[nLevel]  = rate_0;
		nPrizeRate_1[nLevel]  = rate_1;
		nPrizeRate_2[nLevel]  = rate_2;
	}
}
