/*
 * Runs the information screen. Prepare caches the MainFlow and URLAccess components from the
 * object it is given, scales six labels and hides the screen. Open fills in the localized texts,
 * hides the recommended-app block and moves two items to fixed heights. PushButtons chooses an
 * action by the pressed object's name: it opens a link through URLAccess, opens the game list or
 * calls AdAccess. The back button returns to MainFlow's title option screen.
 */
using UnityEngine;

/// <summary>
/// 情報表示ダイアログ
/// </summary>
public class InfoWinHandler : MonoBehaviour
{
	GameObject		MainFlowObj;
	MainFlow		MainFlowComponent;
	URLAccess		URLAccessComponent;
	public GameObject	Label_blog;
	public GameObject	Label_fb;
	public GameObject	Label_twitter;
	public GameObject	Label_pelrolia;
	public GameObject	Label_app;
	public GameObject	RecommendAppObject;
	public GameObject	PelroliaAppObject;
	public GameObject	Label_thanks;

	public UILabel		LabelTitle;
    public UILabel		LabelBtnBack;


	/// <summary>
	/// ダイアログ画面の初期処理
	/// </summary>
	/// <param name="obj">操作対象MonoBehaviourコンポーネントを持つオブジェクトのポインタ</param>
	public void Prepare(GameObject obj)
	{
		MainFlowObj				= obj;
		MainFlowComponent = MainFlowObj.GetComponent<MainFlow>();

		URLAccessComponent = MainFlowObj.GetComponent<URLAccess>();
		
		// All six labels share one font scale, which is computed once here and not changed by
		// Open.
		float fFontScale = EtcFunc.GetOptimizedFontScale(2.26f);
		Vector3 vFontScale = new Vector3(fFontScale, fFontScale, 1.0f);
		Label_blog.transform.localScale = vFontScale;
		Label_fb.transform.localScale = vFontScale;
		Label_twitter.transform.localScale = vFontScale;
		Label_pelrolia.transform.localScale = vFontScale;
		Label_app.transform.localScale = vFontScale;
		Label_thanks.transform.localScale = vFontScale;
		
		gameObject.SetActive(false);
	}


	/// <summary>
	/// ダイアログ画面を開く
	/// </summary>
	public void Open()
	{
		MainFlowComponent.nTitleMode = TITLE_MODE.info;
		LabelTitle.text = Strs.GetWord(WORD_ID.word_menu_information);
		LabelBtnBack.text = Strs.GetWord(WORD_ID.word_back);

		Label_blog.GetComponent<UILabel>().text = Strs.GetWord(WORD_ID.word_info_blog);
		Label_fb.GetComponent<UILabel>().text = Strs.GetWord(WORD_ID.word_info_faq);
		Label_twitter.GetComponent<UILabel>().text = Strs.GetWord(WORD_ID.word_info_twitter);
		Label_pelrolia.GetComponent<UILabel>().text = Strs.GetWord(WORD_ID.word_info_pelrolia);
		Label_app.GetComponent<UILabel>().text = Strs.GetWord(WORD_ID.word_info_recommend);
		Label_thanks.GetComponent<UILabel>().text = Strs.GetWord(WORD_ID.word_info_bgm);


		RecommendAppObject.SetActive(false);

		// These fixed heights place the game-list object and the thanks label, while the
		// recommended-app block stays hidden.
		PelroliaAppObject.transform.SetLocalPositionY(-102f);
		Label_thanks.transform.SetLocalPositionY(-178f);

		gameObject.SetActive(true);
	}

	/// <summary>
	/// ダイアログ画面を閉じる
	/// </summary>
	public void Close()
	{
		gameObject.SetActive(false);
	}


	/// <summary>
	/// メニューボタンが押されたら呼ばれる
	/// </summary>
	private void PushButtons(GameObject obj)
	{
		// Button colors are reset before the mode-change check, so they are reset even when the
		// press is ignored.
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();

		// Presses are ignored while MainFlow reports a nonzero game-mode change status.
		if(MainFlowComponent.nGameModeChangeStatus != 0) {
			return;
		}

		// The action is chosen by matching GameObject names, so renaming a button in the scene
		// silently disables it; a name that matches nothing does nothing.
		if(obj.name == "ButtonBlog") {
			URLAccessComponent.OpenPelroliaBlog();
		} else if(obj.name == "ButtonWebHelp") {
			URLAccessComponent.OpenWebHelpPage();
		} else if(obj.name == "ButtonFaceBook") {
			URLAccessComponent.OpenPelroliaFaceBook();
		} else if(obj.name == "ButtonHP") {
			URLAccessComponent.OpenPelroliaHP();
		} else if(obj.name == "ButtonTwitter") {
			URLAccessComponent.OpenPelroliaTwitter();
		} else if(obj.name == "PelroliaButton") {
			AudioHandler.se.PlayOneShot(SEID.click, 1.0f);
			Close();
			// Only this button closes the screen; the link buttons leave it open.
			MainFlowComponent.OpenPelroliaGameList(false);
		} else if(obj.name == "AppButton") {
			AdAccess.CallAppView();
		}
	}

	/// <summary>
	/// 戻るボタンが押されたら呼ばれる
	/// </summary>
	public void PushBackButton()
	{
		AudioHandler.se.PlayOneShot(SEID.cancel, 1.0f);
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();

		Close();
		// Goes back to the title option screen, not the title menu that the gem screen returns to.
		MainFlowComponent.OpenTitleOption();
	}

	/// <summary>
	/// 毎フレーム呼ばれる
	/// </summary>
	void Update()
	{
	}

}
