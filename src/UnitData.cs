/*
 * Holds the battle state of one unit slot in a grid tactics battle and drives that unit's sprite,
 * shadow, markers and aura through a per-frame state machine. Prepare runs once per slot. Create
 * (which calls Init) follows after other code has assigned unitObj and shadow. From then on
 * UpdateUnit runs every frame and steps through whichever action SetUnitAction last chose, such as
 * walking, jumping, warping, taking damage or dying. Stats come from UnitTypeTable and
 * SlimeDataTable, and capture, possession, type changes, status effects and power-ups adjust the
 * _SA bonus fields that CalcAttackResult and CalcRecoverResult add to the base powers. For enemy
 * units, SetAlgoData fills the field's nAlgoPointTable from the move table built by MakeMoveTable
 * and picks the best tile, and UpdateUnitAlgo then plays out the cursor timing and hands the
 * attack to BattleFlow. Save, PreLoad and Load keep most fields under keys prefixed "BU" plus the
 * slot index.
 */
using UnityEngine;

public class UnitData
{
	/// <summary>
	/// Fetched from the battle object in Prepare. It gives access to UnitDataArray, which holds
	/// every unit including this one at index myOffs, as well as the shared shaders, marker
	/// materials, battle mode and turn number.
	/// </summary>
	private BattleFlow BattleFlowComponent;
	/// <summary>
	/// Grid data for the battle. In the tile type table, 2 marks a flag tile, 0 marks water and
	/// negative values mark blocked tiles. It also holds heights, the per-tile unit index table
	/// nCurrentFieldUnitOffs, and the move and AI point tables that this class fills.
	/// </summary>
	private BattleField BattleFieldComponent;
	private MainCamera MainCameraComponent;

	/// <summary>
	/// Index of this unit in UnitDataArray, and the value written into nCurrentFieldUnitOffs for
	/// its tile. It also picks the per-slot material asset and the hit object name, both
	/// zero-padded to two digits.
	/// </summary>
	public int myOffs;
	/// <summary>
	/// Per-slot material loaded from Resources. It is assigned as the quad's sharedMaterial, so
	/// SetUnitShader changes the shader on this slot's material asset itself.
	/// </summary>
	private Material materialUnit;

	/// <summary>
	/// UNIT_TYPE.vacant marks an unused slot; DestroyObject sets it, and loops over UnitDataArray
	/// skip vacant entries.
	/// </summary>
	public UNIT_TYPE nType;
	public ATTR_TYPE nAttr;
	/// <summary>
	/// When set through SetDarkSide(true), the unit draws with the grayscale shader and its _SA
	/// bonuses are overwritten with 20% of base power.
	/// </summary>
	public bool m_bDarkSide;

	public int nLevel;
	/// <summary>
	/// bSlime comes from the type table, while nSlimedType holds a SLIME_MODE value that is above
	/// zero once the unit has been captured. IsMyUnit treats either one as player side.
	/// </summary>
	public bool bSlime;
	public int nSlimedType;
	/// <summary>
	/// Turns left before TurnStartCheck reverts a temporary type change to nOriginalType; 0 means
	/// no change is pending.
	/// </summary>
	public int nTypeChangeCounter;
	public UNIT_TYPE nOriginalType;
	/// <summary>
	/// Index into the current battle's enemy placement list. Init sets it to -1, and other units
	/// name their boss by storing this value in m_nAlgoBossOffs.
	/// </summary>
	public int m_nBattleInfoOffs;
	/// <summary>
	/// Index into SlimeDataTable for the slime record tied to this unit. GetOccupyCount and
	/// SetBattleResult index with it directly, and SetPossessionSub sets it to -1 when a capture
	/// ends.
	/// </summary>
	public int nSlimeDataOffs;
	public int nPosX;
	public int nPosY;
	public int nPosZ;
	public DIR nLookDir;
	public UNIT_SPRITE_DIR nUnitSpriteDir;
	/// <summary>
	/// True while the unit stands on a flag tile (tile type 2). SlideFlagPos is called with true
	/// when the unit arrives on such a tile and with false when it leaves.
	/// </summary>
	public bool bOnFlag;
	public int nHP;
	public int nMAXHP;
	/// <summary>
	/// Counts of earlier recoveries. Each flag recovery lowers the next flag heal rate by 4 points,
	/// and each spell heal lowers the random heal range by 10 points.
	/// </summary>
	public int m_nRecoverCountOnFlag;
	public int m_nRecoverCountOnHeal;
	/// <summary>
	/// Attacks used against nAttackCountMax; a maximum of 0 means no limit, so GetAttackCountRest
	/// returns -1 and the AI never treats the unit as spent.
	/// </summary>
	public int nAttackCount;
	public int nAttackCountMax;
	/// <summary>
	/// Copy of nAttackCount taken by ChangeUnitType, so that TurnStartCheck can restore the count
	/// when the unit reverts; Load sets -1 when the key is absent.
	/// </summary>
	public int nAttackCountBack;
	public int nMove;
	public int nMoveHeight;
	/// <summary>
	/// Current status ailment. m_nStatusTurnCounter holds the turns left, and TurnStartCheck clears
	/// the status when the counter reaches zero.
	/// </summary>
	public UNIT_STATUS m_nStatus;		
	public int m_nStatusTurnCounter;
	public UNIT_ATTACK nAttackType;
	public UNIT_TARGET m_nAttackTargetType;
	public int nAttackLen;
	public int nAttackRange;
	/// <summary>
	/// Base attack and defence powers, read from the type table at the unit's level. The matching
	/// _SA fields hold bonuses added on top wherever damage or healing is computed.
	/// </summary>
	public int nAttackPow;	
	public int nDefencePow;
	public int nDamage;
	public int nRecover;
	/// <summary>
	/// Bonus powers. SetDarkSide and SetSlimedAmendParam overwrite them, while SetPossessionSub and
	/// AddAT, AddDF and AddMP add to them. Create and ChangeUnitType zero them.
	/// </summary>
	public int nAttackPow_SA;
	public int nDefencePow_SA;
	/// <summary>
	/// Selects the branch UpdateUnit runs each frame. nUnitActionStep holds the sub-phase inside
	/// that branch, and SetUnitAction resets it to zero together with fCounter.
	/// </summary>
	public UNIT_ACTION nUnitAction;
	public int nUnitActionStep;
	/// <summary>
	/// Seconds since the last SetUnitAction. It drives action timing and also the bobbing of the
	/// common marker.
	/// </summary>
	public float fCounter;
	public bool bActionEnd;
	public bool bDoneRecover;
	/// <summary>
	/// Number of captures the unit's slime may use. SetAbilityParam sets it to 1 by default, 2 or 3
	/// for revive and 0 for revive_inf, where GetOccupyCountRest returns -1.
	/// </summary>
	public int m_nOccupyCountMax;
	/// <summary>
	/// Capture chance in percent, between 0 and 100, written by CalcOccupyPossibility.
	/// </summary>
	public int m_nOccupyPossibility;
	public ABILITY_TYPE m_nAbility;
	public int m_nAbilityLen;
	public int m_nAbilityRange;
	/// <summary>
	/// Ability uses spent against m_nAbilityCountMax; a maximum of 0 makes GetAbilityCountRest
	/// return -1.
	/// </summary>
	public int m_nAbilityCount;
	public int m_nAbilityCountMax;
	public bool m_bAbilityCommandType;
	public UNIT_TARGET m_nAbilityTargetType;
	public int m_nAbilityTime;
	/// <summary>
	/// Set by SetSlimed when the capturing slime has revive uses left. The dead branch of
	/// UpdateUnit then calls ReviveSlime instead of marking the slime dead.
	/// </summary>
	public bool m_bReviveAble;
	#region Common
	/// <summary>
	/// Taken from the type table. The values all and all2 make IsAblePossessionUnit return false.
	/// </summary>
	public ABILITY_REGTYPE m_nAbilityRegType;
	/// <summary>
	/// Magic resistance: 1 (antimagic) cuts magic damage to one third, and 2 (magic_defence) makes
	/// magic attacks deal 0.
	/// </summary>
	public int m_nRegistMagicType;
	/// <summary>
	/// Ability maximum and HP copied from the source unit in SetSlimed; both are 1 when there is no
	/// source unit and -1 when Load finds no saved key.
	/// </summary>
	public int m_nAbilityCountMaxBack;
	public int nHPBack;
	/// <summary>
	/// Set when this unit's magic hit a type-2 resister. SetAttackTarget then skips such targets.
	/// </summary>
	public bool m_bLearnRegistMagic;
	#endregion
	#region Algo
	/// <summary>
	/// AI behaviour of an enemy unit. The meaning of algoSub depends on it: the lowest allowed area
	/// for area types, the follow-up type for point, and slime priority when it is 1 under active.
	/// </summary>
	public ALGO_TYPE algoType;
	public int algoSub;
	public int nAlgoUnitMoveX;							//コマンド：移動のX座標
	public int nAlgoUnitMoveZ;							//コマンド：移動のZ座標
	public int nAlgoUnitAttackUnitOffs;					//コマンド：攻撃ユニット番号
	public bool bAlgoUnitMove;							//コマンド：移動するか
	public int nAlgoProcessStep;						//コマンド：処理段階（アニメ等）
	public float fAlgoProcessCounter;					//コマンド：処理カウンタ
	/// <summary>
	/// Turn number on which SetAlgoData switches algoType to nextAlgoType. ChangeAlgoType(active)
	/// and the appear action set it to -1.
	/// </summary>
	public int algoChangeTurn;
	public ALGO_TYPE nextAlgoType;
	/// <summary>
	/// Placement offset of the unit acting as this unit's boss, or -1. SetBattleDone on the boss
	/// wakes this unit, and StartUnitDead on the boss clears this field.
	/// </summary>
	public int m_nAlgoBossOffs;
	/// <summary>
	/// Latched by SetBattleDone so the wake-up of subordinates and groups runs once per unit.
	/// </summary>
	public bool m_bBattleDone;
	/// <summary>
	/// Group index passed to CheckGroupUnitActivate when this unit wakes; a negative value means no
	/// group.
	/// </summary>
	public int m_nGroupID;
	/// <summary>
	/// True while the type is one of the underwear or naked forms. Such a unit only waits in
	/// SetAlgoData and is judged by nOriginalType for collection and sage checks.
	/// </summary>
	public bool m_bNaked;
	/// <summary>
	/// Set when a ranged hit deals damage and cleared by SetActionEnd(true). An area unit with this
	/// flag turns active in MakeAlgoPointTable2AttackUnit.
	/// </summary>
	public bool m_bFarAttacked;
	/// <summary>
	/// Chosen each AI turn by SetAlgoData for possession algorithms. It makes
	/// MakeAlgoPointTable2AttackUnit look for possession targets instead of attack targets.
	/// </summary>
	public bool m_bPossessionMode;
	/// <summary>
	/// Set by SetAlgoParam for active algo with sub 1; SetAttackTarget then lowers the score of
	/// slime units by 6 so they are chosen first.
	/// </summary>
	public bool m_bPrioritySlime;							
	/// <summary>
	/// Target tile for the point algorithm, or a column and row preference for approach scoring
	/// (+100 each); -1 means unset.
	/// </summary>
	public int m_nAlgoTargetX;
	public int m_nAlgoTargetZ;
	public int m_nAlgoTargetRX; // ランダム
	public int m_nAlgoTargetRZ; // ランダム
	/// <summary>
	/// Record whether the relative target lies at a larger coordinate than the unit's position when
	/// SetAlgoParam ran. MakeAlgoPointTable2AttackUnit uses them to cancel the target once it has
	/// been reached or passed.
	/// </summary>
	public bool m_bAlgoTargetRX_Large; // ランダム
	public bool m_bAlgoTargetRZ_Large; // ランダム
	#endregion
	#region Possession
	/// <summary>
	/// 0 means not possessed, 1 means possessed by an ordinary enemy and 2 means possessed by an
	/// e_slime, as set by SetPossessionSub.
	/// </summary>
	public int m_nPossessionType;
	/// <summary>
	/// The possessor's type, HP and placement offset, kept so that ChangeUnitType can reapply the
	/// possession bonus after a type change.
	/// </summary>
	public UNIT_TYPE m_nPossessionUnitType;
	public int m_nPossessionHP;
	public int m_nPossessionEnemyOffs;
	/// <summary>
	/// Conversation to start when this unit dies on certain stages; -1 means none.
	/// </summary>
	public int m_nEventConvID;
	#endregion
	#region Object
	/// <summary>
	/// Root object of the unit. It must be assigned by other code before Create, which looks up the
	/// quad, markers, hit and status objects as its children by name.
	/// </summary>
	public GameObject unitObj;
	public GameObject shadow;
	public GameObject unitQuad;
	public GameObject commonMarker;
	public GameObject commonMarkerSub;
	public GameObject unitHit;
	/// <summary>
	/// Aura child created through BattleFlowComponent.AttachAuraEffect; null when no aura is shown.
	/// </summary>
	public GameObject auraEffect;
	public GameObject statusMarker;
	/// <summary>
	/// Which marker animation UpdateUnit plays on commonMarker; none stops the bobbing.
	/// </summary>
	private COMMON_MARKER_TYPE CommonMarkerType;

	/// <summary>
	/// Current X and Y scale of the quad. A negative X scale is applied at display time to mirror
	/// the sprite, and these stored values stay positive.
	/// </summary>
	public float quadScaleX;
	public float quadScaleY;
	public float objectHeight;
	/// <summary>
	/// Defaults copied into quadScaleX, quadScaleY and objectHeight by Create.
	/// </summary>
	private float	m_fBaseUnitScale = 0.11f;
	private float	m_fBaseUnitHeight = 0.055f;
	#endregion
	#region UnitMove
	public float fUnitMoveStartX;		//移動開始X座標
	public float fUnitMoveStartY;		//移動開始Y座標
	public float fUnitMoveStartZ;		//移動開始Z座標
	public float fUnitMoveTargetX;	//移動終了X座標
	public float fUnitMoveTargetY;	//移動終了Y座標
	public float fUnitMoveTargetZ;	//移動終了Z座標
	public float fUnitMoveTopY;		//移動最大Y座標（ジャンプ時のみ）
	public float fUnitMoveCounter;	//移動カウンタ
	public float fUnitMoveTime;		//移動時間
	/// <summary>
	/// Seconds per walked tile before speed scaling: 10% in debug rapid mode, 50% in high speed
	/// mode.
	/// </summary>
	public float fUnitMoveBaseTime_Walk = 0.5f;		//移動時間基礎値_徒歩
	/// <summary>
	/// Path buffers of 16 entries allocated in Prepare. StartUnitMove fills them from the
	/// destination backwards, so entry 0 is the destination and the walk replays them from the
	/// highest index down.
	/// </summary>
	private	int[]	nUnitMovePosArrayX;				//移動ステップX座標配列
	private	int[]	nUnitMovePosArrayZ;				//移動ステップZ座標配列
	private	int		nUnitMoveStep;					//移動ステップ数
	private	int		nCurrentUnitMoveStep;			//移動の何ステップ目か
	#endregion
	#region Warp
	private int		m_nWarpTargetX;					//ワープ移動目標X座標
	private int		m_nWarpTargetZ;					//ワープ移動目標Z座標
	/// <summary>
	/// Y position the warp animation rises from and lands at; the jump_erase and appear actions
	/// reuse it as their base height.
	/// </summary>
	private float	m_fBaseWarpY;					//移動開始時のY座標
	#endregion
	#region Divide
	/// <summary>
	/// Tile the divide action jumps the unit to, set by other code before the divide action starts.
	/// </summary>
	public int		m_nDividePosX;					//コマンド：分裂するX座標
	public int		m_nDividePosZ;					//コマンド：分裂するZ座標
	#endregion
	#region BackUpData
	/// <summary>
	/// Position, facing and flag state saved by BeforeActionInit. ResetPos restores them, and the
	/// end of a move or warp uses them to release the flag the unit left.
	/// </summary>
	private int		nBackUpPosX;
	private int		nBackUpPosZ;
	private DIR		nBackUpLookDir;
	private bool	bOnFlagBack;
	#endregion

	/// <summary>
	/// Which overlay commonMarker currently shows, so UpdateUnit knows how to animate it.
	/// </summary>
	private enum COMMON_MARKER_TYPE {
		none,
		end,
		attrUp,
		attrDown,
		match,
	};

	/// <summary>
	/// Runs once per slot before any Create. It caches the components, clears the object references
	/// that other code fills in later, and allocates the path buffers.
	/// </summary>
	public void Prepare(GameObject obj, GameObject cameraObj, int offs)
	{
		BattleFlowComponent = obj.GetComponent<BattleFlow>();
		BattleFieldComponent = obj.GetComponent<BattleField>();
		MainCameraComponent = cameraObj.GetComponent<MainCamera>();
		myOffs = offs;
		unitObj = null;
		shadow = null;
		unitQuad = null;
		unitHit = null;
		commonMarker = null;
		commonMarkerSub = null;
		auraEffect = null;
		statusMarker = null;
		nUnitMovePosArrayX = new int[16];
		nUnitMovePosArrayZ = new int[16];
	}

	/// <summary>
	/// Puts the slot back to an empty default state. Create calls it first, so a slot can be reused
	/// after DestroyObject.
	/// </summary>
	public void Init()
	{
		nType = UNIT_TYPE.vacant;
		nUnitAction = UNIT_ACTION.wait;
		nLookDir = DIR.n;
		fCounter = 0.0f;
		nAttackType = UNIT_ATTACK.normal;
		algoType = ALGO_TYPE.active;
		m_nStatus = UNIT_STATUS.normal;
		m_nBattleInfoOffs = -1;
		nTypeChangeCounter = 0;
	}

	/// <summary>
	/// Builds a live unit in a slot whose unitObj and shadow have already been assigned. It fills
	/// stats from the type table at the given level, loads the slot's material, places the objects
	/// on the grid and starts the wait animation.
	/// </summary>
	public void Create(UNIT_TYPE type, ATTR_TYPE attr, int level, int x, int z, DIR lookdir, int nBattleInfoOffs, UNIT_TYPE originalType = UNIT_TYPE.vacant)
	{
		Init();

		//ユニットの各種データ初期化
		unitQuad = unitObj.transform.Find("UnitQuad").gameObject;
		// The child lookups must come before ResetUnitStatus below, which hides statusMarker, and
		// before any marker or quad call.
		commonMarker = unitObj.transform.Find("CommonMarker").gameObject;
		commonMarkerSub = unitObj.transform.Find("CommonMarkerSub").gameObject;
		unitHit = unitObj.transform.Find("UnitHit").gameObject;
		statusMarker = unitObj.transform.Find("StatusMarker").gameObject;

		nType = type;
		nOriginalType = originalType;
		nAttr = attr;
		bSlime = UnitTypeTable.DataArray[(int)type].bSlime;
		nSlimedType = 0;
		m_nPossessionType = 0;
		m_bReviveAble = false;
		m_bLearnRegistMagic = false;

		nLevel = level;
		// HP starts full. Example: a type whose GetMaxHP returns 48 at this level gets nMAXHP 48
		// and nHP 48.
		nMAXHP = UnitTypeTable.DataArray[(int)type].GetMaxHP(level);
		nHP = nMAXHP;
		nAttackCountMax = UnitTypeTable.DataArray[(int)type].nAttackCountMax;
		nAttackCount = 0;
		ResetUnitStatus();

		m_bBattleDone = false;
		m_nBattleInfoOffs = nBattleInfoOffs;
		m_nEventConvID = -1;
		
		string matName;
		// Zero-pads the slot number: myOffs 7 loads "UnitMaterials/unit07" and myOffs 12 loads
		// "UnitMaterials/unit12".
		if (myOffs < 10) {
			matName = "UnitMaterials/unit0" + myOffs;
		} else {
			matName = "UnitMaterials/unit" + myOffs;
		}
		materialUnit = Resources.Load(matName) as Material;
		// The texture depends on both the type and the original type, so transformed forms can
		// draw differently per source unit.
		materialUnit.mainTexture = UnitTex.GetTexture(nType, nOriginalType);
		unitQuad.renderer.sharedMaterial = materialUnit;

		// SetUnitPos only updates grid fields and bOnFlag; the objects are moved later by
		// SetFieldPos, after parenting.
		SetUnitPos(x, z);

		nLookDir = lookdir;

		SetUnitAction(UNIT_ACTION.wait);
		
		// GetBaseMove adds the level-up move bonus, so nLevel must be set before this call.
		nMove = GetBaseMove();
		nMoveHeight = UnitTypeTable.DataArray[(int)type].nMoveHeight;
		nAttackPow = UnitTypeTable.DataArray[(int)type].GetAttackPower(level);
		nAttackLen = UnitTypeTable.DataArray[(int)type].nAttackLen;
		nAttackRange = UnitTypeTable.DataArray[(int)type].nAttackRange;
		nAttackType = UnitTypeTable.DataArray[(int)type].nAttackType;
		nDefencePow = UnitTypeTable.DataArray[(int)type].GetDefencePower(level);
		nAttackPow_SA = 0;
		nDefencePow_SA = 0;
		m_nAttackTargetType = UNIT_TARGET.enemy;
		// Healers aim at allies, so IsExistUnitTarget counts same-side units for them.
		if (nAttackType == UNIT_ATTACK.heal) { m_nAttackTargetType = UNIT_TARGET.ally; }
		
		m_bPossessionMode = false;
		m_nRecoverCountOnFlag = 0;
		m_nRecoverCountOnHeal = 0;
		m_bFarAttacked = false;
		
		// Runs after nLevel is set because the ability-count and revive-count bonuses depend on
		// the level border.
		SetAbilityParam();
		
		//モデルオブジェクトの基礎設定
		quadScaleX = m_fBaseUnitScale;
		quadScaleY = m_fBaseUnitScale;
		objectHeight = m_fBaseUnitHeight;		
		
		// Both the unit and its shadow are parented under ModelRoot so that their local positions
		// use field coordinates.
		unitObj.transform.parent = BattleFlowComponent.ModelRoot.transform;
		unitQuad.transform.localScale = new Vector3(quadScaleX, quadScaleY, 1.0f);

		unitHit.transform.localScale = new Vector3(quadScaleX, quadScaleY, 1.0f);
		// The hit object gets the same two-digit padding as the material, for example "UH_03".
		if (myOffs < 10) {
			unitHit.name = "UH_0" + myOffs;
		} else {
			unitHit.name = "UH_" + myOffs;
		}
		
		shadow.transform.parent = BattleFlowComponent.ModelRoot.transform;
		shadow.transform.localEulerAngles = new Vector3(90.0f, 0.0f, 0.0f);
		shadow.transform.localScale = new Vector3(0.1f, 0.1f, 1.0f);

		// Place the objects first, then choose the sprite direction, which depends on the camera
		// angle and nLookDir.
		SetFieldPos();
		SetUnitAnime(GetUnitSpriteDir());
		unitQuad.SetActive(true);
		commonMarker.SetActive(false);
		commonMarkerSub.SetActive(false);
		statusMarker.SetActive(false);

		unitObj.SetActive(true);
		shadow.SetActive(true);
		// Clears the grayscale shader left on the shared per-slot material by an earlier occupant
		// of the slot.
		SetDarkSide(false);

		//乗っていたら床を滑らす		
		if (bOnFlag == true) {
			// A unit created on a flag tile claims the flag at once, as it would after a move.
			BattleFieldComponent.SlideFlagPos(nPosX, nPosZ, true);
		}
		
		// No marker bobbing until a Disp*Marker call sets a type.
		CommonMarkerType = COMMON_MARKER_TYPE.none;
	}
	
	/// <summary>
	/// Copies the enemy AI placement settings. For each relative target that is set, it records on
	/// which side of the unit the target lies.
	/// </summary>
	public void SetAlgoParam(ALGO_TYPE algo, int sub, int turn, ALGO_TYPE nextAlgo, int boss, int group, int targetX, int targetZ, int targetRX, int targetRZ)
	{
		algoType = algo;
		algoSub = sub;
		algoChangeTurn = turn;
		nextAlgoType = nextAlgo;
		m_nAlgoBossOffs = boss;
		m_nGroupID = group;
		m_nAlgoTargetX = targetX;
		m_nAlgoTargetZ = targetZ;
		m_nAlgoTargetRX = targetRX;
		m_nAlgoTargetRZ = targetRZ;
		// Example: with nPosX 3 and targetRX 7 the flag is true, and MakeAlgoPointTable2AttackUnit
		// cancels the target once nPosX reaches 7 or more.
		if (m_nAlgoTargetRX != -1) { m_bAlgoTargetRX_Large = (nPosX < m_nAlgoTargetRX) ? true : false; }
		if (m_nAlgoTargetRZ != -1) { m_bAlgoTargetRZ_Large = (nPosZ < m_nAlgoTargetRZ) ? true : false; }
		m_bPrioritySlime = false;
		if (algoType == ALGO_TYPE.active && algoSub == 1) { m_bPrioritySlime = true; }		//スライム優先
	}
	
	//──────────────────────────────
	//モンスタースライム排出時のデータ設定
	//
	//スライム配列のデータを使用
	//──────────────────────────────

	public void SetSlimeData(int slimeOffs)
	{
		// Overwrites level, HP and ability uses with the slime record's values. The maximum HP is
		// recomputed from the record's level, while the current HP is copied as stored.
		nLevel = SlimeDataTable.DataArray[slimeOffs].nLevel;
		nMAXHP = SlimeDataTable.DataArray[slimeOffs].GetMaxHP();	//レベル依存
		nHP = SlimeDataTable.DataArray[slimeOffs].nHP;
		m_nAbilityCount = SlimeDataTable.DataArray[slimeOffs].nAbilityCount;
		nSlimeDataOffs = slimeOffs;
	}
	
	/// <summary>
	/// Marks the slot vacant before asking BattleFlow to destroy the objects, so a second call
	/// returns at once.
	/// </summary>
	public void DestroyObject()
	{
		if (nType == UNIT_TYPE.vacant) { return; }	//未使用なら帰る
		nType = UNIT_TYPE.vacant;
		BattleFlowComponent.DestroyUnitObject(myOffs);
	}
	
	/// <summary>
	/// Switches the unit to another type, either temporarily (turn &gt; 0) or back again (turn 0,
	/// as TurnStartCheck does). Stats, material, ability and bonuses are rebuilt, and the slime or
	/// possession state is reapplied.
	/// </summary>
	public void ChangeUnitType(UNIT_TYPE type, int turn, int nAtCount = -1)
	{
		nTypeChangeCounter = turn;
		nAttackCountBack = nAttackCount;
		// Remembers the pre-change type only when the current form is not an underwear or naked
		// form. A change made while already transformed therefore keeps the first original type,
		// and a revert with turn 0 leaves it alone.
		if ((turn > 0) && (nType != UNIT_TYPE.underwear_m) && (nType != UNIT_TYPE.underwear_w) && (nType != UNIT_TYPE.naked_m) && (nType != UNIT_TYPE.naked_w)) {
			nOriginalType = nType;
		}
		nType = type;
		nAttackCountMax = UnitTypeTable.DataArray[(int)type].nAttackCountMax;
		// -1 starts the new form with no attacks used; a revert passes the saved nAttackCountBack
		// instead.
		if (nAtCount == -1) {
			nAttackCount = 0;
		} else {
			nAttackCount = nAtCount;
		}
		
		ResetUnitStatus();
		
		string matName;
		if (myOffs < 10) {
			matName = "UnitMaterials/unit0" + myOffs;
		} else {
			matName = "UnitMaterials/unit" + myOffs;
		}
		materialUnit = Resources.Load(matName) as Material;
		materialUnit.mainTexture = UnitTex.GetTexture(nType, nOriginalType);
		unitQuad.renderer.sharedMaterial = materialUnit;

		// Move power comes straight from the type table here, without GetBaseMove's level bonus.
		nMove = UnitTypeTable.DataArray[(int)type].nMove;
		nMoveHeight = UnitTypeTable.DataArray[(int)type].nMoveHeight;
		nAttackPow = UnitTypeTable.DataArray[(int)type].GetAttackPower(nLevel);
		nAttackLen = UnitTypeTable.DataArray[(int)type].nAttackLen;
		nAttackRange = UnitTypeTable.DataArray[(int)type].nAttackRange;
		nAttackType = UnitTypeTable.DataArray[(int)type].nAttackType;
		nDefencePow = UnitTypeTable.DataArray[(int)type].GetDefencePower(nLevel);
		nAttackPow_SA = 0;
		nDefencePow_SA = 0;
		m_nAttackTargetType = UNIT_TARGET.enemy;
		if (nAttackType == UNIT_ATTACK.heal) { m_nAttackTargetType = UNIT_TARGET.ally; }
		
		// SetAbilityParam also resets m_nAbilityCount and the resist type and recomputes m_bNaked
		// for the new type.
		SetAbilityParam();	
		// Reapplies the dark-side 20% bonuses that the zeroing above removed.
		SetDarkSide(m_bDarkSide);
		
		// The slime amendment overwrites the _SA fields, while the possession branch adds its
		// bonus on top of whatever they hold.
		if (nSlimedType > 0) {
			SetSlimedAmendParam();
		} else if (m_nPossessionType > 0) {
			SetPossessionSub(m_nPossessionUnitType, m_nPossessionHP, m_nPossessionEnemyOffs);
		}
		
		//下着・半裸姿に変化した場合、図鑑で入手済み扱いにする
		if ((nType == UNIT_TYPE.underwear_m) || (nType == UNIT_TYPE.underwear_w)) {
			// The collection entry is marked on the original type, since the underwear and naked
			// forms are shared by many types.
			UnitTypeTable.DataArray[(int)nOriginalType].SetCollectionUnderWearEnable();
		} else if ((nType == UNIT_TYPE.naked_m) || (nType == UNIT_TYPE.naked_w)) {
			UnitTypeTable.DataArray[(int)nOriginalType].SetCollectionNakedEnable();
		}
	}
	
	/// <summary>
	/// Recomputes the _SA bonuses of a captured unit from its capture mode and the ability of its
	/// slime record.
	/// </summary>
	public void SetSlimedAmendParam()
	{
		//Amendパラメータ初期化
		nAttackPow_SA = 0;
		nDefencePow_SA = 0;
		
		//スライマー同一属性補正
		if (nSlimedType == (int)SLIME_MODE.hyper) {
			nAttackPow_SA += nAttackPow * Defs.PARAM_UPRATE_SAMEATTR / 100;
			nDefencePow_SA += nDefencePow * Defs.PARAM_UPRATE_SAMEATTR / 100;
		}
		
		//特殊効果補正
		switch (SlimeDataTable.DataArray[nSlimeDataOffs].GetAbility()) {
			// Setting the maximum to 0 removes the attack limit of magic and heal users, since a
			// maximum of 0 means unlimited everywhere in this class.
			case ABILITY_TYPE.mp_zero:				//儀式能力
				{
					if (nAttackType == UNIT_ATTACK.magic || nAttackType == UNIT_ATTACK.heal) {
						nAttackCountMax = 0;
					}
				}
				break;
			case ABILITY_TYPE.perverted:			//ヘンタイ能力
			case ABILITY_TYPE.c_perverted_melt:		//ヘンタイ能力（融合）
				{
					// Only female units gain from this ability; other genders keep just the hyper
					// bonus above.
					if (GetGenderType() == GENDER_TYPE.female) {
						if ((nType == UNIT_TYPE.naked_w) || (nType == UNIT_TYPE.underwear_w)) {
							
							// A woman in underwear or naked form takes the attack of the
							// underwear_w table and the defence of the naked_m table at her level
							// as a floor. The bonus is the amount needed to reach that floor,
							// never negative. Example: floor attack 30 and base 20 give a bonus of
							// 10, and the naked_w extra fifth makes it 12.
							int selfAT;
							int selfDF;
							selfAT = UnitTypeTable.DataArray[(int)UNIT_TYPE.underwear_w].GetAttackPower(nLevel);
							selfDF = UnitTypeTable.DataArray[(int)UNIT_TYPE.naked_m].GetDefencePower(nLevel);
							if (nSlimedType == (int)SLIME_MODE.hyper) {
								selfAT += selfAT * Defs.PARAM_UPRATE_SAMEATTR / 100;
								selfDF += selfDF * Defs.PARAM_UPRATE_SAMEATTR / 100;
							}
							nAttackPow_SA = selfAT - nAttackPow;
							nDefencePow_SA = selfDF - nDefencePow;
							
							//半裸の場合はAT上昇の追加補正
							if (nType == UNIT_TYPE.naked_w) {
								// Integer math: a bonus of 10 gains 10 * 1 / 5 = 2.
								nAttackPow_SA = nAttackPow_SA + (nAttackPow_SA * 1/5);
							}
							
							if (nAttackPow_SA < 0) { nAttackPow_SA = 0; }
							if (nDefencePow_SA < 0) { nDefencePow_SA = 0; }
							
						} else {
							//一般ユニット
							if (nSlimedType == (int)SLIME_MODE.hyper) {
								// Plain assignment replaces the hyper same-attribute bonus added
								// above. Example: base 50 gives 20 in hyper mode (4/10) and 12
								// otherwise (1/4).
								nAttackPow_SA = nAttackPow * 4 / 10;
								nDefencePow_SA = nDefencePow * 4 / 10;
							} else {
								nAttackPow_SA = nAttackPow * 1 / 4;
								nDefencePow_SA = nDefencePow * 1 / 4;
							}
						}
					}
				}
				break;
			case ABILITY_TYPE.antimagic:			//防魔能力
				// Unlike SetAbilityParam, which reads the unit's own ability, these two cases take
				// resistance from the capturing slime's ability.
				m_nRegistMagicType = 1;
				break;
			case ABILITY_TYPE.magic_defence:		//魔抵能力
				m_nRegistMagicType = 2;
				break;
			case ABILITY_TYPE.magicup:				//魔法+能力
			case ABILITY_TYPE.c_magicup2:			//魔法+２能力
				{
					if (nAttackType == UNIT_ATTACK.magic || nAttackType == UNIT_ATTACK.heal) {
						if (nSlimedType == (int)SLIME_MODE.hyper) {
							nAttackPow_SA = nAttackPow * 4 / 10;
						} else {
							nAttackPow_SA = nAttackPow * 1 / 4;
						}
					}
				}
				break;
			case ABILITY_TYPE.atup:					//攻撃+能力
			case ABILITY_TYPE.c_atup2:				//攻撃+２能力
				{
					// Only physical attackers gain attack from this ability; magic users are
					// covered by the magicup case.
					if (nAttackType == UNIT_ATTACK.normal) {
						if (nSlimedType == (int)SLIME_MODE.hyper) {
							nAttackPow_SA = nAttackPow * 4 / 10;
						} else {
							nAttackPow_SA = nAttackPow * 1 / 4;
						}
					}
				}
				break;
			case ABILITY_TYPE.dfup:					//防御+能力
			case ABILITY_TYPE.c_dfup2:				//防御+２能力
				{
					// Defence gain applies to every attack type. Example: base 35 gives 14 in
					// hyper mode and 8 otherwise.
					if (nSlimedType == (int)SLIME_MODE.hyper) {
						nDefencePow_SA = nDefencePow * 4 / 10;
					} else {
						nDefencePow_SA = nDefencePow * 1 / 4;
					}
				}
				break;
			case ABILITY_TYPE.rangeup:				//射程+能力
				{
					// Only ranged units (attack length over 1) gain one more tile of reach.
					if (nAttackLen > 1) {
						nAttackLen++;
					}
				}
				break;
		}
	}

	/// <summary>
	/// Marks this unit's type as collected in the type table, using the original type while the
	/// unit is in an underwear or naked form.
	/// </summary>
	public void SetCollectionEnable()
	{
		UNIT_TYPE type = nType;
		if (m_bNaked) { type = nOriginalType; }
		UnitTypeTable.DataArray[(int)type].SetCollectionEnable();
	}

	/// <summary>
	/// Turns this unit into a player-side captured unit tied to slime record sdoffs. slimeOffs is
	/// the UnitDataArray index of the capturing slime, or -1 when there is none, and it is used to
	/// carry over that slime's HP, ability count and capture limit.
	/// </summary>
	public void SetSlimed(int slimeOffs, int sdoffs, bool bFromPossession = false)
	{
		//エンディング中はnormalで固定する
		if (BattleInfoTable.IsCurrentDataEnding() == true) {
			nSlimedType = (int)SLIME_MODE.normal;
			SetUnitAnime(GetUnitSpriteDir());
			return;
		}
		
		//スライマー化
		ATTR_TYPE _atrA;
		ATTR_TYPE _atrB;
		
		// The slime's attribute decides hyper mode. With the Alexandrite gem active, the matching
		// ally record counts as sun.
		_atrA = SlimeDataTable.DataArray[sdoffs].GetAttr();
		if ((GameData.IsGemActive(GEM_TYPE.Alexandrite)) && (SlimeDataTable.DataArray[sdoffs].nBattleInfoOffs == Defs.GEMSALLYOFFS_Alexandrite)) {
			_atrA = ATTR_TYPE.sun;
		}
		
		_atrB = nAttr;
		// Hyper mode also attaches the player-side aura; the same test drives
		// CheckDispMatchMarker.
		if (BattleFlowComponent.IsSlimedTypeHyper(_atrA, _atrB) == true) {
			nSlimedType = (int)SLIME_MODE.hyper;
			StartDispAuraEffect(0);				//オーラエフェクトの登録と表示（プレイヤー側）
		} else {
			nSlimedType = (int)SLIME_MODE.normal;
		}
		nSlimeDataOffs = sdoffs;
		// Links the slime record back to this slot so that later table lookups can find the unit.
		SlimeDataTable.DataArray[sdoffs].nUnitDataOffs = myOffs;
		SetCollectionEnable();
		
		//スライムの能力を取得
		switch (SlimeDataTable.DataArray[sdoffs].GetAbility()) {
			case ABILITY_TYPE.revive:				//復活能力1
				// A revive-ability slime uses up one capture each time it occupies, except when it
				// comes from possession. Once the count reaches the source's maximum (the unit's own
				// with no source unit), revival is off.
				if (bFromPossession == false) {
					SlimeDataTable.DataArray[sdoffs].nOccupyCount++;
				}
				if (IsPossessionAbilityType() && slimeOffs != -1) {
					//憑依の場合は基本データ参照（1回目捕獲したあとに憑りついたとき用）
					m_nOccupyCountMax = BattleFlowComponent.UnitDataArray[slimeOffs].m_nOccupyCountMax;
				}
				// Example: revive with m_nOccupyCountMax 2. The first capture raises the count to
				// 1, which is below 2, so revive is on. The second capture raises it to 2 and
				// turns revive off.
				if (SlimeDataTable.DataArray[sdoffs].nOccupyCount < (slimeOffs != -1 ? BattleFlowComponent.UnitDataArray[slimeOffs].m_nOccupyCountMax : m_nOccupyCountMax)) {
					if (bFromPossession == false && slimeOffs != -1) {
						SlimeDataTable.DataArray[sdoffs].nHP = BattleFlowComponent.UnitDataArray[slimeOffs].nHP;
					}
					m_bReviveAble = true;						//復活能力を使用可能にする
				} else {
					m_bReviveAble = false;						//捕獲回数が上限に到達しているので他の復活能力者の保護下でも復活しない
				}
				break;
			case ABILITY_TYPE.revive_inf:			//復活能力2
				// revive_inf keeps revival on without counting captures; the record's HP is
				// refreshed from the capturing slime unless the capture comes from possession.
				if (bFromPossession == false && slimeOffs != -1) {
					SlimeDataTable.DataArray[sdoffs].nHP = BattleFlowComponent.UnitDataArray[slimeOffs].nHP;
				}
				m_bReviveAble = true;						//復活能力を使用可能にする
				break;
			default:								//復活能力以外
				m_bReviveAble = false;
				break;
		}

		if (slimeOffs != -1) {
			//能力回数の最大値を保存
			m_nAbilityCountMaxBack = BattleFlowComponent.UnitDataArray[slimeOffs].m_nAbilityCountMax;
			//HPを現在のユニットからコピー
			nHPBack = BattleFlowComponent.UnitDataArray[slimeOffs].nHP;
			// Carries the slime's used ability count into the record, because m_nAbilityCount on
			// this unit is zeroed below.
			SlimeDataTable.DataArray[sdoffs].nAbilityCount = BattleFlowComponent.UnitDataArray[slimeOffs].m_nAbilityCount;
		} else {
			m_nAbilityCountMaxBack = 1;
			nHPBack = 1;
		}
		
		// Clearing the dark side first means the amendment below works from zeroed bonuses. The
		// status reset then clears any ailment taken while the unit was an enemy.
		SetDarkSide(false);
		SetSlimedAmendParam();
		ResetUnitStatus();
		
		m_nAbilityCount = 0;
		m_nRecoverCountOnFlag = 0;
		m_nRecoverCountOnHeal = 0;
		m_bPossessionMode = false;
		m_nEventConvID = -1;
		SetUnitAnime(GetUnitSpriteDir());
	}
	
	/// <summary>
	/// Marks the unit as possessed by an enemy of the given type. If it was captured, the capture
	/// is released first and the unit turns to the dark side, which sets the bonuses to 20% before
	/// the possession bonus is added.
	/// </summary>
	public void SetPossessionSub(UNIT_TYPE type, int hp, int nBattleInfoOffs)
	{
		if (nSlimedType > 0) {
			nSlimedType = (int)SLIME_MODE.none;
			nSlimeDataOffs = -1;
			SetDarkSide(true);
		}
		
		m_nPossessionUnitType = type;
		m_nPossessionHP = hp;
		m_nPossessionEnemyOffs = nBattleInfoOffs;
		
		if (m_nPossessionUnitType == UNIT_TYPE.e_slime) {
			m_nPossessionType = 2;		//スライム憑依
		} else {
			m_nPossessionType = 1;		//通常憑依
		}
		
		// Example: base attack 60 on a unit freed from capture. The dark side gives 12, and a
		// mazoku adds 24 for a total of 36; an ordinary possessor would add 19 (33%), and an
		// e_slime 6.
		if (m_nPossessionUnitType == UNIT_TYPE.e_slime) {
			nAttackPow_SA += nAttackPow * 10 / 100;
			nDefencePow_SA += nDefencePow * 10 / 100;
		} else if (m_nPossessionUnitType == UNIT_TYPE.e_mazoku) {
			nAttackPow_SA += nAttackPow * 40 / 100;
			nDefencePow_SA += nDefencePow * 40 / 100;
		} else {
			nAttackPow_SA += nAttackPow * 33 / 100;
			nDefencePow_SA += nDefencePow * 33 / 100;
		}
		
		ResetUnitStatus();
		// StartDispAuraEffect returns early while auraEffect is set, so the player aura is removed
		// first and the enemy-side aura (type 1) is requested after it.
		EndDispAuraEffect();
		StartDispAuraEffect(1);				//オーラエフェクトの登録と表示（敵側）
		
		SetUnitAnime(GetUnitSpriteDir());
	}
	
	/// <summary>
	/// Possession by another live unit, copying its type, current HP and placement offset.
	/// </summary>
	public void SetPossession(int srcOffs)
	{
		SetPossessionSub(BattleFlowComponent.UnitDataArray[srcOffs].nType, BattleFlowComponent.UnitDataArray[srcOffs].nHP, BattleFlowComponent.UnitDataArray[srcOffs].m_nBattleInfoOffs);
	}
	
	/// <summary>
	/// Possession by an enemy from the placement list, which enters at full HP for its placed
	/// level.
	/// </summary>
	public void SetPossessionAppear(int nBattleInfoOffs)
	{
		EnemyBattleInfo info = BattleInfoTable.DataArray[BattleFlowComponent.m_nBattleInfoID].EnemyInfoArray[nBattleInfoOffs];
		int hp = UnitTypeTable.DataArray[(int)info.type].GetMaxHP(info.level);
		SetPossessionSub(info.type, hp, nBattleInfoOffs);
	}
	
	/// <summary>
	/// Changes the shader on the per-slot shared material, so every renderer using that asset
	/// changes with it.
	/// </summary>
	private void SetUnitShader(bool bDarkSide)
	{
		if (bDarkSide == true) {
			unitQuad.renderer.sharedMaterial.shader = BattleFlowComponent.UnitShaderGrayScale;
		} else {
			unitQuad.renderer.sharedMaterial.shader = BattleFlowComponent.UnitShaderNormal;
		}
	}

	/// <summary>
	/// Setting the flag to true overwrites both bonuses with 20% of base power. Example: base 50
	/// gives 10. Setting it to false leaves the bonuses as they are and only restores the normal
	/// shader.
	/// </summary>
	public void SetDarkSide(bool bFlag)
	{
		m_bDarkSide = bFlag;
		if (m_bDarkSide == true) {
			nAttackPow_SA = nAttackPow * 20 / 100;
			nDefencePow_SA = nDefencePow * 20 / 100;
		}
		SetUnitShader(bFlag);
	}
	
	/// <summary>
	/// Snapshot taken before an action so that ResetPos can undo a move, and so that the end of a
	/// move knows which flag tile was left.
	/// </summary>
	public void BeforeActionInit()
	{
		bDoneRecover = false;
		nBackUpPosX = nPosX;
		nBackUpPosZ = nPosZ;
		nBackUpLookDir = nLookDir;
		bOnFlagBack = bOnFlag;
	}
	
	//──────────────────────────────
	//位置をセットする
	//──────────────────────────────		
	public void SetUnitPos(int x, int z)
	{
		// Grid position only. nPosY is read from the field height and bOnFlag from the tile type;
		// the GameObjects are not moved here.
		nPosX = x;
		nPosZ = z;
		nPosY = BattleFieldComponent.GetPosY(x, z);
		if (BattleFieldComponent.nFieldType[z][x] == 2) bOnFlag = true; else bOnFlag = false;
	}

	//──────────────────────────────
	//位置を初期化
	//──────────────────────────────		
	public void ResetPos()
	{
		// Releases the flag at the current tile before restoring the saved position, then claims
		// the flag there if the restored tile is a flag tile.
		if (bOnFlag == true) {
			BattleFieldComponent.SlideFlagPos(nPosX, nPosZ, false);
		}
		nLookDir = nBackUpLookDir;
		SetUnitPos(nBackUpPosX, nBackUpPosZ);
		SetFieldPos();
		if (bOnFlag == true) {
			BattleFieldComponent.SlideFlagPos(nPosX, nPosZ, true);
		}
	}
	
	public void SetUnitAction(UNIT_ACTION action)
	{
		// Once the unit is dead no other action can replace that state. Every other change
		// restarts fCounter and the sub-step, which UpdateUnit uses to time phases.
		if (nUnitAction == UNIT_ACTION.dead) { return; }
		
		nUnitAction = action;
		fCounter = 0.0f;
		nUnitActionStep = 0;
	}
	
	/// <summary>
	/// Faces the unit toward a tile. The X difference takes priority, and the same tile faces
	/// south. Example: from (3,4) toward (5,2) gives e, and toward (3,2) gives n.
	/// </summary>
	public void SetUnitDir(int tx, int tz)
	{
		int mx = nPosX;
		int mz = nPosZ;

		if (tx < mx) {
			nLookDir = DIR.w;		
		} else if (tx > mx) {	
			nLookDir = DIR.e;		
		} else if (tz < mz) {	
			nLookDir = DIR.n;		
		} else {	
			nLookDir = DIR.s;		
		}
		SetUnitAnime(GetUnitSpriteDir());
	}

	public void SetUnitLookDir(DIR dir)
	{
		nLookDir = dir;
		SetUnitAnime(GetUnitSpriteDir());
	}

	public void SetUnitDir2Unit(int target_offs)
	{
		SetUnitDir(BattleFlowComponent.UnitDataArray[target_offs].nPosX, BattleFlowComponent.UnitDataArray[target_offs].nPosZ);
	}
	
	/// <summary>
	/// Marker types: 0 is the bad marker, 1 love, 2 money and anything else goo. SetUnitStatusSub
	/// passes 0 for slow, adhesive and neutral, and 1 to 3 for the betrayal statuses.
	/// </summary>
	public void DispStatusMarker(bool bDisp, int nMarkerType = 0)
	{
		if (bDisp == true) {
			statusMarker.transform.localPosition = new Vector3(0.02f, 0.04f, -0.02f);
			switch (nMarkerType) {
				case 0:
					BattleFlowComponent.SetMaterial_StatusBadMarker(statusMarker);
					break;
				case 1:
					BattleFlowComponent.SetMaterial_StatusLoveMarker(statusMarker);
					break;
				case 2:
					BattleFlowComponent.SetMaterial_StatusMoneyMarker(statusMarker);
					break;
				default:
					BattleFlowComponent.SetMaterial_StatusGooMarker(statusMarker);
					break;
			}
		}
		statusMarker.SetActive(bDisp);
	}

	/// <summary>
	/// Shows the end-of-action marker, placed lower on slime units, which are drawn shorter.
	/// </summary>
	public void DispEndMarker()
	{
		BattleFlowComponent.SetMaterial_EndMarker(commonMarker);
		float y;
		if (bSlime == true) {
			y = 0.028f;
		} else {
			y = 0.040f;
		}
		commonMarker.transform.localPosition = new Vector3(0.02f, y, -0.01f);
		commonMarker.transform.localScale = new Vector3(0.075f, 0.025f, 1.0f);
		commonMarker.SetActive(true);
		CommonMarkerType = COMMON_MARKER_TYPE.end;
	}

	/// <summary>
	/// The arrow uses commonMarker and the label uses commonMarkerSub; setting CommonMarkerType
	/// makes UpdateUnit bob the arrow upward.
	/// </summary>
	public void DispAttrUpMarker()
	{
		BattleFlowComponent.SetMaterial_AttrUpArrowMarker(commonMarker);
		BattleFlowComponent.SetMaterial_AttrUpLabelMarker(commonMarkerSub);
		commonMarker.transform.localPosition = new Vector3(0.0f, 0.06f, -0.01f);
		commonMarker.transform.localScale = new Vector3(0.04f, 0.04f, 1.0f);
		commonMarkerSub.transform.localPosition = new Vector3(0.0f, 0.04f, -0.011f);
		commonMarkerSub.transform.localScale = new Vector3(0.06f, 0.03f, 1.0f);
		commonMarker.SetActive(true);
		commonMarkerSub.SetActive(true);
		CommonMarkerType = COMMON_MARKER_TYPE.attrUp;
	}
	
	public void DispAttrDownMarker()
	{
		BattleFlowComponent.SetMaterial_AttrDownArrowMarker(commonMarker);
		BattleFlowComponent.SetMaterial_AttrDownLabelMarker(commonMarkerSub);
		commonMarker.transform.localPosition = new Vector3(0.0f, 0.00f, -0.01f);
		commonMarker.transform.localScale = new Vector3(0.04f, 0.04f, 1.0f);
		commonMarkerSub.transform.localPosition = new Vector3(0.0f, 0.06f, -0.011f);
		commonMarkerSub.transform.localScale = new Vector3(0.08f, 0.03f, 1.0f);
		commonMarker.SetActive(true);
		commonMarkerSub.SetActive(true);
		CommonMarkerType = COMMON_MARKER_TYPE.attrDown;
	}
	
	/// <summary>
	/// attr is compared against this unit's attribute. A positive advantage means attr is strong
	/// against this unit, so the down marker is shown; a negative one shows the up marker, and a
	/// neutral one clears the marker.
	/// </summary>
	public void CheckDispAttrMarker(ATTR_TYPE attr)
	{
		int advantage = BattleFlowComponent.GetAttrAdvantage(attr, nAttr);
		if (advantage > 0) {
			DispAttrDownMarker();
		} else if (advantage < 0) {
			DispAttrUpMarker();
		} else {
			EraseCommonMarker();
		}
	}
	
	public void DispMatchMarker()
	{
		BattleFlowComponent.SetMaterial_MatchMarker(commonMarker);
		commonMarker.transform.localPosition = new Vector3(-0.025f, 0.00f, -0.01f);
		commonMarker.transform.localScale = new Vector3(0.04f, 0.04f, 1.0f);
		commonMarker.SetActive(true);
		CommonMarkerType = COMMON_MARKER_TYPE.match;
	}
	
	/// <summary>
	/// Shows the match marker when a slime of attribute attr would capture this unit in hyper mode.
	/// </summary>
	public void CheckDispMatchMarker(ATTR_TYPE attr)
	{
		if (BattleFlowComponent.IsSlimedTypeHyper(attr, nAttr) == true) {
			DispMatchMarker();
		} else {
			EraseCommonMarker();
		}
	}
	
	public void EraseCommonMarker()
	{
		commonMarker.SetActive(false);
		commonMarkerSub.SetActive(false);
		CommonMarkerType = COMMON_MARKER_TYPE.none;
	}
	
	/// <summary>
	/// Has no effect on vacant slots. Ending an action shows the end marker and clears the
	/// ranged-hit flag; reopening it removes the marker. Both cases reset the action to wait.
	/// </summary>
	public void SetActionEnd(bool bEnd)
	{
		if (nType == UNIT_TYPE.vacant) { return; }
		
		bActionEnd = bEnd;
		if (bEnd) {
			DispEndMarker();
			m_bFarAttacked = false;
		} else {
			EraseCommonMarker();
		}
		SetUnitAction(UNIT_ACTION.wait);
	}
	
	/// <summary>
	/// Hides only the sprite quad; the shadow and markers stay visible.
	/// </summary>
	public void SetDispModeInvisible(bool bON)
	{
		unitQuad.SetActive(!bON);
	}
	
	/// <summary>
	/// Shows or hides the unit, its shadow and its aura together. DispObjectALL2 below leaves the
	/// shadow untouched.
	/// </summary>
	public void DispObjectALL(bool bActive)
	{
		unitObj.SetActive(bActive);
		shadow.SetActive(bActive);
		if (auraEffect != null) {
			auraEffect.SetActive(bActive);
		}
	}

	public void DispObjectALL2(bool bActive)
	{
		unitObj.SetActive(bActive);
		if (auraEffect != null) {
			auraEffect.SetActive(bActive);
		}
	}
	
	//──────────────────────────────
	//モデルオブジェクトの位置を設定する（ジャンプ以外の移動中と、死亡時に使用）
	//──────────────────────────────	

	public void SetFieldPosXZ(float x, float z)
	{
		//3D座標変換
		unitObj.transform.localPosition = new Vector3(x, unitObj.transform.localPosition.y, z);
		shadow.transform.localPosition = new Vector3(x, shadow.transform.localPosition.y, z);
	}
	
	/// <summary>
	/// Snaps the unit and shadow to the centre of the current grid tile. objectHeight and a small
	/// shadow offset are passed to SetLocalPositionY_R. The unit is also turned to face the camera
	/// with its fixed tilt and current Y angle.
	/// </summary>
	public void SetFieldPos()
	{
		//3D座標変換
		Vector3 pos = BattleFieldComponent.GetFieldPos(nPosX, nPosZ);
		unitObj.transform.localPosition = pos;
		unitObj.transform.SetLocalPositionY_R(objectHeight);
		unitObj.transform.localEulerAngles = new Vector3(MainCameraComponent.m_fTurnAngX_normal,
			0 + BattleFlowComponent.MainCameraObject.camera.transform.localEulerAngles.y, 0);
		
		shadow.transform.localPosition = pos;
		shadow.transform.SetLocalPositionY_R(0.0005f);
	}
	
	public void DispShadow(bool bFlag)
	{
		shadow.SetActive(bFlag);
	}

	public void SetPosWhileJumping(Vector3 pos)
	{
		unitObj.transform.localPosition = pos;
	}
	
	public Vector3 GetUnitPos()
	{
		return unitObj.transform.localPosition;
	}

	public int GetFieldAreaID()
	{
		return BattleFieldComponent.GetFieldAreaID(nPosX, nPosZ);
	}

	/// <summary>
	/// Chooses which of four sprite views to show from the unit's facing relative to the camera
	/// angle, wrapped to between -180 and 180. Example: camera 45 facing e (90) gives -45, so
	/// BackRight; camera 45 facing s (180) gives -135, so FrontLeft; camera 300 facing w (-90)
	/// gives 390 % 360 = 30, so BackLeft.
	/// </summary>
	public UNIT_SPRITE_DIR GetUnitSpriteDir()
	{
		float lookAngle;
		
		if (nLookDir == DIR.e) {
			lookAngle = 90.0f;
		} else if (nLookDir == DIR.n) {
			lookAngle = 0.0f;
		} else if (nLookDir == DIR.w) {
			lookAngle = -90.0f;
		} else {
			lookAngle = 180.0f;
		}
		
		//カメラの角度を引いて０を基準にする
		float relAngle = (MainCameraComponent.GetCameraAngY() - lookAngle) % 360.0f;
		// The C# remainder keeps the sign of the dividend, so both directions need wrapping.
		if (relAngle > 180.0f) {relAngle -=  360.0f;}
		if (relAngle < -180.0f) {relAngle +=  360.0f;}
	
		UNIT_SPRITE_DIR ret;
		if (relAngle > 90.0f) {
			ret = UNIT_SPRITE_DIR.FrontRight;
		} else if (relAngle < -90.0f) {
			ret = UNIT_SPRITE_DIR.FrontLeft;
		} else if (relAngle < 0.0f) {
			ret = UNIT_SPRITE_DIR.BackRight;
		} else {
			ret = UNIT_SPRITE_DIR.BackLeft;
		}
		return ret;
	}
	
	//キャラのアニメ速度を遅くして状態異常を表現する
	public void SetUnitAnimeSpeed(float speed)
	{
		unitQuad.animation["wait_B"].speed = speed;
		unitQuad.animation["wait_F"].speed = speed;
		unitQuad.animation["oc_wait_B"].speed = speed;
		unitQuad.animation["oc_wait_F"].speed = speed;
	}
	
	public void PlayWaitAnime()
	{
		SetUnitAnime(GetUnitSpriteDir());
	}
	
	/// <summary>
	/// Plays occupy clip "occupy_" + nStep, doubled in speed in high speed mode. Looking left uses
	/// a positive X scale here, the opposite sign from SetQuadScale. Step 1 is drawn 5% wider.
	/// </summary>
	public void PlayOccupyAnime(int nStep, bool bLookLeft)
	{
		string	animeName;
		float	animeSpeed = 1.0f;
		float	animeScale;
		
		if (GameData.m_bHighSpeedMode == true) { animeSpeed = 2.0f; }

		if (bLookLeft == true) {
			animeScale = quadScaleX;
		} else {
			animeScale = -quadScaleX;
		}
		if (nStep == 1) { animeScale *= 1.05f; }
		unitQuad.transform.SetLocalScaleX(animeScale);
				
		animeName = "occupy_" + nStep;
				
		unitQuad.animation[animeName].speed = animeSpeed;
		unitQuad.animation.Play(animeName);
	}
	
	/// <summary>
	/// Plays the "occupied_" clip for the unit being taken; it mirrors the opposite way from
	/// PlayOccupyAnime, so the two units face each other.
	/// </summary>
	public void PlayOccupiedAnime(int nStep, bool bLookLeft)
	{
		string	animeName;
		float	animeSpeed = 1.0f;
		float	animeScale;
		
		if (GameData.m_bHighSpeedMode == true) { animeSpeed = 2.0f; }
		if (bLookLeft == true) {
			animeScale = -quadScaleX;
		} else {
			animeScale = quadScaleX;
		}
		unitQuad.transform.SetLocalScaleX(animeScale);
				
		animeName = "occupied_" + nStep;
				
		unitQuad.animation[animeName].speed = animeSpeed;
		unitQuad.animation.Play(animeName);
	}
	
	//方向を考慮してスプライトアニメーションを設定する
	public void SetUnitAnime(UNIT_SPRITE_DIR unit_dir)
	{
		string name;
		
		nUnitSpriteDir = unit_dir;
		float quadSx = quadScaleX;
		// Sprites that look left on screen (front-left and back-right, as the occupy scene counts
		// them) are mirrored horizontally by flipping the sign of the X scale.
		if (nUnitSpriteDir == UNIT_SPRITE_DIR.FrontLeft || nUnitSpriteDir == UNIT_SPRITE_DIR.BackRight) {
			quadSx = -quadSx;
		}
		unitQuad.transform.SetLocalScaleX(quadSx);
		
		// Captured and possessed units use the "oc_" clip set. Example: a captured unit viewed
		// FrontLeft plays "oc_wait_F", mirrored.
		if (nSlimedType > 0 || m_nPossessionType > 0) {
			name = "oc_wait_";
		} else {
			name = "wait_";
		}
		
		if (nUnitSpriteDir == UNIT_SPRITE_DIR.BackLeft || nUnitSpriteDir == UNIT_SPRITE_DIR.BackRight) {
			name = name + "B";
		} else {
			name = name + "F";
		}

		unitQuad.animation.Play(name);
	}
	
	//Quadのスケールを設定する
	public void SetQuadScale(float scale, bool bLookLeft)
	{
		float animeSx;
		
		if (bLookLeft == true) {
			animeSx = -quadScaleX * scale;
		} else {
			animeSx = quadScaleX * scale;
		}
		float animeSy = quadScaleY * scale;
		
		unitQuad.transform.SetLocalScaleX(animeSx);
		unitQuad.transform.SetLocalScaleY(animeSy);
	}
	
	//──────────────────────────────
	//ステータス変更
	//──────────────────────────────		

	//ユニットタイプの基本移動のみ参照
	public int GetBaseMove()
	{
		int move = UnitTypeTable.DataArray[(int)nType].nMove;
		if ((UnitTypeTable.DataArray[(int)nType].nLvupBonus == LVBONUS.move) && (nLevel >= UnitTypeTable.DataArray[(int)nType].nLvupBorder)) {
			move++;
		}
		return move;
	}
	
	//──────────────────────────────
	//ユニット行動
	//──────────────────────────────		
	//・与ダメージ
	public void StartUnitDamage(int damage, bool bFarAttack)
	{
		SetUnitAction(UNIT_ACTION.damage);		
		nDamage = damage;
		// Only damaging ranged hits set the flag that makes an area unit go active.
		if (nDamage > 0 && bFarAttack == true) {
			m_bFarAttacked = true;
		}
		SetBattleDone();
	}
	
	//・回復
	public void StartUnitRecover(int recover)
	{
		SetUnitAction(UNIT_ACTION.recover);		
		nRecover = recover;
		AudioHandler.se.PlayOneShot(SEID.recover, 1.0f);
	}
	
	//・分裂
	public void StartUnitDivide()
	{
		// When BattleFlow cannot divide the slime, a 0-damage hit is played instead so the action
		// still completes.
		bool ret = BattleFlowComponent.DivideSlime(myOffs);
		if (ret == false) {
			StartUnitDamage(0, false);
		}
	}
	
	//・死
	public void StartUnitDead(bool bCheckEvent = true)
	{
		if (bCheckEvent == true) {
			if (m_nEventConvID != -1) {
				if ((BattleInfoTable.m_nCurrentBattleInfoID == Defs.BATTLEINFOID_NORMAL_55) || (BattleInfoTable.m_nCurrentBattleInfoID == Defs.BATTLEINFOID_CHALLENGE_55) ||
				    (BattleInfoTable.m_nCurrentBattleInfoID == Defs.BATTLEINFOID_NORMAL_65) || (BattleInfoTable.m_nCurrentBattleInfoID == Defs.BATTLEINFOID_CHALLENGE_65) ||
				    (BattleInfoTable.m_nCurrentBattleInfoID == Defs.BATTLEINFOID_NORMAL_84)) {
					
					BattleFlowComponent.ConvWinComponent.StartConvSet(m_nEventConvID, 2, myOffs);
					SetUnitAction(UNIT_ACTION.wait_event);
					return;
				} else if (BattleInfoTable.m_nCurrentBattleInfoID == Defs.BATTLEINFOID_NORMAL_83) {
					// On this stage the first placed enemy (offset 0) uses conversation mode 1 and
					// the others use mode 2.
					if (m_nBattleInfoOffs == 0) {
						BattleFlowComponent.ConvWinComponent.StartConvSet(m_nEventConvID, 1, myOffs);
					} else {
						BattleFlowComponent.ConvWinComponent.StartConvSet(m_nEventConvID, 2, myOffs);
					}
					SetUnitAction(UNIT_ACTION.wait_event);
					return;
				}
			}
		}
		SetUnitAction(UNIT_ACTION.dead);
		// Frees the unit's grid tile at once, so moves and targeting ignore the dying unit during
		// its blink.
		BattleFieldComponent.ClearFieldStatus(nPosX, nPosZ);
		AudioHandler.se.PlayOneShot(SEID.dead, 1.0f);
		
		// A dead enemy no longer acts as a boss: its subordinates lose the link, and boss healers
		// fall back to plain heal. It is also recorded in the collection.
		if (IsEnemyUnit() == true) {
			//自身を司令塔とするユニットの参照を外す
			for (int ii=0; ii<Defs.UNIT_DATA_MAX; ii++) {
				if (BattleFlowComponent.UnitDataArray[ii].nType == UNIT_TYPE.vacant) { continue; }
				if (BattleFlowComponent.UnitDataArray[ii].m_nAlgoBossOffs == this.m_nBattleInfoOffs) {
					BattleFlowComponent.UnitDataArray[ii].m_nAlgoBossOffs = -1;
					if (BattleFlowComponent.UnitDataArray[ii].algoType == ALGO_TYPE.bossheal) {
						BattleFlowComponent.UnitDataArray[ii].ChangeAlgoType(ALGO_TYPE.heal);
					}
				}
			}
			SetCollectionEnable();
		}
	}
	
	//戦闘後のリザルトを渡す
	public void SetBattleResult()
	{
		SlimeDataTable.DataArray[nSlimeDataOffs].bDeadWhileBattle = false;
		
		if (nSlimedType > 0) {
			SlimeDataTable.DataArray[nSlimeDataOffs].SetBattleResult_occupying(nType, nLevel, nAttr, nOriginalType);
		} else {
			SlimeDataTable.DataArray[nSlimeDataOffs].SetBattleResult(true);
		}
	}
	
	//敵の捕獲成功率計算のベース値を取得する
	public int CalcEnemyOccupyPossibilityBase()
	{
		if (m_nPossessionType > 0) { return 0; }
		if (isSageUnit()) { return 0; }
		
		int ret = UnitTypeTable.DataArray[(int)nType].nOccupyPossibilityBase;
		if (ret < 0) { return 0; }	//捕獲成功率が−％の場合は０％で返す
		
		//状態異常補正
		switch (m_nStatus) {
			case UNIT_STATUS.normal:
				break;
			case UNIT_STATUS.adhesive:
				{
					switch (ret) {
						case 0:
							ret = 1;
							break;
						default:
							ret = 100;	//粘着状態は100％
							break;
					}
				}
				break;
			case UNIT_STATUS.slow:
				{
					ret = ret * 5;		//5倍補正
				}
				break;
		}
		
		if (ret > 100) { ret = 100; }
		return ret;
	}
	
	//能力による捕獲成功率の補正
	public void CalcOccupyPossibility(ABILITY_TYPE ability)
	{
		if (m_nPossessionType > 0) {
			m_nOccupyPossibility = 0;
			return;
		}
		
		if (ability == ABILITY_TYPE.possession) {
			//憑依
			if (IsAblePossessionUnit()) {
				m_nOccupyPossibility = 100;
			} else {
				m_nOccupyPossibility = 0;
			}
			return;
		}
		
		//敵の捕獲成功率計算のベース値を取得する
		int nRate = CalcEnemyOccupyPossibilityBase();
		
		if (ability == ABILITY_TYPE.occupyrate_5) {
			//オキュパイ能力上昇
			nRate = nRate * 5;
		} else if (ability == ABILITY_TYPE.occupyrate_100) {
			//オキュパイ能力覚醒
			if (nRate > 0) { nRate = 100; }
		}
		
		if (nRate > 100) { nRate = 100; }
		m_nOccupyPossibility = nRate;
	}
	
	//術残数を取得する
	public int GetAbilityCountRest()
	{
		// -1 means unlimited, since a maximum of 0 is treated as no limit.
		if (m_nAbilityCountMax == 0) { return -1; }
		return m_nAbilityCountMax - m_nAbilityCount;
	}
	
	public int GetAbilityCountMax()
	{
		return m_nAbilityCountMax;
	}
	
	public int GetAbilityCount()
	{
		return m_nAbilityCount;
	}
	
	//捕獲残数を取得する
	public int GetOccupyCountRest()
	{
		// Captures left, using the count stored in the slime record; -1 means unlimited
		// (revive_inf sets the maximum to 0).
		if (m_nOccupyCountMax == 0) { return -1; }
		return m_nOccupyCountMax - SlimeDataTable.DataArray[nSlimeDataOffs].nOccupyCount;
	}

	public int GetOccupyCountMax()
	{
		// Units with the possession ability report 0 here, whatever m_nOccupyCountMax holds.
		if (IsPossessionAbilityType()) {
			return 0;
		}
		return m_nOccupyCountMax;
	}
	
	public int GetOccupyCount()
	{
		return SlimeDataTable.DataArray[nSlimeDataOffs].nOccupyCount;
	}
	
	//攻撃残数を取得する
	public int GetAttackCountRest()
	{
		if (nAttackCountMax == 0) { return -1; }
		return nAttackCountMax - nAttackCount;
	}

	public int GetAttackCountMax()
	{
		return nAttackCountMax;
	}
	
	public int GetAttackCount()
	{
		return nAttackCount;
	}
	
	/// <summary>
	/// SetUnitStatusSub uses it to pin slowed units to one tile; ResetMovePow restores the type
	/// table value.
	/// </summary>
	public void SetMovePow(int num)
	{
		nMove = num;
	}
	
	public void ResetMovePow()
	{
		nMove = UnitTypeTable.DataArray[(int)nType].nMove;
	}

	//旗による最大HPの●%回復発動
	public void StartUnitFlagRecover()
	{
		int rate;
		rate = 40 - m_nRecoverCountOnFlag * 4;
		if (rate < 20) { rate = 20; }
		nRecover = nMAXHP * rate / 100;
		if (nRecover > (nMAXHP - nHP)) { nRecover = nMAXHP - nHP; }
		
		//回復旗による回復の場合は、攻撃回数を回数制限がある場合のみ回復
		if (nAttackCountMax > 0 && nAttackCount > 0) { nAttackCount = 0; }

		//回復旗による回復を行った数を記憶する
		if (nRecover > 0) { m_nRecoverCountOnFlag++; }

		SetUnitAction(UNIT_ACTION.recover);		
		AudioHandler.se.PlayOneShot(SEID.recover, 1.0f);
	}
	
	//──────────────────────────────
	//距離の取得
	//──────────────────────────────		
	public int GetDis2Pos(int x, int z)
	{
		// Manhattan distance on the grid, which every range check in this class uses.
		return Mathf.Abs(nPosX - x) + Mathf.Abs(nPosZ - z);
	}
	
	public int GetDis2Unit(int targetOffs)
	{
		return GetDis2Pos(BattleFlowComponent.UnitDataArray[targetOffs].nPosX, BattleFlowComponent.UnitDataArray[targetOffs].nPosZ);
	}	

	//──────────────────────────────
	//攻撃する際の対象判定について
	//──────────────────────────────		

	public bool IsAreaInAttackSub(int sx, int sz, int tx, int tz, int range, int maxY)
	{
		if (BattleFieldComponent.IsBlockInField(tx, tz) == false) { return false; } 	//探索するタイルがフィールド外
		if (BattleFieldComponent.nFieldType[tz][tx] == -1) { return false; } 			//探索するタイルが「進入不可能」
		
		int dis = Mathf.Abs(sx - tx) + Mathf.Abs(sz - tz);
		if (dis > range) { return false; }						//距離がアウト
		if (BattleFieldComponent.GetPosY(tx, tz) > maxY) { return false; }		//高低差がアウト
		
		return true;
	}
	
	//攻撃可能な範囲にタイルが居るか
	public bool IsAreaInAttackFrom(int sx, int sz, int tx, int tz, bool bCheckRange)
	{		
		if (BattleFieldComponent.nFieldType[tz][tx] == -1) { return false; } 	//そもそも進入不可能なタイルなら帰る
		
		int dis = Mathf.Abs(sx - tx) + Mathf.Abs(sz - tz);
		// With bCheckRange the reach also covers splash: length plus range minus 1. Example:
		// length 1 with range 2 reaches 2 tiles.
		int len = nAttackLen;
		if (bCheckRange == true) {
			len = len + nAttackRange - 1;
		}
		if (dis <= len) {
			// Magic and heal skip the height and wall checks; physical attacks may not hit above
			// the source tile height plus nMoveHeight and may not hit through walls beyond
			// adjacent tiles.
			if (nAttackType == UNIT_ATTACK.normal) {		//以下物理攻撃用
				int maxY = BattleFieldComponent.GetPosY(sx, sz) + nMoveHeight;
				if (maxY < BattleFieldComponent.GetPosY(tx, tz)) { return false; }		//高低差がアウト
				if (dis > 1) {
					if (BattleFieldComponent.IsExistWall(sx, sz, tx, tz) == true) {			//間に壁がある場合アウト
						return false;
					}
				}
				// Only reached when splash widens the reach. The target then counts when at least
				// one of its four neighbours lies within plain attack length and height, so the
				// blast centre can be placed there.
				if (dis > nAttackLen) {
					bool bEnable = false;
					if (IsAreaInAttackSub(sx, sz, tx - 1, tz, nAttackLen, maxY) == true) { bEnable = true; }
					if (IsAreaInAttackSub(sx, sz, tx + 1, tz, nAttackLen, maxY) == true) { bEnable = true; }
					if (IsAreaInAttackSub(sx, sz, tx, tz - 1, nAttackLen, maxY) == true) { bEnable = true; }
					if (IsAreaInAttackSub(sx, sz, tx, tz + 1, nAttackLen, maxY) == true) { bEnable = true; }
					if (bEnable == false) { return false; }
				}
			}
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Same test from the unit's current tile.
	/// </summary>
	public bool IsAreaInAttack(int tx, int tz, bool bCheckRange)
	{
		return IsAreaInAttackFrom(nPosX, nPosZ, tx, tz, bCheckRange);
	}
	
	public bool IsUnitInAttackArea(int targetOffs, bool bCheckRange)
	{
		return IsAreaInAttack(BattleFlowComponent.UnitDataArray[targetOffs].nPosX, BattleFlowComponent.UnitDataArray[targetOffs].nPosZ, bCheckRange);
	}
	
	public bool IsUnitInAttackArea(int targetOffs, int sx, int sz, bool bCheckRange)
	{
		return IsAreaInAttackFrom(sx, sz, BattleFlowComponent.UnitDataArray[targetOffs].nPosX, BattleFlowComponent.UnitDataArray[targetOffs].nPosZ, bCheckRange);
	}	
	
	//遠距離攻撃の際、攻撃可能高度を返す
	public int GetAttackableHeight()
	{
		if (nAttackType == UNIT_ATTACK.normal) {		//物理攻撃用
			return (nPosY + nMoveHeight);
		}
		return 100;	//無限
	}
	
	public int GetAttackableHeightXZ(int x, int z)
	{
		if (nAttackType == UNIT_ATTACK.normal) {		//物理攻撃用
			return (BattleFieldComponent.GetPosY(x, z) + nMoveHeight);
		}
		return 100;	//無限
	}
	
	/// <summary>
	/// Tests whether the unit on tile (x,z) matches the target kind and lies no higher than maxY.
	/// Empty, out-of-field and negative entries give false.
	/// </summary>
	public bool IsExistUnitTarget(int x, int z, UNIT_TARGET targetType, int maxY)
	{
		//変なxz座標が設定されるのを防ぐ
		if (BattleFieldComponent.IsBlockInField(x, z) == false) { return false; }
		
		int targetOffs;
		targetOffs = BattleFieldComponent.nCurrentFieldUnitOffs[z][x];
		
		//変なオフセットが設定されるのを防ぐ
		if (targetOffs < 0) { return false; }
		
		//自勢力判定
		bool bSameSide = IsSameSideUnit(targetOffs);

		bool ret = false;
		switch (targetType) {
			case UNIT_TARGET.ally:
				ret = bSameSide;
				break;
			case UNIT_TARGET.enemy:
				ret = (bSameSide == true) ? false : true;
				break;
			// enemy_g targets enemies of the opposite gender only; neutral-gender targets never
			// match.
			case UNIT_TARGET.enemy_g:
				if (bSameSide == true) {
					ret = false;
				} else {
					GENDER_TYPE gender = BattleFlowComponent.UnitDataArray[targetOffs].GetGenderType();
					if (gender == GENDER_TYPE.neutral) {
						ret = false;
					} else {
						ret = (GetGenderType() == gender) ? false : true;
					}
				}
				break;
			case UNIT_TARGET.all_em:
				ret = true;
				// all_em matches every unit except this one.
				if (targetOffs == myOffs) {
					ret = false;
				}
				break;
			default:
				ret = true;
				break;
		}
		
		if (ret == true) {
			//高低差がアウト
			if (maxY < BattleFieldComponent.nFieldHeight[z][x]) {
				ret = false;
			}
		}

		return ret;
	}
	
	/// <summary>
	/// Counts matching targets hit when the attack is centred on (x,z): the tile alone, or that
	/// tile and its four neighbours when the range is over 1, so 0 to 5.
	/// </summary>
	public int GetAttackTargetNum(int x, int z)
	{
		int cnt = 0;
		int maxY = GetAttackableHeight();
		
		if (IsExistUnitTarget(x, z, m_nAttackTargetType, maxY) == true) { cnt++; }
		if (nAttackRange > 1) {
			if (IsExistUnitTarget(x + 1, z, m_nAttackTargetType, maxY) == true) { cnt++; }
			if (IsExistUnitTarget(x - 1, z, m_nAttackTargetType, maxY) == true) { cnt++; }
			if (IsExistUnitTarget(x, z + 1, m_nAttackTargetType, maxY) == true) { cnt++; }
			if (IsExistUnitTarget(x, z - 1, m_nAttackTargetType, maxY) == true) { cnt++; }
		}
		return cnt;
	}
	
	//──────────────────────────────
	//捕獲する際の対象判定について
	//──────────────────────────────			
	
	public bool IsAreaInOccupy(int x, int z)
	{
		int dis;
		dis = Mathf.Abs(nPosX - x) + Mathf.Abs(nPosZ - z);

		int maxY;
		// Capture reaches the unit's own tile and its four neighbours, limited by the same climb
		// height as movement.
		maxY = BattleFieldComponent.GetPosY(nPosX, nPosZ) + nMoveHeight;		//高度差参照は自身のタイルの高度になる

		if (dis <= 1 && maxY >= BattleFieldComponent.GetPosY(x, z)) {
			return true;
		}
		return false;
	}
	
	//──────────────────────────────
	//能力処理する際の対象判定について
	//──────────────────────────────			

	public bool IsAreaInAbility(int x, int z)
	{
		int dis;
		dis = Mathf.Abs(nPosX - x) + Mathf.Abs(nPosZ - z);
		
		int maxY;
		maxY = BattleFieldComponent.GetPosY(nPosX, nPosZ) + nMoveHeight;		//高度差参照は自身のタイルの高度になる
		
		if (dis <= m_nAbilityLen && maxY >= BattleFieldComponent.GetPosY(x, z)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Ability counterpart of GetAttackTargetNum, using the ability's target kind and range but the
	/// attack's height limit.
	/// </summary>
	public int GetAbilityTargetNum(int x, int z)
	{
		int cnt = 0;
		int maxY = GetAttackableHeight();
		
		if (IsExistUnitTarget(x, z, m_nAbilityTargetType, maxY) == true) { cnt++; }
		if (m_nAbilityRange > 1) {
			if (IsExistUnitTarget(x + 1, z, m_nAbilityTargetType, maxY) == true) { cnt++; }
			if (IsExistUnitTarget(x - 1, z, m_nAbilityTargetType, maxY) == true) { cnt++; }
			if (IsExistUnitTarget(x, z + 1, m_nAbilityTargetType, maxY) == true) { cnt++; }
			if (IsExistUnitTarget(x, z - 1, m_nAbilityTargetType, maxY) == true) { cnt++; }
		}
		return cnt;
	}

	
	//──────────────────────────────
	//エフェクト表示
	//──────────────────────────────		

	//指定対象にエフェクトを出す
	public void StartEffectOnUnit(EFFECT_TYPE type)
	{
		BattleFlowComponent.EffectControllerComponent.StartEffect(type, unitObj.transform.localPosition);
	}

	//オーラエフェクトの登録と表示
	private void StartDispAuraEffect(int nAuraType)
	{
		// Only one aura at a time. The code relies on AttachAuraEffect to assign auraEffect before
		// parenting it under the unit.
		if (auraEffect != null) { return; }
		BattleFlowComponent.AttachAuraEffect(myOffs, nAuraType);
		auraEffect.transform.parent = unitObj.transform;
		auraEffect.transform.localPosition = new Vector3(0.0f, -0.05f, -0.03f);
		auraEffect.transform.localScale = Vector3.one;
	}

	//オーラエフェクトの解除
	private void EndDispAuraEffect()
	{
		if (auraEffect == null) { return; }
		BattleFlowComponent.DetachAuraEffect(myOffs);
	}

	//──────────────────────────────
	//パワーアップ能力
	//──────────────────────────────		

	//移動力を加算
	public void AddMove()
	{
		// Each power-up step adds 20% of base power to the matching bonus. Example: base 45 gives
		// +9. Attack gains apply to physical attackers only, and magic gains to the others.
		nMove += 1;
	}
	
	//攻撃力を加算
	public void AddAT()
	{
		if (nAttackType == UNIT_ATTACK.normal) {
			nAttackPow_SA += nAttackPow * 2 / 10;
		}
	}
	
	//防御力を加算
	public void AddDF()
	{
		nDefencePow_SA += nDefencePow * 2 / 10;
	}
	
	//魔力を加算
	public void AddMP()
	{
		if (nAttackType != UNIT_ATTACK.normal) {
			nAttackPow_SA += nAttackPow * 2 / 10;
		}
	}

	//──────────────────────────────
	//ユニットの属性やパターンで特殊処理をする場合分けをする
	//──────────────────────────────			

	public GENDER_TYPE GetGenderType()
	{
		return UnitTypeTable.DataArray[(int)nType].nGender;
	}
	
	//雑魚敵の判定
	public bool IsWeakEnemy()
	{
		// These weak types are skipped as possession targets and pushed to the back of attack
		// target choice.
		switch (nType) {
			case UNIT_TYPE.underwear_m:
			case UNIT_TYPE.underwear_w:
			case UNIT_TYPE.naked_m:
			case UNIT_TYPE.naked_w:
			case UNIT_TYPE.merchant:
			case UNIT_TYPE.girl:
			case UNIT_TYPE.v_king:
				return true;
		}
		return false;
	}

	//賢者ユニットの判定
	public bool isSageUnit() {
		// A unit counts as a sage when its own ability is sage, or when it is in an underwear or
		// naked form whose original type is a sage.
		bool bRet = false;

		//自分で賢者の術を使っている場合
		if (m_nAbility == ABILITY_TYPE.sage) {
			bRet = true;
		} else
		//変身中の場合は元のユニットタイプで判定
		if (m_bNaked == true) {
			switch (nOriginalType) {
			case UNIT_TYPE.sage_m: bRet = true; break;
			case UNIT_TYPE.sage_w: bRet = true; break;
			}
		}

		return bRet;
	}
	
	//隠れ判定をする
	public bool isHideUnit()
	{
		//自分が敵サイドかつ、隠れているなら
		if (IsEnemyUnit() == true) {
			if (algoType == ALGO_TYPE.hide) {
				return true;
			}
		}
		return false;
	}
	
	//透明判定をする
	public bool isInvisibleUnit()
	{
		if (m_nStatus == UNIT_STATUS.invisible) {
			return true;
		}
		return false;
	}
	
	//敵ユニットが隣接タイルにいるか
	private bool ExistEnemyUnitAround()
	{
		int tx = nPosX;
		int tz = nPosZ;
		if (IsExistUnitTarget(tx + 1, tz, UNIT_TARGET.enemy, 99) == true) { return true; }
		if (IsExistUnitTarget(tx - 1, tz, UNIT_TARGET.enemy, 99) == true) { return true; }
		if (IsExistUnitTarget(tx, tz + 1, UNIT_TARGET.enemy, 99) == true) { return true; }
		if (IsExistUnitTarget(tx, tz - 1, UNIT_TARGET.enemy, 99) == true) { return true; }
		return false;
	}
	
	//攻撃チュートリアル表示をチェックする
	private void CheckDispAttackCommandTutorialMsg()
	{
		//隣接敵ユニットがいるか
		if (ExistEnemyUnitAround() == false) { return; }
		BattleFlowComponent.OpenMesWin_T(BattleFlowComponent.nAttackCommandTutorialMsgID);
		// Setting the message ID to -1 makes each tutorial hint show at most once per battle.
		BattleFlowComponent.nAttackCommandTutorialMsgID = -1;
	}
	
	//スライムチュートリアル表示をチェックする
	private void CheckDispSlimeCommandTutorialMsg()
	{
		//隣接敵ユニットがいるか
		if (ExistEnemyUnitAround() == false) { return; }
		BattleFlowComponent.OpenMesWin_T(BattleFlowComponent.nSlimeCommandTutorialMsgID);
		BattleFlowComponent.nSlimeCommandTutorialMsgID = -1;
	}
	
	//状況に応じた操作説明をチェック、表示する
	public void CheckTutorialTips()
	{
		if (nSlimedType > 0) {
			//攻撃・回復操作説明表示
			if (BattleFlowComponent.nAttackCommandTutorialMsgID != -1) {
				CheckDispAttackCommandTutorialMsg();
			}
		} else {
			//捕獲・能力操作説明表示
			if (BattleFlowComponent.nSlimeCommandTutorialMsgID != -1) {
				CheckDispSlimeCommandTutorialMsg();
			}
		}
	}
	
	//使っている武器の種類によって攻撃モーションを区別する
	public ATEF GetAttackEffectType()
	{
		return UnitTypeTable.DataArray[(int)nType].nAtefType;
	}
	
	//憑依術能力者か
	public bool IsPossessionAbilityType()
	{
		return (m_nAbility == ABILITY_TYPE.possession) ? true : false;
	}
	
	//──────────────────────────────
	//コマンドによる指定の位置に優先順位を入れる
	//──────────────────────────────			

	public int GetPointSub(int targetOffs)
	{
		int px = BattleFlowComponent.UnitDataArray[targetOffs].nPosX - nPosX;
		int pz = BattleFlowComponent.UnitDataArray[targetOffs].nPosZ - nPosZ;
		
		if (px > 1) {
			px = 1;
		} else if (px < -1) {
			px = -1;
		}
		if (pz > 1) {
			pz = 1;
		} else if (pz < -1) {
			pz = -1;
		}
		
		int dir;	//自身の向き
		if (nLookDir == DIR.e) {
			dir = px;
		} else if (nLookDir == DIR.n) {
			dir = -pz;
		} else if (nLookDir == DIR.w) {
			dir = -px;
		} else {
			dir = pz;
		}
		dir = dir + 2;
		
		int d = Mathf.Abs(px) + Mathf.Abs(pz);	//自身からの距離で補正する
		dir = dir + (10 - d) * 10;
		
		return dir;
	}

	/// <summary>
	/// The recommend helpers return 0 when the target is on the wrong side for the command, and the
	/// placement score otherwise.
	/// </summary>
	public int GetAttackRecommendPoint(int targetOffs)
	{
		if (IsSameSideUnit(targetOffs) == true) { return 0; }
		return GetPointSub(targetOffs);
	}
	
	public int GetHealRecommendPoint(int targetOffs)
	{
		if (IsSameSideUnit(targetOffs) == false) { return 0; }
		return GetPointSub(targetOffs);
	}
	
	public int GetChangeRecommendPoint(int targetOffs)
	{
		if (IsSameSideUnit(targetOffs) == true) { return 0; }
		return GetPointSub(targetOffs);
	}
	
	/// <summary>
	/// The ability version follows the same target-kind rules as IsExistUnitTarget, without
	/// excluding this unit.
	/// </summary>
	public int GetAbilityRecommendPoint(int targetOffs)
	{
		bool bSame = IsSameSideUnit(targetOffs);
		bool bRet = false;
		switch (m_nAbilityTargetType) {
			case UNIT_TARGET.ally:
				bRet = bSame;
				break;
			case UNIT_TARGET.enemy:
				bRet = (bSame == true) ? false : true;
				break;
			case UNIT_TARGET.enemy_g:
				if (bSame == true) {
					bRet = false;
				} else {
					GENDER_TYPE gender = BattleFlowComponent.UnitDataArray[targetOffs].GetGenderType();
					if (gender == GENDER_TYPE.neutral) {
						bRet = false;
					} else {
						bRet = (GetGenderType() == gender) ? false : true;
					}
				}
				break;
			case UNIT_TARGET.all:
			default:
				bRet = true;
				break;
		}
		if (bRet == false) { return 0; }
		return GetPointSub(targetOffs);
	}

	//──────────────────────────────
	//ゲーム属性関連
	//──────────────────────────────				
	
	//ユニットは自身のユニットか（プレイヤーキャラ属性）
	public bool IsMyUnit()
	{
		return (bSlime == true || nSlimedType > 0) ? true : false;
	}
	
	public bool IsEnemyUnit()
	{
		return (bSlime == true || nSlimedType > 0) ? false : true;
	}

	public bool IsSameSideUnit_Simple(int offs)
	{
		bool ret;
		ret = BattleFlowComponent.IsMyUnit(offs);
		if (IsMyUnit() == false) { ret = (ret == true) ? false : true; }
		return ret;
	}
		
	/// <summary>
	/// Whether unit offs is on this unit's side. The answer is inverted if this unit is betrayed,
	/// and inverted again when the target is betrayed and bCheckTargetBetray is set. Example: a
	/// betrayed enemy checking a normal enemy gives false, so it attacks its former allies.
	/// </summary>
	public bool IsSameSideUnit(int offs, bool bCheckTargetBetray = false)
	{
		bool ret;
		ret = BattleFlowComponent.IsMyUnit(offs);
		if (IsMyUnit() == false) { ret = (ret == true) ? false : true; }
		if (m_nStatus == UNIT_STATUS.betrayal_L || m_nStatus == UNIT_STATUS.betrayal_M || m_nStatus == UNIT_STATUS.betrayal_K) { ret = (ret == true) ? false : true; }
		if (bCheckTargetBetray == true) {
			if (BattleFlowComponent.UnitDataArray[offs].m_nStatus == UNIT_STATUS.betrayal_L || BattleFlowComponent.UnitDataArray[offs].m_nStatus == UNIT_STATUS.betrayal_M || BattleFlowComponent.UnitDataArray[offs].m_nStatus == UNIT_STATUS.betrayal_K) { ret = (ret == true) ? false : true; }
		}
		return ret;
	}

	public bool IsMyUnit_notActionEnd()
	{
		return (IsMyUnit() == true && bActionEnd == false) ? true : false;
	}
	
	//──────────────────────────────
	//憑依判定
	//──────────────────────────────
	
	public bool IsPossession()
	{
		return (m_nPossessionType > 0) ? true : false;
	}
	
	public bool IsAblePossessionUnit()
	{
		// Regist types all and all2 block possession; every other type allows it.
		if (m_nAbilityRegType == ABILITY_REGTYPE.all) { return false; }
		if (m_nAbilityRegType == ABILITY_REGTYPE.all2) { return false; }
		return true;
	}
	
	/// <summary>
	/// Decides whether this unit may be possessed. An e_slime (bESlime) cannot take slimes,
	/// monsters, other e_slimes or the queen. Other possessors need an enemy unit whose regist type
	/// allows it. Hidden, already possessed, weak and healer units never qualify.
	/// </summary>
	public bool IsPossessionTargetUnit(bool bESlime)
	{
		//隠れと憑依中は対象外である
		if (isHideUnit() == true) { return false; }
		if (IsPossession()) { return false; }

		if (bESlime == true) {
			if (this.bSlime == true) {
				return false;
			}
			if (nType == UNIT_TYPE.monster_s) { return false; }
			if (nType == UNIT_TYPE.monster_m) { return false; }
			if (nType == UNIT_TYPE.monster_p) { return false; }
			if (nType == UNIT_TYPE.e_slime) { return false; }	//Eスライム同士は憑依できない
			if (nType == UNIT_TYPE.queen) { return false; }
		} else {
			if (IsEnemyUnit() == false) { return false; }
			if (IsAblePossessionUnit() == false) { return false; }	//奪還不能
		}
		if (IsWeakEnemy()) { return false; }	//雑魚敵は対象外
		if (nAttackType == UNIT_ATTACK.heal) { return false; }

		return true;
	}

	//──────────────────────────────
	//移動力マップの作成
	//──────────────────────────────

	//指定座標に通過できない敵ユニットの有無を確認する
	private bool IsExistUnitThroughNG(int x, int z)
	{
		int targetOffs;
		targetOffs = BattleFieldComponent.nCurrentFieldUnitOffs[z][x];
		if (targetOffs < 0) { return false; }
		return (IsSameSideUnit(targetOffs, true) == false) ? true : false;
	}
	
	/// <summary>
	/// One step of the move flood fill into tile (x,z), arriving from a tile of height y with move
	/// points left. The tile is rejected when it is off the field, already reached with as much or
	/// more, blocked, water without water ability, held by a blocking enemy, or more than
	/// nMoveHeight higher. Descents have no limit.
	/// </summary>
	private void SearchMove_1(int[][] table, int z, int x, int y, int move, bool bAbleOnWater)
	{
		//変なxz座標が設定されるのを防ぐ
		if (BattleFieldComponent.IsBlockInField(x, z) == false) { return; }
		
		//移動方向値の最大値以下なら帰る
		if (move <= table[z][x]) { return; }	
		
		//そもそも進入不可能なタイルなら帰る
		if (BattleFieldComponent.nFieldType[z][x] < 0) { return; }
		
		//水上に進入できないなら帰る
		if (BattleFieldComponent.nFieldType[z][x] == 0 && bAbleOnWater == false) { return; }

		//敵ユニットがいたら帰る
		if (IsExistUnitThroughNG(x, z) == true) { return; }
		
		//高低差を見て低い方から高い方なら帰る
		if (y + nMoveHeight < BattleFieldComponent.GetPosY(x, z)) { return; }
		
		// A tile reached with 0 left is recorded as reachable but does not spread further.
		if (move > 0) {
			SearchMove_4(table, z, x, move, bAbleOnWater);
		} else {
			table[z][x] = 0;
		}
	}
	
	/// <summary>
	/// Records the move points left on a tile and spreads to its four neighbours with one point
	/// less. Example: nMove 3 marks the start 3, its neighbours 2, theirs 1 and the next ring 0.
	/// The start tile itself skips the checks in SearchMove_1.
	/// </summary>
	private void SearchMove_4(int[][] table, int z, int x, int move, bool bAbleOnWater)
	{
		//移動方向値の最大値以下なら帰る
		if (move <= table[z][x]) { return; }	
		
		//現在タイルの高さ
		int y = BattleFieldComponent.GetPosY(x, z);
		
		//移動方向値を更新し、値を引き、1マス移動したことにし、隣接する上下左右のマスを全て探索する
		table[z][x] = move;
		move--;
		SearchMove_1(table, z - 1, x, y, move, bAbleOnWater);
		SearchMove_1(table, z + 1, x, y, move, bAbleOnWater);
		SearchMove_1(table, z, x - 1, y, move, bAbleOnWater);
		SearchMove_1(table, z, x + 1, y, move, bAbleOnWater);
	}
	
	//水上を移動できるか
	public bool IsAbleOnWater()
	{
		// Units with the fly or ninjya ability may cross water tiles (type 0).
		if (m_nAbility == ABILITY_TYPE.fly || m_nAbility == ABILITY_TYPE.ninjya) { return true; }
		return false;
	}
	
	//──────────────────────────────
	//移動力マップのみを作成
	//──────────────────────────────
	
	public void MakeMoveTable()
	{
		//ワープの場合は特殊処理
		if (m_nAbility == ABILITY_TYPE.warp) {
			BattleFieldComponent.MakeMoveTable4Warp();
			return;
		}
	
		//移動力テーブルの初期化
		for (int ii=0; ii<BattleFieldComponent.nFieldSize_X; ii++) {
			for (int jj=0; jj<BattleFieldComponent.nFieldSize_Z; jj++) {
				BattleFieldComponent.nMovePointTable[jj][ii] = -1;
			}
		}
		//マップの起点から移動力マップを作成する
		SearchMove_4(BattleFieldComponent.nMovePointTable, nPosZ, nPosX, nMove, IsAbleOnWater());
	}
	
	/// <summary>
	/// Same fill into the separate enemy move table, without the warp branch.
	/// </summary>
	public void MakeEnemyMoveTable()
	{
		//移動力テーブルの初期化
		for (int ii=0; ii<BattleFieldComponent.nFieldSize_X; ii++) {
			for (int jj=0; jj<BattleFieldComponent.nFieldSize_Z; jj++) {
				BattleFieldComponent.nEnemyMovePointTable[jj][ii] = -1;
			}
		}
		//マップの起点から移動力マップを作成する
		SearchMove_4(BattleFieldComponent.nEnemyMovePointTable, nPosZ, nPosX, nMove, IsAbleOnWater());
	}

	//──────────────────────────────
	//敵ユニットの対象決め
	//──────────────────────────────
	
	//攻撃対象決め
	public int SetAttackTarget()
	{
		int	ii;
		int mx = nPosX;
		int mz = nPosZ;
		int tOffset = -1;
		int tVal = 100;
		int calc;
		int	targetAreaId;
		int myAreaId = GetFieldAreaID();		

		for (ii=0; ii<Defs.UNIT_DATA_MAX; ii++) {
			if (ii == myOffs) { continue; }
			if (BattleFlowComponent.UnitDataArray[ii].nType == UNIT_TYPE.vacant) { continue; }
			if (BattleFlowComponent.UnitDataArray[ii].isHideUnit() == true) { continue; }
			if (BattleFlowComponent.UnitDataArray[ii].isInvisibleUnit() == true) { continue; }
			// After this unit's magic was nullified once, type-2 magic resisters are ignored
			// entirely.
			if (m_bLearnRegistMagic == true && BattleFlowComponent.UnitDataArray[ii].m_nRegistMagicType == 2) { continue; }
			if (IsSameSideUnit(ii) == false) {
				calc = Mathf.Abs(BattleFlowComponent.UnitDataArray[ii].nPosX - mx) + Mathf.Abs(BattleFlowComponent.UnitDataArray[ii].nPosZ - mz);
				targetAreaId = BattleFlowComponent.UnitDataArray[ii].GetFieldAreaID();
				if (targetAreaId > (myAreaId + 1)) {
					calc += 10;
				} else {
					//壁を挟む場合は優先度を下げる
					if (BattleInfoTable.m_nCurrentBattleInfoID >= Defs.BATTLEINFOID_NORMAL_65) {
						if (BattleFieldComponent.IsExistWall(mx, mz, BattleFlowComponent.UnitDataArray[ii].nPosX, BattleFlowComponent.UnitDataArray[ii].nPosZ)) {
							calc += 4;
						}
					}
					if (BattleFlowComponent.UnitDataArray[ii].m_nAbility == ABILITY_TYPE.metal) {	//メタル能力者を優先する
						calc -= 6;
					}
					if (BattleFlowComponent.UnitDataArray[ii].IsWeakEnemy()) {
						calc = 99;		//雑魚敵は後回し
					}
					if (m_bPrioritySlime == true && BattleFlowComponent.UnitDataArray[ii].bSlime == true) {
						calc -= 6;
					}
				}
				if (calc < tVal) {
					tVal = calc;
					tOffset = ii;
				}
			}
		}
		return tOffset;
	}
	
	//回復対象決め
	public int SetHealTarget()
	{
		int	ii;
		int mx = nPosX;
		int mz = nPosZ;
		int tOffset = -1;
		int tVal = 100;
		int calc;

		for (ii=0; ii<Defs.UNIT_DATA_MAX; ii++) {
			if (BattleFlowComponent.UnitDataArray[ii].nType == UNIT_TYPE.vacant) { continue; }
			if (BattleFlowComponent.UnitDataArray[ii].isHideUnit() == true) { continue; }
			if (BattleFlowComponent.UnitDataArray[ii].bSlime == true || BattleFlowComponent.UnitDataArray[ii].nSlimedType > 0) { continue; }
			if (algoType == ALGO_TYPE.bossheal) {
				if (m_nAlgoBossOffs == BattleFlowComponent.UnitDataArray[ii].m_nBattleInfoOffs) {
					tOffset = ii;
				}
			} else {
				// Integer percent of HP missing; it relies on nMAXHP being nonzero for every
				// listed unit.
				int damageRate = 100 - 100 * BattleFlowComponent.UnitDataArray[ii].nHP / BattleFlowComponent.UnitDataArray[ii].nMAXHP;
				if (damageRate > Defs.EXEC_HEAL_HPRATE || m_nAlgoBossOffs == BattleFlowComponent.UnitDataArray[ii].m_nBattleInfoOffs) {
					calc = Mathf.Abs(BattleFlowComponent.UnitDataArray[ii].nPosX - mx) + Mathf.Abs(BattleFlowComponent.UnitDataArray[ii].nPosZ - mz);
					if (BattleFlowComponent.UnitDataArray[ii].nHP * 3 < BattleFlowComponent.UnitDataArray[ii].nMAXHP) {	//HPが33%未満なら優先
						calc--;
					}
					if (BattleFlowComponent.UnitDataArray[ii].nHP * 2 / 3 < BattleFlowComponent.UnitDataArray[ii].nMAXHP) {
						calc--;
					}
					// Healing itself scores 2 worse, so the unit prefers allies at equal need.
					if (ii == myOffs) {	//自分自身には回復しづらいようにする
						calc += 2;
					}
					// A damaged boss jumps ahead by 10 and an undamaged one falls back by 10.
					if (m_nAlgoBossOffs == BattleFlowComponent.UnitDataArray[ii].m_nBattleInfoOffs) {	//司令塔のユニットを特別に扱う
						if (damageRate > Defs.EXEC_HEAL_HPRATE) {
							calc -= 10;
						} else {
							calc += 10;
						}
					}
					if (calc < tVal) {
						tVal = calc;
						tOffset = ii;
					}
				}
			}
		}
		return tOffset;
	}

	//憑依対象決め
	public int SetPossessionTarget()
	{
		int ii, mx, mz;
		int tOffset = -1;
		int tVal = 100;
	
		bool bESlime = (nType == UNIT_TYPE.e_slime) ? true : false;
		
		mx = nPosX;
		mz = nPosZ;
		for (ii=0; ii<Defs.UNIT_DATA_MAX; ii++) {
			if (ii == myOffs) { continue; }
			if (BattleFlowComponent.UnitDataArray[ii].nType == UNIT_TYPE.vacant) { continue; }
			if (BattleFlowComponent.UnitDataArray[ii].isHideUnit() == true) { continue; }
			if (BattleFlowComponent.UnitDataArray[ii].IsPossessionTargetUnit(bESlime)) {
				int calc = Mathf.Abs(BattleFlowComponent.UnitDataArray[ii].nPosX - mx) + Mathf.Abs(BattleFlowComponent.UnitDataArray[ii].nPosZ - mz);
				if (calc < tVal) {
					tVal = calc;
					tOffset = ii;
				}
			}
		}
		return tOffset;
	}
	
	//──────────────────────────────
	//敵ユニット自己判断（アルゴリズムタイプ判断等）
	//──────────────────────────────
	public void SetAlgoData_wait()
	{
		nAlgoUnitAttackUnitOffs = -1;
		nAlgoUnitMoveX = nPosX;
		nAlgoUnitMoveZ = nPosZ;
		bAlgoUnitMove = false;
	}
	
	public void ChangeAlgoType(ALGO_TYPE type)
	{
		algoType = type;
		if (type == ALGO_TYPE.active) {
			// Once active, the scheduled turn change is cancelled by setting the turn to -1.
			algoChangeTurn = -1;	//自発的に行動するようになったら指定ターンでの変化は行わない
		}
	}
		
	//指定座標に他ユニットの有無を確認する
	public bool IsExistAnotherUnit(int x, int z)
	{
		int targetOffs;
		targetOffs = BattleFieldComponent.nCurrentFieldUnitOffs[z][x];
		return (targetOffs >= 0 && targetOffs != myOffs) ? true : false;
	}
	
	//自勢力ユニットが指定位置にいるか
	public bool IsExistAllyUnit(int x, int z)
	{
		//変なxz座標が設定されるのを防ぐ
		if (BattleFieldComponent.IsBlockInField(x, z) == false) { return false; }

		int targetOffs;
		targetOffs = BattleFieldComponent.nCurrentFieldUnitOffs[z][x];
		if (targetOffs == -1) { return false; }
		// This unit's own tile counts as an ally tile, since IsSameSideUnit is true for itself.
		return IsSameSideUnit(targetOffs);
	}
	
	//敵ユニットが指定位置にいるか
	public bool IsExistEnemyUnit(int x, int z)
	{
		//変なxz座標が設定されるのを防ぐ
		if (BattleFieldComponent.IsBlockInField(x, z) == false) { return false; }
		
		int targetOffs;
		targetOffs = BattleFieldComponent.nCurrentFieldUnitOffs[z][x];
		if (targetOffs == -1 || targetOffs == myOffs) { return false; }
		return (IsSameSideUnit(targetOffs) == true) ? false : true;
	}
	
	//敵ユニットが指定位置にいるか（高さ指定版）
	public bool IsExistEnemyUnit_H(int x, int z, int maxY)
	{
		//変なxz座標が設定されるのを防ぐ
		if (BattleFieldComponent.IsBlockInField(x, z) == false) { return false; }
		if (BattleFieldComponent.GetPosY(x, z) > maxY) { return false; }
		
		int targetOffs;
		targetOffs = BattleFieldComponent.nCurrentFieldUnitOffs[z][x];
		if (targetOffs == -1 || targetOffs == myOffs) { return false; }
		return (IsSameSideUnit(targetOffs) == true) ? false : true;
	}
	
	//移動ポイントマップを作成する（位置決め）
	public void MakeAlgoPointTable2Pos(int tx, int tz)
	{
		int ii;
		int jj;
		int calc;
		for (ii=0; ii<BattleFieldComponent.nFieldSize_X; ii++) {
			for (jj=0; jj<BattleFieldComponent.nFieldSize_Z; jj++) {
				BattleFieldComponent.nAlgoPointTable[jj][ii] = BattleFieldComponent.nMovePointTable[jj][ii];
				if (BattleFieldComponent.nAlgoPointTable[jj][ii] >= 0) {
					//移動場所にユニットが居る場合の処理
					if (IsExistAnotherUnit(ii, jj) == true) {
						BattleFieldComponent.nAlgoPointTable[jj][ii] = -1;
					} else {
						calc = Mathf.Abs(ii - tx) + Mathf.Abs(jj - tz);
						BattleFieldComponent.nAlgoPointTable[jj][ii] = 1000 - calc;
					}
				}
			}
		}
	}
	
	//移動ポイントマップを作成する（旗）
	public void MakeAlgoPointTable2Flag()
	{
		int ii, jj;
		int calc;
		int point;
		int bestPoint;
		int ax = nPosX;
		int az = nPosZ;
		int myAreaId = GetFieldAreaID();

		//近くて空いている旗タイルを目標にする
		bestPoint = -1;
		for (ii=0; ii<BattleFieldComponent.nFieldSize_X; ii++) {
			for (jj=0; jj<BattleFieldComponent.nFieldSize_Z; jj++) {
				point = -1;
				if (BattleFieldComponent.nFieldType[jj][ii] == 2) {
					calc = Mathf.Abs(ii - nPosX) + Mathf.Abs(jj - nPosZ);
					point = 1000 - calc;
					if (BattleFieldComponent.nCurrentFieldUnitOffs[jj][ii] == -1) {
						point += 16;
					}
					int flagAreaId = BattleFieldComponent.GetFieldAreaID(ii, jj);
					if (flagAreaId > (myAreaId + 1)) {
						point -= 17;	//他地帯の旗は優先度を下げる
					}
				}
				if (bestPoint < point) {
					bestPoint = point;
					ax = ii;
					az = jj;
				}
			}
		}
		MakeAlgoPointTable2Pos(ax, az);
	}
	
	//移動目標指定を解除する
	public void ResetAlgoTargetPos()
	{
		m_nAlgoTargetRX = -1;
		m_nAlgoTargetRZ = -1;
		m_nAlgoTargetX = -1;
		m_nAlgoTargetZ = -1;
	}
	
	//攻撃対象への移動ポイントマップを作成する
	public bool MakeAlgoPointTable2AttackUnit()
	{
		int ii, jj;
		int calc;
		bool bAttackableExist = false;
		
		// A relative target is cancelled once the unit reaches or passes it; cancelling the X
		// bound also clears the Z target, and the Z bound clears the X target.
		if (m_nAlgoTargetRX != -1) {		//相対方向指定でランダム行動中
			if (m_bAlgoTargetRX_Large == true) {
				if (nPosX >= m_nAlgoTargetRX) {
					//この範囲を超えたら解除
					m_nAlgoTargetRX = -1;
					m_nAlgoTargetZ = -1;
				}
			} else {
				if (nPosX <= m_nAlgoTargetRX) {
					//この範囲を超えたら解除
					m_nAlgoTargetRX = -1;
					m_nAlgoTargetZ = -1;
				}
			}
		}
		if (m_nAlgoTargetRZ != -1) {		//相対方向指定でランダム行動中
			if (m_bAlgoTargetRZ_Large == true) {
				if (nPosZ >= m_nAlgoTargetRZ) {
					//この範囲を超えたら解除
					m_nAlgoTargetRZ = -1;
					m_nAlgoTargetX = -1;
				}
			} else {
				if (nPosZ <= m_nAlgoTargetRZ) {
					//この範囲を超えたら解除
					m_nAlgoTargetRZ = -1;
					m_nAlgoTargetX = -1;
				}
			}
		}
		
		int targetOffs;
		
		int point = 0;
		
		for (ii=0; ii<BattleFieldComponent.nFieldSize_X; ii++) {
			for (jj=0; jj<BattleFieldComponent.nFieldSize_Z; jj++) {
				BattleFieldComponent.nAlgoPointTable[jj][ii] = BattleFieldComponent.nMovePointTable[jj][ii];
				
				//担当地帯より手前には移動しない
				if (algoType == ALGO_TYPE.area || algoType == ALGO_TYPE.areafix) {
					if (BattleFieldComponent.GetFieldAreaID(ii, jj) < algoSub) {
						BattleFieldComponent.nAlgoPointTable[jj][ii] = -1;
					}
				}

				//攻撃可能判定
				if (BattleFieldComponent.nAlgoPointTable[jj][ii] < 0) { continue; }

				// Free tiles take the score BattleFlow reports for the best target from there; 0
				// means no target. Occupied tiles get -1, so they can never be chosen.
				if (IsExistAnotherUnit(ii, jj) == false) {
					if (m_bPossessionMode == true) {
						//憑依モードなら憑依対象を探す
						targetOffs = BattleFlowComponent.GetUnitOffsCanPossessionFrom(myOffs, ii, jj, ref point);
					} else {
						targetOffs = BattleFlowComponent.GetUnitOffsCanAttackFrom(myOffs, ii, jj, ref point);
					}
					//タイルに移動しても攻撃対象がいない場合、採用しない
					if (targetOffs == -1) {
						point = 0;
					} else {
						bAttackableExist = true;
					}
				} else {
					//ユニットがいる場合は採用しない
					point = -1;
				}
				BattleFieldComponent.nAlgoPointTable[jj][ii] = point;
			}
		}
		
		//もし攻撃対象が移動範囲内に存在した場合、その行動のみの候補にする
		if (bAttackableExist == true) {
			// Being in range of a target wakes waiting and area-fixed units and their groups, and
			// turns a waiting possessor into an active one.
			if (algoType == ALGO_TYPE.wait) {
				ChangeAlgoType(ALGO_TYPE.active);
				if (m_nGroupID >= 0) { BattleFlowComponent.CheckGroupUnitActivate(m_nGroupID, false); }
			} else if (algoType == ALGO_TYPE.areafix) {
				ChangeAlgoType(ALGO_TYPE.area);
				if (m_nGroupID >= 0) { BattleFlowComponent.CheckGroupUnitActivate(m_nGroupID, false); }
			} else if (algoType == ALGO_TYPE.possession_wait) {
				ChangeAlgoType(ALGO_TYPE.possession);
			}
		
		} else {
			//対象がいない場合は、目的への距離で表を作る
			if (algoType == ALGO_TYPE.area && m_bFarAttacked == true) {
				ChangeAlgoType(ALGO_TYPE.active);
				if (m_nGroupID >= 0) { BattleFlowComponent.CheckGroupUnitActivate(m_nGroupID, true); }
				return true;
			} else if (algoType == ALGO_TYPE.active || algoType == ALGO_TYPE.area || algoType == ALGO_TYPE.possession) {
				//目標とする相手を決める
				if (m_bPossessionMode == true) {
					targetOffs = SetPossessionTarget();
				} else {
					targetOffs = SetAttackTarget();
				}
				if (targetOffs >= 0) {
					int tempX, tempZ;
					tempX = BattleFlowComponent.UnitDataArray[targetOffs].nPosX;
					tempZ = BattleFlowComponent.UnitDataArray[targetOffs].nPosZ;
					// On stage 55, a target in area 2 or beyond is replaced by a fixed waypoint
					// chosen from the unit's own position.
					if (BattleInfoTable.m_nCurrentBattleInfoID == Defs.BATTLEINFOID_NORMAL_55 || BattleInfoTable.m_nCurrentBattleInfoID == Defs.BATTLEINFOID_CHALLENGE_55) {
						//目標が奥の地帯にいる場合は経由地点を目標にする
						int targetAreaId = BattleFieldComponent.GetFieldAreaID(tempX, tempZ);
						if (targetAreaId >= 2) {
							if (nPosX >= 6) {
								tempX = 4;
								tempZ = 8;
							} else if (nPosZ >= 7) {
								tempX = 4;
								tempZ = 5;
							}
						}
					}
					
					for (ii=0; ii<BattleFieldComponent.nFieldSize_X; ii++) {
						for (jj=0; jj<BattleFieldComponent.nFieldSize_Z; jj++) {
							if (BattleFieldComponent.nAlgoPointTable[jj][ii] >= 0) {
								calc = Mathf.Abs(ii - tempX) + Mathf.Abs(jj - tempZ);
								// Approach score is 100 minus distance to the target. A matching
								// column or row target adds 100, and active and possession units
								// lose 1 on their own tile so they keep moving at a tie.
								BattleFieldComponent.nAlgoPointTable[jj][ii] = 100 - calc;
								if (m_nAlgoTargetX == ii) { BattleFieldComponent.nAlgoPointTable[jj][ii] += 100; }		//特定方向への移動ならその方向に進む
								if (m_nAlgoTargetZ == jj) { BattleFieldComponent.nAlgoPointTable[jj][ii] += 100; }		//特定方向への移動ならその方向に進む
								if (algoType == ALGO_TYPE.active || algoType == ALGO_TYPE.possession) {					//その場に留まりにくくする
									if (ii == nPosX && jj == nPosZ) { BattleFieldComponent.nAlgoPointTable[jj][ii]--; }
								}
							}
						}
					}
				} else {
					//その場に留まる
					BattleFieldComponent.nAlgoPointTable[nPosZ][nPosX] = 100;
				}
			} else {
				//その場に留まる
				BattleFieldComponent.nAlgoPointTable[nPosZ][nPosX] = 100;
			}
		}
		return false;
	}
	
	//回復対象への移動ポイントマップを作成する
	public void MakeAlgoPointTable2HealUnit()
	{
		int ii, jj;
		int calc;
		int targetOffs;
		int point = 0;
		
		bool bHealableExist = false;
		
		//まずは行動を選択
		for (ii=0; ii<BattleFieldComponent.nFieldSize_X; ii++) {
			for (jj=0; jj<BattleFieldComponent.nFieldSize_Z; jj++) {
				BattleFieldComponent.nAlgoPointTable[jj][ii] = BattleFieldComponent.nMovePointTable[jj][ii];
				
				//回復可能判定
				if (BattleFieldComponent.nAlgoPointTable[jj][ii] >= 0) {
					if (IsExistAnotherUnit(ii, jj) == false) {
						targetOffs = BattleFlowComponent.GetUnitOffsCanHealFrom(myOffs, ii, jj, ref point);
						//タイルに移動しても回復対象がいない場合、採用しない
						if (targetOffs == -1) {
							point = 0;
						} else {
							bHealableExist = true;
						}
					} else {
						//ユニットがいる場合は採用しない
						point = -1;
					}
					BattleFieldComponent.nAlgoPointTable[jj][ii] = point;
				}
			}
		}
		
		//もし回復対象が移動範囲内に存在した場合、その行動のみの候補にする
		if (bHealableExist == true) {
			//なにもない
		} else {
			//対象がいない場合は、目的への距離で表を作る			
			targetOffs = SetHealTarget();
			if (targetOffs >= 0) {
				int tempX, tempZ;
				tempX = BattleFlowComponent.UnitDataArray[targetOffs].nPosX;
				tempZ = BattleFlowComponent.UnitDataArray[targetOffs].nPosZ;
				
				for (ii=0; ii<BattleFieldComponent.nFieldSize_X; ii++) {
					for (jj=0; jj<BattleFieldComponent.nFieldSize_Z; jj++) {
						if (BattleFieldComponent.nAlgoPointTable[jj][ii] >= 0) {
							calc = Mathf.Abs(ii - tempX) + Mathf.Abs(jj - tempZ);
							BattleFieldComponent.nAlgoPointTable[jj][ii] = 100 - calc;
							//隣接しているならその場に留まる
							if (ii == nPosX && jj == nPosZ && calc == 1) { BattleFieldComponent.nAlgoPointTable[jj][ii]++; }
						}
					}
				}
			} else {
				//その場に留まる
				BattleFieldComponent.nAlgoPointTable[nPosZ][nPosX] = 100;
			}
		}
	}

	/// <summary>
	/// First enemy adjacent to (x,z), checked in the order +X, -X, +Z, -Z within attack height.
	/// Offsets out of range, vacant, hidden or invisible units give -1.
	/// </summary>
	public int GetAttackableUnitAround(int x, int z)
	{
		int maxY = GetAttackableHeightXZ(x, z);
		
		int targetOffs = -1;
		
		if (IsExistUnitTarget(x + 1, z, UNIT_TARGET.enemy, maxY)) { targetOffs = BattleFieldComponent.nCurrentFieldUnitOffs[z][x+1]; }
		else if (IsExistUnitTarget(x - 1, z, UNIT_TARGET.enemy, maxY)) { targetOffs = BattleFieldComponent.nCurrentFieldUnitOffs[z][x-1]; }
		else if (IsExistUnitTarget(x, z + 1, UNIT_TARGET.enemy, maxY)) { targetOffs = BattleFieldComponent.nCurrentFieldUnitOffs[z+1][x]; }
		else if (IsExistUnitTarget(x, z - 1, UNIT_TARGET.enemy, maxY)) { targetOffs = BattleFieldComponent.nCurrentFieldUnitOffs[z-1][x]; }
		
		if (targetOffs >= 0) {
			if (targetOffs >= Defs.UNIT_DATA_MAX) {
				targetOffs = -1;
			} else if (BattleFlowComponent.UnitDataArray[targetOffs].nType == UNIT_TYPE.vacant) {
				targetOffs = -1;
			} else if (BattleFlowComponent.UnitDataArray[targetOffs].isHideUnit() == true) {
				targetOffs = -1;
			} else if (BattleFlowComponent.UnitDataArray[targetOffs].isInvisibleUnit() == true) {
				targetOffs = -1;
			}
		}
		
		return targetOffs;
	}

	//敵ユニットの自己判断処理
	
	public void SetAlgoData()
	{
		int ii, jj;
		int bestPoint = 0;
		int nValue = 0;

		//指定ターンでチェンジ発動
		if (BattleFlowComponent.m_nCurrentTurnNo == algoChangeTurn) {
			algoType = nextAlgoType;
		}

		//目標地点に到着した時
		if (algoType == ALGO_TYPE.point && nPosX == m_nAlgoTargetX && nPosZ == m_nAlgoTargetZ) {
			algoType = (ALGO_TYPE)algoSub;
			if (algoType == ALGO_TYPE.area) {	//area指定は現在地を認識してパラメータセットする
				algoSub = BattleFieldComponent.GetFieldAreaID(nPosX, nPosZ);
			}
			m_nAlgoTargetX = -1;
			m_nAlgoTargetZ = -1;
			SetUnitLookDir((DIR)m_nAlgoTargetRX);
		}
		
		nAlgoUnitAttackUnitOffs = -1;
		nAlgoProcessStep = 0;
		fAlgoProcessCounter = 0.0f;
		SetUnitAction(UNIT_ACTION.algo_movesel);		//プレイヤーの代わりにカーソルを移動する振りを作る
		
		// Adhesive, neutral and naked units skip the AI and just wait.
		switch (m_nStatus) {			//状態異常参照
			case UNIT_STATUS.adhesive:	//粘着
			case UNIT_STATUS.neutral:	//懐柔
				SetAlgoData_wait();
				break;
			default:
				if (m_bNaked == true) {
					SetAlgoData_wait();
					break;
				}
				
				bool bHalo = false;
				m_bPossessionMode = false;
				switch (algoType) {
					case ALGO_TYPE.heal:
					case ALGO_TYPE.bossheal:
						//回数上限なら旗を目指す
						if (nAttackCountMax > 0 && nAttackCount >= nAttackCountMax) {
							MakeAlgoPointTable2Flag();
							bHalo = true;
							if (algoType == ALGO_TYPE.bossheal) {
								algoType = ALGO_TYPE.heal;
							}
						} else {
							//回復型の配置処理
							MakeAlgoPointTable2HealUnit();
						}
						break;
					case ALGO_TYPE.active:
					case ALGO_TYPE.area:
					case ALGO_TYPE.areafix:
					case ALGO_TYPE.wait:
						//回数上限なら旗を目指す
						if (nAttackCountMax > 0 && nAttackCount >= nAttackCountMax) {
							if (algoType == ALGO_TYPE.area) {
								algoType = ALGO_TYPE.active;
							}
							MakeAlgoPointTable2Flag();
							bHalo = true;
						} else {
							//攻撃型の配置処理
							if (MakeAlgoPointTable2AttackUnit()) {
								MakeAlgoPointTable2AttackUnit();		//行動タイプが変わったので作り直す
							}
						}
						break;
					case ALGO_TYPE.possession:
					case ALGO_TYPE.possession_wait:
						//移動テーブル作る前に、自分が憑依モードか判定
						m_bPossessionMode = BattleFlowComponent.IsExistPossessionTarget(nType == UNIT_TYPE.e_slime);
						//攻撃型の配置処理
						MakeAlgoPointTable2AttackUnit();
						break;
					//目標ポイント
					case ALGO_TYPE.point:
						MakeAlgoPointTable2Pos(m_nAlgoTargetX, m_nAlgoTargetZ);
						bHalo = true;
						break;
					default:
						// Other algos stay where they are and attack whatever is in reach, without
						// scanning the table.
						SetAlgoData_wait();
						//その場から攻撃可能なユニットを確保
						nAlgoUnitAttackUnitOffs = BattleFlowComponent.GetUnitOffsCanAttackFrom(myOffs, nPosX, nPosZ, ref nValue);
						return;
				}
				
				//ポイントマップから最適な位置を取得する
				bestPoint = -1;
				for (ii=0; ii<BattleFieldComponent.nFieldSize_X; ii++) {
					for (jj=0; jj<BattleFieldComponent.nFieldSize_Z; jj++) {
						// Strictly higher scores always win. Ties are resolved below, and -1 is
						// the floor, so tiles marked -1 are never picked.
						if (bestPoint < BattleFieldComponent.nAlgoPointTable[jj][ii]) {
							bestPoint = BattleFieldComponent.nAlgoPointTable[jj][ii];
							nAlgoUnitMoveX = ii;
							nAlgoUnitMoveZ = jj;
						} else if (bestPoint == BattleFieldComponent.nAlgoPointTable[jj][ii]) {
							//同点の場合は偏りが出ないようにランダムで選ぶ
							bool bTakeLater = (UnityEngine.Random.Range(0, 2) == 1) ? true : false;
							// Training stages 1 and 2 use a fixed tie rule so they play out the
							// same way each time.
							if (BattleInfoTable.m_nCurrentBattleInfoID == 1) {
								bTakeLater = true;		//訓練マップは後の候補を採用
							} else if (BattleInfoTable.m_nCurrentBattleInfoID == 2) {
								bTakeLater = false;	//訓練マップは先の候補を採用
							} else {
								// Otherwise a later tie is taken whenever its height plus 2
								// exceeds the current pick's height, which includes every case
								// where it is higher. Example: heights 3 against 4 take the later
								// tile, and 1 against 4 fall back to the coin flip.
								if (BattleFieldComponent.GetPosY(ii, jj) + 2 > BattleFieldComponent.GetPosY(nAlgoUnitMoveX, nAlgoUnitMoveZ)) { bTakeLater = true; }
							}
							if (bTakeLater == true) {
								bestPoint = BattleFieldComponent.nAlgoPointTable[jj][ii];
								nAlgoUnitMoveX = ii;
								nAlgoUnitMoveZ = jj;
							}
						}
					}
				}
				// When nothing scored, the unit stays.
				if (bestPoint == -1) {
					nAlgoUnitMoveX = nPosX;
					nAlgoUnitMoveZ = nPosZ;
				}
				
				//移動するかどうかをチェックする
				bAlgoUnitMove = (nAlgoUnitMoveZ != nPosZ || nAlgoUnitMoveX != nPosX);
				
				//攻撃対象確保
				if (!bHalo) {
					if (algoType == ALGO_TYPE.heal || algoType == ALGO_TYPE.bossheal) {
						nAlgoUnitAttackUnitOffs = BattleFlowComponent.GetUnitOffsCanHealFrom(myOffs, nAlgoUnitMoveX, nAlgoUnitMoveZ, ref nValue);
					} else if (m_bPossessionMode == true) {
						nAlgoUnitAttackUnitOffs = BattleFlowComponent.GetUnitOffsCanPossessionFrom(myOffs, nAlgoUnitMoveX, nAlgoUnitMoveZ, ref nValue);
						// A possessor with nobody to possess from its chosen tile falls back to
						// attacking an adjacent enemy.
						if (nAlgoUnitAttackUnitOffs == -1) {	//憑依対象がいない場合は隣接する攻撃対象を探す
							m_bPossessionMode = false;
							nAlgoUnitAttackUnitOffs = GetAttackableUnitAround(nAlgoUnitMoveX, nAlgoUnitMoveZ);
						}
					} else {
						nAlgoUnitAttackUnitOffs = BattleFlowComponent.GetUnitOffsCanAttackFrom(myOffs, nAlgoUnitMoveX, nAlgoUnitMoveZ, ref nValue);
					}
				}
				
				SetUnitAction(UNIT_ACTION.algo_movesel);
				break;
		}
	}
	
	
	//敵ユニットAI × 攻撃実行系
	public void SetAlgoProcess_attack()
	{
		if (nAlgoUnitAttackUnitOffs == -1) {
			//攻撃対象がいない
			BattleFlowComponent.EndCurrentUnitAction(false);
		} else {
			BattleFieldComponent.MakeUnitBlockTable_attack(myOffs, false);
			BattleFlowComponent.SetActionStep(ACTION_STEP.attack_sel);
			BattleFieldComponent.DispUnitCursor(myOffs);
			SetUnitAction(UNIT_ACTION.algo_attacksel);
		}
	}
	
	/// <summary>
	/// Paces the enemy's fake cursor. Move selection waits 1 second, then moves or goes straight to
	/// attack. Attack selection waits 0.5 seconds, points the cursor, and starts the attack once
	/// the same counter passes 1 second. Every wait shrinks in high speed and debug rapid modes.
	/// </summary>
	private void UpdateUnitAlgo()
	{
		fAlgoProcessCounter += Time.deltaTime;
		int	cursorX;
		float waitTime;
		
		if (nUnitAction == UNIT_ACTION.algo_movesel) {
			waitTime = 1.0f;
			if (BattleFlowComponent.DebugHandlerComponent.bDebugRapid == true) {
				waitTime = 0.1f;
			} else if (GameData.m_bHighSpeedMode == true) {
				waitTime = 0.5f;
			}
			
			if (fAlgoProcessCounter > waitTime) {
				//移動先カーソルを一瞬表示
				if (bAlgoUnitMove == true) {
					//移動
					BattleFieldComponent.SetMapCursor(nAlgoUnitMoveX, nAlgoUnitMoveZ, false);
					// After the move, the waitturn branch of UpdateUnit calls
					// SetAlgoProcess_attack for enemy units, which continues the sequence.
					StartUnitMove(nAlgoUnitMoveX, nAlgoUnitMoveZ);
				} else {
					SetAlgoProcess_attack();
				}
				fAlgoProcessCounter = 0.0f;
				nAlgoProcessStep = 0;
			}
		} else if (nUnitAction == UNIT_ACTION.algo_attacksel) {
			if (nAlgoProcessStep == 0) {
				waitTime = 0.5f;
				if (BattleFlowComponent.DebugHandlerComponent.bDebugRapid == true) {
					waitTime = 0.1f;
				} else if (GameData.m_bHighSpeedMode == true) {
					waitTime = 0.25f;
				}
				
				if (fAlgoProcessCounter > waitTime) {
					//対象位置にカーソル
					cursorX = BattleFlowComponent.UnitDataArray[nAlgoUnitAttackUnitOffs].nPosX;
					int cursorZ = BattleFlowComponent.UnitDataArray[nAlgoUnitAttackUnitOffs].nPosZ;
					// Splash attackers point the cursor at the centre tile BattleFlow chooses,
					// which may differ from the target's own tile.
					if (nAttackRange > 1) {
						BattleFlowComponent.GetRangeAttackPos(myOffs, nPosX, nPosZ, nAlgoUnitAttackUnitOffs, ref cursorX, ref cursorZ);
					}
					BattleFieldComponent.SetMapCursor(cursorX, cursorZ, false);
					nAlgoProcessStep = 1;
				}
			} else if (nAlgoProcessStep == 1) {
				waitTime = 1.0f;
				if (BattleFlowComponent.DebugHandlerComponent.bDebugRapid == true) {
					waitTime = 0.1f;
				} else if (GameData.m_bHighSpeedMode == true) {
					waitTime = 0.5f;
				}

				if (fAlgoProcessCounter > waitTime) {
					//攻撃開始
					BattleFlowComponent.StartUnitAttackProcess();
				}
			}
		}
	}

	//戦闘対象として設定されているかのチェック
	public void SetBattleDone()
	{
		if (m_bBattleDone) { return; }
		m_bBattleDone = true;
		
		if (IsEnemyUnit() == true) {
			//自身を司令塔とするユニットを行動させる
			for (int ii=0; ii<Defs.UNIT_DATA_MAX; ii++) {
				if (BattleFlowComponent.UnitDataArray[ii].nType == UNIT_TYPE.vacant) { continue; }
				if (BattleFlowComponent.UnitDataArray[ii].m_nAlgoBossOffs == this.m_nBattleInfoOffs) {	//配置情報オフセットを参照
					if (BattleFlowComponent.UnitDataArray[ii].algoType != ALGO_TYPE.heal && BattleFlowComponent.UnitDataArray[ii].algoType != ALGO_TYPE.bossheal) {
						if (BattleFlowComponent.UnitDataArray[ii].algoType == ALGO_TYPE.possession_wait) {
							BattleFlowComponent.UnitDataArray[ii].ChangeAlgoType(ALGO_TYPE.possession);
						} else {
							BattleFlowComponent.UnitDataArray[ii].ChangeAlgoType(ALGO_TYPE.active);
						}
					}
				}
			}
			
			if (algoType == ALGO_TYPE.wait || algoType == ALGO_TYPE.fix) {
				ChangeAlgoType(ALGO_TYPE.active);
				if (m_nGroupID >= 0) { BattleFlowComponent.CheckGroupUnitActivate(m_nGroupID, false); }
			} else if (algoType == ALGO_TYPE.areafix) {
				ChangeAlgoType(ALGO_TYPE.area);
				if (m_nGroupID >= 0) { BattleFlowComponent.CheckGroupUnitActivate(m_nGroupID, false); }
			} else if (algoType == ALGO_TYPE.possession_wait) {
				ChangeAlgoType(ALGO_TYPE.possession);
			}
		}
	}
	
	//──────────────────────────────
	//移動実行
	//──────────────────────────────		

	//移動ステップごとの目的座標等を定義する
	private void StartUnitMoveSub()
	{
		int	x, z;
		x = nUnitMovePosArrayX[nUnitMoveStep - nCurrentUnitMoveStep - 1];
		z = nUnitMovePosArrayZ[nUnitMoveStep - nCurrentUnitMoveStep - 1];
		
		// Equal heights walk. Different heights jump over 0.5 seconds, with the arc peaking 0.05
		// above the higher end and the shadow hidden during the jump.
		if (BattleFieldComponent.nFieldHeight[z][x] == BattleFieldComponent.nFieldHeight[nPosZ][nPosX]) {
			SetUnitAction(UNIT_ACTION.walk);
			fUnitMoveTime = fUnitMoveBaseTime_Walk;
		} else {
			SetUnitAction(UNIT_ACTION.jump);
			fUnitMoveStartY = unitObj.transform.localPosition.y;
			fUnitMoveTargetY = BattleFieldComponent.GetFieldHeight(x, z) + objectHeight;
			if (fUnitMoveTargetY > fUnitMoveStartY) {
				fUnitMoveTopY = fUnitMoveTargetY + 0.05f;
			} else {
				fUnitMoveTopY = fUnitMoveStartY + 0.05f;
			}
			shadow.SetActive(false);
			fUnitMoveTime = 0.5f;
			AudioHandler.se.PlayOneShot(SEID.jump, 0.5f);
		}
		if (BattleFlowComponent.DebugHandlerComponent.bDebugRapid == true) {
			fUnitMoveTime = fUnitMoveTime * 0.1f;
		} else if (GameData.m_bHighSpeedMode == true) {
			fUnitMoveTime = fUnitMoveTime * 0.5f;
		}

		// Facing must be set before SetUnitPos, because SetUnitDir compares the tile with the
		// current grid position. From here on the grid position already holds the step's tile
		// while the object is still animating toward it.
		SetUnitDir(x, z);
		
		SetUnitPos(x, z);
		fUnitMoveStartX = unitObj.transform.localPosition.x;
		fUnitMoveStartZ = unitObj.transform.localPosition.z;
		fUnitMoveTargetX = BattleFieldComponent.GetFieldPosX(x);
		fUnitMoveTargetZ = BattleFieldComponent.GetFieldPosZ(z);
		fUnitMoveCounter = 0.0f;
	}
	
	//移動実行
	public void StartUnitMove(int x, int z)
	{
		BattleFlowComponent.ActionButtonComponent.InitButtons();
		BattleFlowComponent.SetUnitMoving(true);
		BattleFieldComponent.EraseUnitBlock();
		BattleFieldComponent.EraseMapCursor();
		BattleFieldComponent.EraseUnitCursor();
		
		//移動先のフィールド情報を更新しておく
		BattleFieldComponent.nCurrentFieldUnitOffs[z][x] = myOffs;
		BattleFieldComponent.nCurrentFieldUnitOffs[nPosZ][nPosX] = -1;
		
		//ワープの場合は特殊処理
		if (m_nAbility == ABILITY_TYPE.warp) {
			StartUnitWarp(x, z);
			return;
		}
		
		//移動先から移動力テーブルを逆にたどって経路を求める
		int ix = x;		//ルート探索中の座標
		int iz = z;		//ルート探索中の座標
		int i;		//隣接マスの移動力
		int j;		//採用した隣接マスの移動力
		int m;		//現在マスの移動力
		int h1;		//現在マスの高さ
		int nx = 0;	//採用した隣接マスX座標
		int nz = 0;	//採用した隣接マスZ座標

		//変数初期化
		nUnitMovePosArrayX[0] = x;
		nUnitMovePosArrayZ[0] = z;

		int step = 1;
		// Each step back picks a neighbour whose move value is exactly one higher and whose height
		// allows the climb back; the last match in the order -Z, +Z, -X, +X wins. The walk stops
		// at the tile holding the full nMove, which is the start tile and is not stored. Example:
		// nMove 3 with the destination at 1 stores the destination and the tile at 2, giving two
		// steps.
		while(true) {
			j = -1;
			m = BattleFieldComponent.GetMoveTableValue(ix, iz);
			h1 = BattleFieldComponent.GetPosY(ix, iz);
			
			//4方向の移動力テーブルの値を取る
			i = BattleFieldComponent.GetMoveTableValue(ix, iz - 1);
			if ((m + 1 == i) && (BattleFieldComponent.GetPosY(ix, iz - 1) >= h1 - nMoveHeight)) {
				j = i;
				nx = ix;
				nz = iz - 1;
			}
			i = BattleFieldComponent.GetMoveTableValue(ix, iz + 1);
			if ((m + 1 == i) && (BattleFieldComponent.GetPosY(ix, iz + 1) >= h1 - nMoveHeight)) {
				j = i;
				nx = ix;
				nz = iz + 1;
			}
			i = BattleFieldComponent.GetMoveTableValue(ix - 1, iz);
			if ((m + 1 == i) && (BattleFieldComponent.GetPosY(ix - 1, iz) >= h1 - nMoveHeight)) {
				j = i;
				nx = ix - 1;
				nz = iz;
			}
			i = BattleFieldComponent.GetMoveTableValue(ix + 1, iz);
			if ((m + 1 == i) && (BattleFieldComponent.GetPosY(ix + 1, iz) >= h1 - nMoveHeight)) {
				j = i;
				nx = ix + 1;
				nz = iz;
			}

			//スタートマスにたどり着いた場合、終了
			if (j == nMove) break;
			// No neighbour qualified, or the path grew past nMove; either way the error is logged
			// and the unit moves along the steps found so far.
			if (j == -1) {
				Debug.LogError("Error:STEP:" + step + " X:" + nx + " Z:" + nz);
				break;
			}
			if (step >= nMove) {
				Debug.LogError("Error2:STEP:" + step + " X:" + nx + " Z:" + nz);
				break;
			}
			nUnitMovePosArrayX[step] = nx;
			nUnitMovePosArrayZ[step] = nz;
			step++;
			ix = nx;
			iz = nz;
		}
		nUnitMoveStep = step;
		
		nCurrentUnitMoveStep = 0;
		StartUnitMoveSub();
		AudioHandler.se.StartWalkSE();
	}
	
	/// <summary>
	/// Advances to the next path step, or finishes the move: waitturn in normal play, wait_event
	/// during conversations, with the flag passed from the backed-up tile to the new one.
	/// </summary>
	public void CheckMoveStep()
	{
		nCurrentUnitMoveStep++;
		if (nCurrentUnitMoveStep >= nUnitMoveStep) {
			if (BattleFlowComponent.nBattleMode == BATTLE_MODE.conv) {
				SetUnitAction(UNIT_ACTION.wait_event);
			} else {
				SetUnitAction(UNIT_ACTION.waitturn);
			}
			if (bOnFlagBack == true) {
				BattleFieldComponent.SlideFlagPos(nBackUpPosX, nBackUpPosZ, false);
			}
			if (bOnFlag == true) {
				BattleFieldComponent.SlideFlagPos(nPosX, nPosZ, true);
			}
			AudioHandler.se.StopWalkSE();
		} else {
			StartUnitMoveSub();
		}
	}
	
	/// <summary>
	/// Warp and teleport share the rise, relocate and land animation in UpdateUnit. Warp ends in
	/// waitturn, so the action continues, while teleport ends in auto_next, which closes the
	/// action.
	/// </summary>
	public void StartUnitWarp(int x, int z)
	{
		SetUnitAction(UNIT_ACTION.warp);	
		m_nWarpTargetX = x;
		m_nWarpTargetZ = z;
		m_fBaseWarpY = unitObj.transform.localPosition.y;
		MainCameraComponent.SetCameraFocusOnMap(nPosX, nPosZ);
		MainCameraComponent.StartMoveCamera(false);
	}
	
	public void StartUnitTeleport(int x, int z)
	{
		SetUnitAction(UNIT_ACTION.teleport);	
		m_nWarpTargetX = x;
		m_nWarpTargetZ = z;
		m_fBaseWarpY = unitObj.transform.localPosition.y;
		MainCameraComponent.SetCameraFocusOnMap(nPosX, nPosZ);
		MainCameraComponent.StartMoveCamera(false);
	}
	
	/// <summary>
	/// Reloads the ability settings for the current type and level. It resets the ability uses,
	/// resist type and capture limit, and recomputes m_bNaked.
	/// </summary>
	public void SetAbilityParam()
	{
		m_nAbility = UnitTypeTable.DataArray[(int)nType].nAbility;
		m_bAbilityCommandType = AbilityParam.GetAbilityParam_IsCommandType(m_nAbility);
		m_nAbilityCountMax = AbilityParam.GetAbilityParam_Count(m_nAbility);
		m_nAbilityLen = AbilityParam.GetAbilityParam_Len(m_nAbility);
		m_nAbilityRange = AbilityParam.GetAbilityParam_Range(m_nAbility);
		m_nAbilityTargetType = AbilityParam.GetAbilityParam_TargetType(m_nAbility);
		m_nAbilityTime = AbilityParam.GetAbilityParam_Time(m_nAbility);
		m_nAbilityRegType = UnitTypeTable.DataArray[(int)nType].nAbilityRegType;
		m_nRegistMagicType = 0;
		m_nOccupyCountMax = 1;
		m_nAbilityCount = 0;
		// The level bonus of type ability_count raises the ability maximum, and for revive units
		// also the capture limit (2 becomes 3).
		if ((UnitTypeTable.DataArray[(int)nType].nLvupBonus == LVBONUS.ability_count) && (nLevel >= UnitTypeTable.DataArray[(int)nType].nLvupBorder)) {
			m_nAbilityCountMax++;
		}
		switch (m_nAbility) {
			case ABILITY_TYPE.revive:				//復活能力1
				m_nOccupyCountMax = 2;
				if ((UnitTypeTable.DataArray[(int)nType].nLvupBonus == LVBONUS.ability_count) && (nLevel >= UnitTypeTable.DataArray[(int)nType].nLvupBorder)) {
					m_nOccupyCountMax++;
				}
				break;
			case ABILITY_TYPE.revive_inf:			//復活能力2
				m_nOccupyCountMax = 0;
				break;
			case ABILITY_TYPE.antimagic:			//防魔能力
				m_nRegistMagicType = 1;
				break;
			case ABILITY_TYPE.magic_defence:		//魔抵能力
				m_nRegistMagicType = 2;
				break;
			default:
				break;
		}
		m_bNaked = false;
		switch (nType) {
			case UNIT_TYPE.underwear_m:
			case UNIT_TYPE.underwear_w:
			case UNIT_TYPE.naked_m:
			case UNIT_TYPE.naked_w:
				m_bNaked = true;
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// Applies the visible and behavioural effect of the current status. Slow cuts movement to 1
	/// and plays wait clips at 0.34 speed. Adhesive plays them at 0.1. Betrayal makes non-healers
	/// active and clears their move targets. Load calls it to restore a saved status.
	/// </summary>
	public void SetUnitStatusSub()
	{
		switch (m_nStatus) {
			case UNIT_STATUS.slow:
				DispStatusMarker(true, 0);
				SetUnitAnimeSpeed(0.34f);
				SetMovePow(1);
				break;
			case UNIT_STATUS.adhesive:
				DispStatusMarker(true, 0);
				SetUnitAnimeSpeed(1.0f / 10.0f);
				break;
			case UNIT_STATUS.neutral:
				DispStatusMarker(true, 0);
				break;
			case UNIT_STATUS.betrayal_L:
				DispStatusMarker(true, 1);
				if (algoType != ALGO_TYPE.heal && algoType != ALGO_TYPE.bossheal) {
					ChangeAlgoType(ALGO_TYPE.active);
				}
				ResetAlgoTargetPos();
				break;
			case UNIT_STATUS.betrayal_M:
				DispStatusMarker(true, 2);
				if (algoType != ALGO_TYPE.heal && algoType != ALGO_TYPE.bossheal) {
					ChangeAlgoType(ALGO_TYPE.active);
				}
				ResetAlgoTargetPos();
				break;
			case UNIT_STATUS.betrayal_K:
				DispStatusMarker(true, 3);
				if (algoType != ALGO_TYPE.heal && algoType != ALGO_TYPE.bossheal) {
					ChangeAlgoType(ALGO_TYPE.active);
				}
				ResetAlgoTargetPos();
				break;
			case UNIT_STATUS.invisible:
				SetDispModeInvisible(true);
				break;
		}
	}

	public void SetUnitStatus(UNIT_STATUS status, int time)
	{
		// Clearing the old status first undoes its effects, such as the slow move cap or
		// invisibility, before the new one applies.
		if (m_nStatus != UNIT_STATUS.normal) {
			ResetUnitStatus();
		}
		m_nStatus = status;
		m_nStatusTurnCounter = time;
		SetUnitStatusSub();
		AudioHandler.se.PlayOneShot(SEID.status_down, 1.0f);
	}

	/// <summary>
	/// Undoes the current status: normal animation speed, type move power for slow, and the quad
	/// shown again for invisible. It always hides the marker and returns to normal.
	/// </summary>
	public void ResetUnitStatus()
	{
		switch (m_nStatus) {
			case UNIT_STATUS.adhesive:
				SetUnitAnimeSpeed(1.0f);
				break;
			case UNIT_STATUS.slow:
				SetUnitAnimeSpeed(1.0f);
				ResetMovePow();
				break;
			case UNIT_STATUS.neutral:
			case UNIT_STATUS.betrayal_L:
			case UNIT_STATUS.betrayal_M:
			case UNIT_STATUS.betrayal_K:
				break;
			case UNIT_STATUS.invisible:
				SetDispModeInvisible(false);
				break;
		}
		DispStatusMarker(false);
		m_nStatus = UNIT_STATUS.normal;
	}

	//ターン開始時の状態異常・変身の経過処理
	public void TurnStartCheck()
	{
		// Statuses set with a turn count of 0 or less are not counted down here, so they last
		// until something else resets them.
		if (m_nStatus != UNIT_STATUS.normal && m_nStatusTurnCounter > 0) {
			m_nStatusTurnCounter--;
			if (m_nStatusTurnCounter == 0) {
				ResetUnitStatus();
			}
		}
		if (nTypeChangeCounter > 0) {
			nTypeChangeCounter--;
			if (nTypeChangeCounter == 0) {
				// Reverting passes turn 0 so nOriginalType is kept, and the saved attack count is
				// restored.
				ChangeUnitType(nOriginalType, 0, nAttackCountBack);
			}
		}
	}

	//──────────────────────────────
	//毎フレームの更新
	//──────────────────────────────

	public void UpdateUnit()
	{
		float rate;
		float angle;
		float posX;
		float posY;
		float posZ;
		float waitTime;
		bool bMyUnit = IsMyUnit();

		switch (nUnitAction) {
			case UNIT_ACTION.walk:
				// Linear walk across the tile. At the end it snaps to the tile centre and moves
				// on; rate 0.5 means halfway.
				rate = fUnitMoveCounter / fUnitMoveTime;
				if (fUnitMoveCounter >= fUnitMoveTime) {
					SetFieldPos();
					CheckMoveStep();
				} else {
					posX = fUnitMoveStartX + (fUnitMoveTargetX - fUnitMoveStartX) * rate;
					posZ = fUnitMoveStartZ + (fUnitMoveTargetZ - fUnitMoveStartZ) * rate;
					SetFieldPosXZ(posX, posZ);
					fUnitMoveCounter += Time.deltaTime;
				}
				break;
			case UNIT_ACTION.jump:
				rate = fUnitMoveCounter / fUnitMoveTime;
				if (fUnitMoveCounter >= fUnitMoveTime) {
					shadow.SetActive(true);
					SetFieldPos();
					CheckMoveStep();
				} else {
					// Sine arc split at the halfway point. The first half rises from the start
					// height and the second half descends to the target height, so it peaks at
					// fUnitMoveTopY at rate 0.5 and lands exactly on the target at rate 1.
					angle = rate * Mathf.PI;
					if (rate < 0.5f) {
						posY = fUnitMoveStartY + Mathf.Sin(angle) * (fUnitMoveTopY - fUnitMoveStartY);
					} else {
						posY = fUnitMoveTargetY + Mathf.Sin(angle) * (fUnitMoveTopY - fUnitMoveTargetY);
					}
					unitObj.transform.SetLocalPositionY(posY);
					posX = fUnitMoveStartX + (fUnitMoveTargetX - fUnitMoveStartX) * rate;
					posZ = fUnitMoveStartZ + (fUnitMoveTargetZ - fUnitMoveStartZ) * rate;
					SetFieldPosXZ(posX, posZ);
					fUnitMoveCounter += Time.deltaTime;
				}
				break;
			case UNIT_ACTION.warp:
			case UNIT_ACTION.teleport:
				// Warp phases: a 1 second pause; a rise at 3 units per second for 0.75 seconds,
				// after which the unit relocates to the target and is lifted 10 units out of view;
				// a 0.5 second wait; then a drop from 1.5 units above the base to the base over
				// 0.5 seconds.
				if (nUnitActionStep == 0) {
					if (fCounter > 1.0f) {
						nUnitActionStep = 1;
						fCounter = 0.0f;
						m_fBaseWarpY = unitObj.transform.localPosition.y;
						AudioHandler.se.PlayOneShot(SEID.warp, 1.0f);
					}
				} else if (nUnitActionStep == 1) {
					//上昇して消える
					unitObj.transform.SetLocalPositionY(m_fBaseWarpY + fCounter * 3.0f);
					if (fCounter > 0.75f) {
						MainCameraComponent.SetCameraFocusOnMap(m_nWarpTargetX, m_nWarpTargetZ);
						MainCameraComponent.StartMoveCamera(false);
						SetUnitPos(m_nWarpTargetX, m_nWarpTargetZ);
						SetFieldPos();
						m_fBaseWarpY = unitObj.transform.localPosition.y;
						unitObj.transform.SetLocalPositionY(m_fBaseWarpY + 10.0f);
						nUnitActionStep = 2;
						fCounter = 0.0f;
					}
				} else if (nUnitActionStep == 2) {
					if (fCounter > 0.5f) {
						nUnitActionStep = 3;
						fCounter = 0.0f;
					}
				} else if (nUnitActionStep == 3) {
					//降下して着地
					unitObj.transform.SetLocalPositionY(m_fBaseWarpY + (0.5f - fCounter) * 3.0f);
					if (fCounter > 0.5f) {
						AudioHandler.se.PlayOneShot(SEID.land, 1.0f);
						unitObj.transform.SetLocalPositionY(m_fBaseWarpY);
						if (nUnitAction == UNIT_ACTION.warp) {
							SetUnitAction(UNIT_ACTION.waitturn);
						} else {
							SetUnitAction(UNIT_ACTION.auto_next);
						}
						if (bOnFlagBack == true) {
							BattleFieldComponent.SlideFlagPos(nBackUpPosX, nBackUpPosZ, false);
						}
						if (bOnFlag == true) {
							BattleFieldComponent.SlideFlagPos(nPosX, nPosZ, true);
						}
					}
				}
				break;
			case UNIT_ACTION.waitturn:
				// After a short settle, player units reopen the command menu, and enemy units
				// continue to their attack.
				if (fCounter > 0.2) {
					BattleFlowComponent.SetUnitMoving(false);
					if (bMyUnit == true) {
						CheckTutorialTips();
						SetUnitAction(UNIT_ACTION.wait);
						BattleFlowComponent.SetActionStep(ACTION_STEP.command);
						BattleFieldComponent.DispUnitCursor(myOffs);
					} else {
						SetAlgoProcess_attack();
					}
				}
				break;
			case UNIT_ACTION.auto_next:
				waitTime = 1.0f;
				if (BattleFlowComponent.DebugHandlerComponent.bDebugRapid == true) {
					waitTime = 0.1f;
				} else if (GameData.m_bHighSpeedMode == true) {
					waitTime = 0.5f;
				}
				if (fCounter > waitTime) {
					SetUnitAction(UNIT_ACTION.wait);
					BattleFlowComponent.EndCurrentUnitAction(false);
				}
				break;
			case UNIT_ACTION.damage:
				// Damage lands 0.2 seconds into the action. In debug never-end mode player units
				// keep at least 1 HP. A unit that survives waits before reporting, and the action
				// ends only once every unit's damage has played out, except in conversation mode.
				if (nUnitActionStep == 0) {
					if (fCounter > 0.2) {
						BattleFlowComponent.UnitAttachNum_SetDamage(myOffs, nDamage);
						nHP -= nDamage;
						if (BattleFlowComponent.DebugHandlerComponent.bDebugNeverEnd == true && bMyUnit == true && nHP <= 0) {
							nHP = 1;
						}
						if (nHP <= 0) {
							StartUnitDead(true);
						} else {
							nUnitActionStep = 1;
						}
					}
				} else if (nUnitActionStep == 1) {
					waitTime = 1.5f;
					if (BattleFlowComponent.DebugHandlerComponent.bDebugRapid == true) {
						waitTime = 1.0f;
					} else if (GameData.m_bHighSpeedMode == true) {
						waitTime = 1.0f;
					}
					if (fCounter > waitTime) {
						SetUnitAction(UNIT_ACTION.wait);
						if (BattleFlowComponent.CheckAllUnitDamageEnd() == true) {
							if (BattleFlowComponent.nBattleMode != BATTLE_MODE.conv) {
								BattleFlowComponent.EndCurrentUnitAction(false);
							}
						}
					}
				}
				break;
			case UNIT_ACTION.recover:
				// Effect first, HP added after 1 second and capped at the maximum. During the
				// turn-start phase the next unit is processed 1.3 seconds in.
				if (nUnitActionStep == 0) {
					BattleFlowComponent.EffectControllerComponent.StartEffect(EFFECT_TYPE.heal, unitObj.transform.localPosition);
					nUnitActionStep = 1;
				} else if (nUnitActionStep == 1) {
					if (fCounter > 1.0f) {
						BattleFlowComponent.UnitAttachNum_SetRecover(myOffs, nRecover);
						nHP += nRecover;
						if (nHP > nMAXHP) {
							nHP = nMAXHP;
						}
						nUnitActionStep = 2;
					}
				} else if (nUnitActionStep == 2) {
					if (BattleFlowComponent.nBattleMode == BATTLE_MODE.turn_start) {
						if (fCounter > 1.3f) {
							SetUnitAction(UNIT_ACTION.wait);
							BattleFlowComponent.TurnStart_CheckUnitNext();
						}
					} else if (fCounter > 1.5f) {
						SetUnitAction(UNIT_ACTION.wait);
					}
				}
				break;
			case UNIT_ACTION.divide:
				// Divide jumps the unit to the divide tile in a 1 second arc peaking 0.12 above
				// the higher end. On landing, nPosX, nPosZ and bOnFlag are set directly, and the
				// unit ends its action during the slime turn.
				if (nUnitActionStep == 0) {
					shadow.SetActive(false);
					fUnitMoveStartX = unitObj.transform.localPosition.x;
					fUnitMoveStartY = unitObj.transform.localPosition.y;
					fUnitMoveStartZ = unitObj.transform.localPosition.z;
					fUnitMoveTargetX = BattleFieldComponent.GetFieldPosX(m_nDividePosX);
					fUnitMoveTargetZ = BattleFieldComponent.GetFieldPosZ(m_nDividePosZ);
					fUnitMoveTargetY = BattleFieldComponent.GetFieldHeight(m_nDividePosX, m_nDividePosZ) + objectHeight;
					if (fUnitMoveTargetY > fUnitMoveStartY) {
						fUnitMoveTopY = fUnitMoveTargetY + 0.12f;
					} else {
						fUnitMoveTopY = fUnitMoveStartY + 0.12f;
					}
					fUnitMoveCounter = 0.0f;
					fUnitMoveTime = 1.0f;
					shadow.SetActive(false);
					nUnitActionStep = 1;
				} else if (nUnitActionStep == 1) {
					rate = fUnitMoveCounter / fUnitMoveTime;
					if (fUnitMoveCounter >= fUnitMoveTime) {
						shadow.SetActive(true);
						nPosX = m_nDividePosX;
						nPosZ = m_nDividePosZ;
						SetFieldPos();
						if (BattleFlowComponent.m_bSlimeTurn == true) {
							BattleFlowComponent.UnitDataArray[myOffs].SetActionEnd(true);
						} else {
							SetUnitAction(UNIT_ACTION.wait);
						}
						if (BattleFlowComponent.CheckAllUnitDamageEnd() == true) {
							BattleFlowComponent.EndCurrentUnitAction(false);
						}
						if (BattleFieldComponent.nFieldType[nPosZ][nPosX] == 2) bOnFlag = true; else bOnFlag = false;
					} else {
						angle = rate * Mathf.PI;
						if (rate < 0.5f) {
							posY = fUnitMoveStartY + Mathf.Sin(angle) * (fUnitMoveTopY - fUnitMoveStartY);
						} else {
							posY = fUnitMoveTargetY + Mathf.Sin(angle) * (fUnitMoveTopY - fUnitMoveTargetY);
						}
						unitObj.transform.SetLocalPositionY(posY);
						posX = fUnitMoveStartX + (fUnitMoveTargetX - fUnitMoveStartX) * rate;
						posZ = fUnitMoveStartZ + (fUnitMoveTargetZ - fUnitMoveStartZ) * rate;
						SetFieldPosXZ(posX, posZ);
						fUnitMoveCounter += Time.deltaTime;
					}
				}
				break;
			case UNIT_ACTION.dead:
				if (nUnitActionStep == 0) {
					//点滅させる
					bool bDisp = (fCounter % 0.2f > 0.1f);
					DispObjectALL(bDisp);
					if (fCounter > 1.5f) {
						DispObjectALL(false);
						nUnitActionStep = 1;
						fCounter = 0.0f;
					}
				} else if (fCounter > 0.5f) {
					// After a further 0.5 seconds the slot is resolved. A player unit revives if
					// its slime allows, otherwise its slime record is marked dead. A possessed
					// enemy brings back its possessor, with an event on stage 54. Any flag held is
					// released.
					if (bMyUnit == true) {
						if (m_bReviveAble == true) {
							BattleFlowComponent.ReviveSlime(myOffs);
						} else {
							SlimeDataTable.SetDead(nSlimeDataOffs);
							if (bOnFlag == true) {
								BattleFieldComponent.SlideFlagPos(nPosX, nPosZ, false);
							}
						}
					} else if (m_nPossessionType > 0) {
						int reviveOffs = BattleFlowComponent.RevivePossession(myOffs);
						if (BattleInfoTable.m_nCurrentBattleInfoID == Defs.BATTLEINFOID_NORMAL_54 || BattleInfoTable.m_nCurrentBattleInfoID == Defs.BATTLEINFOID_CHALLENGE_54) {
							if (reviveOffs != -1 && BattleFlowComponent.UnitDataArray[reviveOffs].m_nEventConvID != -1) {
								BattleFlowComponent.ConvWinComponent.StartConvSet(BattleFlowComponent.UnitDataArray[reviveOffs].m_nEventConvID, 1, -1);
								BattleFlowComponent.UnitDataArray[reviveOffs].SetUnitAction(UNIT_ACTION.wait_event);
								DestroyObject();
								return;
							}
						}
					} else if (bOnFlag == true) {
						BattleFieldComponent.SlideFlagPos(nPosX, nPosZ, false);
					}
					DestroyObject();
					if (BattleFlowComponent.CheckAllUnitDamageEnd() == true) {
						// The action does not end during stage 82's conversation or during ending
						// battles, where other code drives the flow.
						bool bWaitConv = (BattleInfoTable.m_nCurrentBattleInfoID == Defs.BATTLEINFOID_NORMAL_82 && BattleFlowComponent.nBattleMode == BATTLE_MODE.conv);
						if (bWaitConv == false && BattleInfoTable.IsCurrentDataEnding() == false) {
							BattleFlowComponent.EndCurrentUnitAction(false);
						}
					}
					// The slot is vacant now, so the camera and marker code below is skipped.
					return;
				}
				break;
			case UNIT_ACTION.jump_erase:
				// Rises like the warp and then deletes the unit.
				if (nUnitActionStep == 0) {
					nUnitActionStep = 1;
					fCounter = 0.0f;
					m_fBaseWarpY = unitObj.transform.localPosition.y;
					AudioHandler.se.PlayOneShot(SEID.warp, 1.0f);
				} else if (nUnitActionStep == 1) {
					unitObj.transform.SetLocalPositionY(m_fBaseWarpY + fCounter * 3.0f);
					if (fCounter > 0.75f) {
						DispObjectALL(false);
						DestroyObject();
						return;
					}
				}
				break;
			case UNIT_ACTION.appear:
				// Drops the unit in from above over 0.75 seconds, then starts its next algo with
				// no further scheduled change.
				if (nUnitActionStep == 0) {
					nUnitActionStep = 1;
					fCounter = 0.0f;
					m_fBaseWarpY = unitObj.transform.localPosition.y;
					unitObj.transform.SetLocalPositionY(-10.0f);
					DispObjectALL(true);
					PlayWaitAnime();
					AudioHandler.se.PlayOneShot(SEID.warp, 1.0f);
				} else if (nUnitActionStep == 1) {
					unitObj.transform.SetLocalPositionY(m_fBaseWarpY + (0.75f - fCounter) * 3.0f);
					if (fCounter > 0.75f) {
						unitObj.transform.SetLocalPositionY(m_fBaseWarpY);
						ChangeAlgoType(nextAlgoType);
						algoChangeTurn = -1;
						SetUnitAction(UNIT_ACTION.wait);
						return;
					}
				}
				break;
			case UNIT_ACTION.algo_movesel:
			case UNIT_ACTION.algo_attacksel:
				UpdateUnitAlgo();
				break;
			case UNIT_ACTION.wait:
			case UNIT_ACTION.wait_event:
			default:
				break;
		}

		//カメラの向きに合わせる
		if (nUnitAction != UNIT_ACTION.occupy) {
			unitObj.transform.localEulerAngles = new Vector3(MainCameraComponent.m_fTurnAngX_normal,
				0 + BattleFlowComponent.MainCameraObject.camera.transform.localEulerAngles.y, 0);
			if (MainCameraComponent.IsTurningY()) {
				UNIT_SPRITE_DIR spriteDir = GetUnitSpriteDir();
				if (spriteDir != nUnitSpriteDir) {
					SetUnitAnime(spriteDir);
				}
			}
		}

		//マーカーのアニメーション
		switch (CommonMarkerType) {
			case COMMON_MARKER_TYPE.attrUp:
				// The up arrow climbs from 0.03 to 0.08 and restarts every 0.5 seconds, the down
				// arrow falls from 0.06 to 0.01, and the match marker swings 0.03 around 0.04.
				posY = 0.03f + (fCounter * 0.1f) % 0.05f;
				commonMarker.transform.SetLocalPositionY(posY);
				break;
			case COMMON_MARKER_TYPE.attrDown:
				posY = 0.06f - (fCounter * 0.1f) % 0.05f;
				commonMarker.transform.SetLocalPositionY(posY);
				break;
			case COMMON_MARKER_TYPE.match:
				posY = 0.04f + 0.03f * Mathf.Sin(fCounter * 8.0f);
				commonMarker.transform.SetLocalPositionY(posY);
				break;
		}

		fCounter += Time.deltaTime;
	}

	//──────────────────────────────
	//実行結果の計算
	//──────────────────────────────			
	
	//回復量を返す
	public int CalcRecoverResult(int targetOffs)
	{
		int ret = (nAttackPow + nAttackPow_SA) * Defs.RECOVER_CALC_BASE / 128;
		
		int missingHP;
		// Unity's integer Random.Range excludes its upper bound.
		int variRange = UnityEngine.Random.Range(75, 125);
		variRange = variRange - (BattleFlowComponent.UnitDataArray[targetOffs].m_nRecoverCountOnHeal * 10);	//回復を受けた回数で減らす
		if (variRange < 40) { variRange = 40; }
		ret = ret * variRange / 100;		//ランダム指定
		
		missingHP = BattleFlowComponent.UnitDataArray[targetOffs].nMAXHP - BattleFlowComponent.UnitDataArray[targetOffs].nHP;
		if (missingHP < ret) {
			ret = missingHP;
		}
		
		if (ret > 0) {
			//回復術による回復を行った数を記憶する
			BattleFlowComponent.UnitDataArray[targetOffs].m_nRecoverCountOnHeal++;
		}
		
		return ret;
	}
	
	//─ 戦闘 ────────
	
	//分裂できるか判定
	public bool IsAbleDivide()
	{
		// A divide-ability unit with uses left cannot be damaged. As a side effect the check
		// refreshes the field's unit table through SetCurrentFieldUnitOffs.
		switch (m_nAbility) {
			case ABILITY_TYPE.divide:
			case ABILITY_TYPE.divide_2:
				if (m_nAbilityCountMax > 0) {	//回数指定あり
					BattleFieldComponent.SetCurrentFieldUnitOffs();
					return true;	//分裂できる
				}
				break;
		}
		return false;
	}
	
	//相性・高低差補正等が加味されたダメージを返す
	public int CalcAttackResult(int targetOffs)
	{
		//魔抵能力者への魔法攻撃は無効
		if (nAttackType == UNIT_ATTACK.magic && BattleFlowComponent.UnitDataArray[targetOffs].m_nRegistMagicType == 2) {
			// A magic attack on a type-2 magic resister is nullified. The attacker remembers this,
			// so SetAttackTarget will skip such units from then on.
			m_bLearnRegistMagic = true;
			return 0;
		}
		//分裂できる相手への攻撃は無効
		if (BattleFlowComponent.UnitDataArray[targetOffs].IsAbleDivide()) {
			return 0;
		}
	
		int defence;
		int defence_default;

		UNIT_TYPE targetUnitType = BattleFlowComponent.UnitDataArray[targetOffs].nType;

		//DFの数値を取得
		defence = BattleFlowComponent.UnitDataArray[targetOffs].nDefencePow + BattleFlowComponent.UnitDataArray[targetOffs].nDefencePow_SA;
		defence_default = defence;

		//高低差補正
		if (nAttackType != UNIT_ATTACK.magic) {
			int height = nPosY - BattleFlowComponent.UnitDataArray[targetOffs].nPosY;
			if (height > 2) {
				defence -= defence_default * 1/2;
			} else if (height == 2) {
				defence -= defence_default * 2/5;
			} else if (height == 1) {
				defence -= defence_default * 1/4;
			} else if (height == -1) {
				defence += defence_default * 1/4;
			} else if (height == -2) {
				defence += defence_default * 2/5;
			} else if (height < -2) {
				defence += defence_default * 1/2;
			}
		}

		//属性相性補正を乗ずる
		int advantage = BattleFlowComponent.GetAttrAdvantage(nAttr, BattleFlowComponent.UnitDataArray[targetOffs].nAttr);
		// Example: defence 40 attacked from 2 above drops to 24; with advantage it drops by
		// another 16 to 8, and the one-third floor below lifts it to 13.
		if (advantage > 0) {
			defence -= defence_default * 2/5;
		} else if (advantage < 0) {
			defence += defence_default * 3/10;
		}

		//防御特性チューニング（メタル耐性）
		if (targetUnitType == UNIT_TYPE.s_metal && defence < defence_default * 3 / 4) {
			defence = defence_default * 3 / 4;
		}
		
		//防御下限値設定のチューニング
		if (defence < defence_default / 3) {
			defence = defence_default / 3;
		}

		//インフレチューニング（防禦上限）
		if (defence > defence_default * 3) {
			defence = defence_default * 3;
		}

		//0割り防止
		if (defence <= 0) {
			defence = 1;
		}

		//攻撃結果の値を計算する
		int calc;
		int off = nAttackPow + nAttackPow_SA;
		// When attack meets defence the damage grows linearly as (2 × attack − defence); below it,
		// it falls off as attack squared over defence. Both are scaled by ATTACK_CALC_BASE / 128.
		if (off >= defence) {
			calc = Defs.ATTACK_CALC_BASE * (2*off - defence) / 128;
		} else {
			calc = Defs.ATTACK_CALC_BASE * off * off / defence / 128;
		}
		
		//系統による補正
		if (nAttackType == UNIT_ATTACK.magic) {
			// Magic deals 70% to magic and heal users, and one third to antimagic resisters.
			UNIT_ATTACK targetAttackType = BattleFlowComponent.UnitDataArray[targetOffs].nAttackType;
			if (targetAttackType == UNIT_ATTACK.magic || targetAttackType == UNIT_ATTACK.heal) {
				calc = calc * 7 / 10;
			}
			if (BattleFlowComponent.UnitDataArray[targetOffs].m_nRegistMagicType == 1) {	//防魔
				calc = calc * 1 / 3;
			}
		}

		//最終決定
		int randMin;
		int randMax;
		// Advantage raises the random factor to 115 to 144 percent instead of 75 to 124; the
		// tutorial narrows both ranges when the target is a captured unit.
		if (advantage > 0) {
			randMin = 115;
			randMax = 145;
		} else {
			randMin = 75;
			randMax = 125;
		}
		int randRate;
		if (BattleFlowComponent.m_bTutorialMode == true &&
			(BattleFlowComponent.UnitDataArray[targetOffs].nSlimedType > 0)) {
			//チュートリアル中は、攻撃力で大体のダメージ目安を決める都合上
			//ダメージにバラけが出にくい様にする
			if (advantage > 0) {
				randMin = 110;
				randMax = 120;
			} else {
				randMin = 75;
				randMax = 95;
			}
		}
		randRate = UnityEngine.Random.Range(randMin, randMax);
		calc = calc * randRate / 100;
	
		if ((nType == UNIT_TYPE.merchant) || (nType == UNIT_TYPE.girl)) {
			if ((targetUnitType == UNIT_TYPE.merchant) || (targetUnitType == UNIT_TYPE.girl)) {
				calc = calc * 3 / 2;
			}
		}
		
		// Sages take no magic damage and a fixed 1 to 3 from physical attacks, depending on
		// advantage.
		if (BattleFlowComponent.UnitDataArray[targetOffs].isSageUnit() == true) {	//賢者ユニットはダメージ無効
			//魔法なら無効
			if (nAttackType == UNIT_ATTACK.magic) {
				calc = 0;
			} else {//物理なら相性に応じた固定値
				if (advantage > 0) {
					calc = 3;
				} else if (advantage < 0) {
					calc = 1;
				} else {
					calc = 2;
				}
			}
		}
		if (BattleFlowComponent.DebugHandlerComponent.bDebugNeverEnd == true) {
			if (IsMyUnit() == true) {
				calc *= 5;
			}
		}
		return calc;
	}
	
	//反撃判定
	public int CalcCounterResult(int targetOffs)
	{
		switch (m_nStatus) {
			case UNIT_STATUS.adhesive:
			case UNIT_STATUS.neutral:
				return -1;	//反撃しない
		}
		if (BattleFlowComponent.UnitDataArray[targetOffs].isInvisibleUnit() == true) { return -1; }	//反撃しない
		if (BattleFlowComponent.UnitDataArray[targetOffs].nAttackRange > 1) { return -1; }	//反撃しない
		if (IsUnitInAttackArea(targetOffs, false) == false) { return -1; }	//反撃しない
		if (nAttackType == UNIT_ATTACK.heal) { return -1; }					//反撃しない
		if (nAttackType == UNIT_ATTACK.magic) { return -1; }				//反撃しない
		if (nType == UNIT_TYPE.cannon) { return -1; }						//反撃しない
		if (IsAbleDivide()) { return -1; }									//分裂が成功する場合、反撃しない

		int ret = CalcAttackResult(targetOffs);
		ret = ret / 2;
		return ret;
	}	

	//──────────────────────────────
	//セーブ・ロード
	//──────────────────────────────

	public void Save(int offs, int nSlotNo)
	{
		string key = "BU" + offs + "_";
		EtcFunc.SaveInt(key + "nType", nSlotNo, (int)nType);
		if (nType == UNIT_TYPE.vacant) { return; }

		EtcFunc.SaveInt(key + "nLevel", nSlotNo, nLevel);
		EtcFunc.SaveInt(key + "nAttr", nSlotNo, (int)nAttr);
		EtcFunc.SaveBool(key + "bSlime", nSlotNo, bSlime);
		EtcFunc.SaveInt(key + "nSlimedType", nSlotNo, nSlimedType);
		EtcFunc.SaveInt(key + "nTypeChangeCounter", nSlotNo, nTypeChangeCounter);
		EtcFunc.SaveInt(key + "nOriginalType", nSlotNo, (int)nOriginalType);
		EtcFunc.SaveInt(key + "m_nBattleInfoOffs", nSlotNo, m_nBattleInfoOffs);
		EtcFunc.SaveInt(key + "nSlimeDataOffs", nSlotNo, nSlimeDataOffs);
		EtcFunc.SaveInt(key + "nPosX", nSlotNo, nPosX);
		EtcFunc.SaveInt(key + "nPosZ", nSlotNo, nPosZ);
		EtcFunc.SaveInt(key + "nLookDir", nSlotNo, (int)nLookDir);
		EtcFunc.SaveInt(key + "nHP", nSlotNo, nHP);
		EtcFunc.SaveInt(key + "nMAXHP", nSlotNo, nMAXHP);
		EtcFunc.SaveInt(key + "m_nRecoverCountOnFlag", nSlotNo, m_nRecoverCountOnFlag);
		EtcFunc.SaveInt(key + "m_nRecoverCountOnHeal", nSlotNo, m_nRecoverCountOnHeal);
		EtcFunc.SaveInt(key + "nAttackCount", nSlotNo, nAttackCount);
		EtcFunc.SaveInt(key + "nAttackCountMax", nSlotNo, nAttackCountMax);
		EtcFunc.SaveInt(key + "nAttackCountBack", nSlotNo, nAttackCountBack);
		EtcFunc.SaveInt(key + "nMove", nSlotNo, nMove);
		EtcFunc.SaveInt(key + "m_nStatus", nSlotNo, (int)m_nStatus);
		EtcFunc.SaveInt(key + "m_nStatusTurnCounter", nSlotNo, m_nStatusTurnCounter);
		EtcFunc.SaveInt(key + "nAttackLen", nSlotNo, nAttackLen);
		EtcFunc.SaveInt(key + "nAttackPow_SA", nSlotNo, nAttackPow_SA);
		EtcFunc.SaveInt(key + "nDefencePow_SA", nSlotNo, nDefencePow_SA);
		EtcFunc.SaveInt(key + "m_nOccupyCountMax", nSlotNo, m_nOccupyCountMax);
		EtcFunc.SaveInt(key + "m_nOccupyPossibility", nSlotNo, m_nOccupyPossibility);
		EtcFunc.SaveInt(key + "m_nAbilityCount", nSlotNo, m_nAbilityCount);
		EtcFunc.SaveInt(key + "m_nAbilityCountMax", nSlotNo, m_nAbilityCountMax);
		EtcFunc.SaveBool(key + "m_bReviveAble", nSlotNo, m_bReviveAble);
		EtcFunc.SaveInt(key + "m_nAbilityCountMaxBack", nSlotNo, m_nAbilityCountMaxBack);
		EtcFunc.SaveInt(key + "nHPBack", nSlotNo, nHPBack);
		EtcFunc.SaveInt(key + "algoType", nSlotNo, (int)algoType);
		EtcFunc.SaveInt(key + "algoSub", nSlotNo, algoSub);
		EtcFunc.SaveInt(key + "algoChangeTurn", nSlotNo, algoChangeTurn);
		EtcFunc.SaveInt(key + "m_nAlgoBossOffs", nSlotNo, m_nAlgoBossOffs);
		EtcFunc.SaveBool(key + "m_bBattleDone", nSlotNo, m_bBattleDone);
		EtcFunc.SaveInt(key + "m_nGroupID", nSlotNo, m_nGroupID);
		EtcFunc.SaveBool(key + "m_bNaked", nSlotNo, m_bNaked);
		EtcFunc.SaveBool(key + "m_bFarAttacked", nSlotNo, m_bFarAttacked);
		EtcFunc.SaveInt(key + "m_nAlgoTargetX", nSlotNo, m_nAlgoTargetX);
		EtcFunc.SaveInt(key + "m_nAlgoTargetZ", nSlotNo, m_nAlgoTargetZ);
		EtcFunc.SaveInt(key + "m_nAlgoTargetRX", nSlotNo, m_nAlgoTargetRX);
		EtcFunc.SaveInt(key + "m_nAlgoTargetRZ", nSlotNo, m_nAlgoTargetRZ);
		EtcFunc.SaveInt(key + "m_nPossessionType", nSlotNo, m_nPossessionType);
		EtcFunc.SaveInt(key + "m_nPossessionUnitType", nSlotNo, (int)m_nPossessionUnitType);
		EtcFunc.SaveInt(key + "m_nPossessionHP", nSlotNo, m_nPossessionHP);
		EtcFunc.SaveInt(key + "m_nPossessionEnemyOffs", nSlotNo, m_nPossessionEnemyOffs);
		EtcFunc.SaveInt(key + "m_nEventConvID", nSlotNo, m_nEventConvID);
		EtcFunc.SaveBool(key + "m_bPrioritySlime", nSlotNo, m_bPrioritySlime);
		EtcFunc.SaveBool(key + "m_bDarkSide", nSlotNo, m_bDarkSide);
		EtcFunc.SaveBool(key + "m_bLearnRegistMagic", nSlotNo, m_bLearnRegistMagic);
		EtcFunc.SaveInt(key + "m_nRegistMagicType", nSlotNo, m_nRegistMagicType);
	}

	//ユニット生成前に必要なデータのみ読み込む
	public void PreLoad(int offs, int nSlotNo)
	{
		string key = "BU" + offs + "_";
		nType = (UNIT_TYPE)EtcFunc.LoadInt(key + "nType", nSlotNo);
		if (nType != UNIT_TYPE.vacant) {
			nLevel = EtcFunc.LoadInt(key + "nLevel", nSlotNo);
			nAttr = (ATTR_TYPE)EtcFunc.LoadInt(key + "nAttr", nSlotNo);
			nOriginalType = (UNIT_TYPE)EtcFunc.LoadInt(key + "nOriginalType", nSlotNo);
		}
	}

	/// <summary>
	/// Restores the remaining saved fields onto a slot already built from PreLoad data, then
	/// rebuilds its display. Keys missing from the slot leave the current value or fall back to -1
	/// or 0.
	/// </summary>
	public void Load(int offs, int nSlotNo)
	{
		string key = "BU" + offs + "_";
		bSlime = EtcFunc.LoadBool(key + "bSlime", nSlotNo);
		nSlimedType = EtcFunc.LoadInt(key + "nSlimedType", nSlotNo);
		nTypeChangeCounter = EtcFunc.LoadInt(key + "nTypeChangeCounter", nSlotNo);
		m_nBattleInfoOffs = EtcFunc.LoadInt(key + "m_nBattleInfoOffs", nSlotNo);
		nSlimeDataOffs = EtcFunc.LoadInt(key + "nSlimeDataOffs", nSlotNo);
		nPosX = EtcFunc.LoadInt(key + "nPosX", nSlotNo);
		nPosZ = EtcFunc.LoadInt(key + "nPosZ", nSlotNo);
		nLookDir = (DIR)EtcFunc.LoadInt(key + "nLookDir", nSlotNo);
		nHP = EtcFunc.LoadInt(key + "nHP", nSlotNo);
		// Without a saved maximum the value set at creation is kept.
		if (EtcFunc.HasKey(key + "nMAXHP", nSlotNo)) {
			nMAXHP = EtcFunc.LoadInt(key + "nMAXHP", nSlotNo);
		}
		m_nRecoverCountOnFlag = EtcFunc.LoadInt(key + "m_nRecoverCountOnFlag", nSlotNo);
		m_nRecoverCountOnHeal = EtcFunc.LoadInt(key + "m_nRecoverCountOnHeal", nSlotNo);
		nAttackCount = EtcFunc.LoadInt(key + "nAttackCount", nSlotNo);
		nAttackCountMax = EtcFunc.LoadInt(key + "nAttackCountMax", nSlotNo);
		if (EtcFunc.HasKey(key + "nAttackCountBack", nSlotNo)) {
			nAttackCountBack = EtcFunc.LoadInt(key + "nAttackCountBack", nSlotNo);
		} else {
			nAttackCountBack = -1;
		}
		nMove = EtcFunc.LoadInt(key + "nMove", nSlotNo);
		m_nStatus = (UNIT_STATUS)EtcFunc.LoadInt(key + "m_nStatus", nSlotNo);
		m_nStatusTurnCounter = EtcFunc.LoadInt(key + "m_nStatusTurnCounter", nSlotNo);
		nAttackLen = EtcFunc.LoadInt(key + "nAttackLen", nSlotNo);
		nAttackPow_SA = EtcFunc.LoadInt(key + "nAttackPow_SA", nSlotNo);
		nDefencePow_SA = EtcFunc.LoadInt(key + "nDefencePow_SA", nSlotNo);
		m_nOccupyCountMax = EtcFunc.LoadInt(key + "m_nOccupyCountMax", nSlotNo);
		m_nOccupyPossibility = EtcFunc.LoadInt(key + "m_nOccupyPossibility", nSlotNo);
		m_nAbilityCount = EtcFunc.LoadInt(key + "m_nAbilityCount", nSlotNo);
		m_nAbilityCountMax = EtcFunc.LoadInt(key + "m_nAbilityCountMax", nSlotNo);
		if (EtcFunc.HasKey(key + "m_nAbilityCountMaxBack", nSlotNo)) {
			m_nAbilityCountMaxBack = EtcFunc.LoadInt(key + "m_nAbilityCountMaxBack", nSlotNo);
			nHPBack = EtcFunc.LoadInt(key + "nHPBack", nSlotNo);
		} else {
			m_nAbilityCountMaxBack = -1;
			nHPBack = -1;
		}
		m_bReviveAble = EtcFunc.LoadBool(key + "m_bReviveAble", nSlotNo);

		//敵ユニットは配置情報からAI設定を復元する
		if (bSlime == false && nSlimedType == 0) {
			EnemyBattleInfo info = BattleInfoTable.DataArray[BattleFlowComponent.m_nBattleInfoID].EnemyInfoArray[m_nBattleInfoOffs];
			SetAlgoParam(info.algo, info.algoSub, info.algoChangeTurn, info.nextAlgo, info.algoBossOffs, info.groupID, info.targetX, info.targetZ, info.targetRX, info.targetRZ);
		}
		algoType = (ALGO_TYPE)EtcFunc.LoadInt(key + "algoType", nSlotNo);
		// Hidden enemies are restored invisible along with their shadow and aura.
		if (algoType == ALGO_TYPE.hide) {
			DispObjectALL(false);
		}
		algoSub = EtcFunc.LoadInt(key + "algoSub", nSlotNo);
		algoChangeTurn = EtcFunc.LoadInt(key + "algoChangeTurn", nSlotNo);
		m_nAlgoBossOffs = EtcFunc.LoadInt(key + "m_nAlgoBossOffs", nSlotNo);
		m_bBattleDone = EtcFunc.LoadBool(key + "m_bBattleDone", nSlotNo);
		m_nGroupID = EtcFunc.LoadInt(key + "m_nGroupID", nSlotNo);
		m_bNaked = EtcFunc.LoadBool(key + "m_bNaked", nSlotNo);
		m_bFarAttacked = EtcFunc.LoadBool(key + "m_bFarAttacked", nSlotNo);
		m_nAlgoTargetX = EtcFunc.LoadInt(key + "m_nAlgoTargetX", nSlotNo);
		m_nAlgoTargetZ = EtcFunc.LoadInt(key + "m_nAlgoTargetZ", nSlotNo);
		m_nAlgoTargetRX = EtcFunc.LoadInt(key + "m_nAlgoTargetRX", nSlotNo);
		m_nAlgoTargetRZ = EtcFunc.LoadInt(key + "m_nAlgoTargetRZ", nSlotNo);
		if (EtcFunc.HasKey(key + "m_nPossessionType", nSlotNo)) {
			m_nPossessionType = EtcFunc.LoadInt(key + "m_nPossessionType", nSlotNo);
			m_nPossessionUnitType = (UNIT_TYPE)EtcFunc.LoadInt(key + "m_nPossessionUnitType", nSlotNo);
			m_nPossessionHP = EtcFunc.LoadInt(key + "m_nPossessionHP", nSlotNo);
			m_nPossessionEnemyOffs = EtcFunc.LoadInt(key + "m_nPossessionEnemyOffs", nSlotNo);
			m_nEventConvID = EtcFunc.LoadInt(key + "m_nEventConvID", nSlotNo);
			m_bPrioritySlime = EtcFunc.LoadBool(key + "m_bPrioritySlime", nSlotNo);
		} else {
			m_nPossessionType = 0;
		}
		m_bDarkSide = EtcFunc.LoadBool(key + "m_bDarkSide", nSlotNo);
		m_bLearnRegistMagic = EtcFunc.LoadBool(key + "m_bLearnRegistMagic", nSlotNo);
		m_nRegistMagicType = EtcFunc.LoadInt(key + "m_nRegistMagicType", nSlotNo);

		//表示の復元
		SetUnitPos(nPosX, nPosZ);
		SetFieldPos();
		SetUnitAnime(GetUnitSpriteDir());
		SetUnitStatusSub();
		if (nSlimedType == (int)SLIME_MODE.hyper) {
			StartDispAuraEffect(0);
		} else if (m_nPossessionType > 0) {
			StartDispAuraEffect(1);
		}
		SetUnitShader(m_bDarkSide);
		if (bOnFlag == true) {
			BattleFieldComponent.SlideFlagPos(nPosX, nPosZ, true);
		}
	}
}
