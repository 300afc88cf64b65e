/*
 * Shows one area's panel: its name, its image and up to six map rows, each with a name and a
 * cleared-level status. The panel sits in a slot chosen by an offset, and only offsets 0 to 2 are
 * visible. Prepare must run first because it builds the label arrays that SetData indexes. SetData
 * fills in the text and places the panel at once. StartScroll instead sets a target X that Update
 * eases toward each frame, and the panel hides when it comes to rest in an off-screen slot.
 */
using UnityEngine;

public class AreaStatusHandler : MonoBehaviour
{
	
	/// <summary>
	/// Length of both label arrays; an area with more maps than this would make SetData index past
	/// them.
	/// </summary>
	int MAX_MAPNUM = 6;

	// ゲームUIハンドラ
	public UISprite spriteArea;

	public UILabel labelAreaName;

	public UILabel labelMapName1;
	public UILabel labelMapName2;
	public UILabel labelMapName3;
	public UILabel labelMapName4;
	public UILabel labelMapName5;
	public UILabel labelMapName6;
	private UILabel[] labelMapName;

	public UILabel labelMapStatus1;
	public UILabel labelMapStatus2;
	public UILabel labelMapStatus3;
	public UILabel labelMapStatus4;
	public UILabel labelMapStatus5;
	public UILabel labelMapStatus6;
	private UILabel[] labelMapStatus;


	/// <summary>
	/// Slot offset last set by SetData or StartScroll; Update uses it to decide visibility once a
	/// scroll ends.
	/// </summary>
	private int m_nCurrentOffs;
	private float m_fTargetX;
	private bool m_bScroll;

	// Use this for initialization
	public void Prepare ()
	{
		// Gathers the six inspector labels into arrays so SetData can address rows by map index.
		labelMapName = new UILabel[MAX_MAPNUM];
		labelMapStatus = new UILabel[MAX_MAPNUM];

		labelMapName[0] = labelMapName1;
		labelMapName[1] = labelMapName2;
		labelMapName[2] = labelMapName3;
		labelMapName[3] = labelMapName4;
		labelMapName[4] = labelMapName5;
		labelMapName[5] = labelMapName6;

		labelMapStatus[0] = labelMapStatus1;
		labelMapStatus[1] = labelMapStatus2;
		labelMapStatus[2] = labelMapStatus3;
		labelMapStatus[3] = labelMapStatus4;
		labelMapStatus[4] = labelMapStatus5;
		labelMapStatus[5] = labelMapStatus6;

		int i;
		float fFontScale;
		Vector3 vFontScale;

		// The area name gets the larger 2.01 scale, and every map row gets 1.67.
		fFontScale = EtcFunc.GetOptimizedFontScale (2.01f);
		vFontScale = new Vector3 (fFontScale, fFontScale, 1);
		labelAreaName.gameObject.transform.localScale = vFontScale;

		fFontScale = EtcFunc.GetOptimizedFontScale (1.67f);
		vFontScale = new Vector3 (fFontScale, fFontScale, 1);
		for (i = 0; i < MAX_MAPNUM; i++) {
			labelMapName[i].gameObject.transform.localScale = vFontScale;
			labelMapStatus[i].gameObject.transform.localScale = vFontScale;
		}
		

		m_bScroll = false;
	}

	public void SetData (int offs, int areaID)
	{
		m_nCurrentOffs = offs;

		int i, nMapNum, level;
		string strStatus;
		float fFontScale;
		Vector3 vFontScale;
		
		// English text uses the smaller 1.67 scale for the area name, replacing the value Prepare
		// set.
		if (GameData.m_bEnglish) {
			fFontScale = EtcFunc.GetOptimizedFontScale (1.67f);
		} else {
			fFontScale = EtcFunc.GetOptimizedFontScale (2.01f);
		}
		
		vFontScale = new Vector3 (fFontScale, fFontScale, 1);
		labelAreaName.gameObject.transform.localScale = vFontScale;


		// 地名
		labelAreaName.text = Strs.GetAreaName (areaID);

		// 画像
		spriteArea.spriteName = Strs.GetAreaImageSpriteName (areaID, AreaInfoTable.IsAreaOpen (areaID));

		// マップ名
		nMapNum = AreaInfoTable.GetMapNum (areaID);
		for (i = 0; i < nMapNum; i++) {
			if (AreaInfoTable.IsMapOpen (areaID, i) == true) {
				labelMapName[i].text = AreaInfoTable.GetMapName (areaID, i);
			} else {
				labelMapName[i].text = "----";
			}
			labelMapName[i].gameObject.SetActive (true);

			// クリアレベル
			level = AreaInfoTable.GetMapClearedLevel (areaID, i);
			// Maps the cleared level to text: negative gives "----", 0 and 100 give the words for
			// normal and easy, and any other value such as 3 gives "Lv.3".
			if (level < 0) {
				strStatus = "----";
			} else if (level == 0) {
				strStatus = Strs.GetWord (WORD_ID.word_normal);
			} else if (level == 100) {
				strStatus = Strs.GetWord (WORD_ID.word_easy);
			} else {
				strStatus = "Lv." + level;
			}
			labelMapStatus[i].text = strStatus;
			labelMapStatus[i].gameObject.SetActive (true);
		}

		// Continues from i = nMapNum to hide unused rows; with 4 maps, rows 4 and 5 are hidden.
		for (; i < MAX_MAPNUM; i++) {
			labelMapName[i].gameObject.SetActive (false);
			labelMapStatus[i].gameObject.SetActive (false);
		}

		// 位置
		SetPos (offs);

		// スクロールなし
		m_bScroll = false;
	}
	

	public void SetPos (int offs)
	{
		// 位置
		transform.localPosition = new Vector3 (-350 + 250 * offs, -36, 0);
		gameObject.SetActive (offs >= 0 && offs < 3);
	}

	public void StartScroll (int targetOffs)
	{
		// 表示・非表示の制御
		if ((m_nCurrentOffs >= 0 && m_nCurrentOffs < 3) || (targetOffs >= 0 && targetOffs < 3)) {
			m_bScroll = true;
			m_fTargetX = -350 + 250 * targetOffs;

			gameObject.SetActive (true);
		} else {
			m_bScroll = false;
			gameObject.SetActive (false);
		}
		
		m_nCurrentOffs = targetOffs;
	}


	// Update is called once per frame
	void Update ()
	{
		if (m_bScroll) {
			float x = EtcFunc.SmoothFloat (transform.localPosition.x, m_fTargetX, 0.825f, 2f);
			transform.SetLocalPositionX (x);

			// Checked straight after this object's SmoothFloat call, because the flag is read from
			// EtcFunc rather than kept per object.
			if (EtcFunc.bSmoothFloatEnd) {
				m_bScroll = false;
				// Once arrived, the panel stays shown only if the target offset is a visible slot.
				gameObject.SetActive(m_nCurrentOffs >= 0 && m_nCurrentOffs < 3);
			}
		}
	}
}
