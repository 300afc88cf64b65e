/*
 * Shows a one-off message window. Prepare finds the child label and base sheet by name, and must
 * run before Open, which sizes, fills and, unless reserved, shows the window. m_fCounter measures
 * the time since Open.
 */
using UnityEngine;

public class MesWinHandler : MonoBehaviour
{
	private UILabel		labelObject;
	private UISprite	baseSheet;
	public float m_fCounter;

	public void Prepare(GameObject parentObj, bool bBattle)
	{
		labelObject = transform.Find("LabelMes").gameObject.GetComponent<UILabel>();
		baseSheet = transform.Find("BaseSheet").gameObject.GetComponent<UISprite>();
	}

	public void Open(string str, bool bCenterText, int nLargeType = 0, bool bReserve = false)
	{
		float fFontScale = EtcFunc.GetOptimizedFontScale(3.01f);
		Vector3 vFontScale = new Vector3(fFontScale, fFontScale, 1f);
		labelObject.gameObject.transform.localScale = vFontScale;
		// Dividing by the font scale keeps the scaled label about 400 units wide; at scale 2 the
		// widget is 200.
		float fWidth = 400f/fFontScale;
		labelObject.GetComponent<UIWidget>().width = Mathf.CeilToInt(fWidth);
		if(bCenterText){
			labelObject.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
		}else{
			labelObject.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Left;
		}
		// nLargeType 2 gives height 192, 1 gives 160 and any other value gives 128.
		if(nLargeType==2){
			baseSheet.GetComponent<UIWidget>().height = 192;
		}else if(nLargeType==1){
			baseSheet.GetComponent<UIWidget>().height = 160;
		}else{
			baseSheet.GetComponent<UIWidget>().height = 128;
		}
		labelObject.text = str;

		// A reserved open fills the content but neither shows the window nor plays a sound.
		if(bReserve == false){
			AudioHandler.se.PlayOneShot(SEID.click, 1f);
			gameObject.SetActive(true);
		}

		m_fCounter = 0;
	}

	public void CloseWin()
	{
		gameObject.SetActive(false);
	}

	private void Update()
	{
		// Counts only while the object is active, since Update does not run on inactive objects.
		m_fCounter += Time.deltaTime;
	}
}
