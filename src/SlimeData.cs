/*
 * Holds one slime's saved state and per-battle work values, and applies each battle's outcome to
 * them. After a battle a caller runs SetBattleResult or SetBattleResult_occupying once: each adds
 * tiredness and computes the experience earned into m_nGetExp, and the occupying variant can also
 * start or count down an occupation. AddExp later folds m_nGetExp into nLevel and nExp. Tiredness
 * rises through AddTired and falls with elapsed real time through RecoverTired. Save and Load use
 * keys built from the slot index.
 */
using UnityEngine;

public class SlimeData {
	public UNIT_TYPE	nType;
	public int			nLevel;
	public int			nHP;
	public float		fTired;
	public int			nExp;
	public int			nJoinTurn;			// GameData.m_nBattleTurn when it joined the squad; the time sorts put the highest first
	public int			nOccupyingTurn;		// ★0以外は、現在、生存している状態ではない
	/// <summary>
	/// The occupation fields mean something only while nOccupyingTurn is above zero; Save and Load
	/// touch them only then, so otherwise they keep whatever values they last had.
	/// </summary>
	public UNIT_TYPE	nOccupyUnitType;
	public int			nOccupyUnitLevel;
	public ATTR_TYPE	nOccupyUnitAttr;
	public UNIT_TYPE	nOccupyUnitOriginalType;

	/// <summary>
	/// When set, RecoverTired returns without change; SlimeDataTable.UpdateRecover clears it when
	/// asked to.
	/// </summary>
	private bool		m_bIgnoreRecoverTired;

	// ★以下はワーク。
	public int			nUnitDataOffs;		// スライムのデータの位置
	public int			nBattleInfoOffs;	// そのスライムのデータの部隊の位置
	public int			nOccupyCount;		// ★
	public int			nAbilityCount;		// 残り使える回数（汎用）
	/// <summary>
	/// Experience earned in the latest battle, set by CalcGetExp and added by AddExp; AddExp does
	/// not clear it.
	/// </summary>
	public int			m_nGetExp;
	public bool			bDeadWhileBattle;	// 最後に死亡したか
	/// <summary>
	/// Lets each battle-result method run at most once; it is not saved or loaded.
	/// </summary>
	public bool			bDoneResult;		// 呼んじゃった


	public SlimeData() {
	}

	/// <summary>
	/// Marks the slot vacant and detaches it from unit and squad data; level, HP, experience and
	/// tiredness keep their old values, and vacant is what Add and UpdateRecover test.
	/// </summary>
	public void Init(){
		nType = UNIT_TYPE.vacant;
		nUnitDataOffs = -1;				// スライムのデータの位置
		nBattleInfoOffs = -1;			// そのスライムのデータの部隊の位置
		nOccupyingTurn = 0;
		nJoinTurn = 0;
		m_bIgnoreRecoverTired = false;
	}

	// セーブロード
	//=================================================================================================
	public void Save(int offs, int nSlotNo)
	{
		// Each key is "SD" plus the slot index plus the field name, e.g. "SD3nLevel" for slot 3's
		// level, stored under save slot nSlotNo.
		string keyBase = "SD"+offs;

		EtcFunc.SaveInt( keyBase + "nType", nSlotNo, (int)nType );
		EtcFunc.SaveInt( keyBase + "nLevel", nSlotNo, nLevel );
		EtcFunc.SaveInt( keyBase + "nHP", nSlotNo, nHP );
		EtcFunc.SaveFloat( keyBase + "fTired", nSlotNo, fTired );
		EtcFunc.SaveInt( keyBase + "nExp", nSlotNo, nExp );
		EtcFunc.SaveInt( keyBase + "nJoinTurn", nSlotNo, nJoinTurn );
		EtcFunc.SaveInt( keyBase + "nOccupyingTurn", nSlotNo, nOccupyingTurn );
		if (nOccupyingTurn>0){
			EtcFunc.SaveInt( keyBase + "nOccupyUnitType", nSlotNo, (int)nOccupyUnitType );
			EtcFunc.SaveInt( keyBase + "nOccupyUnitLevel", nSlotNo, nOccupyUnitLevel );
			EtcFunc.SaveInt( keyBase + "nOccupyUnitAttr", nSlotNo, (int)nOccupyUnitAttr );
			EtcFunc.SaveInt( keyBase + "nOccupyUnitOriginalType", nSlotNo, (int)nOccupyUnitOriginalType );
		}
		EtcFunc.SaveBool( keyBase+"m_bIgnoreRecoverTired", nSlotNo, m_bIgnoreRecoverTired );

		EtcFunc.SaveInt( keyBase + "nUnitDataOffs", nSlotNo, nUnitDataOffs );
		EtcFunc.SaveInt( keyBase + "nBattleInfoOffs", nSlotNo, nBattleInfoOffs );
		EtcFunc.SaveInt( keyBase + "nOccupyCount", nSlotNo, nOccupyCount );
		EtcFunc.SaveInt( keyBase + "nAbilityCount", nSlotNo, nAbilityCount );
		EtcFunc.SaveInt( keyBase + "m_nGetExp", nSlotNo, m_nGetExp );
		EtcFunc.SaveBool( keyBase + "bDeadWhileBattle", nSlotNo, bDeadWhileBattle );
	}

	public void Load(int offs, int nSlotNo)
	{
		string keyBase = "SD"+offs;

		nType = (UNIT_TYPE)EtcFunc.LoadInt( keyBase + "nType", nSlotNo );
		nLevel = EtcFunc.LoadInt( keyBase + "nLevel", nSlotNo );
		nHP = EtcFunc.LoadInt( keyBase + "nHP", nSlotNo );
		fTired =  EtcFunc.LoadFloat( keyBase + "fTired", nSlotNo );
		nExp = EtcFunc.LoadInt( keyBase + "nExp", nSlotNo );
		nJoinTurn = EtcFunc.LoadInt( keyBase + "nJoinTurn", nSlotNo );
		nOccupyingTurn = EtcFunc.LoadInt( keyBase + "nOccupyingTurn", nSlotNo );
		if (nOccupyingTurn>0){
			nOccupyUnitType = (UNIT_TYPE)EtcFunc.LoadInt( keyBase + "nOccupyUnitType", nSlotNo );
			nOccupyUnitLevel = EtcFunc.LoadInt( keyBase + "nOccupyUnitLevel", nSlotNo );
			nOccupyUnitAttr = (ATTR_TYPE)EtcFunc.LoadInt( keyBase + "nOccupyUnitAttr", nSlotNo );
			// When the slot has no original-type key, a default is picked from the occupied type:
			// sword_m for underwear_m or naked_m, sword_w for anything else.
			if ( EtcFunc.HasKey( keyBase + "nOccupyUnitOriginalType", nSlotNo ) ){
				nOccupyUnitOriginalType = (UNIT_TYPE)EtcFunc.LoadInt( keyBase + "nOccupyUnitOriginalType", nSlotNo );
			} else {
				// ★以前はここは無かったので、OCCUPYINGの時にきたら、こっちへ来て、仮対策。
				if(nOccupyUnitType == UNIT_TYPE.underwear_m || nOccupyUnitType == UNIT_TYPE.naked_m){
					nOccupyUnitOriginalType = UNIT_TYPE.sword_m;
				} else {
					nOccupyUnitOriginalType = UNIT_TYPE.sword_w;
				}
			}
		}
		m_bIgnoreRecoverTired = EtcFunc.LoadBool( keyBase+"m_bIgnoreRecoverTired", nSlotNo );

		nUnitDataOffs = EtcFunc.LoadInt( keyBase + "nUnitDataOffs", nSlotNo );
		nBattleInfoOffs = EtcFunc.LoadInt( keyBase + "nBattleInfoOffs", nSlotNo );
		nOccupyCount = EtcFunc.LoadInt( keyBase + "nOccupyCount", nSlotNo );
		nAbilityCount = EtcFunc.LoadInt( keyBase + "nAbilityCount", nSlotNo );
		m_nGetExp = EtcFunc.LoadInt( keyBase + "m_nGetExp", nSlotNo );
		bDeadWhileBattle = EtcFunc.LoadBool( keyBase + "bDeadWhileBattle", nSlotNo );
	}

	//=================================================================================================
	public string GetName(){
		return Strs.GetUnitTypeName(nType);
	}
	public int GetMaxHP(){
		// Indexes the type table by the enum's integer value, so nType must be a valid index; max
		// HP also depends on nLevel.
		return UnitTypeTable.DataArray[(int)nType].GetMaxHP(nLevel);
	}
	public ATTR_TYPE GetAttr(){
		return UnitTypeTable.DataArray[(int)nType].nAttr;
	}
	public ABILITY_TYPE GetAbility(){
		return UnitTypeTable.DataArray[(int)nType].nAbility;
	}
	/// <summary>
	/// Clears the per-battle counters and refills HP to the maximum for the current type and level.
	/// </summary>
	public void Reset(){
		nOccupyCount = 0;
		nAbilityCount = 0;
		nHP = GetMaxHP();
	}

	public void SetTired( int nValue )
	{
		// While the power stone is active, any requested value is replaced by zero.
		if ( GameData.IsPowerStoneActive() ) {
			fTired = 0;
		}
		else {
			fTired = nValue;
		}
	}

	public void SetIgnoreRecoverTired( bool bFlag ){
		m_bIgnoreRecoverTired = bFlag;
	}

	public void RecoverTired(float fSec){
		if ( m_bIgnoreRecoverTired ) {
			return;
		}
		// Recovery grows linearly with elapsed seconds, FireOpal raises it by 70%, and the result
		// can settle at -0.1 rather than zero.
		float fRecover = Defs.RecoverValue * fSec;
		if ( GameData.IsGemActive(GEM_TYPE.FireOpal) ){
			fRecover *= 1.7f;
		}
		fTired -= fRecover;
		if (fTired < -0.1f){
			fTired = -0.1f;
		}
	}

	public void SetData(UNIT_TYPE type, int level, int turn){
		nType = type;
		nLevel = level;
		fTired = 0;
		nExp = 0;
		nJoinTurn = turn;
		// Reset must come after nLevel is set because max HP is computed from it.
		Reset();
	}

	public void SetOccupying(int turn, UNIT_TYPE type, int level, ATTR_TYPE attr, UNIT_TYPE originalType){
		nOccupyingTurn = turn;
		nOccupyUnitType = type;
		nOccupyUnitLevel = level;
		nOccupyUnitAttr = attr;
		nOccupyUnitOriginalType = originalType;
	}
	/// <summary>
	/// Only the turn count is cleared; it alone marks an occupation, so the other occupation fields
	/// can stay.
	/// </summary>
	public void ResetOccupying() {
		nOccupyingTurn = 0;
	}

	public void AddTired( int value )
	{
		if ( GameData.IsPowerStoneActive() ) {
			fTired = 0;
		}
		else {
			fTired += value;
			// Tiredness stays within 0 to 999, so AddTired(-999) always brings it to zero.
			if ( fTired > 999 ) fTired = 999;
			if ( fTired < 0 ) fTired = 0;
		}
	}

	public void AddExp()
	{
		int nNeedExp;
		int nRestExp;
		nRestExp = this.m_nGetExp;
		
		// Each pass either fills the bar to Defs.MAX_EXP, raising the level and restarting nExp at
		// 0, or adds the remainder; landing exactly on MAX_EXP also levels up. With nExp at
		// MAX_EXP-10 and 25 to add, the slime gains one level and ends at 15.
		while(nRestExp > 0){
			nNeedExp = Defs.MAX_EXP - nExp;
			if(nNeedExp > nRestExp){
				nExp += nRestExp;
				nRestExp = 0;
			} else {
				nRestExp -= nNeedExp;
				nExp = 0;
				nLevel += 1;
			}
		}
	}

	public void CalcGetExp( bool bAlive )
	{
		// A lost battle grants no experience.
		if ( !BattleInfoTable.m_bLatestBattleWin ) {
			m_nGetExp = 0;
			return;
		}

		int nBattleLevel = BattleInfoTable.GetCurrentDataDifficulty();

		// Being above the battle level lowers the gain and being below raises it: level 16 in a
		// level-10 battle gives 64/((6+3)/3) = 21.3, level 7 gives 64*((3+1.5)/1.5) = 192, and
		// equal levels give 64.
		int DiffLevel = nLevel - nBattleLevel;
		float getexp;
		if(DiffLevel >= 0){
			getexp = 64.0f / (((float)DiffLevel + 3.0f) / 3.0f);
		} else {
			DiffLevel = -DiffLevel;
			getexp = 64.0f * (((float)DiffLevel + 1.5f) / 1.5f);
		}
		// Death halves the gain unless Citrine is active; beginner mode then removes a further
		// quarter.
		if ( !bAlive && !GameData.IsGemActive(GEM_TYPE.Citrine) ){
			getexp *= 0.5f;
		}
		if ( AreaInfoTable.m_bBeginnerMode ) {	// エリア初級インターン
			getexp *= 0.75f;
		}
		// Truncation and the 500 cap come before the gem bonuses, so Aquamarine can still push the
		// result up to 1000.
		m_nGetExp = (int)getexp;
		if(m_nGetExp > 500){
			m_nGetExp = 500;
		}

		// Aquamarine doubles only for the slime at its squad position and then rules out StarRuby;
		// otherwise StarRuby adds a quarter in integer math, turning 21 into 26.
		if ( GameData.IsGemActive(GEM_TYPE.Aquamarine) && nBattleInfoOffs == Defs.GEMSALLYOFFS_Aquamarine ) {
			m_nGetExp *= 2;
		}
		else if ( GameData.IsGemActive(GEM_TYPE.StarRuby) ) {
			m_nGetExp = m_nGetExp * 5 / 4;
		}
	}

	public void AddTiredAfterBattle()
	{
		int value;
		// Higher levels select a different Defs constant; beginner mode then adds 13, and Peridot
		// cancels all of it for its squad position.
		if ( nLevel >= 35 ) value = Defs.ADD_TIRED_LV35;
		else if ( nLevel >= 30 ) value = Defs.ADD_TIRED_LV30;
		else if ( nLevel >= 25 ) value = Defs.ADD_TIRED_LV25;
		else if ( nLevel >= 20 ) value = Defs.ADD_TIRED_LV20;
		else if ( nLevel >= 15 ) value = Defs.ADD_TIRED_LV15;
		else if ( nLevel >= 10 ) value = Defs.ADD_TIRED_LV10;
		else							value = Defs.ADD_TIRED_LV1;

		if ( AreaInfoTable.m_bBeginnerMode ) {	// エリア初級インターン
			value += 13;
		}

		if ( GameData.IsGemActive(GEM_TYPE.Peridot) && nBattleInfoOffs == Defs.GEMSALLYOFFS_Peridot ) {
			value = 0;
		}

		AddTired( value );
	}


	public void SetBattleResult_occupying( UNIT_TYPE occupyType, int occupyLevel, ATTR_TYPE occupyAttr, UNIT_TYPE originalType )
	{
		if(bDoneResult) return;
		bDoneResult = true;
		AddTiredAfterBattle();
		CalcGetExp( true );

		ABILITY_TYPE nAbility = GetAbility();
		// Only types with an occupation-keeping ability take part. An existing occupation loses
		// one turn. Otherwise a new one starts with 1 or 3 turns, plus one if the type's level
		// bonus is ability_count and the level has reached its border, so ocuupy_keep_3 with that
		// bonus gives 4.
		if ( nAbility == ABILITY_TYPE.ocuupy_keep || nAbility == ABILITY_TYPE.ocuupy_keep_3 )
		{
			if ( nOccupyingTurn > 0 ) {
				nOccupyingTurn--;
			}
			else {	// ★スライムの憑依による、ユニットの生成
				int turn;
				if ( nAbility == ABILITY_TYPE.ocuupy_keep ){
					turn = 1;
				} else {
					turn = 3;
				}
				// ★LVUP時に持ち込みターンを増やす
				if ( UnitTypeTable.DataArray[(int)nType].nLvupBonus == LVBONUS.ability_count
					&& nLevel >= UnitTypeTable.DataArray[(int)nType].nLvupBorder ) {
					turn++;
				}
				SetOccupying(turn, occupyType, occupyLevel, occupyAttr, originalType);
			}
		}
		// A slime still occupying after this ends fully rested; one whose count has just reached
		// zero keeps its tiredness.
		if ( nOccupyingTurn > 0 ) {
			AddTired( -999 );
		}
	}

	public void SetBattleResult( bool bAlive )
	{
		if(bDoneResult) return;
		bDoneResult = true;

		AddTiredAfterBattle();
		// Any occupation ends here, whatever the slime's ability.
		nOccupyingTurn = 0;
		CalcGetExp( bAlive );
	}

	public void DelData(){
		Init();
	}

	/// <summary>
	/// Only the potion has an effect, clearing tiredness; other items are ignored.
	/// </summary>
	public void UseItem( ITEM_TYPE nItemID ){
		switch(nItemID){
		case ITEM_TYPE.potion:
			AddTired( -999 );
			break;
		}
	}
}
