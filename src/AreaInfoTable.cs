/// <summary>
/// Keeps game progress for every area and its maps in static tables, and works out from it which
/// areas are open or cleared and what ranking points and gems the player has earned.
/// AreaInfoTable.Prepare must run first. It builds each AreaInfoData and its MapInfoData array from
/// the raw int tables, giving each map its string offsets and a range of battle IDs. After that,
/// InitSaveData or Load fills in the progress fields. Save and Load write and read each field for a
/// given slot, under keys made from the area index, the map index and the field name. Every check
/// reads a map's cleared level: -1 means not cleared, and the value 100 is handled as its own case.
/// </summary>
public class MapInfoData
{
	public bool		m_bOpen;
	public int		m_nClearedLevel;

	public int		m_nLevelNum;

	public int		m_nBattleInfoID;

	public int		m_nMapNameStrOffs;
	public int		m_nMapExpStrOffs;

	public float		m_fPosX;
	public float		m_fPosZ;

	public int		m_nReleaseAreaID;
	public int		m_nReleaseMapID_0;
	public int		m_nReleaseMapID_1;
	public int		m_nReleaseMapID_2;

	public MapInfoData()
	{
	}

	/// <summary>
	/// Besides storing the static layout, this resets the open flag and cleared level. Calling it
	/// again after a load would therefore wipe that map's progress.
	/// </summary>
	public void		SetData( int mapNameStrOffs, int mapExpStrOffs, int levelNum, int nBattleInfoID, float x, float z, int nReleaseAreaID, int nReleaseMapID_0, int nReleaseMapID_1, int nReleaseMapID_2 )
	{
		m_bOpen = false;
		m_nClearedLevel = -1;

		m_nLevelNum = levelNum;

		m_nBattleInfoID = nBattleInfoID;

		m_nMapNameStrOffs = mapNameStrOffs;
		m_nMapExpStrOffs = mapExpStrOffs;

		m_fPosX = x;
		m_fPosZ = z;

		m_nReleaseAreaID = nReleaseAreaID;
		m_nReleaseMapID_0 = nReleaseMapID_0;
		m_nReleaseMapID_1 = nReleaseMapID_1;
		m_nReleaseMapID_2 = nReleaseMapID_2;
	}

	public void		InitSaveData( int offs, int offs2 )
	{
		m_bOpen = false;
		m_nClearedLevel = -1;
	}

	public void		Save( int offs, int offs2 ,int nSlotNo)
	{
		// The key joins area and map index. For example, area 2, map 3 gives "MD2_3", and the
		// field name is appended to it.
		string	key = "MD" + offs + "_" + offs2;

		EtcFunc.SaveBool( key + "m_bOpen", nSlotNo,		m_bOpen );
		EtcFunc.SaveInt( key + "m_nClearedLevel", nSlotNo, m_nClearedLevel );
	}

	public void		Load( int offs, int offs2, int nSlotNo)
	{
		string	key = "MD" + offs + "_" + offs2;

		m_bOpen = EtcFunc.LoadBool( key + "m_bOpen", nSlotNo);

		// A missing cleared-level key falls back to -1, so the map reads as not cleared.
		if( EtcFunc.HasKey( key + "m_nClearedLevel",nSlotNo ) == true )
		{
			m_nClearedLevel = EtcFunc.LoadInt( key + "m_nClearedLevel",nSlotNo );
		}
		else
		{
			m_nClearedLevel = -1;	//初期値
		}
	}
}

public class AreaInfoData
{
	public bool		m_bOpen;
	public bool		m_bCleared;
	public bool		m_bCleared_Easy;
	public int		m_nLatestSelectNo;

	public int		m_nMapNum;
	public MapInfoData[] m_MapInfo;

	public AreaInfoData()
	{
	}
	
	/// <summary>
	/// CalcRankingPoint indexes this table directly by cleared level. Cleared levels it sums must
	/// therefore stay within 0..5. For example, level 2 is worth 5 points.
	/// </summary>
	private	static int[]	RankingPointTable = new int[] {
		1,3,5,7,9,12
	};

	public void		Init( int nMapNum )
	{
		m_bOpen = false;
		m_nMapNum = nMapNum;
		m_nLatestSelectNo = 0;

		m_MapInfo = new MapInfoData[m_nMapNum];

		for( int i = 0; i < m_nMapNum; i++ )
		{
			m_MapInfo[i] = new MapInfoData();
		}
	}

	public void		InitSaveData( int offs )
	{
		m_bOpen = false;
		m_bCleared = false;
		m_bCleared_Easy = false;
		m_nLatestSelectNo = 0;

		for( int i = 0; i < m_nMapNum; i++ )
		{
			m_MapInfo[ i ].InitSaveData( offs, i );
		}
	}

	public void		Save( int offs,int nSlotNo)
	{
		string	key = "AD" + offs;

		EtcFunc.SaveBool( key + "m_bOpen",				nSlotNo,  m_bOpen );
		EtcFunc.SaveBool( key + "m_bCleared",			nSlotNo,  m_bCleared );
		EtcFunc.SaveBool( key + "m_bCleared_Easy",		nSlotNo,  m_bCleared_Easy );
		EtcFunc.SaveInt( key + "m_nLatestSelectNo",		nSlotNo,  m_nLatestSelectNo );

		for( int i = 0; i < m_nMapNum; i++ )
		{
			m_MapInfo[ i ].Save( offs, i , nSlotNo);
		}
	}

	public void		Load( int offs, int nSlotNo)
	{
		string	key = "AD" + offs;

		// The area's open key tells whether the slot holds data for this area. If it is absent,
		// the area is reset and may be unlocked from the previous area's state.
		if( EtcFunc.HasKey( key + "m_bOpen", nSlotNo) == true )
		{
			m_bOpen				= EtcFunc.LoadBool( key + "m_bOpen", nSlotNo );
			m_bCleared			= EtcFunc.LoadBool( key + "m_bCleared", nSlotNo );
			m_bCleared_Easy		= EtcFunc.LoadBool( key + "m_bCleared_Easy", nSlotNo );
			m_nLatestSelectNo	= EtcFunc.LoadInt( key + "m_nLatestSelectNo", nSlotNo );

			for( int i = 0; i < m_nMapNum; i++ )
			{
				m_MapInfo[ i ].Load( offs, i,nSlotNo );
			}
		}
		else
		{
			InitSaveData( offs );

			// Area 0 has no previous area to check. For the others, AreaInfoTable.Load loads areas
			// in ascending order, so area offs-1 has already been loaded here.
			if( offs > 0 )
			{
				int		nPrevAreaMapNum = AreaInfoTable.m_AreaInfo[ offs-1 ].m_nMapNum;

				if( AreaInfoTable.m_AreaInfo[ offs-1 ].m_MapInfo[ nPrevAreaMapNum-1 ].m_nClearedLevel >= 0 )
				{
					// 前のエリアの最後のマップをクリアしていたら、このエリアを開く
					AreaInfoTable.SetAreaOpen( offs );

					// 新しく開くエリアを見たとき開いて見えないと変なので
					AreaInfoTable.SetMapOpen( offs, 0 );
				}
			}
		}
	}

	public void		SetMapData( int nMapID, int mapNameStrOffs, int mapExpStrOffs, int nLevelNum, int nBattleInfoID, float x, float y, int nReleaseAreaID, int nReleaseMapID_0, int nReleaseMapID_1, int nReleaseMapID_2 )
	{
		// Raw positions are scaled down by 100, so a table value of 45 becomes 0.45.
		m_MapInfo[ nMapID ].SetData( mapNameStrOffs, mapExpStrOffs, nLevelNum, nBattleInfoID, (x/100.0f), (y/100.0f), nReleaseAreaID, nReleaseMapID_0, nReleaseMapID_1, nReleaseMapID_2 );
	}

	// ランキングポイント算出
	public	int		CalcRankingPoint()
	{
		int					nPt = 0;

		for( int i = 0; i < m_nMapNum; i++ )
		{
			if( m_MapInfo[ i ].m_bOpen == true )
			{
				int		nLevel = m_MapInfo[ i ].m_nClearedLevel;

				// A level of -1 (not cleared) and a level of 100 both earn no points.
				if( ( nLevel >= 0 ) && ( nLevel != 100 ) )
				{
					nPt += RankingPointTable[ nLevel ];
				}
			}
		}
		return	nPt;
	}
}

public static class AreaInfoTable
{
	/// <summary>
	/// The current area, map and level selection, saved and loaded per slot along with the area
	/// data.
	/// </summary>
	public static int		m_nCurrentAreaID;
	public static int		m_nCurrentMapID;
	public static int		m_nCurrentMapLevel;
	public static bool		m_bBeginnerMode;

	public static int		m_nAreaNum;

	public static AreaInfoData[] m_AreaInfo;

	/// <summary>
	/// Table layout as CreateAreaInfoData reads it: map count, then the first battle ID, then seven
	/// values per map. The seven values are level count, x, z, release area ID and three release
	/// map IDs.
	/// </summary>
	private static int[]	AreaInfoRaw_0 = new int[] {
		1, 1,
		3, 0, -10, 1, -1, -1, -1
	};
	private static int[]	AreaInfoRaw_1 = new int[] {
		4, 4,
		2, 45, -25, -1, 1, -1, -1,
		2, 55, 5, -1, 2, -1, -1,
		2, -5, -15, -1, 3, -1, -1,
		2, -30, 35, 2, -1, -1, -1
	};
	private static int[]	AreaInfoRaw_2 = new int[] {
		6, 12,
		2, 48, -35, -1, 1, 2, 3,
		2, 64, 35, -1, -1, -1, -1,
		2, -20, -38, -1, -1, -1, -1,
		2, 13, 5, -1, 4, -1, -1,
		2, -10, 58, 3, 5, -1, -1,
		2, -55, 0, -1, -1, -1, -1
	};
	private static int[]	AreaInfoRaw_3 = new int[] {
		6, 24,
		2, -30, -54, -1, 1, 2, -1,
		2, -40, 20, -1, 3, 4, -1,
		2, 5, -8, -1, -1, -1, -1,
		2, -22, 75, -1, -1, -1, -1,
		2, 15, 32, -1, 5, -1, -1,
		2, 45, 57, 4, -1, -1, -1
	};
	private static int[]	AreaInfoRaw_4 = new int[] {
		5, 36,
		2, -55, -25, -1, 1, -1, -1,
		2, -15, -56, -1, 2, -1, -1,
		2, 3, -28, -1, 3, -1, -1,
		2, 5, 5, -1, 4, -1, -1,
		2, 44, 40, -1, -1, -1, -1
	};
	private static int[]	AreaInfoRaw_5 = new int[] {
		5, 47,
		2, 44, -24, -1, 1, -1, -1,
		2, 0, 10, -1, 2, -1, -1,
		2, -50, 45, -1, 3, -1, -1,
		2, -27, -10, -1, 4, -1, -1,
		2, -40, -45, 6, -1, -1, -1
	};
	private static int[]	AreaInfoRaw_6 = new int[] {
		4, 57,
		2, 45, -6, -1, 1, -1, -1,
		2, -20, -17, -1, 2, -1, -1,
		2, -47, 42, -1, 3, -1, -1,
		2, -24, 61, 7, -1, -1, -1
	};
	private static int[]	AreaInfoRaw_7 = new int[] {
		4, 65,
		2, 58, 48, -1, 1, -1, -1,
		2, 3, 26, -1, 2, -1, -1,
		2, -1, -15, -1, 3, -1, -1,
		2, -51, -29, -1, -1, -1, -1
	};
				
	public static void		Prepare()
	{
		// The loop below fills entries 0 to 7 from the eight raw tables, so Defs.MAX_AREA_NUM must
		// be at least 8. Any areas past that keep no map array.
		m_nAreaNum = Defs.MAX_AREA_NUM;
		m_AreaInfo = new AreaInfoData[m_nAreaNum];

		for( int i = 0; i < m_nAreaNum; i++ )
		{
			m_AreaInfo[ i ] = new AreaInfoData();
		}

		int mapNameStrOffs = 0;
		int mapExpStrOffs  = 0;

		int[][] rawTables = new int[][] {
			AreaInfoRaw_0, AreaInfoRaw_1, AreaInfoRaw_2, AreaInfoRaw_3,
			AreaInfoRaw_4, AreaInfoRaw_5, AreaInfoRaw_6, AreaInfoRaw_7
		};

		for( int i = 0; i < rawTables.Length; ++i )
		{
			CreateAreaInfoData( i, mapNameStrOffs, mapExpStrOffs, rawTables[ i ] );
			mapNameStrOffs += m_AreaInfo[ i ].m_nMapNum;
			// This keeps the running offsets in step with CreateAreaInfoData, which advances the
			// description offset by each map's level count. Area 0's map has 3 levels and every
			// other map has 2. For example, after area 0 the offsets are 1 and 3, and after area 1
			// (4 maps) they are 5 and 11.
			mapExpStrOffs  += m_AreaInfo[ i ].m_nMapNum * ( ( i == 0 ) ? 3 : 2 );
		}
	}

	/// <summary>
	/// A new game starts with only area 0 and its first map open and nothing selected.
	/// </summary>
	public static void		InitSaveData()
	{
		for( int i = 0; i < m_nAreaNum; i++ )
		{
			m_AreaInfo[ i ].InitSaveData( i );
		}

		m_nCurrentAreaID = 0;
		m_nCurrentMapID = 0;
		m_nCurrentMapLevel = 0;
		m_bBeginnerMode = false;

		SetAreaOpen( 0 );
		SetMapOpen( 0, 0 );
	}

	public static void		Save(int nSlotNo)
	{
		EtcFunc.SaveInt( "m_nCurrentAreaID",	nSlotNo,  m_nCurrentAreaID );
		EtcFunc.SaveInt( "m_nCurrentMapID",		nSlotNo, m_nCurrentMapID );
		EtcFunc.SaveInt( "m_nCurrentMapLevel",	nSlotNo, m_nCurrentMapLevel );

		for( int i = 0; i < m_nAreaNum; i++ )
		{
			m_AreaInfo[ i ].Save( i ,nSlotNo);
		}

		EtcFunc.SaveBool( "m_bBeginnerMode", nSlotNo, m_bBeginnerMode );
	}

	public static void		Load(int nSlotNo)
	{
		m_nCurrentAreaID = EtcFunc.LoadInt( "m_nCurrentAreaID" , nSlotNo);
		m_nCurrentMapID = EtcFunc.LoadInt( "m_nCurrentMapID" , nSlotNo);
		m_nCurrentMapLevel = EtcFunc.LoadInt( "m_nCurrentMapLevel" , nSlotNo);

		for( int i = 0; i < m_nAreaNum; i++ )
		{
			// Areas must load in ascending order, because an area with no saved data looks at the
			// area before it.
			m_AreaInfo[ i ].Load( i, nSlotNo);
		}

		m_bBeginnerMode = EtcFunc.LoadBool( "m_bBeginnerMode", nSlotNo );
	}

	// ランキングポイント算出
	public static	int		CalcRankingPoint()
	{
		int					nPt = 0;

		// Area 0 never counts toward ranking points.
		for( int i = 1; i < m_nAreaNum; i++ )
		{
			if( m_AreaInfo[ i ].m_bOpen == true )
			{
				nPt += m_AreaInfo[ i ].CalcRankingPoint();
			}
		}
		return	nPt;
	}

	private static void		CreateAreaInfoData( int nID, int mapNameStrOffs, int mapExpStrOffs , int[] raw )
	{
		int		i;
		int		offs = 0;
		// The first two values are the header. The reads below walk forward through the per-map
		// records.
		int		nMapNum  = raw[ offs++ ];
		int		nStartID = raw[ offs++ ];

		m_AreaInfo[ nID ].Init( nMapNum );

		for( i = 0; i < nMapNum; ++i )
		{
			int		nLevelNum = raw[ offs++ ];

			// C# evaluates arguments left to right, so the six offs++ reads take x, z, release
			// area and the three release maps in table order.
			m_AreaInfo[ nID ].SetMapData( i, mapNameStrOffs, mapExpStrOffs, nLevelNum, nStartID, raw[ offs++ ], raw[ offs++ ], raw[ offs++ ], raw[ offs++ ], raw[ offs++ ], raw[ offs++ ] );

			mapNameStrOffs++;
			mapExpStrOffs += nLevelNum;

			// Each map's levels get consecutive battle IDs. In area 1, for example, the maps start
			// at 4, 6, 8 and 10.
			nStartID += nLevelNum;
		}
	}

	public static void		SetAreaOpen( int nAreaID )
	{
		m_AreaInfo[ nAreaID ].m_bOpen = true;
	}
	public static void		SetMapOpen( int nAreaID, int nMapID )
	{
		m_AreaInfo[ nAreaID ].m_MapInfo[ nMapID ].m_bOpen = true;
	}
	public static bool		IsAreaOpen( int nAreaID )
	{
		return	m_AreaInfo[ nAreaID ].m_bOpen;
	}
	public static bool		IsMapOpen( int nAreaID, int nMapID )
	{
		return	m_AreaInfo[ nAreaID ].m_MapInfo[ nMapID ].m_bOpen;
	}

	public static int		GetMapClearedLevel( int nAreaID, int nMapID )
	{
		return	m_AreaInfo[ nAreaID ].m_MapInfo[ nMapID ].m_nClearedLevel;
	}

	public static int		GetMapLevelNum( int nAreaID, int nMapID )
	{
		return	m_AreaInfo[ nAreaID ].m_MapInfo[ nMapID ].m_nLevelNum;
	}

	public static bool		CheckMapLevelCleared( int nAreaID, int nMapID, int nLevel )
	{
		int		nClearedLevel = m_AreaInfo[ nAreaID ].m_MapInfo[ nMapID ].m_nClearedLevel;

		// A cleared level of 100 counts as level 0 here. So with 100 stored, level 0 reports
		// cleared but level 1 does not.
		if( nClearedLevel == 100 )
		{
			nClearedLevel = 0;
		}

		if( nLevel <= nClearedLevel )
		{
			return	true;
		}

		return	false;
	}

	public static int		GetLatestAreaNo()
	{
		int		i;
		int		nAreaNo = 0;

		// Returns the highest index among open areas, or 0 if none is open.
		for( i = 0; i < m_nAreaNum; i++ )
		{
			if( m_AreaInfo[ i ].m_bOpen == true )
			{
				nAreaNo = i;
			}
		}
		return	nAreaNo;
	}

	public static void		SetAreaCleared_Normal( int nAreaID )
	{
		// A normal clear always drops an earlier easy flag, and an easy clear sets both flags.
		m_AreaInfo[ nAreaID ].m_bCleared_Easy = false;
		m_AreaInfo[ nAreaID ].m_bCleared = true;
	}
	public static void		SetAreaCleared_Easy( int nAreaID )
	{
		m_AreaInfo[ nAreaID ].m_bCleared_Easy = true;
		m_AreaInfo[ nAreaID ].m_bCleared = true;
	}

	public static bool		IsAreaCleared( int nAreaID )
	{
		// An area that is not open never reports as cleared, whatever its flags say.
		return	( m_AreaInfo[ nAreaID ].m_bOpen == true ) && ( m_AreaInfo[ nAreaID ].m_bCleared == true );
	}
	public static bool		IsAreaCleared_Easy( int nAreaID )
	{
		return	( m_AreaInfo[ nAreaID ].m_bOpen == true ) && ( m_AreaInfo[ nAreaID ].m_bCleared_Easy == true );
	}

	/// <summary>
	/// True only for a cleared area other than 0 in which every map has a cleared level of at least
	/// 1 and not 100.
	/// </summary>
	public static bool		IsAreaChallengeCleared( int nAreaID )
	{
		bool	bCleared = false;

		if( nAreaID == 0 )
		{
			return	bCleared;
		}
		if( IsAreaCleared( nAreaID ) == true )
		{
			int		nMAPNUM = m_AreaInfo[ nAreaID ].m_nMapNum;
			int		i;

			for( i = 0; i < nMAPNUM; i++ )
			{
				if( m_AreaInfo[ nAreaID ].m_MapInfo[ i ].m_nClearedLevel == 100 )
				{
					break;
				}
				if( m_AreaInfo[ nAreaID ].m_MapInfo[ i ].m_nClearedLevel < 1 )
				{
					break;
				}
			}
			if( i == nMAPNUM )
			{
				bCleared = true;
			}
		}
		return	bCleared;
	}

	public static void		CheckAreaCleared( int nAreaID )
	{
		bool	bChallengeClear = false;

		// Area 0 clears when its first map reaches its last level. With 3 levels, that is a
		// cleared level of 2.
		if( nAreaID == 0 )
		{
			if( m_AreaInfo[ nAreaID ].m_MapInfo[ 0 ].m_nClearedLevel == ( m_AreaInfo[ nAreaID ].m_MapInfo[ 0 ].m_nLevelNum-1 ) )
			{
				SetAreaCleared_Normal( nAreaID );
			}
		}
		else
		{
			int		nMAPNUM = m_AreaInfo[ nAreaID ].m_nMapNum;
			int		i;

			for( i = 0; i < nMAPNUM; i++ )
			{
				if( m_AreaInfo[ nAreaID ].m_MapInfo[ i ].m_nClearedLevel == -1 )
				{
					break;
				}
				if( m_AreaInfo[ nAreaID ].m_MapInfo[ i ].m_nClearedLevel == 100 )
				{
					bChallengeClear = true;
				}
			}

			// Each map here has a cleared level other than -1. If any map holds 100, the area is
			// marked easy-cleared instead of normally cleared.
			if( i == nMAPNUM )
			{
				if( bChallengeClear == true )
				{
					SetAreaCleared_Easy( nAreaID );
				}
				else
				{
					SetAreaCleared_Normal( nAreaID );
				}
			}
		}
	}

	// チャンレンジクリア
	public static bool		CheckChallengeCleared_Area( int nAreaID, int nLevel )
	{
		int		nMAPNUM = m_AreaInfo[ nAreaID ].m_nMapNum;
		int		i;

		for( i = 0; i < nMAPNUM; i++ )
		{
			if( m_AreaInfo[ nAreaID ].m_MapInfo[ i ].m_nClearedLevel < nLevel )
			{
				break;
			}
			if( m_AreaInfo[ nAreaID ].m_MapInfo[ i ].m_nClearedLevel == 100 )
			{
				break;
			}
		}
		if( i == nMAPNUM )
		{
			return	true;
		}
		return	false;
	}

	/// <summary>
	/// Checks areas 1 to 3 only, and stops at the first area that fails.
	/// </summary>
	public static bool		CheckChallengeCleared_All( int nLevel )
	{
		bool	bCleared = CheckChallengeCleared_Area( 1, nLevel );
				bCleared = bCleared && CheckChallengeCleared_Area( 2, nLevel );
   			    bCleared = bCleared && CheckChallengeCleared_Area( 3, nLevel );
		return	bCleared;
	}

	public static bool		CheckChallengeCleared_All2( int nLevel )
	{
		bool	bCleared = true;

		// Checks areas 1 through 7, so at least eight areas must exist.
		for( int i = 1; i <= 7; i++ )
		{
			bCleared = bCleared && CheckChallengeCleared_Area( i, nLevel );
		}

		return	bCleared;
	}

	public static void		SetAreaLatestSelectNo( int nAreaID, int nMapNo )
	{
		m_AreaInfo[ nAreaID ].m_nLatestSelectNo = nMapNo;
	}
	public static int		GetAreaLatestSelectNo( int nAreaID )
	{
		return	m_AreaInfo[ nAreaID ].m_nLatestSelectNo;
	}

	public static int		GetMapNum( int nAreaID )
	{
		return	m_AreaInfo[ nAreaID ].m_nMapNum;
	}

	public static string	GetMapName( int nAreaID, int nMapID )
	{
		return	Strs.GetMapName( m_AreaInfo[ nAreaID ].m_MapInfo[ nMapID ].m_nMapNameStrOffs );
	}

	public static string	GetMapExp( int nAreaID, int nMapID, int nLevel )
	{
		// Each map's level descriptions are stored one after another from its offset, so level n
		// reads offset + n.
		return	Strs.GetMapExp( m_AreaInfo[ nAreaID ].m_MapInfo[ nMapID ].m_nMapExpStrOffs + nLevel );
	}

	public static int		GetBattleInfoID( int nAreaID, int nMapID, int nLevel )
	{
		if( nAreaID != 0 )
		{
			// Outside area 0, level 2 reuses the level-0 battle. For a map whose first battle ID
			// is 4, level 1 gives 5 but level 2 gives 4.
			if( nLevel == 2 )
			{
				nLevel = 0;
			}
		}

		return	m_AreaInfo[ nAreaID ].m_MapInfo[ nMapID ].m_nBattleInfoID + nLevel;
	}

	public static void		DebugSetMapClear( int nAreaID, int nMapID, int level )
	{
		m_AreaInfo[ nAreaID ].m_MapInfo[ nMapID ].m_nClearedLevel = level;
	}

	public static void		DebugAreaFullOpen( int nAreaID )
	{
		SetAreaOpen( nAreaID );

		// Area 0 only gets its first map set to its last level, while every map in other areas is
		// opened at level 5. Both paths then mark the area as normally cleared.
		if( nAreaID == 0 )
		{
			m_AreaInfo[ nAreaID ].m_MapInfo[ 0 ].m_nClearedLevel = m_AreaInfo[ nAreaID ].m_MapInfo[ 0 ].m_nLevelNum-1;
		}
		else
		{
			int		i;
		   	int		nMAPNUM = m_AreaInfo[ nAreaID ].m_nMapNum;

			for( i = 0; i < nMAPNUM; i++ )
			{
				SetMapOpen( nAreaID, i );
				m_AreaInfo[ nAreaID ].m_MapInfo[ i ].m_nClearedLevel = 5;
			}
		}
	
		SetAreaCleared_Normal( nAreaID );
	}

	public static void		DebugFullOpen()
	{
		for( int i = 0; i < m_nAreaNum; i++ )
		{
			DebugAreaFullOpen( i );
		}
	}
	
	/// <summary>
	/// Counts the maps whose cleared level is at least 1 and not 100.
	/// </summary>
	public static int GetCurrentGemNum( int areaID )
	{
		int numMap = m_AreaInfo[areaID].m_nMapNum;
		int numGetGems = 0;
		for(int i = 0; i < numMap; i++)
		{
			int lv = m_AreaInfo[areaID].m_MapInfo[i].m_nClearedLevel;
			if( lv != 100 && lv >= 1 ){
				numGetGems++;
			}
		}
		return numGetGems;
	}
}
