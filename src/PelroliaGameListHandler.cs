using UnityEngine;

/// <summary>
/// 他ゲーム紹介ダイアログ. Its game buttons send their messages (OpenAlien, OpenMao, OpenAKB) to
/// URLAccess on the main flow object, which opens each game's store page.
/// </summary>
public class PelroliaGameListHandler : MonoBehaviour
{
	GameObject		MainFlowObj;
	MainFlow		MainFlowComponent;
	bool			m_bFromMapSelect;

	public UILabel		LabelTitle;
	public UILabel		LabelBtnBack;
	public UILabel		LabelExp_alien;
	public UILabel		LabelExp_mao;
	public UILabel		LabelExp_akb;

	public void Prepare(GameObject obj)
	{
		MainFlowObj				= obj;
		MainFlowComponent = MainFlowObj.GetComponent<MainFlow>();

		gameObject.SetActive(false);
	}

	/// <summary>
	/// Opened from the information page, or from the map select's banner when bFromMapSelect is
	/// true; back returns to the one that opened it.
	/// </summary>
	public void Open(bool bFromMapSelect)
	{
		MainFlowComponent.nTitleMode = TITLE_MODE.pelrolia_game_list;
		m_bFromMapSelect = bFromMapSelect;

		LabelTitle.text = Strs.GetWord(WORD_ID.word_info_pelrolia);
		LabelBtnBack.text = Strs.GetWord(WORD_ID.word_back);
		LabelExp_alien.text = Strs.GetMesStr(MESSTR_ID.exp_alien);
		LabelExp_mao.text = Strs.GetMesStr(MESSTR_ID.exp_mao);
		LabelExp_akb.text = Strs.GetMesStr(MESSTR_ID.exp_akb);

		gameObject.SetActive(true);
	}

	public void PushBackButton()
	{
		AudioHandler.se.PlayOneShot(SEID.cancel, 1.0f);
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();

		gameObject.SetActive(false);
		if(m_bFromMapSelect) {
			MainFlowComponent.Return2MapSelect();
		} else {
			MainFlowComponent.Return2InfoPage();
		}
	}
}
