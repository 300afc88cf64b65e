/*
 * Owns the single static array of SlimeData and the real-time clock used for tiredness recovery.
 * Prepare must run first: it allocates all Defs.SLIME_DATA_MAX entries, which every other method
 * indexes. Only the first m_nUserSlimeMax entries belong to the player; InitSaveData, Save, Load,
 * Add and UpdateRecover work within that range, while ResetTiredAll and ResetAll walk up to
 * Defs.USER_SLIME_MAX. Save and Load also store m_latestUpdateTime so recovery can account for
 * time between sessions.
 */
using UnityEngine;
using System;

// スライムのデータ
public static class SlimeDataTable {
	public static SlimeData[] DataArray;
	/// <summary>
	/// Number of leading DataArray entries the player can use, set by InitSaveData, Load and
	/// ChangeUserSlimeMax.
	/// </summary>
	public static int m_nUserSlimeMax;	
	// 入手可能なスライムの最大数を格納
	public static System.DateTime m_latestUpdateTime;
	
	public static void Prepare()
	{
		// Every entry is created and set vacant here, so no index below this size holds null.
		DataArray = new SlimeData[ Defs.SLIME_DATA_MAX ];
		for ( int i = 0; i < Defs.SLIME_DATA_MAX; ++i ) {
			DataArray[ i ] = new SlimeData();
			DataArray[ i ].Init();	// Init()もココで呼ぶ。
		}

		// Ｒpassダイスのためにデフォルトを設定。
		DataArray[Defs.TUTORIAL_SLIME_OFFS   ].SetData( UNIT_TYPE.s_zako, 13, 0 );
		// Together with the entry above, seven preset slimes fill TUTORIAL_SLIME_OFFS through
		// TUTORIAL_SLIME_OFFS+6, all joining at turn 0.
		DataArray[Defs.TUTORIAL_SLIME_OFFS +1].SetData( UNIT_TYPE.s_occupy, 13, 0 );
		DataArray[Defs.TUTORIAL_SLIME_OFFS +2].SetData( UNIT_TYPE.s_speed, 13, 0 );
		DataArray[Defs.TUTORIAL_SLIME_OFFS +3].SetData( UNIT_TYPE.s_warp, 13, 0 );
		DataArray[Defs.TUTORIAL_SLIME_OFFS +4].SetData( UNIT_TYPE.s_betobeton, 8, 0 );
		DataArray[Defs.TUTORIAL_SLIME_OFFS +5].SetData( UNIT_TYPE.s_betobeton, 8, 0 );
		DataArray[Defs.TUTORIAL_SLIME_OFFS +6].SetData( UNIT_TYPE.s_divide, 13, 0 );
	}
	
	public static void InitSaveData()
	{
		// A new game starts its recovery clock now and gives the player one level-1 s_zako in slot
		// 0.
		m_latestUpdateTime = System.DateTime.Now;
		m_nUserSlimeMax = Defs.DEFAULT_USER_SLIME_MAX;
		// ★展開されるスロット数もnUserSlimeMaxに連動させる。
		for ( int i = 0; i < m_nUserSlimeMax; ++i ) {
			DataArray[ i ].Init();	// Init()もココで呼ぶ。
		}
		DataArray[ 0 ].SetData( UNIT_TYPE.s_zako, 1, 0 );
	}


	public static void Save( int nSlotNo )
	{
		int i;

		// Stored in the invariant culture's format, so a culture change between save and load reads
		// the same time back.
		string timeStr = m_latestUpdateTime.ToString( System.Globalization.CultureInfo.InvariantCulture );
		EtcFunc.SaveString( "m_latestUpdateTime", nSlotNo, timeStr );
		EtcFunc.SaveInt( "m_nUserSlimeMax", nSlotNo, m_nUserSlimeMax );
		
		// Only the player's slots are written, each under its own index.
		for ( i = 0; i < m_nUserSlimeMax; ++i ) {
			DataArray[ i ].Save( i, nSlotNo );
		}
	}

	public static void Load( int nSlotNo )
	{
		int i;

		string timeStr = EtcFunc.LoadString( "m_latestUpdateTime", nSlotNo );
		// An empty string restarts recovery from the current time instead of being parsed.
		if ( timeStr != System.String.Empty ) {
			m_latestUpdateTime = System.DateTime.Parse( timeStr, System.Globalization.CultureInfo.InvariantCulture );
		}
		else {
			m_latestUpdateTime = System.DateTime.Now;
		}
		// The count is loaded first because it bounds the loop; entries past it up to
		// USER_SLIME_MAX are then set vacant so no stale slimes remain.
		m_nUserSlimeMax = EtcFunc.LoadInt( "m_nUserSlimeMax", nSlotNo );
		for ( i = 0; i < m_nUserSlimeMax; ++i ) {
			DataArray[ i ].Load( i, nSlotNo );
		}

		for ( ; i < Defs.USER_SLIME_MAX; ++i ) {
			DataArray[ i ].Init();
		}
	}
	
	// 以前の記録と比べて異なるか？(ロード前な状態で呼び出す)
	public static void ChangeUserSlimeMax( bool bInit )
	{
		// Capacity is recomputed from owned slime boxes at ten slots each: two boxes give
		// DEFAULT_USER_SLIME_MAX + 20.
		int oldUserSlimeMax = m_nUserSlimeMax;
		m_nUserSlimeMax = Defs.DEFAULT_USER_SLIME_MAX + GameData.GetItemNum( ITEM_TYPE.slimebox ) * 10;
		if ( bInit ) {	// ゲーム持続中には入手個数を減らす事が無いので、初期化が必要なのはInitSaveData()のみ。
			// With bInit, only the newly opened slots from the old count up to the new one are
			// cleared; if the count shrank, the loop does nothing.
			for ( int i = oldUserSlimeMax; i < m_nUserSlimeMax; ++i ) {
				DataArray[ i ].Init();
			}
		}
	}

	public static void ResetTiredAll() {
		for ( int i = 0; i < Defs.USER_SLIME_MAX; ++i ) {
			// SetTired(0) yields zero whether or not the power stone is active.
			DataArray[ i ].SetTired( 0 );
		}
	}

	public static void ResetAll(){
		for ( int i = 0; i < Defs.USER_SLIME_MAX; ++i ) {
			DataArray[ i ].Reset();
		}
	}
	
	public static void SetDead(int offs)
	{
		// Only the link to unit data is cut; the slime's own fields stay.
		DataArray[offs].nUnitDataOffs = -1;
	}

	public static bool Add( UNIT_TYPE type, int level, int turn ){
		// Fills the first vacant player slot; false means all m_nUserSlimeMax slots are taken.
		for ( int i = 0; i < m_nUserSlimeMax; ++i ) {
			if(DataArray[i].nType == UNIT_TYPE.vacant){
				DataArray[i].SetData( type, level, turn );	
				return true;
			}
		}
		return false;
	}


	// 疲労の回復を計算（アプリ起動後に１回実行）
	public static void UpdateRecover( bool bResetIgnoreFlag )
	{
		System.DateTime	now	= System.DateTime.Now;
		double			differenceTotalSec = 0;
		differenceTotalSec	= (now-m_latestUpdateTime).TotalSeconds;

		// Calls less than a second apart return without moving the timestamp, so short gaps add up
		// until a later call passes one second.
		if ( !bResetIgnoreFlag && differenceTotalSec < 1.0 ) {
			return;
		}
		m_latestUpdateTime = now;
		
		float fSec	= (float)differenceTotalSec;
		// Every non-vacant slime with positive tiredness recovers for the same elapsed seconds;
		// the ignore flag is cleared only after that, so it still blocks this pass.
		for ( int i = 0; i < m_nUserSlimeMax; ++i ) {
			if(DataArray[i].nType != UNIT_TYPE.vacant){
				if ( DataArray[i].fTired > 0 ) {
					DataArray[i].RecoverTired( fSec );
				}
				if ( bResetIgnoreFlag ) {
					DataArray[i].SetIgnoreRecoverTired(false);
				}
			}
		}	
	}

	public static bool IsExistSlimeType( UNIT_TYPE type ){
		for( int i = 0; i < m_nUserSlimeMax; ++i ) {
			// Passing vacant matches any empty player slot.
			if ( DataArray[ i ].nType == type ) {
				return true;
			}
		}
		
		return false;
	}


	// デバッグ：スライムフィル
	public static void DebugFillSlime()
	{
		// Clears the whole array, not just player slots, before filling the player range.
		for ( int i = 0; i < Defs.SLIME_DATA_MAX; ++ i ) {
			DataArray[ i ].DelData();
		}
		DataArray[ 0 ].SetData( UNIT_TYPE.s_sun, 10, 10 );
		for ( int i = 1; i < m_nUserSlimeMax; ++ i ) {
			// Types cycle through enum values 1 to 26: slot 1 gets 1, slot 26 gets 26 and slot 27
			// wraps to 1; level and join turn are both i+1.
			DataArray[ i ].SetData( (UNIT_TYPE)( 1 + ( i - 1 ) % 26 ), i + 1, i + 1 );
		}
	}


	public static void DebugSetSlime( int nID )
	{
		int nSetNum = 0;

		// nSetNum marks where the presets end, and every entry from there to SLIME_DATA_MAX is
		// vacated afterwards; an unknown ID leaves it at zero and so vacates all entries.
		switch ( nID ) {
		default:
			break;
		case 1:
			nSetNum = 4;
			DataArray[0].SetData( UNIT_TYPE.s_zako, 1, 0 );
			DataArray[1].SetData( UNIT_TYPE.s_zako, 1, 0 );
			DataArray[2].SetData( UNIT_TYPE.s_occupy, 1, 0 ); 
			DataArray[3].SetData( UNIT_TYPE.s_speed, 1, 0 );
			break;
		case 2:
			nSetNum = 19;
			DataArray[0].SetData( UNIT_TYPE.s_teleport, 18, 0 );
			DataArray[1].SetData( UNIT_TYPE.s_melt, 17, 0 );
			DataArray[2].SetData( UNIT_TYPE.s_revive, 17, 0 );
			DataArray[3].SetData( UNIT_TYPE.s_warp, 17, 0 );
			DataArray[4].SetData( UNIT_TYPE.s_occupy, 16, 0 );
			DataArray[5].SetData( UNIT_TYPE.s_divide, 16, 0 );
			DataArray[6].SetData( UNIT_TYPE.s_speed, 15, 0 );
			DataArray[7].SetData( UNIT_TYPE.s_metal, 15, 0 );
			DataArray[8].SetData( UNIT_TYPE.s_next, 15, 0 );
			DataArray[9].SetData( UNIT_TYPE.s_fly, 15, 0 );
			DataArray[10].SetData( UNIT_TYPE.s_zako, 1, 0 );
			DataArray[11].SetData( UNIT_TYPE.s_occupy, 1, 0 ); 
			DataArray[12].SetData( UNIT_TYPE.s_zako, 1, 0 );
			DataArray[13].SetData( UNIT_TYPE.s_magicup, 1, 0 );
			DataArray[14].SetData( UNIT_TYPE.s_antimagic, 1, 0 );
			DataArray[15].SetData( UNIT_TYPE.s_perverted, 1, 0 );
			DataArray[16].SetData( UNIT_TYPE.s_rangeup, 15, 0 );
			DataArray[17].SetData( UNIT_TYPE.s_dfup, 1, 0 );
			DataArray[18].SetData( UNIT_TYPE.s_betobeton, 16, 0 );
			break;
		case 3:
			nSetNum = 34;

			DataArray[0].SetData( UNIT_TYPE.s_teleport_3, 37, 0 );
			DataArray[1].SetData( UNIT_TYPE.s_betobeton, 37, 0 );
			DataArray[2].SetData( UNIT_TYPE.s_warp, 37, 0 );
			DataArray[3].SetData( UNIT_TYPE.s_teleport, 37, 0 );
			DataArray[4].SetData( UNIT_TYPE.s_divide, 37, 0 );
			DataArray[5].SetData( UNIT_TYPE.s_revive, 37, 0 );
			DataArray[6].SetData( UNIT_TYPE.s_invisible, 37, 0 );
			DataArray[7].SetData( UNIT_TYPE.s_melt, 37, 0 );
			DataArray[8].SetData( UNIT_TYPE.s_divide_2, 37, 0 );
			DataArray[9].SetData( UNIT_TYPE.s_irregular, 37, 0 );
			DataArray[10].SetData( UNIT_TYPE.s_occupy, 37, 0 );
			DataArray[11].SetData( UNIT_TYPE.s_magic, 37, 0 );
			DataArray[12].SetData( UNIT_TYPE.s_sun, 37, 0 );
			DataArray[13].SetData( UNIT_TYPE.s_speed, 37, 0 );
			DataArray[14].SetData( UNIT_TYPE.s_metal, 37, 0 );
			DataArray[15].SetData( UNIT_TYPE.s_rangeup, 30, 0 );
			DataArray[16].SetData( UNIT_TYPE.s_fly, 30, 0 );
			DataArray[17].SetData( UNIT_TYPE.s_warp, 28, 0 );
			DataArray[18].SetData( UNIT_TYPE.s_betobeton, 27, 0 );
			DataArray[19].SetData( UNIT_TYPE.s_antimagic2, 26, 0 );
			DataArray[20].SetData( UNIT_TYPE.s_next, 25, 0 );
			// These two slots also start a 4-turn occupation.
			DataArray[20].SetOccupying( 4, UNIT_TYPE.magicgirl, 30, ATTR_TYPE.fire, UNIT_TYPE.vacant );
			DataArray[21].SetData( UNIT_TYPE.s_next, 24, 0 );
			DataArray[21].SetOccupying( 4, UNIT_TYPE.cannon, 30, ATTR_TYPE.fire, UNIT_TYPE.vacant );
			DataArray[22].SetData( UNIT_TYPE.s_melt_strong, 24, 0 );
			DataArray[23].SetData( UNIT_TYPE.s_perverted, 22, 0 );
			DataArray[24].SetData( UNIT_TYPE.s_antimagic, 22, 0 );
			DataArray[25].SetData( UNIT_TYPE.s_dfup, 21, 0 );
			DataArray[26].SetData( UNIT_TYPE.s_teleport, 20, 0 );
			DataArray[27].SetData( UNIT_TYPE.s_speed, 20, 0 );
			DataArray[28].SetData( UNIT_TYPE.s_occupy_strong, 16, 0 );
			DataArray[29].SetData( UNIT_TYPE.s_dfup2, 10, 0 );
			DataArray[30].SetData( UNIT_TYPE.s_atup2, 10, 0 );
			DataArray[31].SetData( UNIT_TYPE.s_magicup2, 10, 0 );
			DataArray[32].SetData( UNIT_TYPE.s_revive_inf, 1, 0 );
			DataArray[33].SetData( UNIT_TYPE.s_next_3, 1, 0 );
			break;
		}

		// 残りの状態を整理する
		for ( int i = nSetNum; i < Defs.SLIME_DATA_MAX; ++i ) {
			DataArray[i].DelData();
		}
	}
	
}
