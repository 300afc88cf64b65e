/// <summary>
/// Tile layout and camera settings of every battle map, indexed by MAP_ID. Prepare must run before
/// any other member is used; BattleInfoTable.Prepare runs it.
/// </summary>
public static class MapModelTable
{
	// Tile codes used by the layouts below. Each becomes a field type and a height:
	// water is type 0 at height 0, ground type 1 at height 1, flag type 2 at height 1,
	// wall type -1 at height 3 and hill type 1 at height 2.
	private const int W = 0;	// water
	private const int G = 1;	// ground
	private const int F = 2;	// flag
	private const int X = 3;	// wall
	private const int H = 4;	// hill

	private static int[]	CodeType   = new int[] { 0, 1, 2, -1, 1 };
	private static int[]	CodeHeight = new int[] { 0, 1, 1,  3, 2 };

	/// <summary>
	/// Each layout is: size x, size z, base height in hundredths, then size x * size z tile codes,
	/// row by row from z = 0 (the far edge). Rows 0-1 and 7-8 of columns 1-7 stay walkable on
	/// every layout: BattleInfoTable puts the enemies and the player's slimes there.
	/// </summary>
	private static int[]	LayoutRaw_0 = new int[] {	// meadow
		9, 9, 5,
		G, G, G, G, G, G, G, G, G,
		G, G, G, G, G, G, G, G, G,
		G, G, H, G, G, G, H, G, G,
		G, G, G, G, G, G, G, G, G,
		G, G, G, G, F, G, G, G, G,
		G, G, G, G, G, G, G, G, G,
		G, G, H, G, G, G, H, G, G,
		G, G, G, G, G, G, G, G, G,
		G, G, G, G, G, G, G, G, G
	};
	private static int[]	LayoutRaw_1 = new int[] {	// river with two fords
		9, 9, 5,
		G, G, G, G, G, G, G, G, G,
		G, G, G, G, G, G, G, G, G,
		G, G, G, G, G, G, G, G, G,
		W, W, W, G, W, G, W, W, W,
		W, W, W, G, W, G, W, W, W,
		G, G, G, G, G, G, G, G, G,
		G, G, G, G, F, G, G, G, G,
		G, G, G, G, G, G, G, G, G,
		G, G, G, G, G, G, G, G, G
	};
	private static int[]	LayoutRaw_2 = new int[] {	// town
		9, 9, 5,
		G, G, G, G, G, G, G, G, G,
		G, G, G, G, G, G, G, G, G,
		G, X, X, G, G, G, X, X, G,
		G, X, X, G, F, G, X, X, G,
		G, G, G, G, G, G, G, G, G,
		G, X, X, G, G, G, X, X, G,
		G, X, X, G, G, G, X, X, G,
		G, G, G, G, G, G, G, G, G,
		G, G, G, G, G, G, G, G, G
	};
	private static int[]	LayoutRaw_3 = new int[] {	// castle yard
		9, 9, 5,
		G, G, G, G, G, G, G, G, G,
		G, G, G, G, G, G, G, G, G,
		X, X, X, G, F, G, X, X, X,
		G, G, G, G, G, G, G, G, G,
		G, H, H, G, G, G, H, H, G,
		G, G, G, G, G, G, G, G, G,
		X, X, X, G, G, G, X, X, X,
		G, G, G, G, G, G, G, G, G,
		G, G, G, G, G, G, G, G, G
	};
	private static int[]	LayoutRaw_4 = new int[] {	// cave
		9, 9, 5,
		X, G, G, G, G, G, G, G, X,
		X, G, G, G, G, G, G, G, X,
		X, G, G, X, G, X, G, G, X,
		X, G, G, G, G, G, G, G, X,
		X, X, G, G, F, G, G, X, X,
		X, G, G, G, G, G, G, G, X,
		X, G, G, X, G, X, G, G, X,
		X, G, G, G, G, G, G, G, X,
		X, G, G, G, G, G, G, G, X
	};
	private static int[]	LayoutRaw_5 = new int[] {	// hill and pond
		9, 9, 5,
		G, G, G, G, G, G, G, G, G,
		G, G, G, G, G, G, G, G, G,
		G, G, H, H, H, H, H, G, G,
		G, H, H, G, F, G, H, H, G,
		G, H, G, G, G, G, G, H, G,
		G, G, G, G, G, G, G, G, G,
		G, G, G, W, W, W, G, G, G,
		G, G, G, G, G, G, G, G, G,
		G, G, G, G, G, G, G, G, G
	};

	/// <summary>
	/// One row per MAP_ID in enum order: layout, first camera angle Y, raised camera (1) or not (0).
	/// </summary>
	private static int[]	MapRaw = new int[] {
		0, 340, 0,	// map_1_1

		0, 340, 0,	// map_2_1
		1, 340, 0,	// map_2_2
		2, 340, 0,	// map_2_3
		5, 340, 0,	// map_2_4

		1, 340, 0,	// map_3_1
		2, 340, 0,	// map_3_2
		0, 340, 0,	// map_3_3
		5, 340, 0,	// map_3_4
		3, 340, 0,	// map_3_5
		4, 340, 0,	// map_3_6

		2, 340, 0,	// map_4_1
		5, 340, 0,	// map_4_2
		4, 340, 0,	// map_4_3
		2, 340, 0,	// map_4_4
		3, 340, 0,	// map_4_5
		3, 340, 0,	// map_4_6

		0, 340, 0,	// map_5_1
		2, 340, 0,	// map_5_2
		1, 340, 0,	// map_5_3
		3, 340, 0,	// map_5_4
		4, 340, 0,	// map_5_5

		2, 340, 0,	// map_6_1
		5, 340, 0,	// map_6_2
		1, 340, 0,	// map_6_3
		3, 340, 0,	// map_6_4
		3, 340, 0,	// map_6_5

		0, 340, 0,	// map_7_1
		5, 340, 0,	// map_7_2
		4, 340, 0,	// map_7_3
		2, 340, 0,	// map_7_4

		4, 340, 0,	// map_8_1
		4, 340, 0,	// map_8_2
		4, 340, 0,	// map_8_3
		3, 340, 0	// map_8_4
	};

	private static int[]		m_nSizeX;
	private static int[]		m_nSizeZ;
	private static float[]		m_fBaseHeight;
	private static int[][]		m_nHeightArray;
	private static int[][]		m_nTypeArray;
	private static int[][]		m_nAreaArray;

	private static int[]		m_nMapLayout;
	private static float[]		m_fFirstAngY;
	private static bool[]		m_bCameraUp;

	public static void		Prepare()
	{
		int[][] layouts = new int[][] {
			LayoutRaw_0, LayoutRaw_1, LayoutRaw_2, LayoutRaw_3, LayoutRaw_4, LayoutRaw_5
		};

		int		nLayoutNum = layouts.Length;
		m_nSizeX = new int[nLayoutNum];
		m_nSizeZ = new int[nLayoutNum];
		m_fBaseHeight = new float[nLayoutNum];
		m_nHeightArray = new int[nLayoutNum][];
		m_nTypeArray = new int[nLayoutNum][];
		m_nAreaArray = new int[nLayoutNum][];

		for( int i = 0; i < nLayoutNum; i++ )
		{
			int[]	raw = layouts[ i ];
			int		offs = 0;

			m_nSizeX[ i ] = raw[ offs++ ];
			m_nSizeZ[ i ] = raw[ offs++ ];
			m_fBaseHeight[ i ] = raw[ offs++ ] / 100.0f;

			int		nTileNum = m_nSizeX[ i ] * m_nSizeZ[ i ];
			m_nHeightArray[ i ] = new int[ nTileNum ];
			m_nTypeArray[ i ] = new int[ nTileNum ];
			// Every tile is in area 0: no map splits its field into areas.
			m_nAreaArray[ i ] = new int[ nTileNum ];

			for( int n = 0; n < nTileNum; n++ )
			{
				int		code = raw[ offs++ ];
				m_nTypeArray[ i ][ n ] = CodeType[ code ];
				m_nHeightArray[ i ][ n ] = CodeHeight[ code ];
			}
		}

		int		nMapNum = (int)MAP_ID.max;
		m_nMapLayout = new int[nMapNum];
		m_fFirstAngY = new float[nMapNum];
		m_bCameraUp = new bool[nMapNum];

		for( int i = 0; i < nMapNum; i++ )
		{
			m_nMapLayout[ i ] = MapRaw[ i*3 ];
			m_fFirstAngY[ i ] = MapRaw[ i*3+1 ];
			m_bCameraUp[ i ] = ( MapRaw[ i*3+2 ] != 0 );
		}
	}

	private static int		GetLayout( MAP_ID nID )
	{
		return	m_nMapLayout[ (int)nID ];
	}

	public static int		GetMapSizeX( MAP_ID nID )
	{
		return	m_nSizeX[ GetLayout( nID ) ];
	}
	public static int		GetMapSizeZ( MAP_ID nID )
	{
		return	m_nSizeZ[ GetLayout( nID ) ];
	}
	public static float		GetMapBaseHeight( MAP_ID nID )
	{
		return	m_fBaseHeight[ GetLayout( nID ) ];
	}

	/// <summary>
	/// The three tile arrays are read row by row, z outer and x inner (index z*sizeX + x), as
	/// BattleField.LoadFieldData reads them.
	/// </summary>
	public static int[]		GetFieldHeightArray( MAP_ID nID )
	{
		return	m_nHeightArray[ GetLayout( nID ) ];
	}
	public static int[]		GetFieldTypeArray( MAP_ID nID )
	{
		return	m_nTypeArray[ GetLayout( nID ) ];
	}
	public static int[]		GetFieldAreaArray( MAP_ID nID )
	{
		return	m_nAreaArray[ GetLayout( nID ) ];
	}

	/// <summary>
	/// The model is loaded from "Prefabs/map/" + this name, so each map is named after its MAP_ID.
	/// </summary>
	public static string	GetMapPrefabName( MAP_ID nID )
	{
		return	nID.ToString();
	}

	public static float		GetFirstAngY( MAP_ID nID )
	{
		return	m_fFirstAngY[ (int)nID ];
	}

	public static bool		IsCameraUpMap( MAP_ID nID )
	{
		return	m_bCameraUp[ (int)nID ];
	}
}
