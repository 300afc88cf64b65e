/*
 * Pause menu shown during a battle. Prepare stores the owner holding BattleFlow and scales the
 * four labels; Open writes their text and shows the menu. The private handlers reset button
 * colours and hide PauseWin through BattleFlow, then open settings or a confirmation window
 * carrying the request's CONFIRM_TYPE and message. ClosePauseWin lets BattleFlow close the menu
 * and restarts the background music.
 */
using UnityEngine;

public class PauseWinHandler : MonoBehaviour
{
	private GameObject	parentObj;

	public UILabel		PauseItemLabel_1;
	public UILabel		PauseItemLabel_2;
	public UILabel		PauseItemLabel_3;
	public UILabel		PauseItemLabel_4;

	public void Prepare(GameObject parent)
	{
		parentObj = parent;
		float fFontScale = EtcFunc.GetOptimizedFontScale(3.01f);
		Vector3 vFontScale = new Vector3(fFontScale, fFontScale, 1f);
		PauseItemLabel_1.transform.localScale = vFontScale;
		PauseItemLabel_2.transform.localScale = vFontScale;
		PauseItemLabel_3.transform.localScale = vFontScale;
		PauseItemLabel_4.transform.localScale = vFontScale;
	}

	public void Open()
	{
		PauseItemLabel_1.text = Strs.GetWord(WORD_ID.word_menu_settings);
		PauseItemLabel_2.text = Strs.GetWord(WORD_ID.word_restart_battle);
		PauseItemLabel_3.text = Strs.GetWord(WORD_ID.word_return_title);
		PauseItemLabel_4.text = Strs.GetWord(WORD_ID.word_close);
		gameObject.SetActive(true);
	}

	private void OpenSetting(){
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();
		parentObj.GetComponent<BattleFlow>().PauseWin.SetActive(false);
		parentObj.GetComponent<BattleFlow>().OpenSetting();
	}
	private void RestartGame(){
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();
		parentObj.GetComponent<BattleFlow>().PauseWin.SetActive(false);
		// The restart happens only through the confirmation window, which carries battle_restart
		// to identify the request.
		parentObj.GetComponent<BattleFlow>().OpenConfirmWin(CONFIRM_TYPE.battle_restart , Strs.GetMesStr(MESSTR_ID.confirm_restart_battle));
	}
	private void Return2TitleTop(){
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();
		parentObj.GetComponent<BattleFlow>().PauseWin.SetActive(false);
		parentObj.GetComponent<BattleFlow>().OpenConfirmWin(CONFIRM_TYPE.battle_return_title , Strs.GetMesStr(MESSTR_ID.confirm_back2title));
	}
	private void ClosePauseWin()
	{
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();
		parentObj.GetComponent<BattleFlow>().ClosePauseWin();
		AudioHandler.se.PlayOneShot(SEID.click, 1f);
		// Restarts the background music when the menu closes.
		AudioHandler.bgm.RestartBgm();
	}
}
