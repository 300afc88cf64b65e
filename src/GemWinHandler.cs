/*
 * Runs the gem explanation screen. Prepare must run first: it caches MainFlow, creates one hidden
 * button per gem type and hides the screen. Open sets the labels, lays the buttons out in a grid
 * and puts the cursor on index 0. SetCursor moves the cursor next to a button and calls DispExp,
 * which fills the title and body labels from the gem's name and its entry in
 * GameData.m_nGemStatus. The back button closes the screen and hands control back to MainFlow's
 * title menu.
 */
using UnityEngine;

/// <summary>
/// エクスペイン画面のコントロール
/// </summary>
public class GemWinHandler : MonoBehaviour
{
	///MainFlowオブジェクトコンポーネント
	MainFlow			MainFlowComponent;
	///ジェムボタンのプレハブ
	public GameObject	prefabGemButton;
	/// <summary>
	/// One button per GEM_TYPE value, indexed by the gem's numeric value; stays null until Prepare
	/// runs.
	/// </summary>
	GameObject[]		GemButton = null;
	///カーソルオブジェクト
	public GameObject	CursorObj;
	///タイトルラベル
	public UILabel		ExpWinLabel_title;
	///エクスペイン本文ラベル
	public UILabel		ExpWinLabel_exp;
	///タイトルラベル
	public UILabel		LabelTitle;
    ///戻るボタンラベル
	public UILabel		LabelBtnBack;

	/// <summary>
	/// ダイアログ画面の初期処理
	/// </summary>
	/// <param name="obj">操作対象MonoBehaviourコンポーネントを持つオブジェクトのポインタ</param>
	public void Prepare(GameObject obj)
	{
		MainFlowComponent = obj.GetComponent<MainFlow>();

		GemButton = new GameObject[(int)GEM_TYPE.max];
		for(int cnt=0; cnt<(int)GEM_TYPE.max; cnt++) {
			GemButton[cnt] = (GameObject)Instantiate(prefabGemButton);
			// Parenting under this screen makes the buttons show and hide along with it; the scale
			// is reset after parenting.
			GemButton[cnt].transform.parent = transform;
			GemButton[cnt].transform.localScale = Vector3.one;
			GemButton[cnt].SetActive(false);
		}

		float fFontScale;
		Vector3 vFontScale;
		fFontScale = EtcFunc.GetOptimizedFontScale(3.53f);
		vFontScale = new Vector3(fFontScale, fFontScale, 1.0f);
		ExpWinLabel_title.gameObject.transform.localScale = vFontScale;

		gameObject.SetActive(false);
	}


	/// <summary>
	/// ダイアログ画面を開く
	/// </summary>
	public void Open()
	{
		MainFlowComponent.nTitleMode = TITLE_MODE.gem;
		LabelTitle.text = Strs.GetWord(WORD_ID.word_menu_gem);
		LabelBtnBack.text = Strs.GetWord(WORD_ID.word_back);

		float fOffsX, fOffsY, fFontScale;
		if(GameData.m_bEnglish) {
			fFontScale = EtcFunc.GetOptimizedFontScale(2.26f);
		} else {
			fFontScale = EtcFunc.GetOptimizedFontScale(2.67f);
		}
		Vector3 vFontScale = new Vector3(fFontScale, fFontScale, 1.0f);
		ExpWinLabel_exp.gameObject.transform.localScale = vFontScale;
		// Divides by the font scale so the label still spans about 338 units on screen, for
		// example scale 2 gives width 169.
		float width = 338f / fFontScale;
		ExpWinLabel_exp.GetComponent<UIWidget>().width = Mathf.CeilToInt(width);

		for(int cnt=0; cnt<(int)GEM_TYPE.max; cnt++) {
			GemButton[cnt].GetComponent<GemButtonHandler>().SetData(gameObject, cnt);
			// The first four indices go in the left column and later ones in the right; the row
			// repeats every four, so Y runs 86, 0, -86, -172.
			fOffsX = (cnt<4) ? -275 : -155;
			fOffsY = 86-(cnt%4)*86;
			GemButton[cnt].transform.localPosition = new Vector3(fOffsX, fOffsY, 0.0f);
			GemButton[cnt].SetActive(true);
		}
		// Each Open starts with gem 0 selected and its explanation shown.
		SetCursor(0);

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
	/// 戻るボタンが押されたら呼ばれる
	/// </summary>
	public void PushBackButton()
	{
		AudioHandler.se.PlayOneShot(SEID.cancel, 1.0f);
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();

		Close();
		MainFlowComponent.OpenTitleMenu();
	}

	/// <summary>
	/// カーソルオブジェクトを移動
	/// </summary>
	public void SetCursor(int offs)
	{
		float fOffsX, fOffsY;
		
		// Uses the same column split as the buttons, offset to the left and 3 units lower; for
		// example offs 5 gives (-217, -3).
		if(offs < 4) {
			fOffsX = -342;
			fOffsY = 83-offs*86;
		} else {
			fOffsX = -217;
			fOffsY = 83-(offs-4)*86;
		}
		 
		CursorObj.transform.localPosition = new Vector3(fOffsX, fOffsY, 0.0f);

		DispExp(offs);
	}


    /// <summary>
    /// ジェムのエクスペインデータセット
    /// </summary>
    void DispExp(int offs)
	{
		ExpWinLabel_title.text = Strs.GetGemTypeName((GEM_TYPE)offs);
		ExpWinLabel_exp.text   = Strs.GetGemExpStr((GEM_TYPE)offs, GameData.m_nGemStatus[offs]);
	}
}
