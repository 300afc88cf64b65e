/// <summary>
/// Holds the game's fixed sets of names: abilities, achievements, battle and title states, maps,
/// sound and music IDs, message and word IDs, unit types, textures and more. Each enum here starts
/// at 0 and counts up by one in declaration order, so a member's value is its position, and a
/// trailing max or MAX member equals the count of members above it. BANNER_TYPE and DIALOG_PATTERN
/// are static classes of int constants instead of enums. There is no state or logic; the order of
/// members is the data, because inserting or moving one renumbers every member after it.
/// </summary>
public enum ABILITY_TYPE 
{
    /// <summary>
    /// none is 0, so a default or zero-filled ABILITY_TYPE reads as none; the rest count up by one
    /// from c_slow at 1.
    /// </summary>
    none = 0,
    c_slow,
    occupyrate_5,
    occupyrate_100,
    c_speedup,
    mp_zero,
    c_adhesive,
    revive,
    revive_inf,
    ocuupy_keep,
    ocuupy_keep_3,
    divide,
    divide_2,
    fly,
    c_melt,
    c_strong_melt,
    warp,
    c_teleport,
    c_teleport_3,
    c_teleport_inf,
    perverted,
    c_perverted_melt,
    antimagic,
    magicup,
    atup,
    dfup,
    rangeup,
    metal,
    c_thief,
    c_merchant,
    c_girl,
    c_charm,
    c_strong_charm,
    ninjya,
    magic_defence,
    possession,
    c_invisible,
    irregular,
    c_atup2,
    c_dfup2,
    c_magicup2,
    c_king,
    /// <summary>
    /// sage is the last member, at 42; ABILITY_TYPE has no max member, so its member count is sage
    /// + 1 = 43.
    /// </summary>
    sage,
}

public enum ACHIEVEMENT_TYPE 
{
    /// <summary>
    /// Values follow declaration order, not area number: area_1 to area_3 are 1 to 3, the five
    /// challenge levels take 4 to 8, and area_4 to area_7 are 9 to 12.
    /// </summary>
    tutorial = 0,
    area_1,
    area_2,
    area_3,
    challenge_lv1,
    challenge_lv2,
    challenge_lv3,
    challenge_lv4,
    challenge_lv5,
    area_4,
    area_5,
    area_6,
    area_7,
    
    /// <summary>
    /// max is 13, one past area_7; new members go above it so that max keeps equalling the number
    /// of members before it.
    /// </summary>
    max,
}

public enum ACTION_STEP 
{
    move = 0,
    command,
    attack_sel,
    change_sel,
    ability_sel,
    teleport_sel,
}

public enum ALGO_TYPE  
{
    /// <summary>
    /// active is 0 and possession_wait is 10; hide (9) sits between possession (8) and
    /// possession_wait, so the two possession values are not adjacent.
    /// </summary>
    active = 0,
    area,
    areafix,
    point,
    wait,
    fix,
    heal,
    bossheal,
    possession,			
    hide,
    possession_wait,	
}

/// <summary>
/// No value is written, so normal is 0 and cannon is 4.
/// </summary>
public enum ATEF
{
    normal,
    magic,
    arrow,
    rifle,
    cannon,
}

public enum ATTR_TYPE 
{
	/// <summary>
	/// none is 0, so the default ATTR_TYPE is none; sun is 4.
	/// </summary>
	none = 0,
	fire,
    water,
    grass,
    sun
}

/// <summary>
/// Used as plain ints (array size, switch labels), so these are int constants rather than an enum.
/// max is 4, the number of banner kinds.
/// </summary>
public static class BANNER_TYPE
{
    /// <summary>
    /// These are const fields, so their values are built into referencing code at compile time;
    /// after a change, every assembly that uses them must be rebuilt to see it.
    /// </summary>
    public const int pelrolia = 0;
    public const int recommend = 1;
    public const int review = 2;
    public const int sns = 3;
    public const int max = 4;
}

public enum BATTLE_MODE 
{
	/// <summary>
	/// start is the only explicit value; the rest follow by one, ending with result at 9.
	/// </summary>
	start = 0,
	unit_manual,
	unit_algo,
	occupy,
    possession,	
	recover,
	turn_start,
    turnmsg,
    conv,
	result,
}

public enum BGMID 
{
    /// <summary>
    /// MAX is 6, the number of tracks from title (0) to ending (5).
    /// </summary>
    title = 0,
    battle_plane,
    battle_town,
    battle_castle,
    battle_cave,
    ending,
    MAX,
}

public enum CONFIRM_TYPE
{
    /// <summary>
    /// No value is written, so battle_turn_end is 0 and devil, the last member, is 13.
    /// </summary>
    battle_turn_end,        
    battle_save,            
    battle_restart,    
    battle_return_title,
    unit_select_end,    
    occupy_end,         
    drop_unit_unitwin,  
    drop_unit_result,               
    open_shop_unitwin,
    open_shop_unitsel,
    result_save,
    save,
    end_app,
	devil,
}

/// <summary>
/// Conversation set numbers handed to ConvWinHandler.StartConvSet, so these are int constants
/// rather than an enum.
/// </summary>
public static class DIALOG_PATTERN
{
    public const int SAITAN_AKUMA_YES = 153;
    public const int SAITAN_AKUMA_NO = 154;
}

public enum DIR
{
    n = 0,
    e,
    s,
    w,
}

public enum EFFECT_TYPE 
{
    heal = 0,
    stat_good,
    stat_bad,
}

public enum FIELD_MOVE_STAT
{
    none = 0,
    unit_now,
    unit,
    move,
}

public enum GAME_MODE 
{
    logo = 0,
    title,
    battle,
}

public enum GEM_TYPE
{
    /// <summary>
    /// No value is written: StarRuby is 0, Emerald is 6 and max is 7, the number of gems.
    /// </summary>
    StarRuby,
    Aquamarine,
    FireOpal,
    Peridot,
    Alexandrite,
    Citrine,
    Emerald,
    max
}

public enum GENDER_TYPE
{
    male = 0,
    female,
    neutral,
}

public enum ITEM_TYPE 
{
    potion = 0,
    sallyplus,
    slimebox,
	powerstone,
    /// <summary>
    /// max is 4, the count of members from potion to powerstone.
    /// </summary>
    max,
}

public enum LVBONUS
{
    /// <summary>
    /// none is 0, so an unset LVBONUS reads as none; hp is 3.
    /// </summary>
    none = 0,
    move,
    ability_count,
    hp,
}

public enum MAIN_CAMERA_MODE
{
    battle = 0,
    areaMap,
    result,
}

public enum MAP_ID 
{
    /// <summary>
    /// Blank lines only group the maps; numbering is continuous, so map_2_1 is 1, map_3_1 is 5,
    /// map_4_1 is 11, map_5_1 is 17, map_6_1 is 22, map_7_1 is 27 and map_8_1 is 31.
    /// </summary>
    map_1_1 = 0,  

    map_2_1,
    map_2_2,
    map_2_3,
    map_2_4,
    
    map_3_1,
    map_3_2,
    map_3_3,
    map_3_4,
    map_3_5,
    map_3_6,
    
    map_4_1,
    map_4_2,
    map_4_3,
    map_4_4,
    map_4_5,
    map_4_6,

    map_5_1,
    map_5_2,
    map_5_3,
    map_5_4,
    map_5_5,
    
    map_6_1,
    map_6_2,
    map_6_3,
    map_6_4,
    map_6_5,

	map_7_1,
	map_7_2,
	map_7_3,
    map_7_4,

	map_8_1,
	map_8_2,
	map_8_3,
	map_8_4,

    /// <summary>
    /// max is 35, the number of maps; adding a map in the middle shifts every later MAP_ID value by
    /// one.
    /// </summary>
    max,
}

public enum MESSTR_ID
{
	no_attack_target = 0,			//連続攻撃出来る状態になっているが、攻撃対象がいない場合
	out_of_range,  					//選択されたキャラが射程範囲外の場合
	error_attack_myside,			
	no_occupy_target,				
	error_occupy_myside,			
	occupied,
    possessioned,						

	/// <summary>
	/// The blank line above is layout only: error_attack_limit continues at 7, right after
	/// possessioned at 6.
	/// </summary>
	error_attack_limit,
	no_recover_target,
	error_ability_limit,
	
	no_ability_target,
	no_ability2me,
	ability_regist,

	ng_teleport,

    item_full,

    shop_error,
    android_buy_warning,

	ng_possession,

    gemallparts_get,
    gemallparts_get_extra,
    gemexp_Aquamarine,
    gemexp_Peridot,
    gemexp_Alexandrite,
    gemexp_Emerald,

	start_from_battle,
	beginner_exp,

    /// <summary>
    /// buy_p0 to buy_x0 are seven consecutive values, 26 to 32.
    /// </summary>
    buy_p0,
    buy_p1,
    buy_p2,
    buy_s0,
    buy_a0_1,
    buy_a0_2,
    buy_x0,

    slimebox_info,

    updateMes,
    updateMes2,
    nextVersionMes,

    ng_select_map,
    restart_battle,
    confirm_end_turn,
    confirm_use,

    save_back2title,

    req_sns,
    req_sns_p,
    req_googleplay,
    req_googleplay_p,
    req_appstore,
    req_appstore_p,
    req_award,

    cofirm_save_back2title,
    save_on_enemyturn,
    confirm_restart_battle,
    confirm_back2title,

    exp_progress_point,
    exp_progress_point2,

    ranking_network_error,
    confirm_save,
    slime_coming,
    slime_looking,
    slime_join,
    slime_leave,
    slime_full,
    get_lvbonus,
    lvbonus_move,
    lvbonus_ability,
    lvbonus_hp,
    become_selectable,
    confirm_save2,
    load_finish,
    restart_psm,
    terminate_app,
    select_unit,
    confirm_sally,
    too_tired,
    over_sally_num,
    no_sallyplus,
    use_sallyplus,
    confirm_exit,
    confirm_leave,
    confirm_buy_potion,
    no_need_potion,
    use_potion,
    sns_mes_clear,
    sns_mes_recommend,
    restore_item,

    occupied_sallymax,

    exp_highspeed,
    exp_adbanner,
    title_collection_root,
    exp_alien,
    exp_mao,
    exp_akb,

    title_areaselect,
    title_challenge_win,
    title_unitselect,
    already_buy,
    confirm_devil,
    /// <summary>
    /// badend_1 to badend_4 are consecutive, and so are ending_f_0 to ending_f_5, with darkside
    /// between the two runs; ending_f_0 + k for k from 0 to 5 names each ending_f_ member in turn.
    /// </summary>
    badend_1,
    badend_2,
    badend_3,
    badend_4,
    darkside,
    ending_f_0,
    ending_f_1,
    ending_f_2,
    ending_f_3,
    ending_f_4,
    ending_f_5,
}

public enum NUMBER_TYPE
{
    mini_16 = 0,
    mini_18,
    menu_32,
    menu_24,
    bold_32,
    battle_32,
    battle_page,
}


/// <summary>
/// UnitTypeData.nRareRank is the table's rank column minus one, so C is 0 and A is 2. Rank 3
/// has no member here; EtcFunc shows it as S.
/// </summary>
public enum RARE_RANK
{
    /// <summary>
    /// A stored rank of 3 still fits in a RARE_RANK variable as an unnamed value, and ToString on
    /// it gives 3 rather than a letter.
    /// </summary>
    C = 0,
    B,
    A,
}

public enum SEID 
{
    click = 0,
    ok,
    cancel,
    start,
    swipe,
    pause,
    walk,
    jump,
    warp,
    land,
    dead,
    battle_arrow,
    battle_sword,
    battle_cannon,
    battle_rifle,
    battle_magic,
    status_up,
    status_down,
    recover,
    occupy_jump,
    occupy_m_s,
    occupy_m_f,
    occupy_w_s,
    occupy_w_f,
    occupy_success,
    occupy_ng,
	/// <summary>
	/// occupy_m_f2 (26) and occupy_w_f2 (27) follow occupy_ng (25) instead of sitting beside
	/// occupy_m_f (21) and occupy_w_f (23).
	/// </summary>
	occupy_m_f2,
	occupy_w_f2,
	possession_1,
	possession_2,
	win,
	lose,
	prize,
    lvup,
    charge,
    gem,
    /// <summary>
    /// MAX is 36, one past gem (35); new sound IDs go above it to keep it equal to the count.
    /// </summary>
    MAX
}

public enum SHOPITEM
{
    /// <summary>
    /// potion_5 is 0 and max is 7, the number of shop items.
    /// </summary>
    potion_5 = 0,
    potion_15,
    potion_30,
    sally_3,
    tic_slimebox_1,
    tic_slimebox_2,
	/// <summary>
	/// powerstone here is 6, while ITEM_TYPE.powerstone is 3; the two enums number their members
	/// separately, so one cannot stand in for the other as an int.
	/// </summary>
	powerstone,
    max,
}

/// <summary>
/// UnitData.nSlimedType holds these as ints, so none = 0 means not slimed and any value above 0
/// means slimed.
/// </summary>
public enum SLIME_MODE
{
    none = 0,
    normal,
    hyper,
}

public enum TITLE_MODE 
{
    /// <summary>
    /// top is 0, so an unset TITLE_MODE is top; waiting, the last member, is 18.
    /// </summary>
    top = 0,
    newload,
    disp_continue,
    menu,
    area_sel,
    map_sel,
    unit_sel,
    ranking,
    collection_root,
    collection,
    setting,
    shop,
    saveload,
    info,
    pelrolia_game_list,
    unit_info,
    result,
    gem,
    waiting,
}

/// <summary>
/// BattleFlow opens ID n at the start of tutorial battle n (0 to 3), 3 + n after winning tutorial
/// battle n and 6 + n after losing it (1 to 3). TutorialWinHandler relies on this order: IDs from
/// NORMAL_WIN up are wins, from FIRST_LOST up are losses.
/// </summary>
public enum TUTORIAL_MSG_ID
{
    /// <summary>
    /// Values run 0 to 9: NORMAL_WIN is 4 and FIRST_LOST is 7, so inserting or moving a member
    /// before either shifts both boundaries.
    /// </summary>
    FW_CAPTURE = 0,
    FIRST_WIN,
    SECOND_WIN,
    THIRD_WIN,
    NORMAL_WIN,
    HARD_WIN,
    BEFORE_LOST,
    FIRST_LOST,
    GAMEOVER,
    HELP_TIMEUp,
}

public enum UNIT_ACTION 
{
    /// <summary>
    /// wait is 0; the list ends with wait_event at 16.
    /// </summary>
    wait = 0,
    walk,
    jump,
    warp,
    teleport,
    waitturn,
    damage,	
    recover,
    occupy,
    divide,
    algo_movesel,
    algo_attacksel,
    auto_next,
	jump_erase,
    dead,
    appear,
    wait_event,
}

public enum UNIT_ATTACK 
{
    normal = 0,
    magic,
    heal,
    sniper,
}

public enum UNIT_SPRITE_DIR
{
    /// <summary>
    /// The values work as two bits: 2 is set on both Back members and 1 on both Right members, so
    /// BackRight is 2 + 1 = 3.
    /// </summary>
    FrontLeft = 0,
    FrontRight,
    BackLeft,
    BackRight,
}

public enum UNIT_STATUS
{
    normal = 0,
    slow,
    adhesive,
    neutral,
    betrayal_L,     //L:LIGHT
    betrayal_M,     //M:META-BALL
    betrayal_K,     //K:KING
    invisible,      //見えない状態
    /// <summary>
    /// max is 8, one past invisible (7), matching the count of statuses from normal up.
    /// </summary>
    max,
}

public enum UNIT_TARGET 
{
	/// <summary>
	/// ally, not none, is 0, so a default UNIT_TARGET reads as ally; none is 5.
	/// </summary>
	ally = 0,
	enemy,
	enemy_g,
	all,
	all_em,
    none,
}

public enum UNIT_TEX
{
    /// <summary>
    /// slime01 to slime33 run 0 to 32, so for these a texture number NN has value NN - 1.
    /// </summary>
    slime01 = 0,
    slime02,
    slime03,
    slime04,
    slime05,
    slime06,
    slime07,
    slime08,
    slime09,
    slime10,
    slime11,
    slime12,
    slime13,
    slime14,
    slime15,
    slime16,
    slime17,
    slime18,
    slime19,
    slime20,
    slime21,
    slime22,
    slime23,
    slime24,
    slime25,
    slime26,
    slime27,
    slime28,
    slime29,
    slime30,
    slime31,
    slime32,
    slime33,
    
    /// <summary>
    /// unit01 continues at 33; unit blocks have one or three entries, so unit04 is 40 and unit21_3
    /// is 87, and the numbers in names no longer track values.
    /// </summary>
    unit01,
    unit01_2,
    unit01_3,
    
    unit02,
    
    unit03,
    unit03_2,
    unit03_3,
    
    unit04,
    unit04_2,
    unit04_3,
    
    unit05,
    unit05_2,
    unit05_3,
    
    unit06,
    unit06_2,
    unit06_3,
    
    unit07,
    unit07_2,
    unit07_3,
    
    unit08,
    
    unit09,
    
    unit10,
    
    unit11,
    unit11_2,
    unit11_3,

    unit12,
    unit12_2,
    unit12_3,

    unit13,
    unit13_2,
    unit13_3,

    unit14,
    unit14_2,
    unit14_3,

    unit15,
    unit15_2,
    unit15_3,

    unit16,
    unit16_2,
    unit16_3,

    unit17,
    unit17_2,
    unit17_3,

    unit18,
    unit18_2,
    unit18_3,

    unit19,
    unit19_2,
    unit19_3,

    unit20,
    unit20_2,
    unit20_3,

    unit21,
    unit21_2,
    unit21_3,

	unit22,
	unit23,
    unit24,

	/// <summary>
	/// unit29 follows unit24 directly, 90 then 91, since no entries lie between them.
	/// </summary>
	unit29,
	unit30,

	unit31,
	unit31_2,
	unit31_3,
	unit32,

	unit33,
	unit33_2,
	unit33_3,
	unit34,
	unit34_2,
	unit34_3,

	unit36,
	unit36_2,
	unit36_3,
	unit37,
	unit37_2,
	unit37_3,
	unit38,
	unit38_2,
	unit38_3,

	unit39,

	mons01,
	mons02,
	mons03,
	mons04,
	mons05,

	/// <summary>
	/// slime34 is 118, after mons05 (117), so slime textures do not form one contiguous range;
	/// mons07 (119) also comes before mons06 (120).
	/// </summary>
	slime34,

	mons07,
    mons06,

	/// <summary>
	/// max is 121, the number of texture IDs before it.
	/// </summary>
	max,
}

public enum UNIT_TYPE
{
    /// <summary>
    /// vacant is 0, so a default or zero-filled UNIT_TYPE is vacant.
    /// </summary>
    vacant = 0,

    s_zako,         //ザコ
    s_occupy,       //完全占拠
    s_speed,        //スピードアップ
    s_magic,        //魔法陣
    s_betobeton,    //ベトベトン
    s_revive,       //リバイブ５分
    s_revive_inf,   //リバイブ
    s_next,         //ネクスト
    s_divide,       //スライムブラザーズ
    s_divide_2,     //ゴールデンスライムブラザーズ
    s_fly,          //空赤
    s_melt,         //融解
    s_melt_strong,  //強融解
    s_warp,         //ワープ
    s_teleport,     //テレポート
    s_next_3,       //エス・ネクスト
    s_occupy_strong,//超占拠
    s_teleport_3,   //テレポート３転送状態
    s_perverted,    //背徳劣等感
    s_perverted_melt,  //背徳劣等感かしおき
    s_antimagic,    //魔法減衰
    s_magicup,      //ハニーマジック
    s_atup,         //アップル
    s_dfup,         //激硬竜
    s_rangeup,      //水色星紋章
    s_metal,        //メタル

    /// <summary>
    /// s_zako to s_metal fill 1 to 26 and farmer starts at 27, but s_sun (59) and s_antimagic2 to
    /// s_dfup2 (63 to 68) lie outside that block, so a range test on 1 to 26 does not cover every
    /// s_ member.
    /// </summary>
    farmer,         //農夫
    mine,           //炭鉱員
    thief_m,        //盗賊男
    thief_w,        //盗賊女
    thief_boss,     //盗賊ボス
    merchant,       //商人
    girl,           //天然娘
    sword_m,        //剣士
    sword_w,        //乙女
    knight,         //騎士団長
    armor,          //ヴァルキリー
    magician,       //魔法使い
    magician2,      //(拡張後)魔法使い
    monk,           //不思議ちゃん
    monk2,          //(拡張後)不思議ちゃん
    ninjya_m,       //忍
    ninjya_w,       //くノ一
    budo_m,         //武闘
    budo_w,         //武闘
    arrow,          //弓使い
    gun,            //拳銃元帥
    rifle,          //情報部員
    cannon,         //ドーラ
    king,           //王様
    magicgirl,      //TS魔法使い
    armor2,         //フルプレート戦士
    golem,          //ゴーレム
    underwear_m,    //服を着てない男
    underwear_w,    //服をきていない女
    naked_m,        //アバター男
    naked_w,        //アバター女
    devil,          //博士
    s_sun,          //サニー
    monster_p,      //おじょうさま
    monster_m,      //魔王
    mazoku,         //魔族
    s_antimagic2,   //アンチ2
    s_invisible,    //ステルス
    s_irregular,    //イレギュラ无
    s_atup2,        //アップル2
    s_magicup2,     //メンデルスゾーン
    s_dfup2,        //激硬竜2
    lance_m,        //槍使い
    lance_w,        //槍使い(female)
    v_guard,        //スライム衛兵
    v_king,         //スライム王様
    sage_m,         //賢者
    sage_w,         //賢者
    monster_s,      //スライム講師
    e_mazoku,       //魔族幹部
    e_slime,        //赤スライム
    queen,          //女王様
    botsu_mazoku,   //ボツ
    /// <summary>
    /// max is 80, one past botsu_mazoku (79).
    /// </summary>
    max,
}

public enum WORD_ID 
{
    word_command_next = 0,
    word_command_next_short,
    word_command_recover,
    word_command_magic,
    word_command_attack,
    word_command_move,
    word_command_stay,
    word_command_attack_b,
    word_command_takeover,
	word_command_redo,
	word_command_end,

    word_normal,
    word_easy,

	word_col_slime,
	word_col_enemy,

	word_ending_title,
	word_ending_1,
	word_ending_2,
	word_ending_3,

    word_area,
    word_map,
    word_level,
    word_tutorial,
    word_status_at,
    word_status_mp,
    word_status_df,
    word_status_occupy,
    word_status_impossible,
    word_status_restturn,
    word_status_move,
    word_status_underwear,
    word_status_naked,
    word_status_rarerank,

    word_tut_lost,
    word_tut_win,
    word_tut_title,
    word_slime_info,
    word_unit_info,

    word_hour,
    word_minute,
    word_second,

    word_range_attack,
    word_able,
    word_disable,
    word_recovertime,

    word_battle_turn,
    word_beat_turn,
    word_turn,
    
    word_level_easy,
    word_level_normal,
    word_level_challenge,

    word_clear,
    word_back,
    
    word_slime,	    
    word_enemyunit,     
    word_enemyunit2,     
	
    word_change,		//テレポートで入れ替え

    word_menu_title,
    word_menu_start,
    word_menu_unitinfo,
    word_menu_shop,
    word_menu_gem,
    word_menu_option,
    word_menu_returntitle,
    word_menu_settings,
    word_menu_ranking,
    word_menu_collection,
    word_menu_information,
    word_menu_save,
    word_menu_returnmenu,

    word_settings_language,
    word_settings_highspeed,
    word_settings_adbanner,

    word_ranking_progresspoint,
    word_ranking_achivement,

    word_info_blog,
    word_info_faq,
    word_info_twitter,
    word_info_pelrolia,
    word_info_recommend,
    word_info_bgm,

    word_shop_have,
    word_shop_potion5,
    word_shop_potion15,
    word_shop_potion30,
    word_shop_sally3,
    word_shop_box1,
    word_shop_restore,

    word_unitnum_current,
    word_unitnum_max,
    word_rest_carryover,
    word_close,
    word_exit,

    word_drop,
    word_item,
    word_join_ok,
    word_join_ng,
    word_yes,
    word_no,
    word_decide,
    word_cancel,

    word_prizerate,
    word_sallyunitnum,

    word_tuto_lv1,
    word_tuto_lv2,
    word_tuto_lv3,
    word_challenge,     
    word_beginner,    
    word_sallyunit,    
    word_waitunit,
    word_sallyplus,

    word_gobattle,

    word_interrupted_save,
    word_restart_battle,
    word_return_title,
    word_next,
    word_report_sns,

    word_have,
    word_not_have,

    /// <summary>
    /// word_shop_powerstone is 119, apart from the other word_shop_ members (81 to 87); placing it
    /// near the end leaves every earlier WORD_ID value unchanged.
    /// </summary>
    word_shop_powerstone,
    /// <summary>
    /// final_area is the last member, at 120; WORD_ID has no max member, so its member count is
    /// 121.
    /// </summary>
    final_area,
}
