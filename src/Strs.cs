/// <summary>
/// The game's own text table: every label, message, name and explanation, in Japanese and English.
/// Each getter reads the Japanese or the English array by GameData.m_bEnglish, as EtcFunc.GetLangExt
/// picks its sprite suffix, so switching the language in settings switches every text. Arrays are
/// indexed by the enum value or the offset the caller hands in; both languages keep the same layout.
/// </summary>
public static class Strs
{
	// One text per MESSTR_ID member, in declaration order. Texts joined to a name by the callers start
	// or end where the name goes.
	private static string[]	MesStr_jp = new string[] {
		"攻撃できる相手がいません。",	// no_attack_target
		"届かない場所です。",	// out_of_range
		"味方は攻撃できません。",	// error_attack_myside
		"乗っ取れる相手がいません。",	// no_occupy_target
		"味方は乗っ取れません。",	// error_occupy_myside
		"もう乗っ取られています。",	// occupied
		"何かに取りつかれています。",	// possessioned
		"もう攻撃できません。",	// error_attack_limit
		"回復できる相手がいません。",	// no_recover_target
		"もう能力を使えません。",	// error_ability_limit
		"能力を使える相手がいません。",	// no_ability_target
		"自分には使えません。",	// no_ability2me
		"能力が働きはじめた。",	// ability_regist
		"そこへは飛べません。",	// ng_teleport
		"これ以上持てません。",	// item_full
		"ショップにつながりませんでした。",	// shop_error
		"購入は完了しませんでした。\nアイテムは増えていません。",	// android_buy_warning
		"取りつけません。",	// ng_possession
		"が完成した！",	// gemallparts_get
		"その力がスライムたちを助けてくれる。",	// gemallparts_get_extra
		"アクアマリン：\nこの枠のスライムは経験値が2倍になる。",	// gemexp_Aquamarine
		"ペリドット：\nこの枠のスライムは戦っても疲れない。",	// gemexp_Peridot
		"アレキサンドライト：\nこの枠のスライムは太陽の属性になる。",	// gemexp_Alexandrite
		"エメラルド：\nこの枠のスライムは能力を1回多く使える。",	// gemexp_Emerald
		"中断した戦いから再開します。",	// start_from_battle
		"初心者レベル：敵が弱くなるかわりに、経験値が減り、疲れやすくなります。",	// beginner_exp
		"ポーションを5個手に入れた！",	// buy_p0
		"ポーションを15個手に入れた！",	// buy_p1
		"ポーションを30個手に入れた！",	// buy_p2
		"出撃プラスを3個手に入れた！",	// buy_s0
		"スライム箱を手に入れた！\n連れていけるスライムが10匹増えた。",	// buy_a0_1
		"スライム箱をもう1つ手に入れた！\nさらに10匹増えた。",	// buy_a0_2
		"パワーストーンを手に入れた！\nスライムが疲れなくなった。",	// buy_x0
		"スライム箱があると、連れていけるスライムが10匹増えます。",	// slimebox_info
		"ゲームが新しくなりました。",	// updateMes
		"これからもスライムたちをよろしく！",	// updateMes2
		"続きは次のアップデートで。",	// nextVersionMes
		"このマップはまだ選べません。",	// ng_select_map
		"戦いをやり直します。",	// restart_battle
		"ターンを終わりますか？",	// confirm_end_turn
		"を使いますか？",	// confirm_use
		"セーブしてタイトルに戻ります。",	// save_back2title
		"このゲームをシェアしよう！",	// req_sns
		"シェアするとポーション5個プレゼント！",	// req_sns_p
		"レビューを書いてね！",	// req_googleplay
		"レビューで応援してね！",	// req_googleplay_p
		"レビューを書いてね！",	// req_appstore
		"レビューで応援してね！",	// req_appstore_p
		"シェアのお礼にポーションを5個どうぞ！",	// req_award
		"セーブしてタイトルに戻りますか？",	// cofirm_save_back2title
		"敵のターン中はセーブできません。",	// save_on_enemyturn
		"戦いを最初からやり直しますか？",	// confirm_restart_battle
		"戦いをやめてタイトルに戻りますか？",	// confirm_back2title
		"マップをクリアするとポイントが増えます。\n難しいレベルほど多くもらえます。",	// exp_progress_point
		"クリアでポイント。難しいほど多い。",	// exp_progress_point2
		"通信できませんでした。\nあとでもう一度お試しください。",	// ranking_network_error
		"セーブしますか？",	// confirm_save
		"スライムが近づいてきた…",	// slime_coming
		"が仲間になりたそうにしている。",	// slime_looking
		"が仲間になった！",	// slime_join
		"は去っていった。",	// slime_leave
		"スライムがいっぱいです。\nどれかを置いていきますか？",	// slime_full
		"はボーナスを手に入れた！\n",	// get_lvbonus
		"移動力+1",	// lvbonus_move
		"能力の回数+1",	// lvbonus_ability
		"HPアップ",	// lvbonus_hp
		"が選べるようになった！",	// become_selectable
		"前のセーブを上書きしますか？",	// confirm_save2
		"ロードしました。",	// load_finish
		"ゲームを起動し直してください。",	// restart_psm
		"ゲームを終わりますか？",	// terminate_app
		"出撃するスライムを選んでください。",	// select_unit
		"このメンバーで出撃しますか？",	// confirm_sally
		"は疲れていて出撃できません。",	// too_tired
		"は出撃できません。枠がいっぱいです。",	// over_sally_num
		"出撃プラスを持っていません。\nショップに行きますか？",	// no_sallyplus
		"出撃プラスを使いました。\n出撃枠が1つ増えました。",	// use_sallyplus
		"連れているユニットを手放しますか？",	// confirm_exit
		"を置いていきますか？",	// confirm_leave
		"ポーションがありません。\nショップに行きますか？",	// confirm_buy_potion
		"このスライムは疲れていません。",	// no_need_potion
		"は元気になった！",	// use_potion
		" みんなも挑戦してね！",	// sns_mes_clear
		"スライムを率いて戦うシミュレーションゲーム、遊んでみて！",	// sns_mes_recommend
		"購入したアイテムを元に戻しました。",	// restore_item
		"ユニットを連れているスライムがいるので、出撃プラスは使えません。",	// occupied_sallymax
		"戦いの動きを速くします。",	// exp_highspeed
		"アイテムを購入すると広告を消せます。",	// exp_adbanner
		"図鑑",	// title_collection_root
		"空から来た、ふしぎな者たち。",	// exp_alien
		"塔の上で、闇の王が待っている。",	// exp_mao
		"にぎやかな歌い手の一団。",	// exp_akb
		"エリア選択",	// title_areaselect
		"チャレンジのレベルを選んでください",	// title_challenge_win
		"出撃準備",	// title_unitselect
		"もう購入しています。",	// already_buy
		"博士の誘いに乗りますか？",	// confirm_devil
		"スライムたちは博士の力を受け入れた。",	// badend_1
		"空は暗くなり、\n大地から色が消えていった。",	// badend_2
		"人もスライムも、\nもう笑うことはなかった。",	// badend_3
		"…これは、ありえたかもしれない\nもうひとつの結末。",	// badend_4
		"闇の力に染まっている",	// darkside
		"博士の誘いを断ったスライムたち。\n塔の頂上に静けさが戻った。",	// ending_f_0
		"塔の闇が晴れていく。\nそこで待っていたのは…",	// ending_f_1
		"捕らわれていた人々が\n家へ帰っていく。",	// ending_f_2
		"町にも森にも、\nにぎやかな声が戻ってきた。",	// ending_f_3
		"スライムたちの旅は終わった。",	// ending_f_4
		"遊んでくれてありがとう！",	// ending_f_5
	};
	private static string[]	MesStr_en = new string[] {
		"There is no one to attack.",	// no_attack_target
		"That is out of range.",	// out_of_range
		"You cannot attack an ally.",	// error_attack_myside
		"There is no one to take over.",	// no_occupy_target
		"You cannot take over an ally.",	// error_occupy_myside
		"That unit is already taken over.",	// occupied
		"That unit is possessed.",	// possessioned
		"No attacks left.",	// error_attack_limit
		"There is no one to heal.",	// no_recover_target
		"No ability uses left.",	// error_ability_limit
		"There is no target for the ability.",	// no_ability_target
		"It cannot be used on itself.",	// no_ability2me
		"The ability takes effect.",	// ability_regist
		"You cannot teleport there.",	// ng_teleport
		"You cannot carry any more.",	// item_full
		"Could not reach the shop.",	// shop_error
		"The purchase was not completed.\nNothing was added.",	// android_buy_warning
		"You cannot possess that unit.",	// ng_possession
		" is complete!",	// gemallparts_get
		"Its power now helps your slimes.",	// gemallparts_get_extra
		"Aquamarine:\nThe slime in this slot gets double experience.",	// gemexp_Aquamarine
		"Peridot:\nThe slime in this slot does not get tired.",	// gemexp_Peridot
		"Alexandrite:\nThe slime in this slot takes the sun attribute.",	// gemexp_Alexandrite
		"Emerald:\nThe slime in this slot can use its ability once more.",	// gemexp_Emerald
		"Resuming your suspended battle.",	// start_from_battle
		"Beginner: weaker enemies, but less experience and more tiredness.",	// beginner_exp
		"You got 5 potions!",	// buy_p0
		"You got 15 potions!",	// buy_p1
		"You got 30 potions!",	// buy_p2
		"You got 3 Sally Plus!",	// buy_s0
		"You got a slime box!\nYou can keep 10 more slimes.",	// buy_a0_1
		"You got another slime box!\nYou can keep 10 more slimes.",	// buy_a0_2
		"You got the Power Stone!\nYour slimes no longer tire.",	// buy_x0
		"A slime box lets you keep 10 more slimes.",	// slimebox_info
		"The game has been updated.",	// updateMes
		"Thank you for playing with the slimes!",	// updateMes2
		"More to come in the next update.",	// nextVersionMes
		"This map is not open yet.",	// ng_select_map
		"Restarting the battle.",	// restart_battle
		"End your turn?",	// confirm_end_turn
		"Use ",	// confirm_use
		"Saved. Returning to the title.",	// save_back2title
		"Share this game with friends!",	// req_sns
		"Share and get 5 potions!",	// req_sns_p
		"Please write a review!",	// req_googleplay
		"Cheer us on with a review!",	// req_googleplay_p
		"Please write a review!",	// req_appstore
		"Cheer us on with a review!",	// req_appstore_p
		"Thanks for sharing! Here are 5 potions.",	// req_award
		"Save and return to the title?",	// cofirm_save_back2title
		"You cannot save during the enemy turn.",	// save_on_enemyturn
		"Restart this battle from the start?",	// confirm_restart_battle
		"Quit the battle and return to the title?",	// confirm_back2title
		"Clearing maps earns progress points.\nHarder levels give more points.",	// exp_progress_point
		"Clear maps for points. Harder gives more.",	// exp_progress_point2
		"Could not connect.\nPlease try again later.",	// ranking_network_error
		"Save your progress?",	// confirm_save
		"A slime is coming closer...",	// slime_coming
		" wants to join your team.",	// slime_looking
		" joined your team!",	// slime_join
		" went away.",	// slime_leave
		"Your team is full.\nLeave a slime behind to make room?",	// slime_full
		" got a bonus!\n",	// get_lvbonus
		"Move +1",	// lvbonus_move
		"Ability uses +1",	// lvbonus_ability
		"HP up",	// lvbonus_hp
		" is now open!",	// become_selectable
		"Overwrite your earlier save?",	// confirm_save2
		"Loaded.",	// load_finish
		"Please restart the game.",	// restart_psm
		"Quit the game?",	// terminate_app
		"Choose the slimes to send out.",	// select_unit
		"Go to battle with this team?",	// confirm_sally
		" is too tired to fight.",	// too_tired
		" cannot go. The team is full.",	// over_sally_num
		"You have no Sally Plus.\nVisit the shop?",	// no_sallyplus
		"Sally Plus used.\nOne more slime can go.",	// use_sallyplus
		"Let the carried unit go?",	// confirm_exit
		" will be left behind. OK?",	// confirm_leave
		"You have no potions.\nVisit the shop?",	// confirm_buy_potion
		"This slime is not tired.",	// no_need_potion
		" is full of energy again!",	// use_potion
		" Can you beat it too?",	// sns_mes_clear
		"Lead a team of slimes in this tactics game. Give it a try!",	// sns_mes_recommend
		"Your purchases were restored.",	// restore_item
		"Sally Plus cannot be used while a slime carries a unit.",	// occupied_sallymax
		"Makes battles play faster.",	// exp_highspeed
		"After any purchase you can hide the ads.",	// exp_adbanner
		"Collection",	// title_collection_root
		"Strange visitors from the sky.",	// exp_alien
		"The dark lord waits atop the tower.",	// exp_mao
		"A lively troupe of singers.",	// exp_akb
		"Select Area",	// title_areaselect
		"Choose a challenge level",	// title_challenge_win
		"Prepare Your Team",	// title_unitselect
		"You already bought this.",	// already_buy
		"Accept the doctor's offer?",	// confirm_devil
		"The slimes took the doctor's power.",	// badend_1
		"The sky grew dark,\nand the land lost its colour.",	// badend_2
		"Neither people nor slimes\never smiled again.",	// badend_3
		"...This was one ending\nthat might have been.",	// badend_4
		"Tainted by darkness",	// darkside
		"The slimes turned the doctor down.\nQuiet returned to the tower top.",	// ending_f_0
		"The darkness of the tower lifted.\nAnd waiting there was...",	// ending_f_1
		"The captured people\nwent home at last.",	// ending_f_2
		"Lively voices returned\nto the towns and the forests.",	// ending_f_3
		"The slimes' journey was over.",	// ending_f_4
		"Thank you for playing!",	// ending_f_5
	};

	// One word per WORD_ID member, in declaration order.
	private static string[]	WordStr_jp = new string[] {
		"次のユニット",	// word_command_next
		"次へ",	// word_command_next_short
		"回復",	// word_command_recover
		"魔法",	// word_command_magic
		"攻撃",	// word_command_attack
		"移動",	// word_command_move
		"待機",	// word_command_stay
		"反撃",	// word_command_attack_b
		"乗っ取り",	// word_command_takeover
		"やり直し",	// word_command_redo
		"終了",	// word_command_end
		"ノーマル",	// word_normal
		"イージー",	// word_easy
		"スライム図鑑",	// word_col_slime
		"敵ユニット図鑑",	// word_col_enemy
		"エンディング",	// word_ending_title
		"その1",	// word_ending_1
		"その2",	// word_ending_2
		"その3",	// word_ending_3
		"エリア",	// word_area
		"マップ",	// word_map
		"レベル",	// word_level
		"チュートリアル",	// word_tutorial
		"攻撃力",	// word_status_at
		"魔力",	// word_status_mp
		"防御力",	// word_status_df
		"乗っ取り率",	// word_status_occupy
		"不可",	// word_status_impossible
		"残りターン：",	// word_status_restturn
		"移動力アップ",	// word_status_move
		"身軽になった",	// word_status_underwear
		"素の姿",	// word_status_naked
		"レア度",	// word_status_rarerank
		"ざんねん…",	// word_tut_lost
		"勝利！",	// word_tut_win
		"遊び方",	// word_tut_title
		"スライム情報",	// word_slime_info
		"ユニット情報",	// word_unit_info
		"時間",	// word_hour
		"分",	// word_minute
		"秒",	// word_second
		"攻撃範囲",	// word_range_attack
		"可",	// word_able
		"不可",	// word_disable
		"全快まで：",	// word_recovertime
		"出撃ターン数",	// word_battle_turn
		"倒したターン数",	// word_beat_turn
		"ターン",	// word_turn
		"イージー",	// word_level_easy
		"ノーマル",	// word_level_normal
		"チャレンジ",	// word_level_challenge
		"クリア！",	// word_clear
		"もどる",	// word_back
		"スライム",	// word_slime
		"敵ユニット",	// word_enemyunit
		"敵ユニット情報",	// word_enemyunit2
		"切り替え",	// word_change
		"メニュー",	// word_menu_title
		"冒険に出る",	// word_menu_start
		"スライム一覧",	// word_menu_unitinfo
		"ショップ",	// word_menu_shop
		"宝石",	// word_menu_gem
		"オプション",	// word_menu_option
		"タイトルへ",	// word_menu_returntitle
		"設定",	// word_menu_settings
		"ランキング",	// word_menu_ranking
		"図鑑",	// word_menu_collection
		"お知らせ",	// word_menu_information
		"セーブ",	// word_menu_save
		"メニューへ",	// word_menu_returnmenu
		"言語",	// word_settings_language
		"高速モード",	// word_settings_highspeed
		"広告表示",	// word_settings_adbanner
		"進行ポイント",	// word_ranking_progresspoint
		"実績",	// word_ranking_achivement
		"ブログ",	// word_info_blog
		"よくある質問",	// word_info_faq
		"ツイッター",	// word_info_twitter
		"ほかのゲーム",	// word_info_pelrolia
		"おすすめアプリ",	// word_info_recommend
		"音楽について",	// word_info_bgm
		"所持数",	// word_shop_have
		"ポーション×5",	// word_shop_potion5
		"ポーション×15",	// word_shop_potion15
		"ポーション×30",	// word_shop_potion30
		"出撃プラス×3",	// word_shop_sally3
		"スライム箱×1",	// word_shop_box1
		"購入を元に戻す",	// word_shop_restore
		"いまの数",	// word_unitnum_current
		"最大",	// word_unitnum_max
		"連れているユニット",	// word_rest_carryover
		"閉じる",	// word_close
		"手放す",	// word_exit
		"置いていく",	// word_drop
		"アイテム",	// word_item
		"仲間にする",	// word_join_ok
		"見送る",	// word_join_ng
		"はい",	// word_yes
		"いいえ",	// word_no
		"決定",	// word_decide
		"キャンセル",	// word_cancel
		"仲間になる確率",	// word_prizerate
		"出撃数",	// word_sallyunitnum
		"その1",	// word_tuto_lv1
		"その2",	// word_tuto_lv2
		"その3",	// word_tuto_lv3
		"チャレンジ",	// word_challenge
		"初心者",	// word_beginner
		"出撃ユニット",	// word_sallyunit
		"待機ユニット",	// word_waitunit
		"出撃プラス",	// word_sallyplus
		"出撃！",	// word_gobattle
		"中断セーブ",	// word_interrupted_save
		"やり直す",	// word_restart_battle
		"タイトルへ",	// word_return_title
		"次へ",	// word_next
		"シェア",	// word_report_sns
		"持っている",	// word_have
		"持っていない",	// word_not_have
		"パワーストーン",	// word_shop_powerstone
		"最終エリア",	// final_area
	};
	private static string[]	WordStr_en = new string[] {
		"Next Unit",	// word_command_next
		"Next",	// word_command_next_short
		"Heal",	// word_command_recover
		"Magic",	// word_command_magic
		"Attack",	// word_command_attack
		"Move",	// word_command_move
		"Stay",	// word_command_stay
		"Counter",	// word_command_attack_b
		"Take Over",	// word_command_takeover
		"Redo",	// word_command_redo
		"End",	// word_command_end
		"Normal",	// word_normal
		"Easy",	// word_easy
		"Slime Book",	// word_col_slime
		"Enemy Book",	// word_col_enemy
		"Ending",	// word_ending_title
		"Part 1",	// word_ending_1
		"Part 2",	// word_ending_2
		"Part 3",	// word_ending_3
		"Area ",	// word_area
		"Map ",	// word_map
		"Level ",	// word_level
		"Tutorial ",	// word_tutorial
		"ATK",	// word_status_at
		"MAG",	// word_status_mp
		"DEF",	// word_status_df
		"Takeover",	// word_status_occupy
		"Impossible",	// word_status_impossible
		"Turns left: ",	// word_status_restturn
		"Move up ",	// word_status_move
		"Travelling light",	// word_status_underwear
		"Bare form",	// word_status_naked
		"Rarity",	// word_status_rarerank
		"Defeated...",	// word_tut_lost
		"Victory!",	// word_tut_win
		"How to Play",	// word_tut_title
		"Slime Info",	// word_slime_info
		"Unit Info",	// word_unit_info
		"h ",	// word_hour
		"m ",	// word_minute
		"s",	// word_second
		"Attack Area",	// word_range_attack
		"Yes",	// word_able
		"No",	// word_disable
		"Rested in: ",	// word_recovertime
		"Turns fought",	// word_battle_turn
		"Turns to defeat",	// word_beat_turn
		" turns",	// word_turn
		"Easy",	// word_level_easy
		"Normal",	// word_level_normal
		"Challenge ",	// word_level_challenge
		" cleared!",	// word_clear
		"Back",	// word_back
		"Slimes",	// word_slime
		"Enemies",	// word_enemyunit
		"Enemy Info",	// word_enemyunit2
		"Switch",	// word_change
		"Menu",	// word_menu_title
		"Adventure",	// word_menu_start
		"Slime List",	// word_menu_unitinfo
		"Shop",	// word_menu_shop
		"Gems",	// word_menu_gem
		"Options",	// word_menu_option
		"To Title",	// word_menu_returntitle
		"Settings",	// word_menu_settings
		"Ranking",	// word_menu_ranking
		"Collection",	// word_menu_collection
		"Information",	// word_menu_information
		"Save",	// word_menu_save
		"To Menu",	// word_menu_returnmenu
		"Language",	// word_settings_language
		"High Speed",	// word_settings_highspeed
		"Ad Banner",	// word_settings_adbanner
		"Progress Points",	// word_ranking_progresspoint
		"Achievements",	// word_ranking_achivement
		"Blog",	// word_info_blog
		"FAQ",	// word_info_faq
		"Twitter",	// word_info_twitter
		"Other Games",	// word_info_pelrolia
		"Recommended Apps",	// word_info_recommend
		"Music Credits",	// word_info_bgm
		"Owned",	// word_shop_have
		"Potion x5",	// word_shop_potion5
		"Potion x15",	// word_shop_potion15
		"Potion x30",	// word_shop_potion30
		"Sally Plus x3",	// word_shop_sally3
		"Slime Box x1",	// word_shop_box1
		"Restore",	// word_shop_restore
		"Slimes",	// word_unitnum_current
		"Max",	// word_unitnum_max
		"Carried Unit",	// word_rest_carryover
		"Close",	// word_close
		"Let Go",	// word_exit
		"Leave",	// word_drop
		"Item",	// word_item
		"Take",	// word_join_ok
		"Pass",	// word_join_ng
		"Yes",	// word_yes
		"No",	// word_no
		"OK",	// word_decide
		"Cancel",	// word_cancel
		"Join Chance",	// word_prizerate
		"Team Size",	// word_sallyunitnum
		"Part 1",	// word_tuto_lv1
		"Part 2",	// word_tuto_lv2
		"Part 3",	// word_tuto_lv3
		"Challenge",	// word_challenge
		"Beginner",	// word_beginner
		"Team",	// word_sallyunit
		"Waiting",	// word_waitunit
		"Sally Plus",	// word_sallyplus
		"Go!",	// word_gobattle
		"Suspend",	// word_interrupted_save
		"Retry",	// word_restart_battle
		"To Title",	// word_return_title
		"Next",	// word_next
		"Share",	// word_report_sns
		"Owned",	// word_have
		"Not owned",	// word_not_have
		"Power Stone",	// word_shop_powerstone
		"Final Area",	// final_area
	};

	// Name per UNIT_TYPE value, vacant first.
	private static string[]	UnitTypeName_jp = new string[] {
		"ー",	// vacant
		"スライム",	// s_zako
		"つかみスライム",	// s_occupy
		"はやあしスライム",	// s_speed
		"魔法陣スライム",	// s_magic
		"ネバネバスライム",	// s_betobeton
		"よみがえりスライム",	// s_revive
		"ふじみスライム",	// s_revive_inf
		"ねばりスライム",	// s_next
		"ふたごスライム",	// s_divide
		"きんのふたごスライム",	// s_divide_2
		"そらとびスライム",	// s_fly
		"とかしスライム",	// s_melt
		"おおとかしスライム",	// s_melt_strong
		"ワープスライム",	// s_warp
		"いれかえスライム",	// s_teleport
		"ねばりスライムＳ",	// s_next_3
		"どっしりスライム",	// s_occupy_strong
		"いれかえスライムＳ",	// s_teleport_3
		"ゆうわくスライム",	// s_perverted
		"あまいスライム",	// s_perverted_melt
		"まよけスライム",	// s_antimagic
		"はちみつスライム",	// s_magicup
		"りんごスライム",	// s_atup
		"こうらスライム",	// s_dfup
		"ほしスライム",	// s_rangeup
		"てつスライム",	// s_metal
		"農夫",	// farmer
		"炭鉱夫",	// mine
		"盗賊",	// thief_m
		"女盗賊",	// thief_w
		"盗賊のかしら",	// thief_boss
		"商人",	// merchant
		"村娘",	// girl
		"剣士",	// sword_m
		"女剣士",	// sword_w
		"騎士団長",	// knight
		"よろい騎士",	// armor
		"魔法使い",	// magician
		"大魔法使い",	// magician2
		"僧侶",	// monk
		"大僧侶",	// monk2
		"忍者",	// ninjya_m
		"くノ一",	// ninjya_w
		"武闘家",	// budo_m
		"女武闘家",	// budo_w
		"弓使い",	// arrow
		"銃士",	// gun
		"狙撃手",	// rifle
		"砲兵",	// cannon
		"王様",	// king
		"魔法少女",	// magicgirl
		"重騎士",	// armor2
		"ゴーレム",	// golem
		"身軽な男",	// underwear_m
		"身軽な女",	// underwear_w
		"素の男",	// naked_m
		"素の女",	// naked_w
		"博士",	// devil
		"おひさまスライム",	// s_sun
		"お嬢様",	// monster_p
		"闇の王",	// monster_m
		"魔族",	// mazoku
		"まよけスライムＳ",	// s_antimagic2
		"かくれスライム",	// s_invisible
		"ふしぎスライム",	// s_irregular
		"りんごスライムＳ",	// s_atup2
		"うたうスライム",	// s_magicup2
		"こうらスライムＳ",	// s_dfup2
		"槍使い",	// lance_m
		"女槍使い",	// lance_w
		"スライム衛兵",	// v_guard
		"スライムの王",	// v_king
		"賢者",	// sage_m
		"女賢者",	// sage_w
		"スライム先生",	// monster_s
		"魔族の幹部",	// e_mazoku
		"あかスライム",	// e_slime
		"女王",	// queen
		"影の魔族",	// botsu_mazoku
	};
	private static string[]	UnitTypeName_en = new string[] {
		"-",	// vacant
		"Slime",	// s_zako
		"Grab Slime",	// s_occupy
		"Swift Slime",	// s_speed
		"Rune Slime",	// s_magic
		"Sticky Slime",	// s_betobeton
		"Return Slime",	// s_revive
		"Undying Slime",	// s_revive_inf
		"Holdfast Slime",	// s_next
		"Twin Slime",	// s_divide
		"Golden Twin Slime",	// s_divide_2
		"Sky Slime",	// s_fly
		"Melt Slime",	// s_melt
		"Great Melt Slime",	// s_melt_strong
		"Warp Slime",	// s_warp
		"Swap Slime",	// s_teleport
		"Holdfast Slime S",	// s_next_3
		"Mighty Grab Slime",	// s_occupy_strong
		"Swap Slime S",	// s_teleport_3
		"Lure Slime",	// s_perverted
		"Sweet Slime",	// s_perverted_melt
		"Ward Slime",	// s_antimagic
		"Honey Slime",	// s_magicup
		"Apple Slime",	// s_atup
		"Shell Slime",	// s_dfup
		"Star Slime",	// s_rangeup
		"Iron Slime",	// s_metal
		"Farmer",	// farmer
		"Miner",	// mine
		"Bandit",	// thief_m
		"Bandit Girl",	// thief_w
		"Bandit Chief",	// thief_boss
		"Merchant",	// merchant
		"Village Girl",	// girl
		"Swordsman",	// sword_m
		"Swordswoman",	// sword_w
		"Knight Captain",	// knight
		"Armoured Knight",	// armor
		"Mage",	// magician
		"Archmage",	// magician2
		"Cleric",	// monk
		"High Cleric",	// monk2
		"Ninja",	// ninjya_m
		"Kunoichi",	// ninjya_w
		"Fighter",	// budo_m
		"Lady Fighter",	// budo_w
		"Archer",	// arrow
		"Gunner",	// gun
		"Sniper",	// rifle
		"Cannoneer",	// cannon
		"King",	// king
		"Magic Girl",	// magicgirl
		"Heavy Knight",	// armor2
		"Golem",	// golem
		"Light Man",	// underwear_m
		"Light Woman",	// underwear_w
		"Bare Man",	// naked_m
		"Bare Woman",	// naked_w
		"Doctor",	// devil
		"Sun Slime",	// s_sun
		"Young Lady",	// monster_p
		"Dark Lord",	// monster_m
		"Fiend",	// mazoku
		"Ward Slime S",	// s_antimagic2
		"Hidden Slime",	// s_invisible
		"Odd Slime",	// s_irregular
		"Apple Slime S",	// s_atup2
		"Singing Slime",	// s_magicup2
		"Shell Slime S",	// s_dfup2
		"Lancer",	// lance_m
		"Lady Lancer",	// lance_w
		"Slime Guard",	// v_guard
		"Slime King",	// v_king
		"Sage",	// sage_m
		"Lady Sage",	// sage_w
		"Slime Teacher",	// monster_s
		"Fiend Officer",	// e_mazoku
		"Red Slime",	// e_slime
		"Queen",	// queen
		"Shadow Fiend",	// botsu_mazoku
	};

	// Explanation per UNIT_TYPE value, shown in the unit, collection and status windows.
	private static string[]	UnitTypeExp_jp = new string[] {
		"ー",	// vacant
		"どこにでもいるスライム。相手の動きを遅くする。",	// s_zako
		"乗っ取りが少し得意なスライム。",	// s_occupy
		"仲間の足を速くできる。",	// s_speed
		"まわりの魔力を消してしまう。",	// s_magic
		"ネバネバで相手を動けなくする。",	// s_betobeton
		"倒されても一度だけ起き上がる。",	// s_revive
		"倒されても何度でも起き上がる。",	// s_revive_inf
		"乗っ取ったユニットを長く連れていける。",	// s_next
		"戦いの中で2つに分かれる。",	// s_divide
		"何度も分かれて数を増やす。",	// s_divide_2
		"高い段差もひとっ飛び。",	// s_fly
		"相手の守りをとかす。",	// s_melt
		"相手の守りを大きくとかす。",	// s_melt_strong
		"離れた場所へ一瞬で移る。",	// s_warp
		"仲間と場所を入れ替える。",	// s_teleport
		"乗っ取ったユニットをさらに長く連れていける。",	// s_next_3
		"乗っ取りを必ず成功させる。",	// s_occupy_strong
		"仲間と3回まで場所を入れ替える。",	// s_teleport_3
		"相手を誘ってこちらにつかせる。",	// s_perverted
		"誘いながら守りもとかす。",	// s_perverted_melt
		"受ける魔法を弱める。",	// s_antimagic
		"仲間の魔力を上げる。",	// s_magicup
		"仲間の攻撃力を上げる。",	// s_atup
		"仲間の防御力を上げる。",	// s_dfup
		"仲間の攻撃が遠くまで届く。",	// s_rangeup
		"とても硬いスライム。",	// s_metal
		"畑を守る力持ち。",	// farmer
		"つるはしを振るう鉱山の男。",	// mine
		"すばしこい盗賊。",	// thief_m
		"すばしこい女盗賊。",	// thief_w
		"盗賊をまとめる親分。物を盗む。",	// thief_boss
		"町を回る商人。取り引きが得意。",	// merchant
		"のんびりした村の娘。",	// girl
		"剣を使う兵士。",	// sword_m
		"剣を使う女の兵士。",	// sword_w
		"騎士たちを率いる隊長。",	// knight
		"重いよろいの騎士。乗っ取りにくい。",	// armor
		"離れた相手を魔法で攻撃する。",	// magician
		"より強い魔法を使う。",	// magician2
		"仲間の傷を治す。",	// monk
		"広い範囲の仲間を治す。",	// monk2
		"音もなく動き回る。",	// ninjya_m
		"音もなく動き回る女忍者。",	// ninjya_w
		"素手で戦う達人。",	// budo_m
		"素手で戦う女の達人。",	// budo_w
		"遠くから矢を放つ。",	// arrow
		"銃で狙い撃つ。",	// gun
		"長い銃で遠くを撃つ。",	// rifle
		"大砲で広い範囲を撃つ。",	// cannon
		"白の城の王様。",	// king
		"魔法で自在に飛び回る。",	// magicgirl
		"全身をよろいで固めた戦士。",	// armor2
		"石でできた番人。",	// golem
		"よろいを脱いで身軽になった。",	// underwear_m
		"よろいを脱いで身軽になった。",	// underwear_w
		"装備を全部なくしてしまった。",	// naked_m
		"装備を全部なくしてしまった。",	// naked_w
		"闇の研究をする博士。魔法が効きにくい。",	// devil
		"太陽の力をもつスライム。",	// s_sun
		"森の屋敷のお嬢様。",	// monster_p
		"塔に住む闇の王。",	// monster_m
		"人に取りつく闇の者。",	// mazoku
		"魔法がほとんど効かない。",	// s_antimagic2
		"姿を消すことができる。",	// s_invisible
		"何をするかわからない。",	// s_irregular
		"仲間の攻撃力を大きく上げる。",	// s_atup2
		"仲間の魔力を大きく上げる。",	// s_magicup2
		"仲間の防御力を大きく上げる。",	// s_dfup2
		"長い槍で戦う。",	// lance_m
		"長い槍で戦う女の兵士。",	// lance_w
		"スライムの王を守る兵士。",	// v_guard
		"スライムたちの王。号令で仲間を動かす。",	// v_king
		"深い知恵をもつ魔法の使い手。",	// sage_m
		"深い知恵をもつ女の魔法の使い手。",	// sage_w
		"スライムに戦い方を教える先生。",	// monster_s
		"魔族をまとめる幹部。",	// e_mazoku
		"人に取りつく赤いスライム。",	// e_slime
		"闇の王に仕える女王。",	// queen
		"正体のわからない魔族。",	// botsu_mazoku
	};
	private static string[]	UnitTypeExp_en = new string[] {
		"-",	// vacant
		"An everyday slime. It slows its target down.",	// s_zako
		"A slime a little better at taking over.",	// s_occupy
		"It can make an ally move faster.",	// s_speed
		"It cancels the magic around it.",	// s_magic
		"Its goo keeps a target from moving.",	// s_betobeton
		"It gets back up once after falling.",	// s_revive
		"It gets back up every time it falls.",	// s_revive_inf
		"It keeps a taken-over unit for longer.",	// s_next
		"It splits in two during battle.",	// s_divide
		"It splits again and again.",	// s_divide_2
		"It hops over any height.",	// s_fly
		"It melts a target's defence.",	// s_melt
		"It melts a target's defence a lot.",	// s_melt_strong
		"It jumps to a far spot in an instant.",	// s_warp
		"It swaps places with an ally.",	// s_teleport
		"It keeps a taken-over unit even longer.",	// s_next_3
		"Its takeover never fails.",	// s_occupy_strong
		"It swaps places with allies up to 3 times.",	// s_teleport_3
		"It lures a target to your side.",	// s_perverted
		"It lures and melts defence at once.",	// s_perverted_melt
		"It weakens magic aimed at it.",	// s_antimagic
		"It raises the magic of allies.",	// s_magicup
		"It raises the attack of allies.",	// s_atup
		"It raises the defence of allies.",	// s_dfup
		"It lets allies strike from further away.",	// s_rangeup
		"A very hard slime.",	// s_metal
		"A strong worker who guards the fields.",	// farmer
		"A mine worker with a pickaxe.",	// mine
		"A quick-footed bandit.",	// thief_m
		"A quick-footed bandit girl.",	// thief_w
		"Leader of the bandits. She steals.",	// thief_boss
		"A travelling merchant who loves a deal.",	// merchant
		"A carefree village girl.",	// girl
		"A soldier with a sword.",	// sword_m
		"A woman soldier with a sword.",	// sword_w
		"The captain of the knights.",	// knight
		"A knight in heavy armour. Hard to take over.",	// armor
		"Attacks from afar with magic.",	// magician
		"Uses stronger magic.",	// magician2
		"Heals the wounds of allies.",	// monk
		"Heals allies over a wide area.",	// monk2
		"Moves around without a sound.",	// ninjya_m
		"A woman ninja who moves without a sound.",	// ninjya_w
		"A master of bare-handed fighting.",	// budo_m
		"A woman master of bare-handed fighting.",	// budo_w
		"Shoots arrows from a distance.",	// arrow
		"Aims and fires a pistol.",	// gun
		"Hits far targets with a long rifle.",	// rifle
		"Fires a cannon over a wide area.",	// cannon
		"The king of the White Castle.",	// king
		"Flies wherever she likes with magic.",	// magicgirl
		"A warrior covered head to toe in armour.",	// armor2
		"A guardian made of stone.",	// golem
		"He dropped his armour to move lightly.",	// underwear_m
		"She dropped her armour to move lightly.",	// underwear_w
		"He has lost all his gear.",	// naked_m
		"She has lost all her gear.",	// naked_w
		"A doctor who studies darkness. Magic barely hurts her.",	// devil
		"A slime with the power of the sun.",	// s_sun
		"The young lady of the forest mansion.",	// monster_p
		"The dark lord who lives in the tower.",	// monster_m
		"A dark being that possesses people.",	// mazoku
		"Magic barely affects it.",	// s_antimagic2
		"It can turn invisible.",	// s_invisible
		"No one knows what it will do.",	// s_irregular
		"It greatly raises the attack of an ally.",	// s_atup2
		"It greatly raises the magic of an ally.",	// s_magicup2
		"It greatly raises the defence of an ally.",	// s_dfup2
		"Fights with a long spear.",	// lance_m
		"A woman soldier with a long spear.",	// lance_w
		"A soldier guarding the slime king.",	// v_guard
		"King of the slimes. His orders move others.",	// v_king
		"A wise user of magic.",	// sage_m
		"A wise woman who uses magic.",	// sage_w
		"The teacher who trains slimes to fight.",	// monster_s
		"An officer who commands the fiends.",	// e_mazoku
		"A red slime that possesses people.",	// e_slime
		"The queen who serves the dark lord.",	// queen
		"A fiend whose true form is unknown.",	// botsu_mazoku
	};

	// Name per ABILITY_TYPE value.
	private static string[]	AbilityName_jp = new string[] {
		"なし",	// none
		"スロウ",	// c_slow
		"乗っ取り上手",	// occupyrate_5
		"必ず乗っ取る",	// occupyrate_100
		"スピードアップ",	// c_speedup
		"魔力けし",	// mp_zero
		"ネバネバ",	// c_adhesive
		"一度よみがえる",	// revive
		"何度もよみがえる",	// revive_inf
		"長く連れる",	// ocuupy_keep
		"もっと長く連れる",	// ocuupy_keep_3
		"分裂",	// divide
		"大分裂",	// divide_2
		"飛行",	// fly
		"とかす",	// c_melt
		"よくとかす",	// c_strong_melt
		"ワープ",	// warp
		"入れ替え",	// c_teleport
		"入れ替え3回",	// c_teleport_3
		"入れ替え自在",	// c_teleport_inf
		"ゆうわく",	// perverted
		"あまいゆうわく",	// c_perverted_melt
		"魔法よけ",	// antimagic
		"魔力アップ",	// magicup
		"攻撃アップ",	// atup
		"防御アップ",	// dfup
		"射程アップ",	// rangeup
		"鉄の体",	// metal
		"ぬすむ",	// c_thief
		"取り引き",	// c_merchant
		"ほほえみ",	// c_girl
		"みりょう",	// c_charm
		"強いみりょう",	// c_strong_charm
		"忍び足",	// ninjya
		"魔法の守り",	// magic_defence
		"取りつき",	// possession
		"姿けし",	// c_invisible
		"きまぐれ",	// irregular
		"攻撃アップS",	// c_atup2
		"防御アップS",	// c_dfup2
		"魔力アップS",	// c_magicup2
		"王の号令",	// c_king
		"賢者の知恵",	// sage
	};
	private static string[]	AbilityName_en = new string[] {
		"None",	// none
		"Slow",	// c_slow
		"Good Grip",	// occupyrate_5
		"Sure Grip",	// occupyrate_100
		"Speed Up",	// c_speedup
		"Null Magic",	// mp_zero
		"Sticky",	// c_adhesive
		"Rise Once",	// revive
		"Always Rise",	// revive_inf
		"Long Hold",	// ocuupy_keep
		"Longer Hold",	// ocuupy_keep_3
		"Split",	// divide
		"Great Split",	// divide_2
		"Flight",	// fly
		"Melt",	// c_melt
		"Strong Melt",	// c_strong_melt
		"Warp",	// warp
		"Swap",	// c_teleport
		"Swap x3",	// c_teleport_3
		"Free Swap",	// c_teleport_inf
		"Lure",	// perverted
		"Sweet Lure",	// c_perverted_melt
		"Ward",	// antimagic
		"Magic Up",	// magicup
		"Attack Up",	// atup
		"Defence Up",	// dfup
		"Range Up",	// rangeup
		"Iron Body",	// metal
		"Steal",	// c_thief
		"Trade",	// c_merchant
		"Smile",	// c_girl
		"Charm",	// c_charm
		"Strong Charm",	// c_strong_charm
		"Stealth Step",	// ninjya
		"Magic Guard",	// magic_defence
		"Possess",	// possession
		"Vanish",	// c_invisible
		"Whim",	// irregular
		"Attack Up S",	// c_atup2
		"Defence Up S",	// c_dfup2
		"Magic Up S",	// c_magicup2
		"Royal Order",	// c_king
		"Sage Wisdom",	// sage
	};

	// Text per UNIT_STATUS value below max.
	private static string[]	StatusExp_jp = new string[] {
		"異常なし",	// normal
		"動きが遅い",	// slow
		"ネバネバで動けない",	// adhesive
		"どちらの味方でもない",	// neutral
		"ゆうわくされている",	// betrayal_L
		"まどわされている",	// betrayal_M
		"王の号令に従っている",	// betrayal_K
		"姿が見えない",	// invisible
	};
	private static string[]	StatusExp_en = new string[] {
		"Normal",	// normal
		"Slowed",	// slow
		"Stuck",	// adhesive
		"Neutral",	// neutral
		"Lured",	// betrayal_L
		"Confused",	// betrayal_M
		"Under orders",	// betrayal_K
		"Invisible",	// invisible
	};

	// Name per ITEM_TYPE value below max.
	private static string[]	ItemName_jp = new string[] {
		"ポーション",	// potion
		"出撃プラス",	// sallyplus
		"スライム箱",	// slimebox
		"パワーストーン",	// powerstone
	};
	private static string[]	ItemName_en = new string[] {
		"Potion",	// potion
		"Sally Plus",	// sallyplus
		"Slime Box",	// slimebox
		"Power Stone",	// powerstone
	};

	// Explanation per ITEM_TYPE value below max.
	private static string[]	ItemExp_jp = new string[] {
		"スライム1匹の疲れをすっかり取る。",	// potion
		"1回の戦いで出撃できる数が1つ増える。",	// sallyplus
		"連れていけるスライムが10匹増える。",	// slimebox
		"持っていると、スライムが疲れなくなる。",	// powerstone
	};
	private static string[]	ItemExp_en = new string[] {
		"Removes all tiredness from one slime.",	// potion
		"One more slime can join a single battle.",	// sallyplus
		"You can keep 10 more slimes.",	// slimebox
		"While you own it, slimes never tire.",	// powerstone
	};

	// Name per GEM_TYPE value below max.
	private static string[]	GemName_jp = new string[] {
		"スタールビー",	// StarRuby
		"アクアマリン",	// Aquamarine
		"ファイアオパール",	// FireOpal
		"ペリドット",	// Peridot
		"アレキサンドライト",	// Alexandrite
		"シトリン",	// Citrine
		"エメラルド",	// Emerald
	};
	private static string[]	GemName_en = new string[] {
		"Star Ruby",	// StarRuby
		"Aquamarine",	// Aquamarine
		"Fire Opal",	// FireOpal
		"Peridot",	// Peridot
		"Alexandrite",	// Alexandrite
		"Citrine",	// Citrine
		"Emerald",	// Emerald
	};

	// What a completed gem does, per GEM_TYPE value below max.
	private static string[]	GemEffect_jp = new string[] {
		"すべてのスライムがもらう経験値が増える。",	// StarRuby
		"出撃枠1のスライムは経験値が2倍になる。",	// Aquamarine
		"スライムの疲れが早く取れる。",	// FireOpal
		"出撃枠2のスライムは戦っても疲れない。",	// Peridot
		"出撃枠3のスライムは太陽の属性になる。",	// Alexandrite
		"倒されたスライムも経験値が減らない。",	// Citrine
		"出撃枠4のスライムは能力を1回多く使える。",	// Emerald
	};
	private static string[]	GemEffect_en = new string[] {
		"Every slime gets more experience.",	// StarRuby
		"The slime in team slot 1 gets double experience.",	// Aquamarine
		"Slimes recover from tiredness faster.",	// FireOpal
		"The slime in team slot 2 does not tire from battle.",	// Peridot
		"The slime in team slot 3 takes the sun attribute.",	// Alexandrite
		"Fallen slimes still get full experience.",	// Citrine
		"The slime in team slot 4 can use its ability once more.",	// Emerald
	};

	// Name per area ID (0 to 7).
	private static string[]	AreaName_jp = new string[] {
		"はじまりの野原",	// area 0
		"みどりの丘",	// area 1
		"石の谷",	// area 2
		"にぎわいの町",	// area 3
		"白の城",	// area 4
		"霧の森",	// area 5
		"砂の港",	// area 6
		"闇の塔",	// area 7
	};
	private static string[]	AreaName_en = new string[] {
		"First Meadow",	// area 0
		"Green Hills",	// area 1
		"Stone Valley",	// area 2
		"Market Town",	// area 3
		"White Castle",	// area 4
		"Misty Forest",	// area 5
		"Sand Harbour",	// area 6
		"Dark Tower",	// area 7
	};

	// Explanation per area ID (0 to 7).
	private static string[]	AreaExp_jp = new string[] {
		"スライム先生に戦い方を教わる野原。",	// area 0
		"風車と畑の広がるのどかな丘。",	// area 1
		"鉱山の掘られた岩だらけの谷。",	// area 2
		"人と品物が集まるにぎやかな町。",	// area 3
		"王様と騎士たちが守る城。",	// area 4
		"深い霧につつまれた、ふしぎな森。",	// area 5
		"船が行き交う砂浜の港。",	// area 6
		"闇の王が待つ、最後の塔。",	// area 7
	};
	private static string[]	AreaExp_en = new string[] {
		"A meadow where the slime teacher shows you how to fight.",	// area 0
		"Quiet hills of windmills and fields.",	// area 1
		"A rocky valley full of mines.",	// area 2
		"A busy town full of people and goods.",	// area 3
		"The castle of the king and his knights.",	// area 4
		"A strange forest wrapped in thick mist.",	// area 5
		"A sandy port where ships come and go.",	// area 6
		"The last tower, where the dark lord waits.",	// area 7
	};

	// Map names at the offsets AreaInfoTable.Prepare hands out: one per map, areas in order.
	private static string[]	MapName_jp = new string[] {
		"練習の野原",	// area 0 map 0
		"風車の道",	// area 1 map 0
		"にんじん畑",	// area 1 map 1
		"古い井戸",	// area 1 map 2
		"丘の門",	// area 1 map 3
		"鉱山の入口",	// area 2 map 0
		"トロッコ置き場",	// area 2 map 1
		"ランプの坑道",	// area 2 map 2
		"水晶の穴",	// area 2 map 3
		"鉱夫の宿",	// area 2 map 4
		"深い縦穴",	// area 2 map 5
		"町の門",	// area 3 map 0
		"市場広場",	// area 3 map 1
		"裏通り",	// area 3 map 2
		"時計塔",	// area 3 map 3
		"宿屋通り",	// area 3 map 4
		"町長の屋敷",	// area 3 map 5
		"堀の橋",	// area 4 map 0
		"中庭",	// area 4 map 1
		"武器庫",	// area 4 map 2
		"大広間",	// area 4 map 3
		"玉座の間",	// area 4 map 4
		"霧の小道",	// area 5 map 0
		"きのこの輪",	// area 5 map 1
		"森の小屋",	// area 5 map 2
		"ねむりの湖",	// area 5 map 3
		"古いほこら",	// area 5 map 4
		"船着き場",	// area 6 map 0
		"灯台",	// area 6 map 1
		"船の倉庫",	// area 6 map 2
		"海辺の洞くつ",	// area 6 map 3
		"塔のふもと",	// area 7 map 0
		"らせん階段",	// area 7 map 1
		"灰の書庫",	// area 7 map 2
		"塔の頂上",	// area 7 map 3
	};
	private static string[]	MapName_en = new string[] {
		"Practice Field",	// area 0 map 0
		"Windmill Road",	// area 1 map 0
		"Carrot Field",	// area 1 map 1
		"Old Well",	// area 1 map 2
		"Hill Gate",	// area 1 map 3
		"Mine Entrance",	// area 2 map 0
		"Cart Yard",	// area 2 map 1
		"Lamp Tunnel",	// area 2 map 2
		"Crystal Pit",	// area 2 map 3
		"Miners' Lodge",	// area 2 map 4
		"Deep Shaft",	// area 2 map 5
		"Town Gate",	// area 3 map 0
		"Market Square",	// area 3 map 1
		"Back Alley",	// area 3 map 2
		"Clock Tower",	// area 3 map 3
		"Inn Street",	// area 3 map 4
		"Mayor's House",	// area 3 map 5
		"Moat Bridge",	// area 4 map 0
		"Courtyard",	// area 4 map 1
		"Armoury",	// area 4 map 2
		"Great Hall",	// area 4 map 3
		"Throne Room",	// area 4 map 4
		"Fog Path",	// area 5 map 0
		"Mushroom Ring",	// area 5 map 1
		"Forest Hut",	// area 5 map 2
		"Sleeping Lake",	// area 5 map 3
		"Old Shrine",	// area 5 map 4
		"Docks",	// area 6 map 0
		"Lighthouse",	// area 6 map 1
		"Cargo Hold",	// area 6 map 2
		"Sea Cave",	// area 6 map 3
		"Tower Base",	// area 7 map 0
		"Spiral Stairs",	// area 7 map 1
		"Ash Library",	// area 7 map 2
		"Tower Top",	// area 7 map 3
	};

	// Map explanations at the offsets AreaInfoTable.Prepare hands out: one per level, three for area
	// 0's map (tutorial parts 1 to 3) and two (normal, challenge) for every other map.
	private static string[]	MapExp_jp = new string[] {
		"移動と攻撃を練習しよう。",	// area 0 map 0 level 0
		"乗っ取りを練習しよう。",	// area 0 map 0 level 1
		"乗っ取ったユニットで戦おう。",	// area 0 map 0 level 2
		"農夫たちが道をふさいでいる。",	// area 1 map 0 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 1 map 0 challenge
		"畑を守る人たちとの戦い。",	// area 1 map 1 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 1 map 1 challenge
		"井戸のまわりに盗賊がひそむ。",	// area 1 map 2 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 1 map 2 challenge
		"丘の出口を守る兵士たち。",	// area 1 map 3 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 1 map 3 challenge
		"炭鉱夫たちが待ちかまえる。",	// area 2 map 0 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 2 map 0 challenge
		"高い足場に気をつけよう。",	// area 2 map 1 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 2 map 1 challenge
		"せまい坑道での戦い。",	// area 2 map 2 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 2 map 2 challenge
		"きらめく穴の底に敵がいる。",	// area 2 map 3 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 2 map 3 challenge
		"宿に集まった鉱夫と盗賊。",	// area 2 map 4 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 2 map 4 challenge
		"谷のいちばん奥の戦い。",	// area 2 map 5 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 2 map 5 challenge
		"門番を越えて町に入ろう。",	// area 3 map 0 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 3 map 0 challenge
		"商人たちが広場を守る。",	// area 3 map 1 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 3 map 1 challenge
		"入り組んだ道に盗賊がいる。",	// area 3 map 2 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 3 map 2 challenge
		"塔の上から狙われる。",	// area 3 map 3 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 3 map 3 challenge
		"旅人たちが立ちはだかる。",	// area 3 map 4 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 3 map 4 challenge
		"町の兵士が集まる屋敷。",	// area 3 map 5 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 3 map 5 challenge
		"橋を渡って城に近づこう。",	// area 4 map 0 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 4 map 0 challenge
		"騎士たちが中庭で待つ。",	// area 4 map 1 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 4 map 1 challenge
		"重いよろいの兵士が多い。",	// area 4 map 2 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 4 map 2 challenge
		"魔法使いが広間を守る。",	// area 4 map 3 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 4 map 3 challenge
		"王様との戦い。",	// area 4 map 4 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 4 map 4 challenge
		"霧で先がよく見えない。",	// area 5 map 0 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 5 map 0 challenge
		"森の住人たちが集まる。",	// area 5 map 1 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 5 map 1 challenge
		"小屋に隠れた忍者たち。",	// area 5 map 2 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 5 map 2 challenge
		"湖のほとりで戦う。",	// area 5 map 3 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 5 map 3 challenge
		"ほこらに魔族の影がある。",	// area 5 map 4 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 5 map 4 challenge
		"船乗りたちが荷を守る。",	// area 6 map 0 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 6 map 0 challenge
		"高い灯台から撃ってくる。",	// area 6 map 1 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 6 map 1 challenge
		"荷物の間での戦い。",	// area 6 map 2 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 6 map 2 challenge
		"洞くつの奥に魔族がいる。",	// area 6 map 3 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 6 map 3 challenge
		"塔を守る魔族たち。",	// area 7 map 0 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 7 map 0 challenge
		"階段を上りながら戦う。",	// area 7 map 1 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 7 map 1 challenge
		"博士が待つ書庫。",	// area 7 map 2 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 7 map 2 challenge
		"闇の王との最後の戦い。",	// area 7 map 3 normal
		"敵が強くなったチャレンジ。クリアすると宝石のかけらが見つかる。",	// area 7 map 3 challenge
	};
	private static string[]	MapExp_en = new string[] {
		"Practise moving and attacking.",	// area 0 map 0 level 0
		"Practise taking over.",	// area 0 map 0 level 1
		"Fight with a unit you took over.",	// area 0 map 0 level 2
		"Farmers are blocking the road.",	// area 1 map 0 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 1 map 0 challenge
		"A fight with the keepers of the field.",	// area 1 map 1 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 1 map 1 challenge
		"Bandits lurk around the well.",	// area 1 map 2 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 1 map 2 challenge
		"Soldiers guard the way out of the hills.",	// area 1 map 3 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 1 map 3 challenge
		"Miners lie in wait.",	// area 2 map 0 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 2 map 0 challenge
		"Watch out for the high scaffolds.",	// area 2 map 1 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 2 map 1 challenge
		"A fight in a narrow tunnel.",	// area 2 map 2 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 2 map 2 challenge
		"Foes wait at the bottom of a glittering pit.",	// area 2 map 3 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 2 map 3 challenge
		"Miners and bandits gather at the lodge.",	// area 2 map 4 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 2 map 4 challenge
		"The fight at the very end of the valley.",	// area 2 map 5 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 2 map 5 challenge
		"Get past the guards and into town.",	// area 3 map 0 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 3 map 0 challenge
		"Merchants defend the square.",	// area 3 map 1 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 3 map 1 challenge
		"Bandits hide in the twisting alleys.",	// area 3 map 2 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 3 map 2 challenge
		"You are targeted from the tower.",	// area 3 map 3 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 3 map 3 challenge
		"Travellers stand in your way.",	// area 3 map 4 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 3 map 4 challenge
		"The house where the town guards gather.",	// area 3 map 5 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 3 map 5 challenge
		"Cross the bridge to reach the castle.",	// area 4 map 0 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 4 map 0 challenge
		"Knights wait in the courtyard.",	// area 4 map 1 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 4 map 1 challenge
		"Many soldiers in heavy armour.",	// area 4 map 2 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 4 map 2 challenge
		"Mages guard the great hall.",	// area 4 map 3 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 4 map 3 challenge
		"The battle with the king.",	// area 4 map 4 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 4 map 4 challenge
		"The mist hides the way ahead.",	// area 5 map 0 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 5 map 0 challenge
		"The forest folk gather here.",	// area 5 map 1 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 5 map 1 challenge
		"Ninjas hide in the hut.",	// area 5 map 2 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 5 map 2 challenge
		"A fight on the lake shore.",	// area 5 map 3 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 5 map 3 challenge
		"The shadow of a fiend hangs over the shrine.",	// area 5 map 4 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 5 map 4 challenge
		"Sailors guard their cargo.",	// area 6 map 0 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 6 map 0 challenge
		"Shots come from the tall lighthouse.",	// area 6 map 1 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 6 map 1 challenge
		"A fight among the crates.",	// area 6 map 2 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 6 map 2 challenge
		"Fiends wait deep in the cave.",	// area 6 map 3 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 6 map 3 challenge
		"Fiends guard the tower.",	// area 7 map 0 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 7 map 0 challenge
		"Fight your way up the stairs.",	// area 7 map 1 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 7 map 1 challenge
		"The library where the doctor waits.",	// area 7 map 2 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 7 map 2 challenge
		"The last battle with the dark lord.",	// area 7 map 3 normal
		"A challenge with stronger foes. Clear it to find a gem part.",	// area 7 map 3 challenge
	};

	// Tutorial window pages, read by offset from TutorialWinHandler.OpenWin (offset 0 for FW_CAPTURE,
	// 1 to 3 FIRST_WIN, ... 18 HELP_TIMEUp).
	private static string[]	TutorialStr_jp = new string[] {
		"敵のとなりで「乗っ取り」を選ぶと、\n敵を味方にできます。",	// offset 0
		"スライム先生だよ。\nこれから戦い方を教えるね。",	// offset 1
		"スライムをタップして選び、\n光ったマスをタップすると移動します。",	// offset 2
		"敵をすべて倒すか乗っ取れば\n勝ちです。",	// offset 3
		"今度は乗っ取りを覚えよう。",	// offset 4
		"敵のとなりで「乗っ取り」を選ぶと、\nスライムが敵の中に入りこみます。",	// offset 5
		"乗っ取りが成功すると、\nその敵はあなたの味方になります。",	// offset 6
		"これが最後の練習だよ。",	// offset 7
		"乗っ取ったユニットは\n「攻撃」や「回復」が使えます。",	// offset 8
		"スライムの能力と乗っ取った力を\n合わせて戦おう。",	// offset 9
		"よくできました！\n次は乗っ取りを練習しよう。",	// offset 10
		"乗っ取りも上手だね！\nあと1回練習しよう。",	// offset 11
		"練習はこれでおしまい！",	// offset 12
		"勝つと、スライムが\n仲間になることがあります。",	// offset 13
		"さあ、みどりの丘へ出かけよう！",	// offset 14
		"だいじょうぶ、\nもう一度やってみよう。",	// offset 15
		"負けちゃった…",	// offset 16
		"敵のとなりへ行ってから\n「乗っ取り」を選んでね。",	// offset 17
		"乗っ取ったユニットで\n攻撃してみよう。もう一度！",	// offset 18
	};
	private static string[]	TutorialStr_en = new string[] {
		"Pick Take Over next to an enemy\nto make it fight for you.",	// offset 0
		"I'm the slime teacher.\nLet me show you how to fight.",	// offset 1
		"Tap a slime to pick it,\nthen tap a lit tile to move.",	// offset 2
		"Defeat or take over\nevery enemy to win.",	// offset 3
		"Now let's learn to take over.",	// offset 4
		"Pick Take Over next to an enemy\nand your slime slips inside it.",	// offset 5
		"If it works, that enemy\nbecomes your ally.",	// offset 6
		"This is the last practice.",	// offset 7
		"A unit you took over can\nuse Attack or Heal.",	// offset 8
		"Mix slime abilities with\nthe units you take over.",	// offset 9
		"Well done!\nNext, practise taking over.",	// offset 10
		"Nice takeover!\nOne more practice to go.",	// offset 11
		"That's the end of practice!",	// offset 12
		"After a win, a slime\nmay join your team.",	// offset 13
		"Now, off to the Green Hills!",	// offset 14
		"Don't worry,\nlet's try again.",	// offset 15
		"You lost...",	// offset 16
		"Move next to an enemy,\nthen pick Take Over.",	// offset 17
		"Try attacking with a unit\nyou took over. Once more!",	// offset 18
	};

	// Tutorial messages 0 to 8 as TutorialMsgHandler.PrepareData scans them: pages, "E" after each
	// message, "F" after the last. Tutorial battle n (1 to 3) uses messages 3n-3 (start), 3n-2 (slime
	// command) and 3n-1 (attack command).
	private static string[]	TutorialMsgStr_jp = new string[] {
		"スライムをタップして選ぼう。",	// message 0 page 0
		"光ったマスをタップすると\nそこへ動くよ。",	// message 0 page 1
		"E",
		"敵のとなりに来たね。\n「乗っ取り」を選んでみよう。",	// message 1 page 0
		"E",
		"乗っ取ったユニットは\n「攻撃」で敵をたたけるよ。",	// message 2 page 0
		"E",
		"全部動かしたら「終了」で\nターンを終えよう。",	// message 3 page 0
		"E",
		"乗っ取りは失敗することもあるよ。\nあきらめずにもう一度！",	// message 4 page 0
		"E",
		"高い場所から攻撃すると\n有利だよ。",	// message 5 page 0
		"E",
		"「次のユニット」で\n動けるユニットに切り替わるよ。",	// message 6 page 0
		"E",
		"スライムの能力も\n使ってみよう。",	// message 7 page 0
		"E",
		"魔法や回復ができる\nユニットもいるよ。",	// message 8 page 0
		"E",
		"F",
	};
	private static string[]	TutorialMsgStr_en = new string[] {
		"Tap a slime to pick it.",	// message 0 page 0
		"Tap a lit tile\nto move there.",	// message 0 page 1
		"E",
		"You're next to an enemy.\nTry picking Take Over.",	// message 1 page 0
		"E",
		"A unit you took over\ncan Attack enemies.",	// message 2 page 0
		"E",
		"When everyone has moved,\npick End to end the turn.",	// message 3 page 0
		"E",
		"A takeover can fail.\nDon't give up, try again!",	// message 4 page 0
		"E",
		"Attacking from higher ground\ngives you the edge.",	// message 5 page 0
		"E",
		"Next Unit jumps to\na unit that can still act.",	// message 6 page 0
		"E",
		"Try using your slime's\nability too.",	// message 7 page 0
		"E",
		"Some units can use\nmagic or healing.",	// message 8 page 0
		"E",
		"F",
	};

	// The conversation script read by ConvWinHandler, one line per entry, in sets:
	// set N (0 to 77) starts battle N, set 78 + N is battle N's win, 152 follows the win of
	// BATTLEINFOID_NORMAL_84, 153 and 154 answer the devil question (DIALOG_PATTERN). A talk line is the
	// speaker's two-digit number, a space and the text; "T7 nn" runs event 7 with argument nn; "E" ends a
	// set and "F" follows the last one. Both languages keep the same lines, so the set offsets that
	// ConvWinHandler.Awake scans once stay right after the language is switched.
	private static string[]	ConvStr_jp = new string[] {
		// set 0
		"00 スライムだ！つかまえろ！",
		"E",
		// set 1
		"00 さあ、練習を始めよう！",
		"E",
		// set 2
		"00 今度は乗っ取りだよ。",
		"E",
		// set 3
		"00 最後の練習だよ！",
		"E",
		// set 4
		"00 畑にスライムが来たぞ！追い返せ！",
		"E",
		// set 5
		"00 畑にスライムが来たぞ！追い返せ！",
		"E",
		// set 6
		"00 にんじんは渡さないぞ！",
		"E",
		// set 7
		"00 にんじんは渡さないぞ！",
		"E",
		// set 8
		"00 へへ、いい獲物が来たな。",
		"E",
		// set 9
		"00 へへ、いい獲物が来たな。",
		"E",
		// set 10
		"00 ここから先へは通さん！",
		"E",
		// set 11
		"00 ここから先へは通さん！",
		"E",
		// set 12
		"00 鉱山に何の用だ！",
		"E",
		// set 13
		"00 鉱山に何の用だ！",
		"E",
		// set 14
		"00 足元に気をつけな！",
		"E",
		// set 15
		"00 足元に気をつけな！",
		"E",
		// set 16
		"00 暗いところは得意だぜ。",
		"E",
		// set 17
		"00 暗いところは得意だぜ。",
		"E",
		// set 18
		"00 この水晶はおれたちのものだ！",
		"E",
		// set 19
		"00 この水晶はおれたちのものだ！",
		"E",
		// set 20
		"00 宿で騒ぐな、スライムども！",
		"E",
		// set 21
		"00 宿で騒ぐな、スライムども！",
		"E",
		// set 22
		"00 谷の奥まで来るとはな。",
		"E",
		// set 23
		"00 谷の奥まで来るとはな。",
		"E",
		// set 24
		"00 町に入りたければ、おれを倒せ！",
		"E",
		// set 25
		"00 町に入りたければ、おれを倒せ！",
		"E",
		// set 26
		"00 安いよ安いよ！…スライムはお断り！",
		"E",
		// set 27
		"00 安いよ安いよ！…スライムはお断り！",
		"E",
		// set 28
		"00 裏通りはおれたちの庭だ。",
		"E",
		// set 29
		"00 裏通りはおれたちの庭だ。",
		"E",
		// set 30
		"00 上から丸見えだぞ！",
		"E",
		// set 31
		"00 上から丸見えだぞ！",
		"E",
		// set 32
		"00 旅の邪魔をするな！",
		"E",
		// set 33
		"00 旅の邪魔をするな！",
		"E",
		// set 34
		"00 町長様の屋敷は守る！",
		"E",
		// set 35
		"00 町長様の屋敷は守る！",
		"E",
		// set 36
		"00 城へは一歩も近づけさせん！",
		"E",
		// set 37
		"00 城へは一歩も近づけさせん！",
		"E",
		// set 38
		"00 騎士の誇りにかけて！",
		"E",
		// set 39
		"00 騎士の誇りにかけて！",
		"E",
		// set 40
		"00 このよろいは破れんぞ！",
		"E",
		// set 41
		"00 このよろいは破れんぞ！",
		"E",
		// set 42
		"00 魔法の力を見せてやろう！",
		"E",
		// set 43
		"00 魔法の力を見せてやろう！",
		"E",
		// set 44
		"00 王の前でひざまずけ！",
		"E",
		// set 45
		"00 王の前でひざまずけ！",
		"E",
		// set 46
		"00 王様は霧の森へ逃げていった。",
		"00 スライムたちも森へ向かおう！",
		"T7 03",
		"E",
		// set 47
		"00 霧の中から何か来るぞ…",
		"E",
		// set 48
		"00 霧の中から何か来るぞ…",
		"E",
		// set 49
		"00 森を荒らす者は許さない！",
		"E",
		// set 50
		"00 森を荒らす者は許さない！",
		"E",
		// set 51
		"00 しのびの術、見せてやる。",
		"E",
		// set 52
		"00 しのびの術、見せてやる。",
		"E",
		// set 53
		"00 湖の眠りをさまたげるな。",
		"E",
		// set 54
		"00 湖の眠りをさまたげるな。",
		"E",
		// set 55
		"00 ほこらに近づくな…",
		"E",
		// set 56
		"00 ほこらに近づくな…",
		"E",
		// set 57
		"00 荷物に手を出すな！",
		"E",
		// set 58
		"00 荷物に手を出すな！",
		"E",
		// set 59
		"00 灯台の上から狙い撃ちだ！",
		"E",
		// set 60
		"00 灯台の上から狙い撃ちだ！",
		"E",
		// set 61
		"00 箱の陰から攻めろ！",
		"E",
		// set 62
		"00 箱の陰から攻めろ！",
		"E",
		// set 63
		"00 この洞くつは魔族の巣だ。",
		"E",
		// set 64
		"00 この洞くつは魔族の巣だ。",
		"E",
		// set 65
		"00 塔に入れると思うな！",
		"E",
		// set 66
		"00 塔に入れると思うな！",
		"E",
		// set 67
		"00 階段は長いぞ、スライムども。",
		"E",
		// set 68
		"00 階段は長いぞ、スライムども。",
		"E",
		// set 69
		"00 ようこそ、私の書庫へ。",
		"E",
		// set 70
		"00 ようこそ、私の書庫へ。",
		"E",
		// set 71
		"00 よくぞここまで来た。",
		"E",
		// set 72
		"00 よくぞここまで来た。",
		"E",
		// set 73
		"00 塔の頂上に光が差しこんだ。",
		"00 みんな、帰ろう！",
		"T7 07",
		"E",
		// set 74
		"00 町の人たちが手をふっている。",
		"T7 08",
		"E",
		// set 75
		"00 スライムたちの新しい旅が始まる。",
		"T7 09",
		"E",
		// set 76
		"00 チャレンジ1をすべてクリアしたね！",
		"00 先生はとてもうれしいよ。",
		"T7 11",
		"E",
		// set 77
		"00 チャレンジ5まで全部クリア！",
		"00 きみたちは最強のスライムだ！",
		"T7 11",
		"E",
		// set 78
		"00 うわあ、まいった！",
		"E",
		// set 79
		"00 よくできました！",
		"E",
		// set 80
		"00 上手になったね！",
		"E",
		// set 81
		"00 もう一人前だね！",
		"E",
		// set 82
		"00 ひえー、逃げろー！",
		"E",
		// set 83
		"00 ひえー、逃げろー！",
		"E",
		// set 84
		"00 にんじんが…",
		"E",
		// set 85
		"00 にんじんが…",
		"E",
		// set 86
		"00 く、くそう…",
		"E",
		// set 87
		"00 く、くそう…",
		"E",
		// set 88
		"00 門が破られた…",
		"E",
		// set 89
		"00 門が破られた…",
		"E",
		// set 90
		"00 つるはしが重い…",
		"E",
		// set 91
		"00 つるはしが重い…",
		"E",
		// set 92
		"00 落ちる落ちるー！",
		"E",
		// set 93
		"00 落ちる落ちるー！",
		"E",
		// set 94
		"00 明かりをくれ…",
		"E",
		// set 95
		"00 明かりをくれ…",
		"E",
		// set 96
		"00 水晶が…",
		"E",
		// set 97
		"00 水晶が…",
		"E",
		// set 98
		"00 今日は店じまいだ…",
		"E",
		// set 99
		"00 今日は店じまいだ…",
		"E",
		// set 100
		"00 谷はお前たちのものだ…",
		"E",
		// set 101
		"00 谷はお前たちのものだ…",
		"E",
		// set 102
		"00 通っていいよ…",
		"E",
		// set 103
		"00 通っていいよ…",
		"E",
		// set 104
		"00 商売あがったりだ…",
		"E",
		// set 105
		"00 商売あがったりだ…",
		"E",
		// set 106
		"00 覚えてろよ！",
		"E",
		// set 107
		"00 覚えてろよ！",
		"E",
		// set 108
		"00 時計が止まった…",
		"E",
		// set 109
		"00 時計が止まった…",
		"E",
		// set 110
		"00 旅はここまでか…",
		"E",
		// set 111
		"00 旅はここまでか…",
		"E",
		// set 112
		"00 町長様、申し訳ない…",
		"E",
		// set 113
		"00 町長様、申し訳ない…",
		"E",
		// set 114
		"00 橋が…落ちた…",
		"E",
		// set 115
		"00 橋が…落ちた…",
		"E",
		// set 116
		"00 無念…",
		"E",
		// set 117
		"00 無念…",
		"E",
		// set 118
		"00 よろいが重すぎた…",
		"E",
		// set 119
		"00 よろいが重すぎた…",
		"E",
		// set 120
		"00 魔力が尽きた…",
		"E",
		// set 121
		"00 魔力が尽きた…",
		"E",
		// set 122
		"00 わしの城が…",
		"E",
		// set 123
		"00 わしの城が…",
		"E",
		// set 124
		"00 これで終わりだ。",
		"E",
		// set 125
		"00 霧に消えていく…",
		"E",
		// set 126
		"00 霧に消えていく…",
		"E",
		// set 127
		"00 森が静かになった…",
		"E",
		// set 128
		"00 森が静かになった…",
		"E",
		// set 129
		"00 煙のように消えるぞ…",
		"E",
		// set 130
		"00 煙のように消えるぞ…",
		"E",
		// set 131
		"00 湖よ、ゆるして…",
		"E",
		// set 132
		"00 湖よ、ゆるして…",
		"E",
		// set 133
		"00 影が晴れていく…",
		"E",
		// set 134
		"00 影が晴れていく…",
		"E",
		// set 135
		"00 荷物は持っていけ…",
		"E",
		// set 136
		"00 荷物は持っていけ…",
		"E",
		// set 137
		"00 灯りが消えた…",
		"E",
		// set 138
		"00 灯りが消えた…",
		"E",
		// set 139
		"00 箱の下じきだ…",
		"E",
		// set 140
		"00 箱の下じきだ…",
		"E",
		// set 141
		"00 闇へ帰るとしよう…",
		"E",
		// set 142
		"00 闇へ帰るとしよう…",
		"E",
		// set 143
		"00 塔の主が黙っていないぞ…",
		"E",
		// set 144
		"00 塔の主が黙っていないぞ…",
		"E",
		// set 145
		"00 もう上れない…",
		"E",
		// set 146
		"00 もう上れない…",
		"E",
		// set 147
		"00 なかなかやるわね…",
		"E",
		// set 148
		"00 なかなかやるわね…",
		"E",
		// set 149
		"00 まさか、スライムに…",
		"E",
		// set 150
		"00 まさか、スライムに…",
		"E",
		// set 151
		"00 これで終わりだ。",
		"E",
		// set 152
		"00 待ちなさい、スライムたち。",
		"00 私と組めば、この世界を\nすべて手に入れられるわよ。",
		"T7 04",
		"E",
		// set 153
		"00 ふふ、いい子たちね。",
		"T7 05",
		"E",
		// set 154
		"00 …そう。なら好きにしなさい。",
		"T7 06",
		"E",
		"F",
	};

	private static string[]	ConvStr_en = new string[] {
		// set 0
		"00 Slimes! Catch them!",
		"E",
		// set 1
		"00 Let's start practising!",
		"E",
		// set 2
		"00 Now try taking over.",
		"E",
		// set 3
		"00 This is the last practice!",
		"E",
		// set 4
		"00 Slimes in the fields! Drive them off!",
		"E",
		// set 5
		"00 Slimes in the fields! Drive them off!",
		"E",
		// set 6
		"00 You won't get our carrots!",
		"E",
		// set 7
		"00 You won't get our carrots!",
		"E",
		// set 8
		"00 Heh, here comes easy prey.",
		"E",
		// set 9
		"00 Heh, here comes easy prey.",
		"E",
		// set 10
		"00 None shall pass this gate!",
		"E",
		// set 11
		"00 None shall pass this gate!",
		"E",
		// set 12
		"00 What do you want in our mine?",
		"E",
		// set 13
		"00 What do you want in our mine?",
		"E",
		// set 14
		"00 Mind your step!",
		"E",
		// set 15
		"00 Mind your step!",
		"E",
		// set 16
		"00 We're at home in the dark.",
		"E",
		// set 17
		"00 We're at home in the dark.",
		"E",
		// set 18
		"00 These crystals are ours!",
		"E",
		// set 19
		"00 These crystals are ours!",
		"E",
		// set 20
		"00 No fuss at the lodge, slimes!",
		"E",
		// set 21
		"00 No fuss at the lodge, slimes!",
		"E",
		// set 22
		"00 So you made it this deep.",
		"E",
		// set 23
		"00 So you made it this deep.",
		"E",
		// set 24
		"00 Beat me if you want in!",
		"E",
		// set 25
		"00 Beat me if you want in!",
		"E",
		// set 26
		"00 Bargains here! ...but no slimes!",
		"E",
		// set 27
		"00 Bargains here! ...but no slimes!",
		"E",
		// set 28
		"00 These alleys are our turf.",
		"E",
		// set 29
		"00 These alleys are our turf.",
		"E",
		// set 30
		"00 We can see you from up here!",
		"E",
		// set 31
		"00 We can see you from up here!",
		"E",
		// set 32
		"00 Don't get in the way of our trip!",
		"E",
		// set 33
		"00 Don't get in the way of our trip!",
		"E",
		// set 34
		"00 We'll guard the mayor's house!",
		"E",
		// set 35
		"00 We'll guard the mayor's house!",
		"E",
		// set 36
		"00 Not one step closer to the castle!",
		"E",
		// set 37
		"00 Not one step closer to the castle!",
		"E",
		// set 38
		"00 For the honour of the knights!",
		"E",
		// set 39
		"00 For the honour of the knights!",
		"E",
		// set 40
		"00 You can't break this armour!",
		"E",
		// set 41
		"00 You can't break this armour!",
		"E",
		// set 42
		"00 Behold the power of magic!",
		"E",
		// set 43
		"00 Behold the power of magic!",
		"E",
		// set 44
		"00 Kneel before your king!",
		"E",
		// set 45
		"00 Kneel before your king!",
		"E",
		// set 46
		"00 The king fled into the Misty Forest.",
		"00 Let's follow him into the forest!",
		"T7 03",
		"E",
		// set 47
		"00 Something is coming out of the mist...",
		"E",
		// set 48
		"00 Something is coming out of the mist...",
		"E",
		// set 49
		"00 No one spoils our forest!",
		"E",
		// set 50
		"00 No one spoils our forest!",
		"E",
		// set 51
		"00 Witness the ninja arts.",
		"E",
		// set 52
		"00 Witness the ninja arts.",
		"E",
		// set 53
		"00 Do not wake the lake.",
		"E",
		// set 54
		"00 Do not wake the lake.",
		"E",
		// set 55
		"00 Keep away from the shrine...",
		"E",
		// set 56
		"00 Keep away from the shrine...",
		"E",
		// set 57
		"00 Hands off the cargo!",
		"E",
		// set 58
		"00 Hands off the cargo!",
		"E",
		// set 59
		"00 Fire from the lighthouse!",
		"E",
		// set 60
		"00 Fire from the lighthouse!",
		"E",
		// set 61
		"00 Attack from behind the crates!",
		"E",
		// set 62
		"00 Attack from behind the crates!",
		"E",
		// set 63
		"00 This cave is a fiends' nest.",
		"E",
		// set 64
		"00 This cave is a fiends' nest.",
		"E",
		// set 65
		"00 Don't think you can enter the tower!",
		"E",
		// set 66
		"00 Don't think you can enter the tower!",
		"E",
		// set 67
		"00 The stairs are long, slimes.",
		"E",
		// set 68
		"00 The stairs are long, slimes.",
		"E",
		// set 69
		"00 Welcome to my library.",
		"E",
		// set 70
		"00 Welcome to my library.",
		"E",
		// set 71
		"00 So you have come this far.",
		"E",
		// set 72
		"00 So you have come this far.",
		"E",
		// set 73
		"00 Light poured into the top of the tower.",
		"00 Everyone, let's go home!",
		"T7 07",
		"E",
		// set 74
		"00 The townsfolk are waving.",
		"T7 08",
		"E",
		// set 75
		"00 A new journey begins for the slimes.",
		"T7 09",
		"E",
		// set 76
		"00 You cleared every Challenge 1!",
		"00 Your teacher is very proud.",
		"T7 11",
		"E",
		// set 77
		"00 Every Challenge 5 is cleared!",
		"00 You are the strongest slimes!",
		"T7 11",
		"E",
		// set 78
		"00 Argh, I give up!",
		"E",
		// set 79
		"00 Well done!",
		"E",
		// set 80
		"00 You're getting good!",
		"E",
		// set 81
		"00 You're ready now!",
		"E",
		// set 82
		"00 Yikes, run for it!",
		"E",
		// set 83
		"00 Yikes, run for it!",
		"E",
		// set 84
		"00 My carrots...",
		"E",
		// set 85
		"00 My carrots...",
		"E",
		// set 86
		"00 Curse it...",
		"E",
		// set 87
		"00 Curse it...",
		"E",
		// set 88
		"00 The gate has fallen...",
		"E",
		// set 89
		"00 The gate has fallen...",
		"E",
		// set 90
		"00 My pickaxe feels heavy...",
		"E",
		// set 91
		"00 My pickaxe feels heavy...",
		"E",
		// set 92
		"00 I'm falling!",
		"E",
		// set 93
		"00 I'm falling!",
		"E",
		// set 94
		"00 Someone, a light...",
		"E",
		// set 95
		"00 Someone, a light...",
		"E",
		// set 96
		"00 The crystals...",
		"E",
		// set 97
		"00 The crystals...",
		"E",
		// set 98
		"00 We're closing for today...",
		"E",
		// set 99
		"00 We're closing for today...",
		"E",
		// set 100
		"00 The valley is yours...",
		"E",
		// set 101
		"00 The valley is yours...",
		"E",
		// set 102
		"00 Go on through...",
		"E",
		// set 103
		"00 Go on through...",
		"E",
		// set 104
		"00 Business is ruined...",
		"E",
		// set 105
		"00 Business is ruined...",
		"E",
		// set 106
		"00 You'll pay for this!",
		"E",
		// set 107
		"00 You'll pay for this!",
		"E",
		// set 108
		"00 The clock has stopped...",
		"E",
		// set 109
		"00 The clock has stopped...",
		"E",
		// set 110
		"00 So my journey ends here...",
		"E",
		// set 111
		"00 So my journey ends here...",
		"E",
		// set 112
		"00 Sorry, mayor...",
		"E",
		// set 113
		"00 Sorry, mayor...",
		"E",
		// set 114
		"00 The bridge... is lost...",
		"E",
		// set 115
		"00 The bridge... is lost...",
		"E",
		// set 116
		"00 Defeated...",
		"E",
		// set 117
		"00 Defeated...",
		"E",
		// set 118
		"00 This armour was too heavy...",
		"E",
		// set 119
		"00 This armour was too heavy...",
		"E",
		// set 120
		"00 My magic has run out...",
		"E",
		// set 121
		"00 My magic has run out...",
		"E",
		// set 122
		"00 My castle...",
		"E",
		// set 123
		"00 My castle...",
		"E",
		// set 124
		"00 This is the end.",
		"E",
		// set 125
		"00 Fading into the mist...",
		"E",
		// set 126
		"00 Fading into the mist...",
		"E",
		// set 127
		"00 The forest falls quiet...",
		"E",
		// set 128
		"00 The forest falls quiet...",
		"E",
		// set 129
		"00 Vanishing like smoke...",
		"E",
		// set 130
		"00 Vanishing like smoke...",
		"E",
		// set 131
		"00 Forgive me, lake...",
		"E",
		// set 132
		"00 Forgive me, lake...",
		"E",
		// set 133
		"00 The shadow is lifting...",
		"E",
		// set 134
		"00 The shadow is lifting...",
		"E",
		// set 135
		"00 Take the cargo, then...",
		"E",
		// set 136
		"00 Take the cargo, then...",
		"E",
		// set 137
		"00 The light went out...",
		"E",
		// set 138
		"00 The light went out...",
		"E",
		// set 139
		"00 Buried under crates...",
		"E",
		// set 140
		"00 Buried under crates...",
		"E",
		// set 141
		"00 Back into the dark I go...",
		"E",
		// set 142
		"00 Back into the dark I go...",
		"E",
		// set 143
		"00 The tower's master won't stand for this...",
		"E",
		// set 144
		"00 The tower's master won't stand for this...",
		"E",
		// set 145
		"00 I can't climb any more...",
		"E",
		// set 146
		"00 I can't climb any more...",
		"E",
		// set 147
		"00 You are better than I thought...",
		"E",
		// set 148
		"00 You are better than I thought...",
		"E",
		// set 149
		"00 Beaten... by slimes?",
		"E",
		// set 150
		"00 Beaten... by slimes?",
		"E",
		// set 151
		"00 This is the end.",
		"E",
		// set 152
		"00 Wait, little slimes.",
		"00 Join me, and this whole world\ncan be yours.",
		"T7 04",
		"E",
		// set 153
		"00 Heh, a wise choice.",
		"T7 05",
		"E",
		// set 154
		"00 ...I see. Do as you please.",
		"T7 06",
		"E",
		"F",
	};

	private static string	Pick( string[] jp, string[] en, int offs )
	{
		if( GameData.m_bEnglish )
		{
			return	en[ offs ];
		}
		return	jp[ offs ];
	}

	public static string	GetMesStr( MESSTR_ID id )
	{
		return	Pick( MesStr_jp, MesStr_en, (int)id );
	}

	public static string	GetWord( WORD_ID id )
	{
		return	Pick( WordStr_jp, WordStr_en, (int)id );
	}

	public static string	GetUnitTypeName( UNIT_TYPE type )
	{
		return	Pick( UnitTypeName_jp, UnitTypeName_en, (int)type );
	}

	public static string	GetUnitTypeExp( UNIT_TYPE type )
	{
		return	Pick( UnitTypeExp_jp, UnitTypeExp_en, (int)type );
	}

	// The battle status window shows the same explanation as the unit window.
	public static string	GetUnitTypeStatExp( UNIT_TYPE type )
	{
		return	Pick( UnitTypeExp_jp, UnitTypeExp_en, (int)type );
	}

	public static string	GetStatusExpStr( UNIT_STATUS status )
	{
		return	Pick( StatusExp_jp, StatusExp_en, (int)status );
	}

	public static string	GetAbilityName( ABILITY_TYPE type )
	{
		return	Pick( AbilityName_jp, AbilityName_en, (int)type );
	}

	public static string	GetAreaName( int nAreaID )
	{
		return	Pick( AreaName_jp, AreaName_en, nAreaID );
	}

	public static string	GetAreaExp( int nAreaID )
	{
		return	Pick( AreaExp_jp, AreaExp_en, nAreaID );
	}

	public static string	GetMapName( int offs )
	{
		return	Pick( MapName_jp, MapName_en, offs );
	}

	public static string	GetMapExp( int offs )
	{
		return	Pick( MapExp_jp, MapExp_en, offs );
	}

	public static string	GetItemTypeName( ITEM_TYPE type )
	{
		return	Pick( ItemName_jp, ItemName_en, (int)type );
	}

	public static string	GetItemExpStr( ITEM_TYPE type )
	{
		return	Pick( ItemExp_jp, ItemExp_en, (int)type );
	}

	public static string	GetGemTypeName( GEM_TYPE type )
	{
		return	Pick( GemName_jp, GemName_en, (int)type );
	}

	/// <summary>
	/// The gem window text: the effect once the gem is complete (status -1), otherwise the parts
	/// found so far and where the rest are. Gem n is found in area n + 1.
	/// </summary>
	public static string	GetGemExpStr( GEM_TYPE type, int nStatus )
	{
		if( nStatus == -1 )
		{
			return	GetGemExpStr2( type );
		}

		string	strParts = nStatus + "/" + GameData.m_nGemPartsNum[ (int)type ];
		string	strArea = GetAreaName( (int)type + 1 );
		if( GameData.m_bEnglish )
		{
			return	"Parts found: " + strParts + "\nClear the maps of " + strArea + " on Challenge to find the rest.";
		}
		return	"かけら：" + strParts + "\n「" + strArea + "」のマップをチャレンジでクリアすると見つかる。";
	}

	public static string	GetGemExpStr2( GEM_TYPE type )
	{
		return	Pick( GemEffect_jp, GemEffect_en, (int)type );
	}

	public static string	GetGemPartsRest( GEM_TYPE type, int nRest )
	{
		string	strName = GetGemTypeName( type );
		if( GameData.m_bEnglish )
		{
			if( nRest <= 0 )
			{
				return	"All parts of the " + strName + " are found!";
			}
			return	"You found a part of the " + strName + "!\n" + nRest + " more to complete it.";
		}
		if( nRest <= 0 )
		{
			return	strName + "のかけらがそろった！";
		}
		return	strName + "のかけらを見つけた！\nあと" + nRest + "個で完成。";
	}

	public static string	GetGemAllGetTitle( GEM_TYPE type )
	{
		return	GetGemTypeName( type ) + GetMesStr( MESSTR_ID.gemallparts_get );
	}

	public static string	GetTutorialStr( int offs )
	{
		return	Pick( TutorialStr_jp, TutorialStr_en, offs );
	}

	public static string	GetTutorialMsgStr( int offs )
	{
		return	Pick( TutorialMsgStr_jp, TutorialMsgStr_en, offs );
	}

	public static string	GetConvStr( int offs )
	{
		return	Pick( ConvStr_jp, ConvStr_en, offs );
	}

	/// <summary>
	/// Unit pictures carry the name of the texture the unit is drawn with (UNIT_TEX, as in
	/// Resources/chara). Underwear and naked types take originalType's outfit as UnitTex.GetTexture
	/// does; UNIT_TYPE.max means no original type. bAlt picks the second look of the picture (dark
	/// side, metal or undeveloped).
	/// </summary>
	public static string	GetUnitSpriteName( UNIT_TYPE type, bool bAlt, UNIT_TYPE originalType = UNIT_TYPE.max )
	{
		UNIT_TEX	tex = UnitTypeTable.DataArray[ (int)type ].nUnitTexID;

		if( originalType != UNIT_TYPE.max && originalType != UNIT_TYPE.vacant )
		{
			if( type == UNIT_TYPE.underwear_m || type == UNIT_TYPE.underwear_w )
			{
				tex = UnitTypeTable.DataArray[ (int)originalType ].nUnitTexID_naked;
			}
			else if( type == UNIT_TYPE.naked_m || type == UNIT_TYPE.naked_w )
			{
				tex = UnitTypeTable.DataArray[ (int)originalType ].nUnitTexID_naked + 1;
			}
		}

		string	strName = tex.ToString();
		if( bAlt )
		{
			strName += "_alt";
		}
		return	strName;
	}

	public static string	GetAttrSpriteName( ATTR_TYPE attr )
	{
		return	"00_attr_" + attr.ToString();
	}

	public static string	GetGenderSpriteName( GENDER_TYPE gender )
	{
		return	"00_" + gender.ToString();
	}

	// bGem picks the gem itself, otherwise the sheet behind it.
	public static string	GetGemTypeSpriteName( GEM_TYPE type, bool bGem )
	{
		if( bGem )
		{
			return	"gem_" + type.ToString().ToLower();
		}
		return	"gemsheet_" + type.ToString().ToLower();
	}

	public static string	GetItemTypeSpriteName( ITEM_TYPE type )
	{
		return	"item_" + type.ToString();
	}

	public static string	GetAreaImageSpriteName( int nAreaID, bool bOpen )
	{
		string	strName = "area" + ( nAreaID + 1 ).ToString( "00" );
		if( bOpen == false )
		{
			strName += "_lock";
		}
		return	strName;
	}

	// Area models sit beside the title model "titlemap01" in Prefabs/areamap.
	public static string	GetAreaModelName( int nAreaID )
	{
		return	"areamap" + ( nAreaID + 1 ).ToString( "00" );
	}
}
