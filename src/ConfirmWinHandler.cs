/*
 * Drives a yes/no confirmation window whose meaning is set by the CONFIRM_TYPE passed to Open.
 * Open stores the type, scales and fills the labels, lays out two or three buttons and shows the
 * window. The button handlers then dispatch on the stored type to MainFlow, BattleFlow or the
 * audio handlers and hide the window. A timer advanced in Update makes every handler ignore clicks
 * during the first half second after opening.
 */
using UnityEngine;

public class ConfirmWinHandler : MonoBehaviour {
	public GameObject MainFlowObject = null;

	private UILabel						labelObject;
	private GameObject					YesButtonObj;
	private GameObject					NoButtonObj;
	private GameObject					ExtraButtonObj;
	
	private UILabel						labelYes;
	private UILabel						labelNo;
	private UILabel						labelExtraButton;
	private UILabel						labelExtraExp;

	private CONFIRM_TYPE	m_nType;
	private bool			m_bExtraActive;
	/// <summary>
	/// Seconds since Open. Each button handler returns early while this is below 0.5.
	/// </summary>
	private float			m_fCounter;

	//---------------------------

	void Awake(){
		
		labelObject 		= this.transform.Find( "LabelMes" ).gameObject.GetComponent<UILabel>();
				
		YesButtonObj		= this.transform.Find( "YesButton" ).gameObject;
		labelYes			= YesButtonObj.transform.Find( "Label" ).gameObject.GetComponent<UILabel>();
		
		NoButtonObj			= this.transform.Find( "NoButton" ).gameObject;
		labelNo				= NoButtonObj.transform.Find( "Label" ).gameObject.GetComponent<UILabel>();

		// The extra button is optional. When it exists, the LabelExtra sibling and the button's
		// own Label are looked up too.
		Transform extraButton	= this.transform.Find( "ExtraButton" );
		if ( extraButton != null ) {
			ExtraButtonObj		= extraButton.gameObject;
			labelExtraExp		= this.transform.Find( "LabelExtra" ).gameObject.GetComponent<UILabel>();
			labelExtraButton		= ExtraButtonObj.transform.Find( "Label" ).gameObject.GetComponent<UILabel>();
		} else {
			ExtraButtonObj		= null;
			labelExtraExp		= null;
			labelExtraButton		= null;
		}

	}

	// Use this for initialization
	public void Open( CONFIRM_TYPE type,string str) {

		m_nType = type;
		m_bExtraActive = false;
		m_fCounter = 0;

		// Time.deltaTime scales with timeScale, so in a paused or heavily slowed game the counter
		// would stay below 0.5 for a long time or for good. Starting it at 1.0 lets the buttons
		// respond at once.
		if(Time.timeScale < 0.5f ){
			// 外部処理されている場合
			m_fCounter = 1.0f;
		}

		switch( type ){
		case CONFIRM_TYPE.result_save:
			break;
		case CONFIRM_TYPE.drop_unit_result:
			// The shop button is offered only when fewer than two slimebox items are held; a count
			// of 1 turns on the three-button layout.
			if (GameData.GetItemNum(ITEM_TYPE.slimebox) < 2) {
				// 所持数を確認
				m_bExtraActive = true;
			}
			AudioHandler.se.PlayOneShot(SEID.click, 1.0f);
			break;
		default:
			AudioHandler.se.PlayOneShot(SEID.click, 1.0f);
			break;
		}

		// セリフ
		
		float fFontScale		= EtcFunc.GetOptimizedFontScale(3.01f);
		Vector3 vFontScale		= new Vector3(fFontScale,fFontScale,1);
		labelObject.gameObject.transform.localScale = vFontScale;
		
		// Dividing by the scale keeps the drawn width at 512. For example, a scale of 2 gives a
		// widget width of 256, which renders 512 wide.
		float labelWidth = 512.0f / fFontScale;
		labelObject.GetComponent<UIWidget>().width = Mathf.CeilToInt(labelWidth);
		
		labelObject.text = str;

		if( ExtraButtonObj != null ){
			fFontScale		= EtcFunc.GetOptimizedFontScale(2.26f);
			vFontScale		= new Vector3(fFontScale,fFontScale,1);
			labelExtraExp.gameObject.transform.localScale = vFontScale;
			
			labelExtraButton.text = Strs.GetWord( WORD_ID.word_menu_shop );

		}

		// 確認ボタンの文言
		
		labelYes.text = Strs.GetWord( WORD_ID.word_yes );
		labelNo.text = Strs.GetWord( WORD_ID.word_no );

		// The three-button layout places Yes, No and Extra at x -160, -5 and 160. The two-button
		// layout puts Yes and No at -90 and 90 and hides the extra parts if they exist.
		if( this.m_bExtraActive == true ){
			// 拡張モード
			// はいのいちを左にずらす
			YesButtonObj.transform.SetLocalPositionX( -160);
			NoButtonObj.transform.SetLocalPositionX( -5);
			
			ExtraButtonObj.transform.SetLocalPositionX( 160);
			ExtraButtonObj.SetActive(true);

			// 説明文
			this.labelExtraExp.text		= Strs.GetMesStr( MESSTR_ID.slimebox_info );
			this.labelExtraExp.gameObject.SetActive(true);
		}
		else{
			YesButtonObj.transform.SetLocalPositionX( -90);
			NoButtonObj.transform.SetLocalPositionX( 90);

			if( ExtraButtonObj != null ){
				ExtraButtonObj.SetActive(false);
			}

			if( this.labelExtraExp != null ){
				this.labelExtraExp.gameObject.SetActive(false);
			}
		}

		this.gameObject.SetActive(true);
	}
	
	//---------------------------------------------
	void ConfirmYes(){
		
		MainFlow mf 			= MainFlowObject.GetComponent<MainFlow>();
		BattleFlow	bf			= MainFlowObject.GetComponent<BattleFlow>();
		// Colours are reset before the timer check, so a click ignored in the first half second
		// still clears the pressed tint.
		this.gameObject.GetComponent<ButtonColor>().ResetButtonColor();

		// 外部処理されている場合
		if( this.m_fCounter < 0.5f ){
			return;	
		}
		
		AudioHandler.se.PlayOneShot(SEID.ok, 1.0f);
		
		switch(m_nType){
		case CONFIRM_TYPE.battle_turn_end:	// ターンエンド確認
			
			bf.StartTurn( false, true );	// ターンを終了し次のターンへ
			break;
			
		case CONFIRM_TYPE.battle_restart:	// バトルリスタート
			mf.BattleFlowComponent.ReleasePause();
			bf.RestartGame();
			break;
			
		case CONFIRM_TYPE.battle_return_title:
			mf.BattleFlowComponent.ReleasePause();
			mf.Return2TitleTop();	// タイトルに戻る
			break;
			
		case CONFIRM_TYPE.unit_select_end:	// ユニット選択完了（戦闘画面に移行）
			mf.OpenBattle();

			break;
		case CONFIRM_TYPE.occupy_end:		// 占領終了確認（ターン終了）
			mf.ExecExitUnit();
			break;
		case CONFIRM_TYPE.drop_unit_unitwin:		// スライム-B確認
			mf.ExecDropSlime();
			break;
		case CONFIRM_TYPE.drop_unit_result:
			mf.Result_Drop_OK();		// 結果画面でのドロップをもらう
			break;
		case CONFIRM_TYPE.open_shop_unitwin:
			mf.OpenShopFromUnitWin();
			break;
		case CONFIRM_TYPE.open_shop_unitsel:
			mf.OpenShopFromUnitSel();
			break;
		// Returning here skips hiding the window after Quit.
		case CONFIRM_TYPE.end_app:
			Application.Quit();		// アプリケーションの終了
			return;	// エラー防止用のリターン
			
		case CONFIRM_TYPE.devil:
			// 悪魔会話
			bf.ConvWinComponent.StartConvSet( DIALOG_PATTERN.SAITAN_AKUMA_YES,0, -1, false);	
			break;
			
		}
		
		this.gameObject.SetActive(false);
	}

	void ConfirmNo(){
		
		MainFlow mf 			= MainFlowObject.GetComponent<MainFlow>();
		BattleFlow	bf			= MainFlowObject.GetComponent<BattleFlow>();
		this.gameObject.GetComponent<ButtonColor>().ResetButtonColor();

		// 外部処理されている場合
		if( this.m_fCounter < 0.5f ){
			return;	
		}
		
		AudioHandler.se.PlayOneShot(SEID.cancel, 1.0f);	
			
		// Types with no case here only play the cancel sound and close the window.
		switch(m_nType){
			case CONFIRM_TYPE.drop_unit_result:
				mf.Result_Drop_NG();	// ドロップしない選択
				break;
		
			case CONFIRM_TYPE.battle_restart:		// バトルリスタート
			case CONFIRM_TYPE.battle_return_title:
				mf.BattleFlowComponent.ReleasePause();
				// Declining a restart or a return also resumes the background music through
				// RestartBgm, which acts only if the music is paused.
				AudioHandler.bgm.RestartBgm();
				break;

			case CONFIRM_TYPE.devil:
				// 悪魔会話
				bf.ConvWinComponent.StartConvSet( DIALOG_PATTERN.SAITAN_AKUMA_NO,0, -1, false);	
				break;

		}
		
		this.gameObject.SetActive(false);
	}

	void ConfirmExtra(){
		
		MainFlow mf 			= MainFlowObject.GetComponent<MainFlow>();
		this.gameObject.GetComponent<ButtonColor>().ResetButtonColor();

		// 外部処理されている場合
		if( this.m_fCounter < 0.5f ){
			return;	
		}
	
		AudioHandler.se.PlayOneShot(SEID.ok, 1.0f);

		// Only drop_unit_result, the single type that turns the extra button on in Open, does
		// anything beyond the sound and closing.
		switch( m_nType ){
		case CONFIRM_TYPE.drop_unit_result:

			// ショップを開く
			mf.OpenShopFromResult();
			break;
		}
		
		this.gameObject.SetActive(false);
	}
	
	
	
	//---------------------------------------------
	// Update is called once per frame
	void Update () {
		// Advances the click guard by scaled frame time.
		this.m_fCounter += Time.deltaTime;
	}

}
