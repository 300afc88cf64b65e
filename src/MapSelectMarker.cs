/*
 * Places a map pin on screen every frame from a world position read from AreaInfoTable. When the
 * map is open, it also shows the map's name, a plate sized to that name and up to four stars for
 * the cleared level. SetData must run before Update, which uses the MainFlow component and the
 * position that SetData stores.
 */
using UnityEngine;

public class MapSelectMarker : MonoBehaviour {

	private MainFlow MainFlowComponent;
	private MapSelectHandler MapSelectComponent;

	private int  m_nMapID;
	private bool m_bActive;
	private int  m_nCurrentLevel;

	public UISprite		markerSprite;
	public GameObject	infoTag;
	public GameObject	sheetObject;
	public UILabel		LabelMapName;
	
	public GameObject	StarObj_1;
	public GameObject	StarObj_2;
	public GameObject	StarObj_3;
	public GameObject	StarObj_4;
	
	private Vector3 m_pos;

	float fCounter;

	public void SetData(GameObject obj, GameObject mObj, int nAreaID, int nMapID)
	{
		MapSelectComponent = obj.GetComponent<MapSelectHandler>();
		MainFlowComponent = mObj.GetComponent<MainFlow>();

		m_nMapID = nMapID;

		m_bActive = AreaInfoTable.IsMapOpen(nAreaID, nMapID);
		m_nCurrentLevel = AreaInfoTable.GetMapClearedLevel(nAreaID, nMapID);

		m_pos = new Vector3(AreaInfoTable.m_AreaInfo[nAreaID].m_MapInfo[nMapID].m_fPosX, 0f, AreaInfoTable.m_AreaInfo[nAreaID].m_MapInfo[nMapID].m_fPosZ);

		infoTag.SetActive(m_bActive);
		if ( m_bActive )
		{
			string mapName = AreaInfoTable.GetMapName(nAreaID, nMapID);

			LabelMapName.text = mapName;

			int nameLength = mapName.Length;
			// The plate is 22 units per character against a 90-unit base, floored at 1. For
			// example, 6 characters give 132/90 ≈ 1.47.
			float sheetScale = (float)nameLength * 22f / 90f;
			if ( sheetScale < 1f )
				sheetScale = 1f;

			sheetObject.transform.SetLocalScaleX(sheetScale);

			// Stars start at the plate's half-width (90 × 1.47 × 0.5 ≈ 66) and step 20 units left
			// from there.
			float starPos = 90f * sheetScale *0.5f;
			StarObj_1.transform.SetLocalPositionX(starPos);
			StarObj_2.transform.SetLocalPositionX(starPos - 20);
			StarObj_3.transform.SetLocalPositionX(starPos - 40);
			StarObj_4.transform.SetLocalPositionX(starPos - 60);

			StarObj_1.SetActive(m_nCurrentLevel >= 1);
			StarObj_2.SetActive(m_nCurrentLevel >= 2);
			StarObj_3.SetActive(m_nCurrentLevel >= 3);
			StarObj_4.SetActive(m_nCurrentLevel >= 4);

			markerSprite.spriteName = "pin02";
		}
		else
			markerSprite.spriteName = "pin01";

		// Resetting the counter starts the bob at the projected height.
		fCounter = 0f;
	}
	
	public void SetFocus(bool bActive)
	{
	}

	public Vector3 GetFocusPos()
	{
		return m_pos;
	}

	void Select()
	{
		MapSelectComponent.PushMapMarker(m_nMapID);
	}
	
	void Update ()
	{
		Vector3 uiPos = MainFlowComponent.TransWorld2Screen(m_pos);

		this.transform.position = uiPos;
		if (m_bActive)
		{
			fCounter += Time.deltaTime;
			// Open pins bob ±0.04 around the projected height, with one cycle every 2π/1.5 ≈ 4.2
			// seconds.
			this.transform.SetPositionY(uiPos.y + 0.04f * Mathf.Sin(fCounter * 1.5f));
		}
	}
}
