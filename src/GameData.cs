/*
 * Holds one slot's save data and settings in static fields, and writes and reads them per slot
 * number through EtcFunc's key-value calls. Prepare must run first: it allocates every array, and
 * InitSaveData, Load and the item and gem methods all index into them. InitSaveData resets values
 * to a new-game state, while Save and Load use each field's own name as its key, with the element
 * index appended for array entries. Item changes can call into SlimeDataTable, and gem progress is
 * read from AreaInfoTable and compared with per-gem part totals that Prepare fills in.
 */
using UnityEngine;


//**************************************************************
// セーブデータ等のインスタンス類を初期化する
//**************************************************************
public static class GameData
{
	//セーブ.progessManagerの初期化
	public static bool		m_bBgmON;
	public static bool		m_bSeON;
	public static int		m_nBattleTurn;
	public static bool		m_bEnglish;				//0:日本語 1:英語
	public static bool		m_bHighSpeedMode;
	public static int		m_nEasyClearTurn;		//簡単戦闘でのクリアターン数
		
	public static bool		m_bEnabelAdOff;	//広告OFFボタン表示する？
	public static bool		m_bAdOff;		//広告OFF
	public static int		m_nResultRandomSeed;	//結果を固定するためのシード
	
	public static int[]		m_nItemNum;
	public static int[]		m_nGemStatus;
	/// <summary>
	/// Per-gem part totals, filled from AreaInfoTable in Prepare; Save and Load never touch them.
	/// </summary>
	public static int[]		m_nGemPartsNum;	//セーブスロットごとに計算
	
	public static bool		m_bAutoSignIn;	//いきなりサインインするかどうか
	public static bool[]	m_bAchivementResult_local;	//開発用：アチーブを達成したかどうか
	public static bool[]	m_bAchivementResult;		//α版：アチーブを達成したかどうか

	public static int		m_nBannerTypeCounter;
	public static bool		m_bReviewDone;
	public static bool		m_bShareDone;
	
	//ランタイムのみのパラメータ
	public static bool		m_bDebugEnable;

	public static void Prepare()
	{
		m_bDebugEnable = Defs.DEBUG_ENABLE;
		
		m_nItemNum			= new int[(int)ITEM_TYPE.max];
		m_nGemStatus		= new int[(int)GEM_TYPE.max];
		m_nGemPartsNum		= new int[(int)GEM_TYPE.max];
		for( int i=0; i<(int)GEM_TYPE.max; i++ ){
			// The table is asked with the 1-based number i+1, so gem index 0 asks for 1.
			m_nGemPartsNum[i] = AreaInfoTable.GetMapNum(i+1);	
		}
		m_bAchivementResult_local	= new bool[(int)ACHIEVEMENT_TYPE.max];
		m_bAchivementResult			= new bool[(int)ACHIEVEMENT_TYPE.max];

	}
	
	/// <summary>
	/// Resets fields in place, so the arrays must already exist from Prepare; m_bEnglish and
	/// m_bDebugEnable are left as they are.
	/// </summary>
	public static void InitSaveData()
	{
		m_bBgmON			= true;
		m_bSeON				= true;
		m_nBattleTurn		= 0;
		m_bHighSpeedMode	= false;
		m_nEasyClearTurn	= 0;
		
		m_bEnabelAdOff		= false;	
		m_bAdOff			= false;
		m_nResultRandomSeed	= 0;
		
		m_bReviewDone		= false;
		m_bShareDone		= false;
		m_nBannerTypeCounter= 0;
		
		for(int i=0; i<(int)ITEM_TYPE.max; i++ )
		{
			m_nItemNum[i]	= 0;
		}
		for(int i=0; i<(int)GEM_TYPE.max; i++ )
		{
			m_nGemStatus[i]	= 0;
		}
		
		m_bAutoSignIn		= false;
		for( int i=0; i<(int)ACHIEVEMENT_TYPE.max; i++ ){
			m_bAchivementResult_local[i]	= false;
			m_bAchivementResult[i]			= false;
		}
		
	}
	
	//アイテム取得、使用
	public static int GetItemNum(ITEM_TYPE type){
		int ret = m_nItemNum[(int)type];
		// Stored counts may go above 99, but readers through this method see at most 99.
		if( ret >= 100 ) ret=99;
		return ret;
	}
	
	/// <summary>
	/// Any call for powerstone runs ResetTiredAll whatever the sign of num, whereas SetItemNum
	/// needs num above zero for that.
	/// </summary>
	public static void AddItem(ITEM_TYPE type, int num){
		m_nItemNum[(int)type] += num;
		if( type == ITEM_TYPE.slimebox ){
			SlimeDataTable.ChangeUserSlimeMax(true);
		}else if( type == ITEM_TYPE.powerstone ){
			SlimeDataTable.ResetTiredAll();
		}
	}
	public static void SubItem(ITEM_TYPE type, int num){
		// Works from the capped count, so a stored 150 minus 10 is written back as 89, and a
		// result below zero becomes 0.
		int cur_num = GetItemNum(type);
		cur_num -= num;
		if( cur_num < 0 )cur_num = 0;
		
		SetItemNum(type, cur_num);
	}
	public static void SetItemNum(ITEM_TYPE type, int num){
		m_nItemNum[(int)type] = num;
		
		if( type == ITEM_TYPE.slimebox ){
			SlimeDataTable.ChangeUserSlimeMax(true);
		}else if( type == ITEM_TYPE.powerstone && num > 0 ){
			SlimeDataTable.ResetTiredAll();
		}
	}
	
	/// <summary>
	/// Same as SetItemNum except that the slimebox case passes false to ChangeUserSlimeMax.
	/// </summary>
	public static void RestoreItemNum(ITEM_TYPE type, int num){
		m_nItemNum[(int)type] = num;
		
		if( type == ITEM_TYPE.slimebox ){
			SlimeDataTable.ChangeUserSlimeMax(false);
		}else if( type == ITEM_TYPE.powerstone && num > 0 ){
			SlimeDataTable.ResetTiredAll();
		}
	}
	
	
	//0.97:使用開始＆終了をフロー内で再現するため、ここではまだ減らさないようにする
	public static bool IsPowerStoneActive()
	{
		return m_nItemNum[(int)ITEM_TYPE.powerstone] > 0;
	}

	//グロバーの発掘状況（-1:完成）
	public static bool IsGemActive(GEM_TYPE type)
	{
		return m_nGemStatus[(int)type] == -1;
	}
	
	public static void SetGemStatus(GEM_TYPE type)
	{
		int gem_num = AreaInfoTable.GetCurrentGemNum((int)type+1);//0オリジンに直したので[+1]
		
		m_nGemStatus[(int)type] = gem_num;
		// A count at or above the total is stored as -1, so with 5 parts a count of 5 gives -1 and
		// a count of 3 stays 3.
		if( m_nGemStatus[(int)type] >= m_nGemPartsNum[(int)type] ){
			m_nGemStatus[(int)type] = -1;
		}
	}
	
	public static void DebugSetGemActive(int offs)
	{
		m_nGemStatus[offs] = -1;
	}
	
	public static void DebugSetGemAllActive()
	{
		for( int i=0; i<(int)GEM_TYPE.max; i++ ){
			m_nGemStatus[i] = -1;
		}
	}	
	
	
	////グロバーの発掘状況の変換（0.97以前）
	public static void GemStatusConversion(int nSlotNo)
	{
		//0.97;最初からプレイしている人は0のままで正しいので
		for( int i=0; i<(int)GEM_TYPE.max; i++ ){
			// Only entries still at 0 with no saved key in this slot are recomputed from the area
			// table, so a saved 0 is kept; it reads the slot's keys, so it belongs after Load.
			if( m_nGemStatus[i] == 0 && EtcFunc.HasKey("m_nGemStatus"+i, nSlotNo) == false){
				SetGemStatus((GEM_TYPE)i);
				Debug.Log("GemStatusConversion:" + i + " stat:" + m_nGemStatus[i]);
			}
		}
	}
		
	//---------------------------------------------------------
	// セーブ
	//---------------------------------------------------------
	public static void Save( int nSlotNo )
	{
		//BGMとSE
		EtcFunc.SaveBool("m_bBgmON",nSlotNo, m_bBgmON);
		EtcFunc.SaveBool("m_bSeON",nSlotNo, m_bSeON);
		EtcFunc.SaveInt("m_nBattleTurn",nSlotNo, m_nBattleTurn);
		EtcFunc.SaveBool("m_bHighSpeedMode",nSlotNo, m_bHighSpeedMode);
		EtcFunc.SaveInt("m_nEasyClearTurn",nSlotNo, m_nEasyClearTurn);
		
		//言語
		EtcFunc.SaveBool("m_bEnglish",nSlotNo, m_bEnglish);

		//広告OFF
		int i;
		int loopmax = (int)ITEM_TYPE.max;
		EtcFunc.SaveBool("m_bEnabelAdOff",nSlotNo, m_bEnabelAdOff);
		EtcFunc.SaveBool("m_bAdOff",nSlotNo, m_bAdOff);

		EtcFunc.SaveInt("m_nResultRandomSeed",nSlotNo, m_nResultRandomSeed);
		
		EtcFunc.SaveBool("m_bShareDone",nSlotNo, m_bShareDone);
		EtcFunc.SaveBool("m_bReviewDone",nSlotNo, m_bReviewDone);
		EtcFunc.SaveInt("m_nBannerTypeCounter",nSlotNo, m_nBannerTypeCounter);

		//アイテム
		for( i=0; i<loopmax; i++ )
		{
			// Array entries are keyed as field name plus index, such as m_nItemNum0; Load reads
			// the same keys, so the two lists have to stay in step.
			EtcFunc.SaveInt("m_nItemNum"+i, nSlotNo, m_nItemNum[i]);
		}
		
		//自動サインイン
		EtcFunc.SaveBool("m_bAutoSignIn",nSlotNo, m_bAutoSignIn);
		loopmax = (int)ACHIEVEMENT_TYPE.max;
		for( i=0; i<loopmax; i++ ){
			EtcFunc.SaveBool("m_bAchivementResult_local"+i, nSlotNo, m_bAchivementResult_local[i]);
			EtcFunc.SaveBool("m_bAchivementResult"+i, nSlotNo, m_bAchivementResult[i]);
		}
		
		//グロバー発掘状況
		loopmax = (int)GEM_TYPE.max;
		for( i=0; i<loopmax; i++ ){
			EtcFunc.SaveInt("m_nGemStatus"+i, nSlotNo, m_nGemStatus[i]);
		}	
		
	}
	//---------------------------------------------------------
	// ロード
	//---------------------------------------------------------
	public static void Load( int nSlotNo )
	{	
		m_bBgmON			= EtcFunc.LoadBool("m_bBgmON",nSlotNo);
		m_bSeON				= EtcFunc.LoadBool("m_bSeON",nSlotNo);
		m_nBattleTurn		= EtcFunc.LoadInt("m_nBattleTurn",nSlotNo);
		m_bHighSpeedMode	= EtcFunc.LoadBool("m_bHighSpeedMode",nSlotNo);
		m_nEasyClearTurn	= EtcFunc.LoadInt("m_nEasyClearTurn",nSlotNo);
		
		//language
		if( EtcFunc.HasKey("m_bEnglish", nSlotNo ) ){
			m_bEnglish	= EtcFunc.LoadBool("m_bEnglish",nSlotNo);
		}
		
		//広告OFF
		int i;
		int loopmax = (int)ITEM_TYPE.max;
		m_bEnabelAdOff			= EtcFunc.LoadBool("m_bEnabelAdOff",nSlotNo);
		m_bAdOff				= EtcFunc.LoadBool("m_bAdOff",nSlotNo);
		m_nResultRandomSeed		= EtcFunc.LoadInt("m_nResultRandomSeed",nSlotNo);
		
		m_bShareDone			= EtcFunc.LoadBool("m_bShareDone",nSlotNo);
		m_bReviewDone			= EtcFunc.LoadBool("m_bReviewDone",nSlotNo);
		m_nBannerTypeCounter	= EtcFunc.LoadInt("m_nBannerTypeCounter",nSlotNo);

		//アイテム
		for( i=0; i<loopmax; i++ )
		{
			m_nItemNum[i] = EtcFunc.LoadInt("m_nItemNum"+i, nSlotNo);
		}
		
		//自動サインイン
		m_bAutoSignIn	= EtcFunc.LoadBool("m_bAutoSignIn",nSlotNo);
		loopmax = (int)ACHIEVEMENT_TYPE.max;
		for( i=0; i<loopmax; i++ ){
			m_bAchivementResult_local[i]	= EtcFunc.LoadBool("m_bAchivementResult_local"+i, nSlotNo);
			m_bAchivementResult[i]			= EtcFunc.LoadBool("m_bAchivementResult"+i, nSlotNo);
		}
		
		//グロバー発掘状況
		loopmax = (int)GEM_TYPE.max;
		for( i=0; i<loopmax; i++ ){
			// Statuses load as stored, including -1 for complete; part totals keep their Prepare
			// values.
			m_nGemStatus[i]	= EtcFunc.LoadInt("m_nGemStatus"+i, nSlotNo);
		}	
		
	}
}
