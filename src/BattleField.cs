/*
 * Holds the battle map's per-cell grid data and drives everything drawn on it: the loaded map
 * model, tap hit cubes, flag blocks, the map and unit cursors, finger dragging, and pooled range
 * markers. Awake allocates every [z][x] table at the maximum size and creates the object pools up
 * front. LoadFieldData then fills only the first nFieldSize_X by nFieldSize_Z cells and
 * repositions pooled objects. Targeting works in two passes: a MakeUnitBlockTable_* method fills a
 * status table from the unit data held by BattleFlowComponent, then the matching DispUnitBlock_*
 * method places markers on the cells it flagged. SetCurrentFieldStatus has to run before the move
 * table is built, because it seeds the unit cells that MakeUnitBlockTable_move leaves alone.
 * UpdateField advances the time-driven effects: marker pulsing, finger bobbing, texture animation
 * and flag turning.
 */
using System.Runtime.InteropServices;

using UnityEngine; 

public class BattleField : MonoBehaviour
{
	public GameObject ModelRoot; 
	public MainFlow MainFlowComponent; 
	public BattleFlow BattleFlowComponent; 
	public GameObject MainCameraObject; 
	/// <summary>
	/// Found in Awake on MainCameraObject; used to focus and move the camera, and its turn angle is
	/// copied onto the finger cursor and the flags.
	/// </summary>
	private MainCamera MainCameraComponent; //-- スクリプト参照 --

	// マップ定義
	public MAP_ID m_nCurrentMapID; 	// 現在ロード中のマップID
	/// <summary>
	/// Set to MAP_ID.max when no map is loaded, both in Awake and in UnloadFieldData. Only one map
	/// model exists at a time, because LoadMapModel destroys the previous one before instantiating
	/// another.
	/// </summary>
	private GameObject m_BattleMapObject; 	// 戦闘マップモデルオブジェクトへのポインタ

	/// <summary>
	/// These maxima size every grid table and the hit-cube and marker pools in Awake, so a loaded
	/// map must not exceed them.
	/// </summary>
	public int MAX_MAPSIZE_X = 15; 
	public int MAX_MAPSIZE_Z = 15;
	/// <summary>
	/// Active size of the loaded map. Cells with 0 &lt;= x &lt; nFieldSize_X and 0 &lt;= z &lt;
	/// nFieldSize_Z are the ones the scans and bounds checks use.
	/// </summary>
	public int nFieldSize_X; // マップのサイズ。0〜
	public int nFieldSize_Z; 

	/// <summary>
	/// World offsets of the centre of cell (0,0), computed in LoadFieldData so the grid is centred
	/// on ModelRoot's origin, with cells 0.1 apart.
	/// </summary>
	private float fFieldBaseX; // X,Zの座標ベースを算出のために保持
	private float fFieldBaseZ; 
	/// <summary>
	/// World height of one height step for the current map, multiplied by nFieldHeight in
	/// GetFieldHeight.
	/// </summary>
	private float fFieldBaseHeight; 

	/// <summary>
	/// All grid tables are indexed [z][x], row first; the accessors take (x, z) and swap the order.
	/// </summary>
	public int[][] nFieldHeight; // マップの各マスの高さ
	/// <summary>
	/// Type values the code tests: -1 blocks lines in IsExistWall and hides sub-cursors; &lt;= 0 is
	/// never blank space and is not a teleport target unless bAbleOnWater is set; 2 spawns a flag
	/// block.
	/// </summary>
	public int[][] nFieldType; // マップの各マスのタイプ
	public int[][] nFieldAreaID; // マス目に付加してあるエリアID
	public FIELD_MOVE_STAT[][] nFieldMoveStatus; // 攻撃/スキル発動の際の移動や対象範囲の表示用データ配列
	/// <summary>
	/// Index of the unit standing on each cell, or -1 when empty; rebuilt from unit positions by
	/// SetCurrentFieldUnitOffs and SetCurrentFieldStatus.
	/// </summary>
	public int[][] nCurrentFieldUnitOffs; // リングロードの現在のユニットオフセット値

	/// <summary>
	/// A value &gt;= 0 marks a reachable cell; MakeMoveTable4Warp writes only -1 or 0 here.
	/// </summary>
	public int[][] nMovePointTable; 		// 移動マップを生成するとき用のワーク
	/// <summary>
	/// Read by DispEnemyMoveRangeBlock after MakeEnemyMoveTable has run; each cell &gt;= 0 gets an
	/// enemy-range marker.
	/// </summary>
	public int[][] nEnemyMovePointTable; 	// 敵移動マップを生成するとき用のワーク
	public int[][] nAlgoPointTable; 		// AI行動のための最高得点配列

	public bool[][] bFieldAttackStatus; 	// 攻撃目標となっているかどうかを格納する配列
	public bool[][] bFieldChangeStatus; 	// 交代目標となっているかどうかを格納する配列
	public bool[][] bFieldAbilityStatus; 	// アビリティ目標となっているかどうかを格納する配列
	public bool[][] bFieldTeleportStatus; 	// ワープポイントになっているかどうか格納する配列

	// マスタップ判定用オブジェクト
	private GameObject[] FieldHitObject; // ヒットオブジェクト用。足りなくなるのを防ぐためにMAXで発生させておく
	/// <summary>
	/// Equals MAX_MAPSIZE_X * MAX_MAPSIZE_Z, so every cell of the largest map has its own hit cube.
	/// </summary>
	private int FieldHitObjectMax; // 有効ヒットオブジェクト数

	// ヒーローエリア表示用アニメーション
	private int nFieldAnimeStep; // ヒーローエリアアニメ用カウンタ
	/// <summary>
	/// Seconds since the last texture step; the step advances once this passes 0.5.
	/// </summary>
	private float fFieldAnimeCounter; 
	public Material FieldAnimeMaterial_01; 	// ヒーローエリア（横一列）
	public Material FieldAnimeMaterial_03; 	// ヒーローエリア（黒吸血鬼像）
	/// <summary>
	/// Material chosen per map in LoadFieldData; when it is null, UpdateField skips the texture
	/// animation.
	/// </summary>
	private Material FieldAnimeMaterial; 

	// 旗ブロック用データ
	public GameObject prefabFlag; 
	/// <summary>
	/// Only this many flag blocks are created; any further type-2 cells get none.
	/// </summary>
	private static int MAX_FLAG_OBJECT = 4; 
	/// <summary>
	/// Count of slots filled by LoadFlag; flags occupy slots 0..nFlagObjNum-1 with no gaps.
	/// </summary>
	private int nFlagObjNum; 
	private GameObject[] FlagObject; // プレハブにより生成した旗ブロックオブジェクトの参照配列
	/// <summary>
	/// Each entry is x*100 + z of the flag's cell, or -1 for an empty slot; cell (3,7) gives 307.
	/// </summary>
	private int[] FlagPosID; // 親ブロックのポジションを運良く覚える事

	// マップカーソル用
	public GameObject MapCursorObject; // 移動/攻撃の際のカーソル
	/// <summary>
	/// Cell the map cursor points at; most cursor lookups index the tables with these two values.
	/// </summary>
	public int nMapCursorX; // 移動/攻撃の際のカーソルのマップ上での座標
	public int nMapCursorZ; 
	/// <summary>
	/// Slots 0..3 sit on the cells x-1, x+1, z-1 and z+1 around the cursor, as placed by
	/// DispSubMapCursor.
	/// </summary>
	private GameObject[] SubMapCursorObject; // カーソルの上下左右に補助的に表示するためのオブジェクト

	// ユニットカーソル用
	public GameObject FloorUnitCursor; 
	public GameObject FingerUnitCursor; 
	public float m_fUnitCursorHeight = 0.05f; // カーソルの浮き高さ
	public float m_fUnitCursorSwingRange = 0.02f; // フィンガー表示の上下動幅
	public float m_fUnitCursorSwingSpeed = 4; 
	private int nUnitCursorOffs; 
	/// <summary>
	/// Resting Y of the finger cursor, saved whenever it is placed; UpdateField bobs it downward
	/// from this value.
	/// </summary>
	private float m_fBaseFingerUnitCursorY; 

	// 指ドラッグ用移動処理記録
	private Vector3 fingerDragScreenPoint;
	/// <summary>
	/// Saved by StartDragFingerUnitCursor: the cursor's world offset from the touch point, and the
	/// touch's starting screen Y. Together they keep the cursor from jumping and let it rise as the
	/// finger moves up.
	/// </summary>
	private Vector3 fingerDragOffset;
	private float fingerDragBaseY;

	public float fingerDragAmendY = -0.005f; // フィンガードラッグKの際のYオフセット。カーソルが隠れずに見易くするためにマイナス値にしておく。
	/// <summary>
	/// Divisor that turns pixels of upward drag into extra screen depth in DragFingerUnitCursor;
	/// larger values give less depth per pixel.
	/// </summary>
	public float m_fOrthoYZRate = 140; // カメラアングルを利用した値の調整
	
	// 移動範囲表示
	private int UNITBLOCK_MAX; // 切り抜き時は必要以上のオブジェクトを生成しておき、表示をOFFにしておく
	/// <summary>
	/// Pool of markers for the current unit's ranges, one per cell of the largest map. The display
	/// methods fill it from index 0 and hide the rest.
	/// </summary>
	private GameObject[] UnitBlockObject; 
	/// <summary>
	/// Shared by every marker in the pool, so setting its colour recolours all of them at once.
	/// </summary>
	public Material UnitBlockMaterial; // ユニットMoveブロックを外から設定しておく

	// 追加：指定範囲表示用オブジェクト（エネミー移動表示）
	private int UNITBLOCK_MAX2; // 切り抜き時は必要以上のオブジェクトを生成しておき、表示をOFFにしておく
	/// <summary>
	/// Pool of 41 markers for an enemy's range, filled from index 0 and hidden the same way, using
	/// its own shared material.
	/// </summary>
	private GameObject[] UnitBlockObject2; 
	public Material UnitBlockMaterial2; // ユニットMoveブロックを外から設定しておく

	/**
	 *	BattleFieldとして構築
	 *	全てのデータを初期化して行い、空の状態にしておく
	 */
	// 上下左右四方の座標を算出するためのワーク
	private static int[] _round_pos_table = new int[]{1, 0, -1, 0, 0, 1, 0, -1, 1, 1, 1, -1, -1, 1, -1, -1};
	/// <summary>
	/// Runs before any load. It finds sibling components, allocates every grid table at maximum
	/// size, creates the pooled hit cubes, flag slots, sub-cursors and markers, and marks no map as
	/// loaded. The pools must exist before LoadFieldData or any cursor or marker method runs, since
	/// those only reposition and toggle them.
	/// </summary>
	void Awake()
	{
		// Looks these up on this GameObject, replacing whatever was assigned in the inspector.
		BattleFlowComponent = gameObject.GetComponent("BattleFlow") as BattleFlow; 
		MainFlowComponent = gameObject.GetComponent("MainFlow") as MainFlow; 
		MainCameraComponent = MainCameraObject.GetComponent("MainCamera") as MainCamera; 
		int i; 
		
		// オブジェクトのロード
		GameObject prefabObj = Resources.Load("Prefabs/MapHitCube") as GameObject; 
		
		// 各変数の領域確保
		nFieldHeight = new int[MAX_MAPSIZE_Z][]; // Z行目
		nFieldType = new int[MAX_MAPSIZE_Z][]; 
		nFieldAreaID = new int[MAX_MAPSIZE_Z][]; 
		nFieldMoveStatus = new FIELD_MOVE_STAT[MAX_MAPSIZE_Z][]; 
		nCurrentFieldUnitOffs = new int[MAX_MAPSIZE_Z][]; 
		nMovePointTable = new int[MAX_MAPSIZE_Z][]; 
		nEnemyMovePointTable = new int[MAX_MAPSIZE_Z][]; 
		nAlgoPointTable = new int[MAX_MAPSIZE_Z][]; 
		bFieldAttackStatus = new bool[MAX_MAPSIZE_Z][]; 
		bFieldChangeStatus = new bool[MAX_MAPSIZE_Z][]; 
		bFieldAbilityStatus = new bool[MAX_MAPSIZE_Z][]; 
		bFieldTeleportStatus = new bool[MAX_MAPSIZE_Z][]; 
		for( i=0; i<MAX_MAPSIZE_Z; i++ )
		{
			nFieldHeight[i] = new int[MAX_MAPSIZE_X]; // X行目
			nFieldType[i] = new int[MAX_MAPSIZE_X]; 
			nFieldAreaID[i] = new int[MAX_MAPSIZE_X]; 
			nFieldMoveStatus[i] = new FIELD_MOVE_STAT[MAX_MAPSIZE_X]; 
			nCurrentFieldUnitOffs[i] = new int[MAX_MAPSIZE_X]; 
			nMovePointTable[i] = new int[MAX_MAPSIZE_X]; 
			nEnemyMovePointTable[i] = new int[MAX_MAPSIZE_X]; 
			nAlgoPointTable[i] = new int[MAX_MAPSIZE_X]; 
			bFieldAttackStatus[i] = new bool[MAX_MAPSIZE_X]; 
			bFieldChangeStatus[i] = new bool[MAX_MAPSIZE_X]; 
			bFieldAbilityStatus[i] = new bool[MAX_MAPSIZE_X]; 
			bFieldTeleportStatus[i] = new bool[MAX_MAPSIZE_X]; 
		}
		
		// ヒットオブジェクトの生成
		FieldHitObjectMax = MAX_MAPSIZE_X * MAX_MAPSIZE_Z; 
		FieldHitObject = new GameObject[FieldHitObjectMax]; 
		// Cubes start active at a tenth of their scale; LoadFieldData names and places the ones a
		// map needs and hides the rest.
		for( i=0; i<FieldHitObjectMax; i++ )
		{
			FieldHitObject[i] = (GameObject)Instantiate(prefabObj); 
			FieldHitObject[i].transform.parent = ModelRoot.transform; 
			FieldHitObject[i].transform.localEulerAngles = Vector3.zero; 
			FieldHitObject[i].transform.localScale = new Vector3( 0.1f, 0.1f, 0.1f ); 
		}
		
		// 旗ブロック初期化
		nFlagObjNum = 0; 
		// Slots start null with position ID -1, so ResetAllFlagPos and DeleteFlag can skip them.
		FlagObject = new GameObject[MAX_FLAG_OBJECT]; 
		FlagPosID = new int[MAX_FLAG_OBJECT]; 
		for( i=0; i<MAX_FLAG_OBJECT; i++ )
		{
			FlagObject[i] = null; 
			FlagPosID[i] = -1; 
		}
		
		// カーソルデータ初期化
		PrepareMapCursor(); 
		
		// ユニットブロック初期化
		PrepareUnitBlockObject(); 
		
		// マップモデルのポインタを初期化
		m_nCurrentMapID = MAP_ID.max; 
		m_BattleMapObject = null; 
	}
	
	/**
	 *	戦闘中であるという情報をマップデータに反映する
	 *	戦闘中のマップデータを新たに加えてマップを再ロードする
	 */
	public void LoadFieldData( MAP_ID nID )
	{
		// Keep these steps in order: size and base offsets are set before GetFieldPos places the
		// hit cubes, and the type table is filled before LoadFlag scans it for type-2 cells.
		m_nCurrentMapID = nID; 
		
		// マップのロード
		LoadMapModel( nID ); 
		
		// マップのサイズを取得
		nFieldSize_X = MapModelTable.GetMapSizeX( nID ); 
		nFieldSize_Z = MapModelTable.GetMapSizeZ( nID ); 
		fFieldBaseHeight = MapModelTable.GetMapBaseHeight( nID ); 
		// Centres the grid. With nFieldSize_X = 10, fFieldBaseX = 0.05 - 0.5 = -0.45, so cell 0
		// sits at -0.45 and cell 9 at 0.45. Z runs the other way: fFieldBaseZ = 0.45, and each z
		// step subtracts 0.1.
		fFieldBaseX = 0.05f - ((float)nFieldSize_X/2) * 0.1f; 
		fFieldBaseZ = -0.05f + ((float)nFieldSize_Z/2) * 0.1f; 
		
		// マップの各マスの要素を取得
		int x, z, n; 
		// The source arrays are flat and row-major by z: cell (x, z) is element z*nFieldSize_X +
		// x, so (2,1) on a 10-wide map is element 12.
		int[] HArray = MapModelTable.GetFieldHeightArray( nID ); 
		int[] TArray = MapModelTable.GetFieldTypeArray( nID ); 
		int[] AArray = MapModelTable.GetFieldAreaArray( nID ); 
		n = 0; 
		for( z=0; z<nFieldSize_Z; z++ )
		{
			for( x=0; x<nFieldSize_X; x++ )
			{
				nFieldHeight[z][x] = HArray[n]; 
				nFieldType[z][x] = TArray[n]; 
				nFieldAreaID[z][x] = AArray[n]; 
				n++; 
			}
		}
		
		// ヒットオブジェクトの生成
		n = 0; 
		// Hit cubes are filled x-major, so cube n is cell (n / nFieldSize_Z, n % nFieldSize_Z),
		// unlike the z-major data arrays above.
		for( x=0; x<nFieldSize_X; x++ )
		{
			for( z=0; z<nFieldSize_Z; z++ )
			{
				string s; 
				// The name encodes the cell as two-digit fields, e.g. x=3, z=12 gives HC_03_12.
				// CheckMapTapSub reads characters 3-4 and 6-7 back, so both fields must stay two
				// characters wide.
				if( x < 10 )
				{
					s = "HC_0"+x; 
				}
				else
				{
					s = "HC_"+x; 
				}
				if( z < 10 )
				{
					s = s+"_0"+z; 
				}
				else
				{
					s = s+"_"+z; 
				}
				FieldHitObject[n].name = s; 
				FieldHitObject[n].transform.localPosition = GetFieldPos( x, z ); 
				FieldHitObject[n].transform.SetLocalPositionY_R( -fFieldBaseHeight ); 
				FieldHitObject[n].SetActive(true); 
				n++; 
			}
		}
		// 残りを非表示に
		for( ; n<FieldHitObjectMax; n++ )
		{
			FieldHitObject[n].SetActive(false); 
		}
		
		LoadFlag(); 
		
		// ヒーローエリアアニメ初期化
		nFieldAnimeStep = 0; 
		fFieldAnimeCounter = 0.0f; 
		// マップごとにヒーローエリアアニメの表示タイプを切り替え
		switch( m_nCurrentMapID )
		{
		// Maps listed here animate FieldAnimeMaterial_01. map_5_3 and map_5_4 reset its offset to
		// zero and turn animation off, map_8_2 animates FieldAnimeMaterial_03, and any other map
		// has no animation.
		case MAP_ID.map_3_2: 
		case MAP_ID.map_3_4: 
		case MAP_ID.map_4_2: 
		case MAP_ID.map_4_6: 
		case MAP_ID.map_5_1: 
		case MAP_ID.map_5_2: 
		case MAP_ID.map_5_5: 
		case MAP_ID.map_6_1: 
		case MAP_ID.map_6_3: 
		case MAP_ID.map_6_4: 
		case MAP_ID.map_7_1: 
		case MAP_ID.map_1_1: 
		case MAP_ID.map_2_3: 
			FieldAnimeMaterial = FieldAnimeMaterial_01; 
			break; 
		case MAP_ID.map_5_3: 
		case MAP_ID.map_5_4: 
			// The shared material keeps whatever texture step UpdateField last gave it, so the
			// offset is reset here before animation is switched off.
			FieldAnimeMaterial_01.mainTextureOffset = new Vector2( 0.0f, 0.0f ); 
			FieldAnimeMaterial = null; 
			break; 
		case MAP_ID.map_8_2: 
			FieldAnimeMaterial = FieldAnimeMaterial_03; 
			break; 
		default: 
			FieldAnimeMaterial = null; 
			break; 
		}
		
		// ブロック初期化
		InitUnitBlockObject(); 
	}
	
	/**
	 *	全戦闘終了後、位置データのみをリセット（マップを再ロードせず）
	 */
	public void ResetFieldData()
	{
		// ヒーローエリアアニメ初期化
		nFieldAnimeStep = 0; 
		// Only presentation state is reset; the map model, grid tables and flag objects stay as
		// loaded.
		fFieldAnimeCounter = 0.0f; 
		
		// ブロック初期化
		InitUnitBlockObject(); 
		
		// 小旗
		ResetAllFlagPos(); 
	}
	
	/**
	 *	戦闘中であるという情報をマップデータから削除する
	 *	通常のマップデータを新たに加えてマップを再ロード
	 */
	public void UnloadFieldData(  )
	{
		// ブロック初期化
		InitUnitBlockObject(); 
		
		// 旗
		DeleteFlag(); 
		
		// Markers and flags are cleared first; then the model is destroyed and the map ID set back
		// to the no-map value.
		UnloadMapModel(); 
		m_nCurrentMapID = MAP_ID.max; 
	}
	
	/**
	 *	戦闘マップモデルのロード/アンロード
	 */
	public void LoadMapModel( MAP_ID nMapID )
	{
		// Loading over an existing model destroys that model first, so at most one map model is
		// alive.
		if( m_BattleMapObject != null )
		{
			UnloadMapModel(); 
		}
		
		// オブジェクトのロード
		GameObject prefabMapObj = Resources.Load( "Prefabs/map/"+MapModelTable.GetMapPrefabName( nMapID ) ) as GameObject; 
		// 親にセットして初期化
		m_BattleMapObject = (GameObject)Instantiate(prefabMapObj); 
		// Parented under ModelRoot and turned 180 degrees about Y; the positions from GetFieldPos
		// are also in ModelRoot's local space.
		m_BattleMapObject.transform.parent = ModelRoot.transform; 
		m_BattleMapObject.transform.localEulerAngles = new Vector3( 0, 180.0f, 0 ); 
		m_BattleMapObject.transform.localScale = Vector3.one; 
		m_BattleMapObject.SetActive(true); 
	}
	public void UnloadMapModel()
	{
		// Does nothing when no model is loaded.
		if( m_BattleMapObject != null )
		{
			Destroy(m_BattleMapObject); 
			m_BattleMapObject = null; 
		}
	}
	
	/**
	 *	指定されたマスがマップ上にあるかどうかを判定
	 */
	public bool IsBlockInField( int x, int z )
	{
		// Checks against the loaded size, not the allocated maximum: on a 10x10 map, (10, 0) is
		// outside even though the arrays have room for it.
		if( x < 0 )
		{
			return false; 
		}
		if( x >= nFieldSize_X )
		{
			return false; 
		}
		if( z < 0 )
		{
			return false; 
		}
		if( z >= nFieldSize_Z )
		{
			return false; 
		}
		return true; 
	}
	
	/**
	 *	マスのポジションX/Zを渡すと、マップの座標に変換して返す
	 */
	public float GetFieldPosX( int x )
	{
		float fx; 
		fx = fFieldBaseX + ( 0.1f * x ); 
		return fx; 
	}
	public int GetFieldPosX2( float x )
	{
		int nx;
		// Inverse of GetFieldPosX. Adding 0.05 moves the cell edges onto whole tenths, so
		// FloorToInt picks the cell. With fFieldBaseX = -0.45, x = -0.45 gives floor(0.5) = 0 and
		// x = -0.34 gives floor(1.1) = 1. The result is clamped, so positions past either edge map
		// to the edge cell.
		nx = Mathf.FloorToInt( (x - fFieldBaseX + 0.05f) * 10 ); 
		if( nx < 0 )
		{
			nx = 0; 
		}
		if( nx >= nFieldSize_X )
		{
			nx = nFieldSize_X - 1; 
		}
		return nx; 
	}
	public float GetFieldPosZ( int z )
	{
		float fz; 
		fz = fFieldBaseZ - ( 0.1f * z ); 
		return fz; 
	}
	public int GetFieldPosZ2( float z )
	{
		int nz;
		// Same as GetFieldPosX2 with Z mirrored, since cell z grows as world z shrinks: with
		// fFieldBaseZ = 0.45, z = 0.25 gives floor(2.5) = 2.
		nz = Mathf.FloorToInt( (fFieldBaseZ - z + 0.05f) * 10 ); 
		if( nz < 0 )
		{
			nz = 0; 
		}
		if( nz >= nFieldSize_Z )
		{
			nz = nFieldSize_Z - 1; 
		}
		return nz; 
	}

	/**
	 *	指定されたマスのマップ上でのYの高さを返す
	 */
	public int GetPosY( int x, int z )
	{
		// Raw height-step count with no bounds check; the cell must lie inside the arrays.
		return( nFieldHeight[z][x] ); 
	}
	public float GetFieldHeight( int x, int z )
	{
		float fy; 
		// Example: 3 steps with an fFieldBaseHeight of 0.02 gives 0.06.
		fy = nFieldHeight[z][x]; 
		fy *= fFieldBaseHeight; 
		return fy; 
	}
	public Vector3 GetFieldPos( int x, int z )
	{
		Vector3 fpos; 
		fpos.x = GetFieldPosX( x ); 
		fpos.y = GetFieldHeight( x, z ); 
		fpos.z = GetFieldPosZ( z ); 
		return( fpos ); 
	}

	/**
	 *	指定されたマスの移動コストを返す
	 */
	public int GetMoveTableValue( int x, int z )
	{
		// Outside the map this returns -1, a value that MakeUnitBlockTable_move's >= 0 test treats
		// as unreachable, so neighbours can be probed without a separate bounds check.
		if( !IsBlockInField( x, z ) )
		{
			return -1; 
		}
		return( nMovePointTable[z][x] ); 
	}
	
	/**
	 *	指定されたマスのエリアIDを取得する
	 */
	public int GetFieldAreaID( int x, int z )
	{
		// This getter and the status getters below index the tables directly with no
		// IsBlockInField check, so x and z must already be inside the map.
		return nFieldAreaID[ z ][ x ]; 
	}
	
	/**
	 *	指定されたマスの攻撃可能ステータスを返す
	 */
	public bool GetFieldAttackStatus( int x, int z )
	{
		return( bFieldAttackStatus[z][x] ); 
	}
	
	/**
	 *	指定されたマスのチェンジ可能ステータスを返す
	 */
	public bool GetFieldChangeStatus( int x, int z )
	{
		return( bFieldChangeStatus[z][x] ); 
	}
	
	/**
	 *	指定されたマスのアビリティ発動可能ステータスを返す
	 */
	public bool GetFieldAbilityStatus( int x, int z )
	{
		return( bFieldAbilityStatus[z][x] ); 
	}
	
	/**
	 *	指定されたマスがワープ選択可能かどうかを返す
	 */
	public bool GetFieldTeleportStatus( int x, int z )
	{
		return( bFieldTeleportStatus[z][x] ); 
	}
	
	/**
	 *	指定されたマスが空白地かどうかを返す
	 */
	public bool IsPosBlankSpace( int x, int z )
	{
		// A cell is blank only if it is inside the map, has a positive type and has no unit on it.
		if( !IsBlockInField( x, z ) )
		{
			return false; 
		}
		if( nFieldType[z][x] <= 0 )
		{
			return false; 
		}
		if( nCurrentFieldUnitOffs[z][x] >= 0 )
		{
			return false; 
		}
		return true; 
	}
	/// <summary>
	/// True when any of the eight cells around (x, z) is blank. _round_pos_table lists the offsets
	/// (1,0), (-1,0), (0,1), (0,-1) first, then the four diagonals. Height is ignored here, unlike
	/// in SetPos2Divide.
	/// </summary>
	public bool IsExistPos2Divide( int x, int z )
	{
		int i; 
		for( i=0; i<8; i++ )
		{
			if( IsPosBlankSpace( x+_round_pos_table[(i)*2], z+_round_pos_table[(i)*2+1] ) )
			{
				return true; 
			}
		}
		return false; 
	}
	/// <summary>
	/// Picks a neighbour in _round_pos_table order: the first blank one whose height minus this
	/// cell's height is at most 3 wins. If every blank neighbour is higher than that, the last one
	/// seen is returned; if none is blank, (x, z) itself. Example: from height 1, a blank (x+1,z)
	/// at height 6 is only remembered, then a blank (x-1,z) at height 2 is returned at once.
	/// </summary>
	public void SetPos2Divide( int x, int z, ref int dx, ref int dz )
	{
		int i, y, cx; 
		int tx = x; 
		int cz; 
		int tz = z; 
		for( i=0; i<8; i++ )
		{
			cx = x+_round_pos_table[i*2]; 
			cz = z+_round_pos_table[i*2+1]; 
			if( IsPosBlankSpace( cx, cz ) )
			{
				y = GetPosY( cx, cz ) - GetPosY( x, z ); 
				if( y <= 3 )
				{
					dx = cx; 
					dz = cz; 
					return; 
				}
				else
				{
					tx = cx; 
					tz = cz; 
				}
			}
		}
		dx = tx; 
		dz = tz; 
	}

	/**
	 *	タップを検出する
	 *	マップチップと足場で掴んでいる位置を優先する
	 */
	// マスタップ/移動検出時の、タップ先がマスだった場合と足場ブロックだった場合の分岐を集約した関数
	private void CheckMapTapSub( GameObject HitObject )
	{
		// Hit-cube names give the cell directly. Any other name is read as holding a two-digit
		// unit index at characters 3-4, and the cell comes from that unit's position. A failed
		// parse leaves 0 in the parsed value.
		int ix = 0, iz = 0, unitOffs; 
		string cut; 
		
		cut = HitObject.name.Substring( 0, 1 ); 
		if( cut == "H" )
		{
			// マップをタップ（HC_<positionX>_<positionZ>というネーミングで厳密に判定）
			cut = HitObject.name.Substring( 3, 2 ); 
			int.TryParse( cut, out ix ); 
			
			cut = HitObject.name.Substring( 6, 2 ); 
			int.TryParse( cut, out iz ); 
		}
		else
		{
			// 足場ブロックをタップ
			cut = HitObject.name.Substring( 3, 2 ); 
			int.TryParse( cut, out unitOffs ); 
			ix = BattleFlowComponent.UnitDataArray[( unitOffs )].nPosX; 
			iz = BattleFlowComponent.UnitDataArray[( unitOffs )].nPosZ; 
		}
		
		// カーソルを作動
		SetMapCursor( ix, iz, true ); 
	}
	/// <summary>
	/// Casts a ray up to 200 units from the pointer position against a layer mask and moves the map
	/// cursor to whatever it hits. It only runs in unit_manual mode.
	/// </summary>
	public void CheckMapTap()
	{
		// 戦闘入力状態でない場合は検出を省略
		if( BattleFlowComponent.nBattleMode != BATTLE_MODE.unit_manual )
		{	return; } 
		
		// オブジェクト取得のレイヤー
		int nObjectLayer = ( 1<<9 ); 
		// Layer 9 is always tested; layer 12 is added in every step except move, so a tap during
		// the move step can only hit layer-9 objects.
		if( BattleFlowComponent.nBattleMode == BATTLE_MODE.unit_manual && BattleFlowComponent.nActionStep == ACTION_STEP.move )
		{
			// 移動後は行動を入力する状態になり、その際もタップの検出をパスする
		} else {
			// その他移動先指定や発動先選択等の操作可能状態の場合はそのオブジェクトを取得する
			nObjectLayer |= ( 1<<12 ); 
		}
		
		// タップ点からレイを投射する
		Ray ray; 
		RaycastHit hit; 
		Vector3 tapPoint = Input.mousePosition; 
		ray = Camera.main.ScreenPointToRay( tapPoint ); 
		if( Physics.Raycast( ray, out hit, 200, nObjectLayer ) )
		{
			// 検出したオブジェクトに対して処理する
			CheckMapTapSub( hit.collider.gameObject ); 
		}
	}
	/// <summary>
	/// Checks the cell at column x+round(fx) on row z for type -1. If fx lies more than 0.45 from
	/// the rounded value, the next cell on that side is checked too, so a line passing near a
	/// corner tests both cells. Example: fx = 1.46 rounds to 1 with 0.46 left over, so x+1 and x+2
	/// are both tested.
	/// </summary>
	private bool IsExistWallSubX( int x, float fx, int z )
	{
		int goal; 
		float goalRest; 
		goal = Mathf.RoundToInt( fx ); 
		goalRest = fx - goal; 
		if( nFieldType[z][x+goal] == -1 )
		{
			return true; 
		}
		if( goalRest > 0.45f && nFieldType[z][x+goal+1] == -1 )
		{
			return true; 
		}
		if( goalRest < -0.45f && nFieldType[z][x+goal-1] == -1 )
		{
			return true; 
		}
		return false; 
	}
	/// <summary>
	/// The same test along Z for column x: the cell at row z+round(fz), plus its neighbour on that
	/// side when the remainder exceeds 0.45.
	/// </summary>
	private bool IsExistWallSubZ( int x, int z, float fz )
	{
		int goal; 
		float goalRest; 
		goal = Mathf.RoundToInt( fz );  // 切り捨てではなく四捨五入のほうが大抵はよい…。
		goalRest = fz - goal; 
		if( nFieldType[z+goal][x] == -1 )
		{
			return true; 
		}
		if( goalRest > 0.45f && nFieldType[z+goal+1][x] == -1 )
		{
			return true; 
		}
		if( goalRest < -0.45f && nFieldType[z+goal-1][x] == -1 )
		{
			return true; 
		}
		return false; 
	}
	/// <summary>
	/// Reports whether a straight line from (sx, sz) to (tx, tz) crosses a type -1 cell. Along X it
	/// visits each intermediate column and checks the Z the line has there, then along Z it checks
	/// each intermediate row. Endpoints are never tested, and targets within one step on both axes
	/// return false. Example: (5,2) to (2,5) gives x = 3, z = -3; both passes check (4,3) and
	/// (3,4).
	/// </summary>
	public bool IsExistWall( int sx, int sz, int tx, int tz  )
	{
		int x = sx - tx; 
		int z = sz - tz; 
		float slope; 
		int i; 
		if( x >= 2 )
		{
			slope = (float)z / (float)x; 
			for( i=1; i<x; i++ )
			{
				if( IsExistWallSubZ( sx-i, sz, -((float)i*slope) ) )
				{
					return true; 
				}
			}
		}
		if( x <= -2 )
		{
			slope = (float)z / (float)x; 
			for( i=1; i<-x; i++ )
			{
				if( IsExistWallSubZ( sx+i, sz, (i*slope) ) )
				{
					return true; 
				}
			}
		}
		if( z >= 2 )
		{
			slope = (float)x / (float)z; 
			for( i=1; i<z; i++ )
			{
				if( IsExistWallSubX( sx, -((float)i*slope), sz-i ) )
				{
					return true; 
				}
			}
		}
		if( z <= -2 )
		{
			slope = (float)x / (float)z; 
			for( i=1; i<-z; i++ )
			{
				if( IsExistWallSubX( sx, (i*slope), sz+i ) )
				{
					return true; 
				}
			}
		}
		return false; 
	}

	/**
	 *	旗オブジェクト
	 */
	// 旗ブロックの初期配置をロードして生成する
	public void LoadFlag()
	{
		int x, z; 
		// Scans x-major, so when there are more type-2 cells than MAX_FLAG_OBJECT, the ones with
		// the smallest x (then z) get flags. Each call instantiates new objects; DeleteFlag is
		// what destroys them.
		nFlagObjNum = 0; 
		for( x=0; x<nFieldSize_X; x++ )
		{
			for( z=0; z<nFieldSize_Z; z++ )
			{
				if( nFieldType[z][x] == 2 && nFlagObjNum < MAX_FLAG_OBJECT )
				{
					FlagObject[nFlagObjNum] = (GameObject)Instantiate(prefabFlag); 
					FlagObject[nFlagObjNum].transform.parent = ModelRoot.transform; 
					FlagObject[nFlagObjNum].transform.localPosition = GetFieldPos( x, z ); 
					FlagObject[nFlagObjNum].transform.SetLocalPositionY_R( 0.0005f ); 
					FlagPosID[nFlagObjNum] = x*100 + z; 
					nFlagObjNum++; 
				}
			}
		}
	}
	// 旗ブロックの移動
	public void SlideFlagPos( int x, int z, bool bSlide )
	{
		// Finds the flag on (x, z) by its x*100+z ID. It moves that flag's child named Flag to
		// (0.03, -0.03) when bSlide is set, or back to zero otherwise, and changes only the first
		// matching slot.
		int i, posID; 
		posID = x*100 + z; 
		for( i=0; i<nFlagObjNum; i++ )
		{
			if( FlagPosID[i] == posID && FlagObject[i] != null )
			{
				float sx, sz; 
				if( bSlide )
				{
					sx = 0.03f; 
					sz = -0.03f; 
				} else {
					sx = 0.0f; 
					sz = 0.0f; 
				}
				Transform child = FlagObject[i].transform.Find( "Flag" ); 
				if( child != null )
				{
					child.transform.SetLocalPositionX( sx ); 
					child.transform.SetLocalPositionZ( sz ); 
				}
				break; 
			}
		}
	}
	/// <summary>
	/// Walks every slot rather than stopping at nFlagObjNum, relying on unused slots being null.
	/// </summary>
	public void ResetAllFlagPos()
	{
		int i; 
		for( i=0; i<MAX_FLAG_OBJECT; i++ )
		{
			if( FlagObject[i] != null )
			{
				Transform child = FlagObject[i].transform.Find( "Flag" ); 
				if( child != null )
				{
					child.transform.SetLocalPositionX( 0.0f ); 
					child.transform.SetLocalPositionZ( 0.0f ); 
				}
			}
		}
	}
	// 全てのブロックを消失させる
	public void DeleteFlag()
	{
		int i; 
		for( i=0; i<MAX_FLAG_OBJECT; i++ )
		{
			if( FlagObject[i] != null )
			{
				Destroy(FlagObject[i]); 
				FlagObject[i] = null; 
				FlagPosID[i] = -1; 
			}
		}
		nFlagObjNum = 0; 
	}
	
	/**
	 *	カーソル用オブジェクトを生成して追加
	 */
	private void PrepareMapCursor()
	{
		// オブジェクトのロード
		GameObject prefabObj = Resources.Load("Prefabs/MapCursor") as GameObject; 
		
		// 単数オブジェクトの生成
		SubMapCursorObject = new GameObject[4]; 
		// All four sub-cursors are created hidden; DispSubMapCursor places and shows them.
		for( int i=0; i<4; i++ ){
			SubMapCursorObject[i] = (GameObject)Instantiate(prefabObj); 
			SubMapCursorObject[i].transform.parent = ModelRoot.transform; 
			SubMapCursorObject[i].SetActive(false); 
		}
	}
	
	// カーソルの初期化
	public void InitMapCursor( int x, int z )
	{
		// フィールド上のカーソルオブジェクトを消失させる
		MapCursorObject.SetActive(false); 
		
		// カーソルの座標を初期化しておく
		nMapCursorX = x; 
		nMapCursorZ = z; 
		
		// カメラをカーソルに合わせておく
		MainCameraComponent.SetCameraFocusOnMap( nMapCursorX, nMapCursorZ ); 
		
		// ブロックを非表示
		EraseSubMapCursor(); 
	}
	
	// カーソルを消失させる（追随は維持）
	public void EraseMapCursor()
	{
		// フィールド上のカーソルオブジェクトを消失させる
		MapCursorObject.SetActive(false); 
		
		// ブロックを非表示
		EraseSubMapCursor(); 
	}
	
	// 現在のマップ上のカーソル位置に合わせて位置を変更し、非表示だった場合のみ位置をリセットして表示する
	public void DispMapCursor()
	{
		// Places the cursor on the surface of cell (nMapCursorX, nMapCursorZ) and shows it;
		// sub-cursors and the finger cursor are left alone.
		MapCursorObject.transform.localPosition = GetFieldPos( nMapCursorX, nMapCursorZ ); 
		MapCursorObject.transform.SetLocalPositionY_R( 0.005f ); 
		MapCursorObject.SetActive(true); 
	}
	/// <summary>
	/// Re-runs SetMapCursor on the current cell with bClick false, which refreshes buttons, range
	/// markers, the status window and the camera.
	/// </summary>
	public void ResetMapCursor()
	{
		SetMapCursor( nMapCursorX, nMapCursorZ, false ); 
	}
	
	// 指定されたマス位置にカーソルを移動する
	public void SetMapCursor( int x, int z, bool bClick=false )
	{
		// Sub-cursors are hidden first; only the attack_sel step with an attack range above 1
		// shows them again below.
		EraseSubMapCursor(); 
		
		// 表示カーソルの位置を変更し、表示を更新する
		nMapCursorX = x; 
		nMapCursorZ = z; 
		DispMapCursor(); 
		
		// ユニットが上にいたらフィンガー表示を重ねる
		bool isEnemyUnit; 
		int maxY; 
		// Read after the cursor has moved, so this is the unit on the new cell, or -1.
		int unitOffs = GetUnitOffsOnCursor();
		switch( BattleFlowComponent.nBattleMode )
		{
		case BATTLE_MODE.unit_manual: 
		case BATTLE_MODE.unit_algo: 
			// 指定されたマスのステータスを解析して、必要ならテキストを書き換え、行動選択のキーの表示/非表示を切り変える（PC専用）、ワープリングの色変えを行う。
			if( BattleFlowComponent.nActionStep == ACTION_STEP.move )
			{
				isEnemyUnit = false; 
				// In the move step, the current unit's own cell shows the move button with type
				// false and a reachable cell shows it with type true, both only when the current
				// unit is the player's. Any other cell hides the button. If a unit stands there,
				// an enemy is flagged, and a unit passing IsMyUnit_notActionEnd becomes the active
				// unit.
				if( nFieldMoveStatus[nMapCursorZ][nMapCursorX] == FIELD_MOVE_STAT.unit_now )
				{
					// 自ユニット
					if( BattleFlowComponent.bCurrentUnitMine )
					{
						BattleFlowComponent.ActionButtonComponent.SetMoveButtonType( false ); 
						BattleFlowComponent.ActionButtonComponent.ActionMoveButton.SetActive(true); 
					}
				} else if( nFieldMoveStatus[nMapCursorZ][nMapCursorX] == FIELD_MOVE_STAT.move )
				{
					// 移動ブロック
					if( BattleFlowComponent.bCurrentUnitMine )
					{
						BattleFlowComponent.ActionButtonComponent.SetMoveButtonType( true ); 
						BattleFlowComponent.ActionButtonComponent.ActionMoveButton.SetActive(true); 
					}
				} else {
					// それ以外。ユニット確認とか足場移動可否とか
					BattleFlowComponent.ActionButtonComponent.ActionMoveButton.SetActive(false); 
					if( unitOffs >= 0 )
					{
						if( BattleFlowComponent.UnitDataArray[unitOffs].IsEnemyUnit() )
						{
							isEnemyUnit = true; 
						} else if( BattleFlowComponent.UnitDataArray[unitOffs].IsMyUnit_notActionEnd() )
						{
							BattleFlowComponent.SetActiveUnit( unitOffs, true ); 
						}
					}
				}
				// 敵ユニットにカーソルを置いていたら、移動可能範囲を表示しておく
				if( isEnemyUnit )
				{
					// Enemy range markers follow the cursor: they are shown for an enemy under it
					// and hidden otherwise.
					DispEnemyMoveRangeBlock( unitOffs ); 
				} else {
					EraseUnitBlock2(); 
				}
			}
			if( BattleFlowComponent.nActionStep == ACTION_STEP.attack_sel )
			{
				// Ranged attackers only. When the cursor cell is a valid target, the sub-cursors
				// mark neighbours no higher than the unit's attackable height; otherwise -100 is
				// passed as the height limit.
				if( BattleFlowComponent.UnitDataArray[BattleFlowComponent.nCurrentUnitOffs].nAttackRange > 1 )
				{
					if( bFieldAttackStatus[nMapCursorZ][nMapCursorX] )
					{
						maxY = BattleFlowComponent.UnitDataArray[BattleFlowComponent.nCurrentUnitOffs].GetAttackableHeight(); 
					} else {
						maxY = -100; 
					}
					DispSubMapCursor( x, z, maxY ); 
				}
			}
			break; 
		default: 
			break; 
		}
		
		// カーソルのポジションを移動し、ユニット表示が被ったら座標を調整する
		FingerUnitCursor.transform.localPosition = GetFieldPos( x, z ); 
		FingerUnitCursor.transform.SetLocalPositionY_R( m_fUnitCursorHeight ); 
		m_fBaseFingerUnitCursorY = FingerUnitCursor.transform.localPosition.y; 
		
		// ステータスウィンドウの更新（戦闘状態だったら）
		BattleFlowComponent.SetStatusWin( unitOffs ); 
		
		// カメラの追随（戦闘状態だったら）
		MainCameraComponent.StartMoveCamera( true ); 
	}
	
	// 中央タップで表示された上下左右のカーソルを表示／非表示切り替える
	private void DispSubMapCursor_sub( int offs, int x, int z, int maxY )
	{
		// Shows sub-cursor offs only if (x, z) is inside the map, is not type -1 and is at most
		// maxY height steps; otherwise the slot is hidden. Each call therefore fully decides that
		// slot's visibility.
		bool isActivate; 
		
		isActivate = false; 
		if( IsBlockInField( x, z ) )
		{
			if( nFieldType[z][x] != -1 )
			{
				if( this.nFieldHeight[z][x] <= maxY )
				{
					SubMapCursorObject[offs].transform.localPosition = GetFieldPos( x, z ); 
					SubMapCursorObject[offs].transform.SetLocalPositionY_R( 0.005f ); 
					isActivate = true; 
				}
			}
		}
		SubMapCursorObject[offs].SetActive( isActivate ); 
	}
	public void DispSubMapCursor( int x, int z, int maxY )
	{
		DispSubMapCursor_sub( 0, x-1, z, maxY ); 
		DispSubMapCursor_sub( 1, x+1, z, maxY ); 
		DispSubMapCursor_sub( 2, x, z-1, maxY ); 
		DispSubMapCursor_sub( 3, x, z+1, maxY ); 
	}
	public void EraseSubMapCursor()
	{
		for( int i=0; i<4; i++ )
		{
			SubMapCursorObject[i].SetActive(false); 
		}
	}
	
	/**
	 *	指定されたユニットのポジションにユニットカーソルを表示する（ステータス変化通知用）
	 */
	public void DispUnitCursor( int offs )
	{
		// Both cursors go to the cell of unit offs. The finger colour is set to white, the colour
		// EndDragFingerUnitCursor also restores after StartDragFingerUnitCursor turns it red.
		FloorUnitCursor.transform.localPosition = GetFieldPos( BattleFlowComponent.UnitDataArray[offs].nPosX, BattleFlowComponent.UnitDataArray[offs].nPosZ ); 
		FloorUnitCursor.transform.SetLocalPositionY_R( 0.002f ); 
		FloorUnitCursor.SetActive(true); 
		
		FingerUnitCursor.transform.localPosition = GetFieldPos( BattleFlowComponent.UnitDataArray[offs].nPosX, BattleFlowComponent.UnitDataArray[offs].nPosZ ); 
		FingerUnitCursor.transform.SetLocalPositionY_R( m_fUnitCursorHeight ); 
		FingerUnitCursor.renderer.material.color = Color.white; 
		FingerUnitCursor.SetActive(true); 
		m_fBaseFingerUnitCursorY = FingerUnitCursor.transform.localPosition.y; 
	}
	
	/**
	 *	ユニットカーソル/フィンガーカーソルを消失させる
	 */
	public void EraseUnitCursor()
	{
		FloorUnitCursor.SetActive(false); 
		FingerUnitCursor.SetActive(false); 
	}
	
	/**
	 *	フィンガーカーソルの表示/非表示を切り替える
	 */
	public void DispFingerUnitCursor( bool bActive ){
		FingerUnitCursor.SetActive( bActive ); 
	}
	
	public int GetUnitOffsOnCursor()
	{
		// Index of the unit on the cursor cell, or -1; this matches current positions only after
		// the occupancy table has been rebuilt.
		return nCurrentFieldUnitOffs[nMapCursorZ][nMapCursorX]; 
	}

	/**
	 *	指ドラッグ用の操作＆検出ルーチン
	 *	触れた時は目標エリアを透過し、ドラッグに連動してフィンガーカーソルを移動。
	 *	画面下に出ている間は目標エリアの状態に変化が無いが、離した時どこかを判定し、有効だったら行動、無効だったら元に戻す
	 */
	public void StartDragFingerUnitCursor() 
	{
		// フィンガーをスクリーン座標に変換して「奥行・手前への移動をしても距離が変わらないように」する
		fingerDragScreenPoint = MainCameraObject.camera.WorldToScreenPoint( FingerUnitCursor.transform.position ); 
		
		// フィンガーとタップ点の高さが食い違わないようにオフセットを取る
		fingerDragOffset = FingerUnitCursor.transform.position - MainCameraObject.camera.ScreenToWorldPoint( new Vector3( Input.mousePosition.x, Input.mousePosition.y, fingerDragScreenPoint.z ) ); 
		
		// 画面下/奥へ引っ張った場合に上にカーソルが上がる動作を仕様とするので、Yの値を記録しておき苦楽・奥行調整をする
		fingerDragBaseY = Input.mousePosition.y; 
		
		// とりあえず色を変えておく
		FingerUnitCursor.renderer.material.color = Color.red; 
	}
	/// <summary>
	/// Projects the pointer at the depth saved when the drag started, pushed deeper as the pointer
	/// rises above its start, then adds the saved offset. Example: 70 pixels up with
	/// orthographicSize 5 and m_fOrthoYZRate 140 adds 2.5 to the depth. The cursor's local X and Z
	/// become a cell, and the map cursor moves only when that cell changes, without SetMapCursor's
	/// side effects.
	/// </summary>
	public void DragFingerUnitCursor()
	{
		int x, z; 
		// マウスの現在位置と、フィンガードラッグ開始位置の距離を取って、画面奥の方へ引っ張ると高さを増し、タップポイントが隠れないようにする
		Vector3 fingerDragMousePos = new Vector3( Input.mousePosition.x, Input.mousePosition.y, fingerDragScreenPoint.z ); 
		fingerDragMousePos.z += ( Input.mousePosition.y-fingerDragBaseY ) * MainCameraObject.camera.orthographicSize / m_fOrthoYZRate; 
		Vector3 fingerDragMouseWorldPos = MainCameraObject.camera.ScreenToWorldPoint( fingerDragMousePos ) + fingerDragOffset; 
		fingerDragMouseWorldPos.y += fingerDragAmendY; 
		
		// フィンガーカーソルの移動
		FingerUnitCursor.transform.position = fingerDragMouseWorldPos; 
		
		// フィンガーの位置からマスのポジションを算出し、その中心に合わせる
		x = GetFieldPosX2( FingerUnitCursor.transform.localPosition.x ); 
		z = GetFieldPosZ2( FingerUnitCursor.transform.localPosition.z ); 
		
		// いままでと位置が変わっていたら、表示位置を変える
		if( nMapCursorX != x || nMapCursorZ != z ){
			nMapCursorX = x; 
			nMapCursorZ = z; 
			DispMapCursor(); 
		}
	}
	public void EndDragFingerUnitCursor( )
	{
		// A drop counts only if the cursor cell is flagged in the table for the current action
		// step; any other step always counts as invalid. A valid drop refreshes the cursor on the
		// dropped cell, and an invalid one sends it back to the current unit's cell.
		bool isValidDrop = false; 
		int nowOffs = BattleFlowComponent.nCurrentUnitOffs; 
		
		// 目標の状態が変化しない状態でフィンガドラッグを終了したか？
		// 実際には一度仮移動状態になっているため、ユニットのポジションを使わなくてはならない
		switch( BattleFlowComponent.nActionStep )
		{
		case ACTION_STEP.move: 
			if( nFieldMoveStatus[nMapCursorZ][nMapCursorX] == FIELD_MOVE_STAT.move )
			{
				isValidDrop = true; 
			}
			break; 
		case ACTION_STEP.attack_sel: 
			if( GetFieldAttackStatus( nMapCursorX, nMapCursorZ ) )
			{
				isValidDrop = true; 
			}
			break; 
		case ACTION_STEP.change_sel: 
			if( GetFieldChangeStatus( nMapCursorX, nMapCursorZ ) )
			{
				isValidDrop = true; 
			}
			break; 
		case ACTION_STEP.ability_sel: 
			if( GetFieldAbilityStatus( nMapCursorX, nMapCursorZ ) )
			{
				isValidDrop = true; 
			}
			break; 
		case ACTION_STEP.teleport_sel: 
			if( GetFieldTeleportStatus( nMapCursorX, nMapCursorZ ) )
			{
				isValidDrop = true; 
			}
			break; 
		}
		
		// 変化するなら、そのまま。変化しなかったら、ユニットに合わせる
		if( isValidDrop )
		{
			// 対象選択または移動箇所選択リング（以下リング）の位置を移動し、表示の座標を変更する
			ResetMapCursor(); 
		}else{
			// リングを表示しなおす（フィンガー表示の座標も併せて移動する）
			SetMapCursor( BattleFlowComponent.UnitDataArray[nowOffs].nPosX, BattleFlowComponent.UnitDataArray[nowOffs].nPosZ, false ); 
		}
		
		// フィンガーを元の色に戻す
		FingerUnitCursor.renderer.material.color = Color.white; 
	}
	
	/**
	 *	ユニットの咲動範囲表示オブジェクトを生成して追加
	 */
	private void PrepareUnitBlockObject()
	{
		// オブジェクトのロード
		GameObject prefabObj = Resources.Load("Prefabs/UnitBlockMarker") as GameObject; 
		
		// 単数オブジェクトの生成
		UNITBLOCK_MAX = MAX_MAPSIZE_X * MAX_MAPSIZE_Z; 
		// One marker per cell of the largest map, so even a range covering the whole map fits.
		UnitBlockObject = new GameObject[UNITBLOCK_MAX]; 
		for( int i=0; i<UNITBLOCK_MAX; i++ ){
			UnitBlockObject[i] = (GameObject)Instantiate(prefabObj); 
			UnitBlockObject[i].transform.parent = ModelRoot.transform; 
			UnitBlockObject[i].transform.localEulerAngles = new Vector3( 90.0f, 0.0f, 0.0f ); 
			UnitBlockObject[i].transform.localScale = new Vector3( 0.1f, 0.1f, 1.0f ); 
			UnitBlockObject[i].SetActive(false); 
		}
		
		// 追加:敵移動範囲表示ブロック
		prefabObj = Resources.Load("Prefabs/UnitBlockMarker2") as GameObject; 
		
		// 単数オブジェクトの生成
		UNITBLOCK_MAX2 = 41; 
		// DispEnemyMoveRangeBlock places one of these per reachable cell, starting at index 0.
		UnitBlockObject2 = new GameObject[UNITBLOCK_MAX2]; 
		for( int i=0; i<UNITBLOCK_MAX2; i++ ){
			UnitBlockObject2[i] = (GameObject)Instantiate(prefabObj); 
			UnitBlockObject2[i].transform.parent = ModelRoot.transform; 
			UnitBlockObject2[i].transform.localEulerAngles = new Vector3( 90.0f, 0.0f, 0.0f ); 
			UnitBlockObject2[i].transform.localScale = new Vector3( 0.1f, 0.1f, 1.0f ); 
			UnitBlockObject2[i].SetActive(false); 
		}
	}
	
	/**
	 *	変数と被らないように名前を変更
	 */
	public void InitUnitBlockObject()
	{
		// Hides both marker pools; the status tables are left as they are.
		EraseUnitBlock(); 
		EraseUnitBlock2(); 
	}
	
	public void EraseUnitBlock()
	{
		for( int i=0; i<UNITBLOCK_MAX; i++ )
		{
			UnitBlockObject[i].SetActive(false); 
		}
	}

	/**
	 *	移動テーブルをブロック表示用に変換する
	 *	正負の区分だけでもよかったけど、念の為細かく条件を判定しておく
	 *	※移動先のタイプによる条件式はとりあえずなし。現時点ではタイプが違っていても移動は可という前提
	 */
	public void MakeUnitBlockTable_move( int offs )
	{
		// Marks reachable cells that are empty or hold unit offs as move, but only where the
		// status is still none, so the unit and unit_now cells seeded by SetCurrentFieldStatus
		// survive. Nothing is reset here; run SetCurrentFieldStatus first, or move marks from an
		// earlier unit remain.
		int x, z; 
		for( x=0; x<nFieldSize_X; x++ )
		{
			for( z=0; z<nFieldSize_Z; z++ )
			{
				if( nMovePointTable[z][x] >= 0 )
				{
					if( nCurrentFieldUnitOffs[z][x] == -1 || nCurrentFieldUnitOffs[z][x] == offs )
					{
						if( nFieldMoveStatus[z][x] == FIELD_MOVE_STAT.none )
						{
							nFieldMoveStatus[z][x] = FIELD_MOVE_STAT.move; 
						}
					}
				}
			}
		}
	}
	
	/**
	 *	自動攻撃/回復対象を選ぶ際のレコメンド値と、テーブル記録作業を行う
	 */
	public int MakeUnitBlockTable_attack( int offs, bool bSetRecommend )
	{
		// Rewrites every cell of the attack table from IsAreaInAttack. When bSetRecommend is set,
		// it also scores each occupied target cell with the heal or attack recommend point. Only
		// points above 0 can win, and ties keep the first cell in x-major order, so scores 0, 5, 5
		// pick the first 5. -1 means no pick or bSetRecommend false.
		int x, z; 
		int recOffs; 
		int ret = -1; 
		int maxPoint = 0; 
		int point; 

		bool isHeal = (BattleFlowComponent.UnitDataArray[offs].nAttackType == UNIT_ATTACK.heal); 
		
		for( x=0; x<nFieldSize_X; x++ )
		{
			for( z=0; z<nFieldSize_Z; z++ )
			{
				if( BattleFlowComponent.UnitDataArray[offs].IsAreaInAttack( x, z, false ) )
				{
					bFieldAttackStatus[z][x] = true; 
					if( bSetRecommend )
					{
						recOffs = nCurrentFieldUnitOffs[z][x]; 
						if( recOffs >= 0 )
						{
							if( isHeal )
							{
								point = BattleFlowComponent.UnitDataArray[offs].GetHealRecommendPoint( recOffs ); 
							} else {
								point = BattleFlowComponent.UnitDataArray[offs].GetAttackRecommendPoint( recOffs ); 
							}
							if( point > maxPoint )
							{
								maxPoint = point; 
								ret = recOffs; 
							}
						}
					}
				} else {
					bFieldAttackStatus[z][x] = false; 
				}
			}
		}
		return ret; 
	}
	
	/**
	 *	自動チェンジ対象を選ぶ際のレコメンド値と、テーブル記録作業を行う
	 */
	public int MakeUnitBlockTable_change( int offs, bool bSetRecommend )
	{
		// Same scan and tie rule as MakeUnitBlockTable_attack, using IsAreaInOccupy and the change
		// recommend point.
		int x, z; 
		int recOffs; 
		int ret = -1; 
		int maxPoint = 0; 
		int point; 
		for( x=0; x<nFieldSize_X; x++ )
		{
			for( z=0; z<nFieldSize_Z; z++ )
			{
				if( BattleFlowComponent.UnitDataArray[offs].IsAreaInOccupy( x, z ) )
				{
					bFieldChangeStatus[z][x] = true; 
					if( bSetRecommend )
					{
						recOffs = nCurrentFieldUnitOffs[z][x]; 
						if( recOffs >= 0 )
						{
							point = BattleFlowComponent.UnitDataArray[offs].GetChangeRecommendPoint( recOffs ); 
							if( point > maxPoint )
							{
								maxPoint = point; 
								ret = recOffs; 
							}
						}
					}
				} else {
					bFieldChangeStatus[z][x] = false; 
				}
			}
		}
		return ret; 
	}
	
	/**
	 *	自動アビリティ対象を選ぶ際のレコメンド値と、テーブル記録作業を行う
	 */
	public int MakeUnitBlockTable_ability( int offs, bool bSetRecommend )
	{
		// Same scan and tie rule again, using IsAreaInAbility and the ability recommend point.
		int x, z; 
		int recOffs; 
		int ret = -1; 
		int maxPoint = 0; 
		int point; 
		for( x=0; x<nFieldSize_X; x++ )
		{
			for( z=0; z<nFieldSize_Z; z++ )
			{
				if( BattleFlowComponent.UnitDataArray[offs].IsAreaInAbility( x, z ) )
				{
					bFieldAbilityStatus[z][x] = true; 
					if( bSetRecommend )
					{
						recOffs = nCurrentFieldUnitOffs[z][x]; 
						if( recOffs >= 0 )
						{
							point = BattleFlowComponent.UnitDataArray[offs].GetAbilityRecommendPoint( recOffs ); 
							if( point > maxPoint )
							{
								maxPoint = point; 
								ret = recOffs; 
							}
						}
					}
				} else {
					bFieldAbilityStatus[z][x] = false; 
				}
			}
		}
		return ret; 
	}
	
	/**
	 *	ワープ対象を選ぶ判定を行う（移動可能ポイントを利用しない）
	 */
	public void MakeUnitBlockTable_teleport( bool bAbleOnWater )
	{
		// Occupied cells are cleared after the type test, so a cell holding any unit is never a
		// target, even with bAbleOnWater.
		int x, z; 
		for( x=0; x<nFieldSize_X; x++ )
		{
			for( z=0; z<nFieldSize_Z; z++ )
			{
				if( bAbleOnWater )
				{
					// ユニットの「水上でもワープ可」という特殊能力が有効
					bFieldTeleportStatus[z][x] = true; 
				} else {
					// タイプチェックによる通常の判定
					bFieldTeleportStatus[z][x] = ( nFieldType[z][x] > 0 ); 
				}
				if( nCurrentFieldUnitOffs[z][x] >= 0 )
				{
					bFieldTeleportStatus[z][x] = false; 
				}
			}
		}
	}
	
	/**
	 *	移動可能地点のブロックを表示する
	 */
	public void DispUnitBlock_move()
	{
		// Reachable cells and the current unit's own cell get markers, packed from index 0, and
		// unused pool entries are hidden. The colour goes on the shared material; UpdateField
		// later changes only its alpha.
		int x, z; 
		int n=0; 
		for( x=0; x<nFieldSize_X; x++ )
		{
			for( z=0; z<nFieldSize_Z; z++ )
			{
				if( nFieldMoveStatus[z][x] == FIELD_MOVE_STAT.move || nFieldMoveStatus[z][x] == FIELD_MOVE_STAT.unit_now )
				{
					UnitBlockObject[n].transform.localPosition = GetFieldPos( x, z ); 
					UnitBlockObject[n].transform.SetLocalPositionY_R( 0.001f ); 
					UnitBlockObject[n].SetActive(true); 
					n++; 
				}
			}
		}
		for( ; n<UNITBLOCK_MAX; n++ )
		{
			UnitBlockObject[n].SetActive(false); 
		}
		UnitBlockMaterial.color = new Color( 0.25f, 0.8f, 1 ); 
	}
	
	/**
	 *	攻撃可能地点のブロックを表示する
	 */
	public void DispUnitBlock_attack()
	{
		// Same packing as DispUnitBlock_move, driven by the attack table.
		int x, z, n; 
		n = 0; 
		for( x=0; x<nFieldSize_X; x++ )
		{
			for( z=0; z<nFieldSize_Z; z++ )
			{
				if( bFieldAttackStatus[z][x] ){
					UnitBlockObject[n].transform.localPosition = GetFieldPos( x, z ); 
					UnitBlockObject[n].transform.SetLocalPositionY_R( 0.001f ); 
					UnitBlockObject[n].SetActive(true); 
					n++; 
				}
			}
		}
		for( ; n<UNITBLOCK_MAX; n++ )
		{
			UnitBlockObject[n].SetActive(false); 
		}
		
		// Colour priority: possession mode first, then heal attackers, otherwise red.
		if( BattleFlowComponent.UnitDataArray[BattleFlowComponent.nCurrentUnitOffs].m_bPossessionMode )
		{
			// 追加：憑依状態の敵が攻撃する時は、色合いを変更する（ムラサキ）
			UnitBlockMaterial.color = new Color( 0.78f, 0.37f, 1 ); 
		} else if( BattleFlowComponent.UnitDataArray[BattleFlowComponent.nCurrentUnitOffs].nAttackType == UNIT_ATTACK.heal ){
			// 回復能力をもつユニットが攻撃ボタンを押した場合は、範囲表示を白くする
			UnitBlockMaterial.color = new Color( 0.9f, 0.9f, 0.9f ); 
		} else {
			UnitBlockMaterial.color = new Color( 1, 0.27f, 0.27f ); 
		}
	}
	
	/**
	 *	チェンジ可能地点のブロックを表示する
	 */
	public void DispUnitBlock_change()
	{
		int x, z, n; 
		n = 0; 
		for( x=0; x<nFieldSize_X; x++ )
		{
			for( z=0; z<nFieldSize_Z; z++ )
			{
				if( bFieldChangeStatus[z][x] ){
					UnitBlockObject[n].transform.localPosition = GetFieldPos( x, z ); 
					UnitBlockObject[n].transform.SetLocalPositionY_R( 0.001f ); 
					UnitBlockObject[n].SetActive(true); 
					n++; 
				}
			}
		}
		for( ; n<UNITBLOCK_MAX; n++ )
		{
			UnitBlockObject[n].SetActive(false); 
		}
		UnitBlockMaterial.color = new Color( 0.78f, 0.37f, 1 ); 	// ムラサキ
	}
	
	
	/**
	 *	アビリティ選択可能地点のブロックを表示する
	 */
	public void DispUnitBlock_ability()
	{
		int x, z, n; 
		n = 0; 
		for( x=0; x<nFieldSize_X; x++ )
		{
			for( z=0; z<nFieldSize_Z; z++ )
			{
				if( bFieldAbilityStatus[z][x] ){
					UnitBlockObject[n].transform.localPosition = GetFieldPos( x, z ); 
					UnitBlockObject[n].transform.SetLocalPositionY_R( 0.001f ); 
					UnitBlockObject[n].SetActive(true); 
					n++; 
				}
			}
		}
		for( ; n<UNITBLOCK_MAX; n++ )
		{
			UnitBlockObject[n].SetActive(false); 
		}
		UnitBlockMaterial.color = new Color( 0, 1, 0.5f ); 
	}
	
	/**
	 *	ワープ先選択可能地点のブロックを表示する（移動可能なマスすべてに表示）
	 */
	public void DispUnitBlock_teleport( bool bAbleOnWater )
	{
		// 情報表示テーブル作成
		MakeUnitBlockTable_teleport( bAbleOnWater ); 
		
		// 表示処理
		int x, z, n; 
		// Unlike the other display methods, this one builds its own table first, so it reflects
		// occupancy at the moment of the call.
		n = 0; 
		for( x=0; x<nFieldSize_X; x++ )
		{
			for( z=0; z<nFieldSize_Z; z++ )
			{
				if( bFieldTeleportStatus[z][x] ){
					UnitBlockObject[n].transform.localPosition = GetFieldPos( x, z ); 
					UnitBlockObject[n].transform.SetLocalPositionY_R( 0.001f ); 
					UnitBlockObject[n].SetActive(true); 
					n++; 
				}
			}
		}
		for( ; n<UNITBLOCK_MAX; n++ )
		{
			UnitBlockObject[n].SetActive(false); 
		}
		UnitBlockMaterial.color = new Color( 1, 0.92f, 0.31f); 
	}
	
	/**
	 *	敵移動／攻撃範囲のブロックを表示する
	 */
	public void DispEnemyMoveRangeBlock( int unitOffs )
	{
		// 情報表示テーブル作成
		BattleFlowComponent.UnitDataArray[unitOffs].MakeEnemyMoveTable(); 
		
		// 表示処理
		int x, z, n; 
		// Relies on MakeEnemyMoveTable, called just above, to fill nEnemyMovePointTable. These
		// markers use their own material and get a Y value of 0.0015, above the 0.001 used for the
		// unit's markers.
		n = 0; 
		for( x=0; x<nFieldSize_X; x++ )
		{
			for( z=0; z<nFieldSize_Z; z++ )
			{
				if( nEnemyMovePointTable[z][x] >= 0 )
				{
					UnitBlockObject2[n].transform.localPosition = GetFieldPos( x, z ); 
					UnitBlockObject2[n].transform.SetLocalPositionY_R( 0.0015f ); 
					UnitBlockObject2[n].SetActive(true); 
					n++; 
				}
			}
		}
		for( ; n<UNITBLOCK_MAX2; n++ )
		{
			UnitBlockObject2[n].SetActive(false); 
		}
		UnitBlockMaterial2.color = new Color( 0.5f, 0.5f, 1 ); 
	}
	
	/**
	 *	追加：敵移動／攻撃範囲のブロックを非表示にする
	 */
	public void EraseUnitBlock2()
	{
		for( int i=0; i<UNITBLOCK_MAX2; i++ )
		{
			UnitBlockObject2[i].SetActive(false); 
		}
	}
	
	/**
	 *	NextIndexで移動した上でピンポイントの移動状態を解消する処理
	 */
	public void ClearFieldStatus( int x, int z )
	{
		// Clears only this cell's move status and occupant; the other tables are untouched.
		nFieldMoveStatus[z][x] = FIELD_MOVE_STAT.none; 
		nCurrentFieldUnitOffs[z][x] = -1; 
	}
	
	/// <summary>
	/// Rebuilds occupancy only: every cell is set to -1, then each unit that is not vacant or
	/// hidden is written at its position. If two units share a cell, the higher index wins. Move
	/// status is untouched.
	/// </summary>
	public void SetCurrentFieldUnitOffs()
	{
		int i, x, z; 
		for( x=0; x<nFieldSize_X; x++ )
		{
			for( z=0; z<nFieldSize_Z; z++ )
			{
				nCurrentFieldUnitOffs[z][x] = -1; 
			}
		}
		
		for( i=0; i<Defs.UNIT_DATA_MAX; i++ )
		{
			if( BattleFlowComponent.UnitDataArray[i].nType == UNIT_TYPE.vacant )
			{
				continue; 
			}
			if( BattleFlowComponent.UnitDataArray[i].isHideUnit() )
			{
				continue; 
			}
			nCurrentFieldUnitOffs[BattleFlowComponent.UnitDataArray[i].nPosZ][BattleFlowComponent.UnitDataArray[i].nPosX] = i; 
		}
	}
	
	/**
	 *	位置情報をUnitDataから取得し、マップ状に記録する（移動可能テーブルの作成の前に行うのではなく、対象を探すテーブルを作る際に行う）
	 */
	public void SetCurrentFieldStatus( int offs )
	{
		// Also resets move status to none, tags the cell of unit offs as unit_now and every other
		// visible unit's cell as unit; MakeUnitBlockTable_move builds on this state. An offs with
		// no visible unit leaves no unit_now cell.
		int i, x, z; 
		FIELD_MOVE_STAT now; 
		for( x=0; x<nFieldSize_X; x++ )
		{
			for( z=0; z<nFieldSize_Z; z++ )
			{
				nFieldMoveStatus[z][x] = FIELD_MOVE_STAT.none; 
				nCurrentFieldUnitOffs[z][x] = -1; 
			}
		}
		
		for( i=0; i<Defs.UNIT_DATA_MAX; i++ )
		{
			if( BattleFlowComponent.UnitDataArray[i].nType == UNIT_TYPE.vacant )
			{
				continue; 
			}
			if( BattleFlowComponent.UnitDataArray[i].isHideUnit() )
			{
				continue; 
			}
			if( offs == i )
			{
				now = FIELD_MOVE_STAT.unit_now; 
			} else {
				now = FIELD_MOVE_STAT.unit; 
			}
			nFieldMoveStatus[BattleFlowComponent.UnitDataArray[i].nPosZ][BattleFlowComponent.UnitDataArray[i].nPosX] = now; 
			nCurrentFieldUnitOffs[BattleFlowComponent.UnitDataArray[i].nPosZ][BattleFlowComponent.UnitDataArray[i].nPosX] = i; 
		}
	}
	
	/**
	 *	ワープ不可タイプに対して移動ポイントを-1にし、それ以外は0にする（ワープによる移動では距離を考慮しない）
	 */
	public void MakeMoveTable4Warp()
	{
		// Every cell with a positive type becomes reachable at cost 0 and the rest -1, regardless
		// of distance; occupancy is not considered here.
		for( int x=0; x<nFieldSize_X; x++ )
		{
			for( int z=0; z<nFieldSize_Z; z++ )
			{
				nMovePointTable[z][x] = ( nFieldType[z][x] <= 0 )? -1: 0; 
			}
		}
	}
	
	/**
	 *	Updateで移動状態のフィールドのブロックを点滅させたりヒーローエリアを光らせたり。
	 */
	public void UpdateField()
	{
		int i; 
		
		// フィールドブロックの点滅
		if( UnitBlockObject[0].activeInHierarchy )
		{
			// Blinking runs only while the first marker is active, which, given the packing in the
			// display methods, means at least one marker is shown. Alpha is 0.5 + |0.5 sin(2t)|,
			// swinging between 0.5 and 1.0. The enemy pool pulses only while the main pool does.
			float fAlphaSwing = 0.5f + Mathf.Abs( 0.5f * Mathf.Sin( BattleFlowComponent.fBattleCounter*2 ) ); 
			UnitBlockMaterial.color = new Color( UnitBlockMaterial.color.r, UnitBlockMaterial.color.g, UnitBlockMaterial.color.b, fAlphaSwing ); 
			if( UnitBlockObject2[0].activeInHierarchy )
			{
				UnitBlockMaterial2.color = new Color( UnitBlockMaterial2.color.r, UnitBlockMaterial2.color.g, UnitBlockMaterial2.color.b, fAlphaSwing ); 
			}
		}
		
		// フィンガーカーソルの上下動
		if( FingerUnitCursor.activeInHierarchy && !BattleFlowComponent.isFingerDragging )
		{
			// A square wave, not smooth motion: when the sine is positive the cursor rests at its
			// base Y, otherwise it drops by m_fUnitCursorSwingRange. Skipped while dragging, so
			// the drag position is not overwritten.
			float fPosSwing = Mathf.Sin( BattleFlowComponent.fBattleCounter*m_fUnitCursorSwingSpeed ); 
			if( fPosSwing > 0.0f )
			{	fPosSwing = 0.0f; }
			else
			{	fPosSwing = m_fUnitCursorSwingRange; }
			FingerUnitCursor.transform.SetLocalPositionY( m_fBaseFingerUnitCursorY - fPosSwing ); 
			// フィンガーの浮揚もカメラの回転と連動させる
			FingerUnitCursor.transform.localEulerAngles = new Vector3( MainCameraComponent.m_fTurnAngX_normal, 0.0f+MainCameraObject.camera.transform.localEulerAngles.y, 0 ); 
		}
		
		// ヒーローエリアアニメ
		if( FieldAnimeMaterial != null )
		{
			fFieldAnimeCounter += Time.deltaTime; 
			if( fFieldAnimeCounter > 0.5f )
			{
				// Cycles through steps 0..3 every 0.5 seconds and slides the texture 32/512 per
				// step, giving X offsets 0, 0.0625, 0.125 and 0.1875.
				nFieldAnimeStep = ( ++nFieldAnimeStep ) % 4; 
				FieldAnimeMaterial.mainTextureOffset = new Vector2( nFieldAnimeStep * 32.0f / 512.0f, FieldAnimeMaterial.mainTextureOffset.y ); 
				fFieldAnimeCounter = 0.0f; 
			}
		}
		
		// 旗回転
		for( i=0; i<nFlagObjNum; i++ )
		{
			// Flags turn with the camera each call, like the finger cursor; only the filled slots
			// below nFlagObjNum are touched.
			FlagObject[i].transform.localEulerAngles = new Vector3( MainCameraComponent.m_fTurnAngX_normal, 0.0f+MainCameraObject.camera.transform.localEulerAngles.y, 0 ); 
		}
	}
	
}
