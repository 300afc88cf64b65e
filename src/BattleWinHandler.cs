/*
 * Plays the short close-up battle cutscene over the map. Open decides which unit of the exchange
 * is drawn on the player's side and loads both sprites. Update then drives a timed step machine in
 * UpdateAttack that brings both units in, plays the attack, the optional counterattack and any
 * defeat, and repeats the strike for each further target. A translucent back sheet runs its own
 * small effect machine in UpdateBackSheet alongside it: it darkens on open, flashes yellow or red
 * on each hit and fades out at the end, and that fade is what closes the object. Both machines
 * read the unit array, target list and damage results held by the BattleFlow component cached in
 * Awake, and each step transition resets fBattleWinCounter so every step measures time from its
 * own start.
 */
using UnityEngine;

public class BattleWinHandler : MonoBehaviour {

	public GameObject MainFlowObject;
	private BattleFlow BattleFlowComponent;
	
	/// <summary>
	/// Selects the branch in UpdateBackSheet; Update skips that method entirely while it is -1, and
	/// the flash types set it back to -1 once they finish.
	/// </summary>
	private int					m_nBackSheetEffectType;		//-1=なし 0=暗転 1=暗転解除して閉じる 2=黄フラッシュ 3=赤フラッシュ
	/// <summary>
	/// Seconds since StartBackSheetEffect last ran; UpdateBackSheet adds Time.deltaTime after
	/// applying the colour, so the first frame of an effect always uses zero.
	/// </summary>
	private float				m_fBackSheetEffectCounter;
	
	public UISprite BWinSheet;


	//キャラ
	public GameObject UnitObj;
	public UISprite BWinSpriteMyUnit;
	public UISprite BWinSpriteEnemyUnit;

	public UISprite BWinSpriteArrow;
	
	//HP関連
	public	BattleHPController			MyUnitHP;
	public	BattleHPController			EnemyUnitHP;	
	
	//ダメージ関連
	public	BattleDamageController		MyUnitDamage;
	public	BattleDamageController		EnemyUnitDamage;	
	//有利キャラ表示
	public			GameObject			LabelAdvHeight;
	public			GameObject			LabelAdvAttr;

	public	UILabel						LabelBattleMes;
	
	public Material		MyUnitMaterial;
	public Material		EnemyUnitMaterial;

	public GameObject EffectSpriteAttack;
	public GameObject EffectSpriteDamage;
	
	/// <summary>
	/// Attack effect kinds of the units currently shown, refreshed by SetMyUnitData and
	/// SetEnemyUnitData and read only to pick the sound in DispEffectAttack.
	/// </summary>
	ATEF					MyAtef = new ATEF();
	ATEF					EnemyAtef = new ATEF();
	
	//戦闘シーン処理用

	public float		m_fUnitFirstScale = 1.5f;		//キャラの初期画像倍率
	public float		m_fUnitLastScale = 0.25f;        //キャラの最終画像倍率
	public float		m_fUnitStartTime = 0.25f;        //キャラクター登場開始までの時間
	public float		m_fUnitINTime = 0.25f;           //キャラの登場時間
	public float		m_fUnitOUTTime = 0.25f;          //キャラ退場開始から完全退場するまでの時間
	public float		m_fUnitMoveLen_attack_X = 70;    //キャラの攻撃時の移動量
	public float		m_fUnitMoveLen_attack_Y = 30;    //キャラの攻撃時の移動量
	public float		m_fUnitAttackTime = 0.2f;        //キャラ攻撃時の前進にかかる時間
	public float		m_fUnitAttackBackTime = 0.4f;    //キャラ攻撃後に元の位置へ戻るまでの時間
	public float		m_fUnitMoveSpeed_attack = 3.0f;  //キャラ攻撃スピード
	public float		m_fUnitMoveRange = 40;           //戦闘時のキャラの移動量
	public float		m_fUnitSwingRange = 10;          //キャラが攻撃をうけたときの振動量
	public float		m_fUnitSwingTime = 0.8f;         //キャラが攻撃を受けてから戻る開始までの時間
	public float		m_fDeadWhiteningTime = 0.4f;     //倒されたキャラの白くなるまでの時間
	public float		m_fDeadDisappearStartTime = 2; //倒されたキャラが消え始めるまでの時間白くなるまでの時間込み
	public float		m_fDeadDisappearTime = 0.8f;     //倒されたキャラが消えるまでの時間

	/// <summary>
	/// Full opacity of the back sheet; the fades scale it, while the flashes keep it fixed and vary
	/// only the RGB.
	/// </summary>
	public float					m_fSheetAlpha = 0.6784314f;
	public float					m_fFadeOutStartTime = 0.5f;
	public float					m_fBackSheetFadeTime = 0.5f;
	public float					m_fBackSheetFlashTime = 0.3f;
	/// <summary>
	/// True when the attacker is drawn in the player-side slot, which Open also sets for enemy
	/// units in a betrayal status; nearly every branch below picks sprites by it.
	/// </summary>
	bool							m_bMyUnitAttack;
	/// <summary>
	/// Current step of UpdateAttack: 0 entry, 10 pause, 11 to 14 first strike, 15 to 19
	/// counterattack, 30 and 31 defeat, 40 next target, 42 to 44 target swap, 50 exit;
	/// UpdateBackSheet sets 100, which falls to the default case and does nothing.
	/// </summary>
	int							m_nBattleWinStep;
	/// <summary>
	/// Indexes into BattleFlowComponent.UnitDataArray for the unit drawn on each side; step 42
	/// replaces the defending one for each extra target.
	/// </summary>
	int							m_nMyUnitOffs;
	int							m_nEnemyUnitOffs;
	/// <summary>
	/// Seconds elapsed in the current step; Update adds Time.deltaTime before calling UpdateAttack.
	/// </summary>
	float						fBattleWinCounter;
	/// <summary>
	/// Index of the current target, used for nBattleResult_damage and m_nAttackTargetUnitOffs; step
	/// 40 increments it and compares it with m_nUnitNum.
	/// </summary>
	int							m_nUnitCounter;
	int							m_nUnitNum;
	int							m_nAdvAttrStatus;		//属性有利時、-1=敵有利 1=味方有利
	int							m_nAdvHeightStatus;		//高低差有利時、負=味方不利 正=味方有利
	
	bool							m_bMagicAttack;		//攻撃が魔法攻撃か
	bool							m_bBarrier;			//防御側が防御魔法を使っているか
	
	/// <summary>
	/// Resting sprite scale set by Open, the end value of the entry lerp and the start value of the
	/// exit lerp.
	/// </summary>
	float						m_fUnitScale;
	
	public Vector3		m_posMyUnitFirst;
	public Vector3		m_posMyUnit;     //中央ライン上
	public Vector3		m_posMyUnitLast;
	public Vector3		m_posEnemyUnitFirst;
	public Vector3		m_posEnemyUnit;   //中央ライン上
	public Vector3		m_posEnemyUnitLast;

	public Shader	BattleShaderNormal;		// シェーダ通常
	public Shader	BattleShaderGrayScale;	// シェーダ暗黒面
	
	// Use this for initialization
	void Awake () {
		// Deactivating first means Update cannot run until Open reactivates the object; the rest
		// of Awake still runs, caching the BattleFlow component and clearing the sheet.
		gameObject.SetActive(false);
		
		BattleFlowComponent = MainFlowObject.GetComponent<BattleFlow>();
		InitBackSheet();

	}
	
	/// <summary>
	/// Loads the player-side unit at unitOffs into its sprite, shader, HP bar and attack effect
	/// kind, then resets the sprite to its starting pose: fully transparent at m_fUnitFirstScale
	/// and m_posMyUnitFirst, from which MyUnitEnterProcess animates it in. The HP bar and damage
	/// display stay hidden until the entry finishes or a hit is shown.
	/// </summary>
	void SetMyUnitData(int unitOffs)
	{
		BWinSpriteMyUnit.atlas.spriteMaterial.mainTexture = UnitTex.GetTexture(BattleFlowComponent.UnitDataArray[unitOffs].nType, BattleFlowComponent.UnitDataArray[unitOffs].nOriginalType);
		// Slimed or possessed units use the alternate sprite name instead of the normal battle
		// picture.
		if((BattleFlowComponent.UnitDataArray[unitOffs].nSlimedType > 0) || (BattleFlowComponent.UnitDataArray[unitOffs].m_nPossessionType > 0))
		{
			BWinSpriteMyUnit.spriteName = "oc_battlechara";
		}else
		{
			BWinSpriteMyUnit.spriteName = "battlechara";
		}
		
		// 暗黒面ならシェーダーをモノクロに.
		if(BattleFlowComponent.UnitDataArray[unitOffs].m_bDarkSide)
		{
			MyUnitMaterial.shader = BattleShaderGrayScale;
		}
		else
		{
			MyUnitMaterial.shader = BattleShaderNormal;
		}		

		// RGB stays zero while the entry ramps only alpha; the defeat steps later raise the RGB
		// toward one.
		BWinSpriteMyUnit.color = new Color(0,0,0, 0.0f);
		BWinSpriteMyUnit.gameObject.transform.localScale = new Vector3(m_fUnitFirstScale , m_fUnitFirstScale , 1);
		BWinSpriteMyUnit.gameObject.transform.localPosition = m_posMyUnitFirst; 
		BWinSpriteMyUnit.gameObject.SetActive(true);
		
		MyUnitHP.SetParam(BattleFlowComponent.UnitDataArray[unitOffs].nHP, BattleFlowComponent.UnitDataArray[unitOffs].nMAXHP, BattleFlowComponent.UnitDataArray[unitOffs].m_nStatus );
		MyUnitHP.gameObject.SetActive(false);
		
		MyUnitDamage.gameObject.SetActive(false);
		
		MyAtef = BattleFlowComponent.UnitDataArray[unitOffs].GetAttackEffectType();
		
		
	}
	
	/// <summary>
	/// Mirror of SetMyUnitData for the enemy side; the negative x scale flips the sprite so the two
	/// units face each other, and the enter and exit methods keep that sign.
	/// </summary>
	void SetEnemyUnitData(int unitOffs)
	{
		BWinSpriteEnemyUnit.atlas.spriteMaterial.mainTexture = UnitTex.GetTexture(BattleFlowComponent.UnitDataArray[unitOffs].nType, BattleFlowComponent.UnitDataArray[unitOffs].nOriginalType);
		if((BattleFlowComponent.UnitDataArray[unitOffs].nSlimedType > 0) || (BattleFlowComponent.UnitDataArray[unitOffs].m_nPossessionType > 0))
		{
			BWinSpriteEnemyUnit.spriteName = "oc_battlechara";
		}else
		{
			BWinSpriteEnemyUnit.spriteName = "battlechara";
		}
		
		// 暗黒面ならシェーダーをモノクロに.
		if(BattleFlowComponent.UnitDataArray[unitOffs].m_bDarkSide)
		{
			EnemyUnitMaterial.shader = BattleShaderGrayScale;
		}
		else
		{
			EnemyUnitMaterial.shader = BattleShaderNormal;
		}				

		BWinSpriteEnemyUnit.color = new Color(0,0,0, 0.0f);
		BWinSpriteEnemyUnit.gameObject.transform.localScale = new Vector3(-m_fUnitFirstScale , m_fUnitFirstScale , 1);
		BWinSpriteEnemyUnit.gameObject.transform.localPosition = m_posEnemyUnitFirst; 
		BWinSpriteEnemyUnit.gameObject.SetActive(true);
		
		EnemyUnitHP.SetParam(BattleFlowComponent.UnitDataArray[unitOffs].nHP, BattleFlowComponent.UnitDataArray[unitOffs].nMAXHP, BattleFlowComponent.UnitDataArray[unitOffs].m_nStatus);
		EnemyUnitHP.gameObject.SetActive(false);
		
		EnemyUnitDamage.gameObject.SetActive(false);
		
		EnemyAtef = BattleFlowComponent.UnitDataArray[unitOffs].GetAttackEffectType();
	}
	
	//有利キャラ表示
	void SetAdvantageInfo(int attackUnitOffs, bool bDispSoon)
	{
		// Works out attribute and height advantage between the two units currently drawn and
		// places each label on the favoured side, at x 300 for the player and -300 for the enemy.
		// With bDispSoon false, as from Open, the labels stay hidden and the enter methods reveal
		// each one when its favoured side finishes entering; with true, as after a target swap,
		// they appear at once.
		LabelAdvAttr.SetActive(false);
		LabelAdvHeight.SetActive(false);
		
		// Compared as player side against enemy side regardless of who attacks, so a positive
		// value always favours the player side.
		m_nAdvAttrStatus = BattleFlowComponent.GetAttrAdvantage(BattleFlowComponent.UnitDataArray[m_nMyUnitOffs].nAttr , BattleFlowComponent.UnitDataArray[m_nEnemyUnitOffs].nAttr);
		if(m_nAdvAttrStatus != 0)
		{
			if(m_nAdvAttrStatus > 0)
				LabelAdvAttr.transform.localPosition = new Vector3(300,170,0);
			else
				LabelAdvAttr.transform.localPosition = new Vector3(-300,136,0);
			
			if(bDispSoon)
				LabelAdvAttr.SetActive(true);
		}
		
		//攻撃が近接攻撃なら高低差表示も挿れる
		if(BattleFlowComponent.UnitDataArray[attackUnitOffs].nAttackType == UNIT_ATTACK.normal)
		{
			// Only normal attacks compare height, and any other attack type zeroes the status so
			// the enter and exit methods leave the height label alone. Example: player nPosY 3 and
			// enemy nPosY 1 give 2, placing the label on the player side.
			m_nAdvHeightStatus = BattleFlowComponent.UnitDataArray[m_nMyUnitOffs].nPosY - BattleFlowComponent.UnitDataArray[m_nEnemyUnitOffs].nPosY;
			if(m_nAdvHeightStatus != 0)
			{
				if(m_nAdvHeightStatus > 0)
					LabelAdvHeight.transform.localPosition = new Vector3(300,120,0);
				else
					LabelAdvHeight.transform.localPosition = new Vector3(-300,86,0);
			
				if(bDispSoon)
					LabelAdvHeight.SetActive(true);
			}
		}else
			m_nAdvHeightStatus = 0;
		
	}
	
	//ガードレジストチェック
	bool CheckBarrier(int offs)
	{
		// Starts from isSageUnit on the defender and forces true for a magic attack against a unit
		// with m_nRegistMagicType 2; it reads m_bMagicAttack, so that field must be set first, as
		// Open does.
		bool bRet = BattleFlowComponent.UnitDataArray[offs].isSageUnit();
		
		//防御魔法があたれば無条件でバリアあり扱いになる
		if(m_bMagicAttack && BattleFlowComponent.UnitDataArray[offs].m_nRegistMagicType == 2){
			bRet = true;
		}
		
		return bRet;
	}
	
	/// <summary>
	/// Entry point for a cutscene: picks sides, loads both units, works out magic and barrier,
	/// prepares the arrow, labels and message hidden, activates the object and starts the sheet
	/// darkening with the step machine at 0. m_nUnitNum comes from m_nAttackTargetNum, and later
	/// targets are read from m_nAttackTargetUnitOffs.
	/// </summary>
	public void Open(int attackUnitOffs, int defenceUnitOffs )
	{
		LabelAdvAttr.GetComponent<UISprite>().spriteName = "07_b1" + EtcFunc.GetLangExt();
		LabelAdvHeight.GetComponent<UISprite>().spriteName = "07_b2" + EtcFunc.GetLangExt();
		
		// The font scale becomes the resting unit scale, with anything under 1.99 raised to 2; for
		// example 1.5 becomes 2 while 2.1 stays 2.1.
		float sc = EtcFunc.GetOptimizedFontScale(2.26f);
		if(sc < 1.99f) {
			sc = 2f;
		}
		m_fUnitScale = sc;
		BattleFlowComponent.DispActionButtons(false);
		m_nUnitCounter = 0;
		m_nUnitNum = BattleFlowComponent.m_nAttackTargetNum;
		
		m_bMyUnitAttack = BattleFlowComponent.UnitDataArray[attackUnitOffs].IsMyUnit();
		// An enemy-owned attacker in any of the three betrayal statuses is treated as attacking
		// from the player side, so it takes the player slot and the defender the enemy slot.
		if(m_bMyUnitAttack == false)
		{
			if(BattleFlowComponent.UnitDataArray[attackUnitOffs].m_nStatus == UNIT_STATUS.betrayal_L
				|| BattleFlowComponent.UnitDataArray[attackUnitOffs].m_nStatus == UNIT_STATUS.betrayal_M
				|| BattleFlowComponent.UnitDataArray[attackUnitOffs].m_nStatus == UNIT_STATUS.betrayal_K				)
			{
				m_bMyUnitAttack = true;
			}
		}
		if(m_bMyUnitAttack)
		{
			m_nMyUnitOffs = attackUnitOffs;
			m_nEnemyUnitOffs = defenceUnitOffs;
		}else
		{
			m_nMyUnitOffs = defenceUnitOffs;
			m_nEnemyUnitOffs = attackUnitOffs;
		}
		SetMyUnitData(m_nMyUnitOffs);
		SetEnemyUnitData(m_nEnemyUnitOffs);
		
		// Must precede CheckBarrier, which reads this flag.
		m_bMagicAttack = BattleFlowComponent.UnitDataArray[attackUnitOffs].nAttackType == UNIT_ATTACK.magic;
		m_bBarrier = CheckBarrier(defenceUnitOffs);
		
		// The arrow points from attacker to defender by the sign of its x scale; step 15 flips it
		// for a counterattack.
		if(m_bMyUnitAttack)
		{
			BWinSpriteArrow.gameObject.transform.SetLocalScaleX(1f);
		}else
		{
			BWinSpriteArrow.gameObject.transform.SetLocalScaleX(-1f);
		}
		BWinSpriteArrow.gameObject.SetActive(false);
		
		SetAdvantageInfo(attackUnitOffs, false);
		
		
		LabelBattleMes.text = Strs.GetWord(WORD_ID.word_command_attack);
		LabelBattleMes.gameObject.SetActive(false);
		
		EffectSpriteAttack.SetActive(false);
		EffectSpriteDamage.SetActive(false);
		
		UnitObj.SetActive(true);
		gameObject.SetActive(true);
		
		m_nBattleWinStep = 0;
		fBattleWinCounter = 0.0f;
		StartBackSheetEffect(0);
	}
	
	public void Close()
	{
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// bMyUnit means the player-side unit is attacking. The visual follows m_bMagicAttack: magic
	/// shows the effect at triple scale over the target, while a physical strike shows it beside
	/// the attacker at double scale, mirrored by side. The sound follows the ATEF of the side
	/// given, with any kind other than magic, arrow, rifle or cannon playing the sword sound.
	/// </summary>
	void DispEffectAttack(bool bMyUnit)
	{
		if(m_bMagicAttack)
		{
			EffectSpriteAttack.GetComponent<UISprite>().spriteName = "magic01";
			if(bMyUnit)
				EffectSpriteAttack.transform.localPosition = m_posEnemyUnit + new Vector3(40,40,0);
			else
				EffectSpriteAttack.transform.localPosition = m_posMyUnit + new Vector3(-40,40,0);
			
			EffectSpriteAttack.transform.SetLocalScaleX(3f);
			EffectSpriteAttack.transform.SetLocalScaleY(3f);
			
		}else
		{
			EffectSpriteAttack.GetComponent<UISprite>().spriteName = "attack01";
			if(bMyUnit)
			{
				EffectSpriteAttack.transform.localPosition = m_posMyUnit + new Vector3(-110,-15,0);
				EffectSpriteAttack.transform.SetLocalScaleX(-2f);
			}
			else
			{
				EffectSpriteAttack.transform.localPosition = m_posEnemyUnit + new Vector3(110,15,0);
				EffectSpriteAttack.transform.SetLocalScaleX(2f);
			}
			EffectSpriteAttack.transform.SetLocalScaleY(2f);
		}
		SEID seId;
		ATEF	atef = bMyUnit ? MyAtef : EnemyAtef;
		switch(atef) {
			case ATEF.magic:
				seId = SEID.battle_magic;
				break;
			case ATEF.arrow:
				seId = SEID.battle_arrow;
				break;
			case ATEF.rifle:
				seId = SEID.battle_rifle;
				break;
			case ATEF.cannon:
				seId = SEID.battle_cannon;
				break;
			default:
				seId = SEID.battle_sword;
				break;
		}
		AudioHandler.se.PlayOneShot(seId, 1f);
		
		
		
		EffectSpriteAttack.SetActive(true);
	}
	void EraseEffectAttack()
	{
		EffectSpriteAttack.SetActive(false);
	}
	
	/// <summary>
	/// bMyUnit means the player-side unit is being hit. A barrier swaps the damage sprite for the
	/// magic one at a different offset. Hits on the player side start the red sheet flash (type 3)
	/// and hits on the enemy side the yellow one (type 2).
	/// </summary>
	void DispEffectDamage(bool bMyUnit, bool bBarrier)
	{
		if(bMyUnit)
		{
			if(bBarrier)
			{
				EffectSpriteDamage.GetComponent<UISprite>().spriteName = "magic02";
				EffectSpriteDamage.transform.localPosition = m_posMyUnit + new Vector3(-55,0,0);
			}else
			{
				EffectSpriteDamage.GetComponent<UISprite>().spriteName = "damage01";
				EffectSpriteDamage.transform.localPosition = m_posMyUnit + new Vector3(-40,-12,0);
			}
			StartBackSheetEffect(3);
			
		}else
		{
			if(bBarrier)
			{
				EffectSpriteDamage.GetComponent<UISprite>().spriteName = "magic02";
				EffectSpriteDamage.transform.localPosition = m_posEnemyUnit + new Vector3(142,0,0);
			}else
			{
				EffectSpriteDamage.GetComponent<UISprite>().spriteName = "damage01";
				EffectSpriteDamage.transform.localPosition = m_posEnemyUnit + new Vector3(40,-12,0);
			}
			StartBackSheetEffect(2);
		}
		
		
		
		EffectSpriteDamage.SetActive(true);
	}
	void EraseEffectDamage()
	{
		EffectSpriteDamage.SetActive(false);
	}
	void UpdateBattleEffect()
	{
		
	}
	
	/// <summary>
	/// Clears the sheet to transparent and marks no effect as running.
	/// </summary>
	void InitBackSheet()
	{
		m_nBackSheetEffectType = -1;
		BWinSheet.color = new Color(0,0,0,0);
	}
	
	/// <summary>
	/// Restarts the sheet timer, replacing any effect already in progress.
	/// </summary>
	void StartBackSheetEffect(int type)
	{
		m_nBackSheetEffectType = type;
		m_fBackSheetEffectCounter = 0.0f;
	}
	
	/// <summary>
	/// Fades (types 0 and 1) ramp the black sheet's alpha over m_fBackSheetFadeTime; flashes (2 and
	/// 3) keep alpha at m_fSheetAlpha and fade a yellow or red RGB down to black over
	/// m_fBackSheetFlashTime.
	/// </summary>
	void UpdateBackSheet()
	{
		Color nowColor;
		float nowRate;
		
		switch(m_nBackSheetEffectType)
		{
		case 0:
		case 1:
			if(m_fBackSheetEffectCounter < m_fBackSheetFadeTime)
			{
				// Example: 0.25 s into a 0.5 s fade gives rate 0.5, so the darkening shows alpha
				// 0.339 and the closing fade shows the same.
				nowRate = m_fBackSheetEffectCounter / m_fBackSheetFadeTime;
			}else
			{
				nowRate = 1;
				// The closing fade ends the cutscene: it parks UpdateAttack at step 100 and
				// deactivates the object, returning before the colour or timer is touched.
				if(m_nBackSheetEffectType == 1)
				{
					m_nBattleWinStep = 100;
					Close();
					return;
				}
			}
			if(m_nBackSheetEffectType == 0){
				nowColor = new Color(0,0,0,m_fSheetAlpha * nowRate );
			}else
			{
				nowColor = new Color(0,0,0,m_fSheetAlpha * (1-nowRate) );
			}
			break;
		default:
		case 2:
		case 3:
			if(m_fBackSheetEffectCounter < m_fBackSheetFlashTime)
			{
				// Example: 0.15 s into a 0.3 s flash gives rate 0.5, so a yellow flash shows (0.5,
				// 0.5, 0) and a red one (0.5, 0, 0).
				nowRate = 1.0f - m_fBackSheetEffectCounter / m_fBackSheetFlashTime;
			}else
			{
				nowRate = 0;
				
				// With the type now -1 the red branch below runs with rate 0, leaving the sheet
				// black at m_fSheetAlpha, the same look as after the darkening.
				m_nBackSheetEffectType = -1;
			}
			if(m_nBackSheetEffectType == 2){
				nowColor = new Color(1 * nowRate,1 * nowRate,0, m_fSheetAlpha);
			}else{
				nowColor = new Color(1 * nowRate,0,0, m_fSheetAlpha);
			}
			break;
		}
		
		BWinSheet.color = nowColor;
		
		m_fBackSheetEffectCounter += Time.deltaTime;
	}

	// Update is called once per frame
	public void Update () {
		
		// Order matters: the step timer advances first so UpdateAttack sees this frame's time, and
		// the sheet is only updated while an effect is active.
		fBattleWinCounter += Time.deltaTime;
		if(m_nBackSheetEffectType != -1)
		{
			UpdateBackSheet();
		}
		
		UpdateBattleEffect();
		
		UpdateAttack();
	}
	
	/// <summary>
	/// Moves the player sprite from its first to its resting pose over m_fUnitINTime, lerping
	/// scale, position and alpha together, and returns true once the rate reaches 1, also showing
	/// the HP bar and any label favouring the player side. Example: with the defaults and a resting
	/// scale of 2, time 0.1 gives rate 0.4 and scale 1.7.
	/// </summary>
	bool MyUnitEnterProcess(float time)
	{
		float				scl;		
		float				rate;
		Vector3				pos;
		bool				bEnd = false;
		
		rate = time / m_fUnitINTime;
		// Clamping and the reveals sit together, so they repeat on every call after the end;
		// callers move to the next step on the first true.
		if(rate >= 1.0f)
		{
			rate = 1.0f;
			bEnd = true;
			
			MyUnitHP.gameObject.SetActive(true);
			if(m_nAdvAttrStatus > 0)
			{ LabelAdvAttr.SetActive(true); }
			if(m_nAdvHeightStatus > 0)
			{LabelAdvHeight.SetActive(true); }
		}
		
		scl = Mathf.Lerp(m_fUnitFirstScale, m_fUnitScale , rate);
		pos = Vector3.Lerp(m_posMyUnitFirst, m_posMyUnit , rate);
		
		BWinSpriteMyUnit.gameObject.transform.localScale = new Vector3(scl , scl , 1);
		BWinSpriteMyUnit.gameObject.transform.localPosition = pos;
		BWinSpriteMyUnit.color = new Color(0,0,0,rate);
		
		return bEnd;
	}
	/// <summary>
	/// Enemy counterpart of MyUnitEnterProcess: the same timing, with the x scale negated and the
	/// labels shown when the status favours the enemy side.
	/// </summary>
	bool EnemyUnitEnterProcess(float time)
	{
		float				scl;		
		float				rate;
		Vector3				pos;
		
		bool bEnd = false;
		
		rate = time / m_fUnitINTime;
		if(rate >= 1.0f)
		{
			rate = 1.0f;
			bEnd = true;
			EnemyUnitHP.gameObject.SetActive(true);
			if(m_nAdvAttrStatus < 0)
			{ LabelAdvAttr.SetActive(true); }
			if(m_nAdvHeightStatus < 0)
			{LabelAdvHeight.SetActive(true); }
			
		}
		
		scl = Mathf.Lerp(m_fUnitFirstScale, m_fUnitScale , rate);
		pos = Vector3.Lerp(m_posEnemyUnitFirst, m_posEnemyUnit , rate);
		BWinSpriteEnemyUnit.gameObject.transform.localScale = new Vector3(-scl , scl , 1);
		BWinSpriteEnemyUnit.gameObject.transform.localPosition = pos;
		BWinSpriteEnemyUnit.color = new Color(0,0,0,rate);
		
		return bEnd;
	}
	
	/// <summary>
	/// Reverses the entry over m_fUnitOUTTime, shrinking toward m_fUnitLastScale, moving to
	/// m_posMyUnitLast and fading out, and returns true when done. Past the halfway point it hides
	/// the HP bar and player-favoured labels; with the default 0.25 s, time 0.15 gives rate 0.6 and
	/// hides them.
	/// </summary>
	bool MyUnitExitProcess(float time)
	{
		float				scl;		
		float				rate;
		Vector3				pos;
		bool				bEnd = false;
		
		rate = time / m_fUnitOUTTime;
		if(rate >= 1.0f)
		{
			rate = 1.0f;
			bEnd = true;
		}
		
		scl = Mathf.Lerp(m_fUnitScale, m_fUnitLastScale , rate);
		pos = Vector3.Lerp(m_posMyUnit, m_posMyUnitLast , rate);
		
		BWinSpriteMyUnit.gameObject.transform.localScale = new Vector3(scl , scl , 1);
		BWinSpriteMyUnit.gameObject.transform.localPosition = pos;
		BWinSpriteMyUnit.color = new Color(0,0,0,1.0f - rate);

		if(rate > 0.5f)
		{
			MyUnitHP.gameObject.SetActive(false);
			if(m_nAdvAttrStatus > 0)
			{ LabelAdvAttr.SetActive(false); }
			if(m_nAdvHeightStatus > 0)
			{LabelAdvHeight.SetActive(false); }
		}
		
		return bEnd;
	}
	/// <summary>
	/// Enemy counterpart of MyUnitExitProcess, hiding enemy-favoured labels instead.
	/// </summary>
	bool EnemyUnitExitProcess(float time)
	{
		float				scl;		
		float				rate;
		Vector3				pos;
		bool				bEnd = false;
		rate = time / m_fUnitOUTTime;
		if(rate >= 1.0f)
		{
			rate = 1.0f;
			bEnd = true;
		}
		
		scl = Mathf.Lerp(m_fUnitScale, m_fUnitLastScale , rate);
		pos = Vector3.Lerp(m_posEnemyUnit, m_posEnemyUnitLast , rate);
		BWinSpriteEnemyUnit.gameObject.transform.localScale = new Vector3(-scl , scl , 1);
		BWinSpriteEnemyUnit.gameObject.transform.localPosition = pos;
		BWinSpriteEnemyUnit.color = new Color(0,0,0,1.0f - rate);
		
		if(rate > 0.5f)
		{
			EnemyUnitHP.gameObject.SetActive(false);
			if(m_nAdvAttrStatus < 0)
			{ LabelAdvAttr.SetActive(false); }
			if(m_nAdvHeightStatus < 0)
			{LabelAdvHeight.SetActive(false); }
		}
		
		return bEnd;
	}
	
	/// <summary>
	/// Runs one frame of the step machine; each case waits or animates by fBattleWinCounter, then
	/// sets the next step and resets the counter.
	/// </summary>
	void UpdateAttack()
	{
		float	rate;
		float	alpha;
		float	diff_x;
		float	diff_y;
		
		switch(m_nBattleWinStep)
		{
		// Both units start entering after m_fUnitStartTime with the same time, so they finish on
		// the same frame; the enemy result decides the move on.
		case 0:
			if(fBattleWinCounter > m_fUnitStartTime)
			{
				MyUnitEnterProcess(fBattleWinCounter - m_fUnitStartTime);
				
				if(EnemyUnitEnterProcess(fBattleWinCounter - m_fUnitStartTime))
				{
					m_nBattleWinStep = 10;
					fBattleWinCounter = 0;
				}
			}
			break;
			
		case 10:
			// Step 10 runs only once; later targets return from step 44 straight to 11 with the
			// arrow and message still shown.
			if(fBattleWinCounter > 0.5f)
			{
				m_nBattleWinStep = 11;
				fBattleWinCounter = 0;
				BWinSpriteArrow.gameObject.SetActive(true);
				LabelBattleMes.gameObject.SetActive(true);
			}
			break;
		case 11:
			// The attacker lunges over m_fUnitAttackTime by up to the attack offsets, the player
			// unit toward negative x and y and the enemy toward positive; halfway through with
			// defaults the player unit is offset by (-35, -15).
			rate = fBattleWinCounter / m_fUnitAttackTime;
			if(rate >= 1.0f)
			{
				rate = 1.0f;
				m_nBattleWinStep = 12;
				fBattleWinCounter = 0;
			}
			
			diff_x = m_fUnitMoveLen_attack_X * rate;
			diff_y = m_fUnitMoveLen_attack_Y * rate;
			if(m_bMyUnitAttack)
			{
				BWinSpriteMyUnit.gameObject.transform.SetLocalPositionX(m_posMyUnit.x - diff_x);
				BWinSpriteMyUnit.gameObject.transform.SetLocalPositionY(m_posMyUnit.y - diff_y);
			}else
			{
				BWinSpriteEnemyUnit.gameObject.transform.SetLocalPositionX(m_posEnemyUnit.x + diff_x);
				BWinSpriteEnemyUnit.gameObject.transform.SetLocalPositionY(m_posEnemyUnit.y + diff_y);
			}
			break;
		case 12:
			// A 0.1 s hold at full lunge before the strike effect, then another 0.1 s in step 13
			// before the hit lands.
			if(fBattleWinCounter > 0.1f)
			{
				DispEffectAttack(m_bMyUnitAttack);
				m_nBattleWinStep = 13;
				fBattleWinCounter = 0;
			}
			break;
		case 13:
			if(fBattleWinCounter > 0.1f)
			{
				EraseEffectAttack();
				// Damage is shown for the current target: the display takes nBattleResult_damage
				// at m_nUnitCounter and the HP bar moves to the unit's stored nHP minus that
				// amount.
				DispEffectDamage(!m_bMyUnitAttack , m_bBarrier);
				m_nBattleWinStep = 14;
				fBattleWinCounter = 0;
				if(m_bMyUnitAttack)
				{
					EnemyUnitDamage.StartDisp(BattleFlowComponent.nBattleResult_damage[m_nUnitCounter], false);
					EnemyUnitHP.ChangeHP(BattleFlowComponent.UnitDataArray[m_nEnemyUnitOffs].nHP - BattleFlowComponent.nBattleResult_damage[m_nUnitCounter]);
				}else
				{
					MyUnitDamage.StartDisp(BattleFlowComponent.nBattleResult_damage[m_nUnitCounter], false);
					MyUnitHP.ChangeHP(BattleFlowComponent.UnitDataArray[m_nMyUnitOffs].nHP - BattleFlowComponent.nBattleResult_damage[m_nUnitCounter]);
				}
			}
			break;
		case 14:
			// The attacker slides back over m_fUnitAttackBackTime while the defender shakes
			// randomly in x within m_fUnitSwingRange until m_fUnitSwingTime, which by default
			// outlasts the return.
			rate = fBattleWinCounter / m_fUnitAttackBackTime;
			if(rate >= 1.0f)
			{
				rate = 1.0f;
			}
			
			diff_x = m_fUnitMoveLen_attack_X * (1.0f - rate);
			diff_y = m_fUnitMoveLen_attack_Y * (1.0f - rate);
			if(m_bMyUnitAttack)
			{
				BWinSpriteMyUnit.gameObject.transform.SetLocalPositionX(m_posMyUnit.x - diff_x);
				BWinSpriteMyUnit.gameObject.transform.SetLocalPositionY(m_posMyUnit.y - diff_y);
			}else
			{
				BWinSpriteEnemyUnit.gameObject.transform.SetLocalPositionX(m_posEnemyUnit.x + diff_x);
				BWinSpriteEnemyUnit.gameObject.transform.SetLocalPositionY(m_posEnemyUnit.y + diff_y);
			}
			
			if(fBattleWinCounter > m_fUnitSwingTime)
			{
				// The defender falls when its stored nHP is at most the damage, e.g. nHP 12 and
				// damage 12 lead to step 30; otherwise a counter value of zero or more leads to
				// the counterattack and a negative one skips to step 40.
				if(m_bMyUnitAttack && BattleFlowComponent.UnitDataArray[m_nEnemyUnitOffs].nHP <= BattleFlowComponent.nBattleResult_damage[m_nUnitCounter])
				{
					m_nBattleWinStep = 30;
				}else
				if(!m_bMyUnitAttack && BattleFlowComponent.UnitDataArray[m_nMyUnitOffs].nHP <= BattleFlowComponent.nBattleResult_damage[m_nUnitCounter])
				{
					m_nBattleWinStep = 30;
				}else
				if(BattleFlowComponent.nBattleResult_counter >= 0)
				{
					m_nBattleWinStep = 15;
				}else
				{
					m_nBattleWinStep = 40;
				}
				fBattleWinCounter = 0;
				EraseEffectDamage();
			}else
			{
				if(m_bMyUnitAttack)
					BWinSpriteEnemyUnit.gameObject.transform.SetLocalPositionX(m_posEnemyUnit.x + Random.Range(-m_fUnitSwingRange , m_fUnitSwingRange));
				else
					BWinSpriteMyUnit.gameObject.transform.SetLocalPositionX(m_posMyUnit.x + Random.Range(-m_fUnitSwingRange , m_fUnitSwingRange));
			}
			break;
		case 15:
			// After a one second pause the message switches and the arrow flips to point from
			// defender to attacker.
			if(fBattleWinCounter > 1.0f)
			{
				m_nBattleWinStep = 16;
				fBattleWinCounter = 0;
				LabelBattleMes.text = Strs.GetWord(WORD_ID.word_command_attack_b);
				if(m_bMyUnitAttack)
				{
					BWinSpriteArrow.gameObject.transform.SetLocalScaleX(-1f);
				}else
				{
					BWinSpriteArrow.gameObject.transform.SetLocalScaleX(1f);
				}
			}
			break;
		case 16:
			// Same lunge as step 11 with the roles swapped: the defender moves out.
			rate = fBattleWinCounter / m_fUnitAttackTime;
			if(rate >= 1.0f)
			{
				rate = 1.0f;
				m_nBattleWinStep = 17;
				fBattleWinCounter = 0;
			}
			
			diff_x = m_fUnitMoveLen_attack_X * rate;
			diff_y = m_fUnitMoveLen_attack_Y * rate;
			if(!m_bMyUnitAttack)
			{
				BWinSpriteMyUnit.gameObject.transform.SetLocalPositionX(m_posMyUnit.x - diff_x);
				BWinSpriteMyUnit.gameObject.transform.SetLocalPositionY(m_posMyUnit.y - diff_y);
			}else
			{
				BWinSpriteEnemyUnit.gameObject.transform.SetLocalPositionX(m_posEnemyUnit.x + diff_x);
				BWinSpriteEnemyUnit.gameObject.transform.SetLocalPositionY(m_posEnemyUnit.y + diff_y);
			}
			break;
		case 17:
			if(fBattleWinCounter > 0.1f)
			{
				DispEffectAttack(!m_bMyUnitAttack);
				m_nBattleWinStep = 18;
				fBattleWinCounter = 0;
			}
			break;
		case 18:
			if(fBattleWinCounter > 0.1f)
			{
				EraseEffectAttack();
				// The counterattack never passes a barrier, and its damage is the single
				// nBattleResult_counter value rather than a per-target entry.
				DispEffectDamage(m_bMyUnitAttack , false);
				m_nBattleWinStep = 19;
				fBattleWinCounter = 0;
				if(m_bMyUnitAttack)
				{
					MyUnitDamage.StartDisp(BattleFlowComponent.nBattleResult_counter, false);
					MyUnitHP.ChangeHP(BattleFlowComponent.UnitDataArray[m_nMyUnitOffs].nHP - BattleFlowComponent.nBattleResult_counter);
				}else
				{
					EnemyUnitDamage.StartDisp(BattleFlowComponent.nBattleResult_counter, false);
					EnemyUnitHP.ChangeHP(BattleFlowComponent.UnitDataArray[m_nEnemyUnitOffs].nHP - BattleFlowComponent.nBattleResult_counter);
				}
			}
			break;
		case 19:
			rate = fBattleWinCounter / m_fUnitAttackBackTime;
			if(rate >= 1.0f)
			{
				rate = 1.0f;
			}
			
			diff_x = m_fUnitMoveLen_attack_X * (1.0f - rate);
			diff_y = m_fUnitMoveLen_attack_Y * (1.0f - rate);
			if(!m_bMyUnitAttack)
			{
				BWinSpriteMyUnit.gameObject.transform.SetLocalPositionX(m_posMyUnit.x - diff_x);
				BWinSpriteMyUnit.gameObject.transform.SetLocalPositionY(m_posMyUnit.y - diff_y);
			}else
			{
				BWinSpriteEnemyUnit.gameObject.transform.SetLocalPositionX(m_posEnemyUnit.x + diff_x);
				BWinSpriteEnemyUnit.gameObject.transform.SetLocalPositionY(m_posEnemyUnit.y + diff_y);
			}
			
			if(fBattleWinCounter > m_fUnitSwingTime)
			{
				// The original attacker falls when its stored nHP is at most the counter damage,
				// going to step 31; otherwise the exchange ends at step 40.
				if(m_bMyUnitAttack && BattleFlowComponent.UnitDataArray[m_nMyUnitOffs].nHP <= BattleFlowComponent.nBattleResult_counter)
				{
					m_nBattleWinStep = 31;
				}else
				if(!m_bMyUnitAttack && BattleFlowComponent.UnitDataArray[m_nEnemyUnitOffs].nHP <= BattleFlowComponent.nBattleResult_counter)
				{
					m_nBattleWinStep = 31;
				}else
				{
					m_nBattleWinStep = 40;
				}
				fBattleWinCounter = 0;
				EraseEffectDamage();
			}else
			{
				if(m_bMyUnitAttack)
					BWinSpriteMyUnit.gameObject.transform.SetLocalPositionX(m_posMyUnit.x + Random.Range(-m_fUnitSwingRange , m_fUnitSwingRange));
				else
					BWinSpriteEnemyUnit.gameObject.transform.SetLocalPositionX(m_posEnemyUnit.x + Random.Range(-m_fUnitSwingRange , m_fUnitSwingRange));
			}
			break;
		case 30:
		case 31:
			// Step 30 fades the first defender and step 31 the original attacker. RGB rises to
			// white over m_fDeadWhiteningTime, then alpha falls over m_fDeadDisappearTime once
			// m_fDeadDisappearStartTime has passed; with defaults, 2.4 s in gives alpha 0.5 and
			// 2.8 s hides the sprite.
			rate = fBattleWinCounter / m_fDeadWhiteningTime;
			if(rate > 1.0f)
			{
				rate = 1.0f;
			}
			
			if(fBattleWinCounter > m_fDeadDisappearStartTime)
			{
				alpha = 1.0f - ((fBattleWinCounter - m_fDeadDisappearStartTime) / m_fDeadDisappearTime);
				if(alpha < 0)
				{
					alpha = 0;
				}
			}else
			{
				alpha = 1.0f;
			}
			
			if(m_nBattleWinStep == 30)
			{
				if(m_bMyUnitAttack)
				{
					BWinSpriteEnemyUnit.color = new Color(rate , rate , rate, alpha);
				}else
				{
					BWinSpriteMyUnit.color = new Color(rate , rate , rate, alpha);
				}
			}else
			{
				if(!m_bMyUnitAttack)
				{
					BWinSpriteEnemyUnit.color = new Color(rate , rate , rate, alpha);
				}else
				{
					BWinSpriteMyUnit.color = new Color(rate , rate , rate, alpha);
				}
			}
			
			if(alpha<=0)
			{
				if(m_nBattleWinStep == 30)
				{
					if(m_bMyUnitAttack)
					{
						BWinSpriteEnemyUnit.gameObject.SetActive(false);
					}else
					{
						BWinSpriteMyUnit.gameObject.SetActive(false);
					}
				}else
				{
					if(!m_bMyUnitAttack)
					{
						BWinSpriteEnemyUnit.gameObject.SetActive(false);
					}else
					{
						BWinSpriteMyUnit.gameObject.SetActive(false);
					}
				}					
				m_nBattleWinStep = 40;
				fBattleWinCounter = 0;
			}
			break;
		case 40:
			// After one second the next target index either starts a target swap or, once
			// m_nUnitNum targets are done, hides the arrow, message and both damage displays and
			// moves to the exit.
			if(fBattleWinCounter > 1.0f)
			{
				m_nUnitCounter++;
				if(m_nUnitCounter < m_nUnitNum)
				{
					m_nBattleWinStep = 42;
					fBattleWinCounter = 0;
				}else
				{
					m_nBattleWinStep = 50;
					fBattleWinCounter = 0;
					
					BWinSpriteArrow.gameObject.SetActive(false);
					LabelBattleMes.gameObject.SetActive(false);
					
					MyUnitDamage.EndDisp();
					EnemyUnitDamage.EndDisp();
				}
			}
			break;

		case 42:
			// Only the defending side leaves and is replaced from m_nAttackTargetUnitOffs; the
			// barrier is checked again for the new defender with the unchanged m_bMagicAttack.
			if(m_bMyUnitAttack)
			{
				if(EnemyUnitExitProcess(fBattleWinCounter))
				{
					m_nBattleWinStep = 43;
					fBattleWinCounter = 0;
					
					m_nEnemyUnitOffs = BattleFlowComponent.m_nAttackTargetUnitOffs[m_nUnitCounter];
					SetEnemyUnitData(m_nEnemyUnitOffs);
					m_bBarrier = CheckBarrier(m_nEnemyUnitOffs);
				}
			}else
			{
				if(MyUnitExitProcess(fBattleWinCounter))
				{
					m_nBattleWinStep = 43;
					fBattleWinCounter = 0;
					
					m_nMyUnitOffs = BattleFlowComponent.m_nAttackTargetUnitOffs[m_nUnitCounter];
					SetMyUnitData(m_nMyUnitOffs);
					m_bBarrier = CheckBarrier(m_nMyUnitOffs);
				}
			
			}
			break;

		case 43:
			// When the new unit finishes entering, its HP bar is set again and the advantage
			// labels are recomputed and shown at once, with the attacker's offset deciding whether
			// height counts.
			if(m_bMyUnitAttack)
			{
				if(EnemyUnitEnterProcess(fBattleWinCounter))
				{
					m_nBattleWinStep = 44;
					fBattleWinCounter = 0;
					
					EnemyUnitHP.SetParam(BattleFlowComponent.UnitDataArray[m_nEnemyUnitOffs].nHP, BattleFlowComponent.UnitDataArray[m_nEnemyUnitOffs].nMAXHP, BattleFlowComponent.UnitDataArray[m_nEnemyUnitOffs].m_nStatus);
					SetAdvantageInfo(m_nMyUnitOffs, true);
				}
			}else
			{
				if(MyUnitEnterProcess(fBattleWinCounter))
				{
					m_nBattleWinStep = 44;
					fBattleWinCounter = 0;
					
					MyUnitHP.SetParam(BattleFlowComponent.UnitDataArray[m_nMyUnitOffs].nHP, BattleFlowComponent.UnitDataArray[m_nMyUnitOffs].nMAXHP, BattleFlowComponent.UnitDataArray[m_nMyUnitOffs].m_nStatus);
					SetAdvantageInfo(m_nEnemyUnitOffs, true);
				}
			
			}
			break;
		case 44:
			// After half a second the next strike starts at step 11.
			if(fBattleWinCounter > 0.5f)
			{
				m_nBattleWinStep = 11;
				fBattleWinCounter = 0;
			}
			break;
		case 50:
			// Both units exit from the start of the step; after m_fFadeOutStartTime the closing
			// fade starts once, since the -1 check stops it restarting and also waits for any
			// flash still running, and StartDispUnitDamage is called at the same moment.
			if(fBattleWinCounter > m_fFadeOutStartTime)
			{
				if(m_nBackSheetEffectType == -1)
				{
					StartBackSheetEffect(1);
					BattleFlowComponent.StartDispUnitDamage();
				}
			}

			MyUnitExitProcess(fBattleWinCounter);
			EnemyUnitExitProcess(fBattleWinCounter);
			break;
			
		default:
			break;
		}
	}
}
