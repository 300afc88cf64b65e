/*
 * Runs the settings dialog, where the player toggles BGM, sound effects, language, high-speed mode
 * and the ad banner. Prepare must be called once first: it caches the MainFlow component, scales
 * the labels and hides the dialog. Open then fills every label from Strs, refreshes each ON/OFF
 * display and shows the dialog. Each Toggle method flips a static GameData flag and redraws its
 * label. PushBackButton closes the dialog and returns either to battle or to the title options,
 * depending on where the dialog was opened from.
 */
using UnityEngine;

//------------------------------------
// nGUIダイアログ操作ハンドラ
//------------------------------------
public class SettingWinHandler : MonoBehaviour
{
	//----------------------------
	// 操作するオブジェクト
	//----------------------------
	GameObject				MainFlowObj;
	/// <summary>
	/// Assigned only in Prepare, so Open and PushBackButton fail with a null reference if Prepare
	/// has not run.
	/// </summary>
	MainFlow				MainFlowComponent;
	public UILabel			labelBack;
	public UILabel			labelTitle;
	public UILabel			labelSettingTitle;
	public UILabel			labelBgmTitle;
	public UILabel			labelSeTitle;
	public UILabel			labelHighSpeedTitle;
	public UILabel			labelLanguageTitle;
	public UILabel			labelBgmSetting;
	public UILabel			labelSeSetting;
	public UILabel			labelHighSpeedSetting;
	public UILabel			labelLanguageSetting;
	public UILabel			labelHighSpeedExp;
	public UILabel			labelAdTitle;
	public UILabel			labelAdSetting;
	/// <summary>
	/// Kept as a GameObject rather than a UILabel so that SetAdDisp can show or hide it, and Open
	/// reaches its text through GetComponent.
	/// </summary>
	public GameObject		labelAdExp;

	//-------------------------------------------------------
	// 開始時処理
	//-------------------------------------------------------
	public void Prepare(GameObject obj)
	{
		MainFlowObj		= obj;
		MainFlowComponent	= MainFlowObj.GetComponent<MainFlow>();

		// 自動ﾌｫﾝﾄ設定関数
		float fScale	= EtcFunc.GetOptimizedFontScale(3.53f);
		Vector3	vScale	= new Vector3(fScale, fScale, 1.0f);

		labelSettingTitle.transform.localScale	= vScale;
		labelBgmTitle.transform.localScale		= vScale;
		labelSeTitle.transform.localScale		= vScale;
		labelLanguageTitle.transform.localScale	= vScale;
		labelHighSpeedTitle.transform.localScale= vScale;

		labelBgmSetting.transform.localScale		= vScale;
		labelSeSetting.transform.localScale			= vScale;
		labelHighSpeedSetting.transform.localScale	= vScale;
		labelLanguageSetting.transform.localScale	= vScale;

		labelAdTitle.transform.localScale		= vScale;
		labelAdSetting.transform.localScale		= vScale;

		// The two explanation labels get their own, smaller scale factor, separate from the titles
		// and settings above.
		fScale	= EtcFunc.GetOptimizedFontScale(2.51f);
		vScale	= new Vector3(fScale, fScale, 1.0f);
		labelAdExp.transform.localScale	= vScale;
		labelHighSpeedExp.transform.localScale	= vScale;

		// The dialog stays hidden after preparation and is shown only by Open.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Records whether the current session started from battle. ReOpen, PushBackButton, ToggleBgm
	/// and ToggleSe all branch on it.
	/// </summary>
	private bool	m_bOpenFromBattle;

	public void Open(bool bFromBattle)
	{
		MainFlowComponent.nTitleMode	= TITLE_MODE.setting;

		m_bOpenFromBattle	= bFromBattle;
		labelBack.text		= Strs.GetWord(WORD_ID.word_back);
		labelTitle.text		= Strs.GetWord(WORD_ID.word_menu_settings);

		labelLanguageTitle.text	= Strs.GetWord(WORD_ID.word_settings_language);
		labelHighSpeedTitle.text	= Strs.GetWord(WORD_ID.word_settings_highspeed);
		labelHighSpeedExp.text		= Strs.GetMesStr(MESSTR_ID.exp_highspeed);

		labelAdTitle.text		= Strs.GetWord(WORD_ID.word_settings_adbanner);
		labelAdExp.GetComponent<UILabel>().text	= Strs.GetMesStr(MESSTR_ID.exp_adbanner);

		SetBgmDisp();
		SetSeDisp();
		SetLanguageDisp();
		SetHighSpeedDisp();
		SetAdDisp();

		gameObject.SetActive(true);
	}

	public void ReOpen()
	{
		// Reruns Open with the remembered origin, so every localized label is fetched again from
		// Strs.
		Open(m_bOpenFromBattle);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	public void PushBackButton()
	{
		AudioHandler.se.PlayOneShot(SEID.cancel, 1.0f);

		// ボタンの状態表示をリセット
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();

		Close();
		// Closing comes first, then control returns to whichever screen opened the dialog.
		if(m_bOpenFromBattle) {
			MainFlowComponent.ReturnBattleFromSetting();
		} else {
			MainFlowComponent.OpenTitleOption();
		}
	}

	private void SetBgmDisp()
	{
		// NGUI colour markup: text after [808080] is drawn grey, so the active choice is the one
		// left white. For example, with BGM on the label reads "ON" white and "OFF" grey.
		if(GameData.m_bBgmON) {
			labelBgmSetting.text	= "ON [808080]OFF";
		} else {
			labelBgmSetting.text	= "[808080]ON [FFFFFF]OFF";
		}
	}

	private void SetSeDisp()
	{
		if(GameData.m_bSeON) {
			labelSeSetting.text	= "ON [808080]OFF";
		} else {
			labelSeSetting.text	= "[808080]ON [FFFFFF]OFF";
		}
	}

	private void SetLanguageDisp()
	{
		// Here the selected language is the white word, following the same grey-marking scheme as
		// the ON/OFF labels.
		if(GameData.m_bEnglish) {
			labelLanguageSetting.text	= "[808080]Japanese [FFFFFF]English";
		} else {
			labelLanguageSetting.text	= "Japanese [808080]English";
		}
	}

	private void SetHighSpeedDisp()
	{
		if(GameData.m_bHighSpeedMode) {
			labelHighSpeedSetting.text	= "ON [808080]OFF";
		} else {
			labelHighSpeedSetting.text	= "[808080]ON [FFFFFF]OFF";
		}
	}

	private void SetAdDisp()
	{
		// The ad option is switchable only after GameData.m_bEnabelAdOff is set, which
		// ShopHandler.ExecBuy and RestoreItem do. Until then the label reads a fixed "ON" and the
		// explanation line is shown.
		if(GameData.m_bEnabelAdOff) {
			if(GameData.m_bAdOff) {
				labelAdSetting.text		= "[808080]ON [FFFFFF]OFF";
			}else {
				labelAdSetting.text		= "ON [808080]OFF";
			}
			labelAdExp.SetActive(false);
		} else {
			labelAdSetting.text 	= "ON";
			labelAdExp.SetActive(true);
		}
	}

	public void ToggleBgm()
	{
		GameData.m_bBgmON = !GameData.m_bBgmON;
		SetBgmDisp();

		// Turning BGM on restarts the title track only outside battle. Turning it off stops
		// whatever BGM is playing.
		if(GameData.m_bBgmON) {
			if(m_bOpenFromBattle == false) {
				AudioHandler.bgm.StartBgm( BGMID.title, 0.1f );
			}
		} else {
			AudioHandler.bgm.StopBgm();
		}
	}

	public void ToggleSe()
	{
		GameData.m_bSeON = !GameData.m_bSeON;
		SetSeDisp();

		// SE鳴らして、生きてるかわかるようにしとく
		if(GameData.m_bSeON) {
			if(m_bOpenFromBattle == false) {
				AudioHandler.se.PlayOneShot(SEID.status_up, 1.0f);
			}
		}
	}

	public void ToggleLanguage()
	{
		GameData.m_bEnglish = !GameData.m_bEnglish;
		// Flipping the language and then calling ReOpen refreshes every Strs-based label in the
		// new language, not only the language line.
		ReOpen();

		AudioHandler.se.PlayOneShot(SEID.click, 1.0f);
	}

	public void ToggleHighSpeed()
	{
		GameData.m_bHighSpeedMode = !GameData.m_bHighSpeedMode;
		SetHighSpeedDisp();

		AudioHandler.se.PlayOneShot(SEID.click, 1.0f);
	}

	public void ToggleAd()
	{
		// While ad-off is not enabled the flag stays unchanged, but the display is still redrawn
		// and the click still sounds.
		if( GameData.m_bEnabelAdOff ) {
			GameData.m_bAdOff = !GameData.m_bAdOff;
		}

		SetAdDisp();

		AudioHandler.se.PlayOneShot(SEID.click, 1.0f);
	}

	public void ToggleDebugEnable()
	{
		// Without the Defs.DEBUG_ENABLE switch this toggle does nothing.
		if(!Defs.DEBUG_ENABLE)
		{
			return;
		}

		GameData.m_bDebugEnable = !GameData.m_bDebugEnable;
	}

}
