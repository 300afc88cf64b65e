/*
 * One map pin on the selection screen. SetData reads the map's open state, cleared level and world
 * position from AreaInfoTable, then sets the name, star row and pin sprite, and sizes the name tag
 * and its collider to the name. Update projects the world position to the screen each frame and
 * makes open pins bob. Select passes presses to MapSelectHandler.PushMapMarker; SetData must run
 * first, because Update uses the MainFlow it assigns.
 */
using UnityEngine;

public class MapSelectMarker2 : MonoBehaviour
{
	private MainFlow	MainFlowComponent;
	private MapSelectHandler	MapSelectComponent;

	private int			m_nMapID;
	private bool		m_bActive;
	private int			m_nCurrentLevel;

	public UISprite		markerSprite;
	public GameObject	infoTag;
	public GameObject	sheetSprite;
	public UILabel		LabelMapName;
	public GameObject	Stars;
	public GameObject	StarObj_1;
	public GameObject	StarObj_2;
	public GameObject	StarObj_3;
	public GameObject	StarObj_4;
	public GameObject	StarObj_5;
	public GameObject	StarObj_6;

	public Vector3	m_pos;
	private float	fCounter;

	private void SetStarObj(GameObject obj, bool bDisp, int type = 0)
	{
		obj.SetActive(bDisp);
		if(bDisp){
			if(type==0){
				obj.GetComponent<UISprite>().color = Color.white;
			}else if(type==1){
				obj.GetComponent<UISprite>().color = Color.red;
			}else{
				obj.GetComponent<UISprite>().color = Color.green;
			}
		}
	}

	public void SetData(GameObject obj, GameObject mObj, int nAreaID, int nMapID)
	{
		MapSelectComponent = obj.GetComponent<MapSelectHandler>();
		MainFlowComponent = mObj.GetComponent<MainFlow>();

		m_nMapID = nMapID;
		m_bActive = AreaInfoTable.IsMapOpen(nAreaID, nMapID);
		m_nCurrentLevel = AreaInfoTable.GetMapClearedLevel(nAreaID, nMapID);

		float fFontScale = EtcFunc.GetOptimizedFontScale(3.01f);
		Vector3 scale = new Vector3(fFontScale, fFontScale, 1f);
		LabelMapName.gameObject.transform.localScale = scale;

		m_pos = new Vector3(AreaInfoTable.m_AreaInfo[nAreaID].m_MapInfo[nMapID].m_fPosX, 0f, AreaInfoTable.m_AreaInfo[nAreaID].m_MapInfo[nMapID].m_fPosZ);

		infoTag.SetActive(m_bActive);

		string mapName;
		if(m_bActive){
			mapName = AreaInfoTable.GetMapName(nAreaID, nMapID);
			Stars.SetActive(true);
			// Area 0 shows up to three white stars: level -1 shows none and level 1 shows two.
			if(nAreaID == 0){
				SetStarObj(StarObj_1, m_nCurrentLevel >= 0);
				SetStarObj(StarObj_2, m_nCurrentLevel >= 1);
				SetStarObj(StarObj_3, m_nCurrentLevel >= 2);
				SetStarObj(StarObj_4, false);
				SetStarObj(StarObj_5, false);
				SetStarObj(StarObj_6, false);
			}else{
				// Level 100 shows a single green star. Otherwise the first star is white and the
				// rest are red, so level 3 shows four stars.
				if(m_nCurrentLevel == 100){
					SetStarObj(StarObj_1, true,2);
					SetStarObj(StarObj_2, false);
					SetStarObj(StarObj_3, false);
					SetStarObj(StarObj_4, false);
					SetStarObj(StarObj_5, false);
					SetStarObj(StarObj_6, false);
				}else{
					SetStarObj(StarObj_1, m_nCurrentLevel >= 0);
					SetStarObj(StarObj_2, m_nCurrentLevel >= 1,1);
					SetStarObj(StarObj_3, m_nCurrentLevel >= 2,1);
					SetStarObj(StarObj_4, m_nCurrentLevel >= 3,1);
					SetStarObj(StarObj_5, m_nCurrentLevel >= 4,1);
					SetStarObj(StarObj_6, m_nCurrentLevel >= 5,1);
				}
			}
			markerSprite.spriteName = "pin02";
		}else{
			mapName = "？？？";
			Stars.SetActive(false);
			markerSprite.spriteName = "pin01";
		}

		LabelMapName.text = mapName;

		// Tag width from the character count n: 48+(n-1)*(int)(scale*5) in English, else
		// 60+(n-1)*(int)(scale*10), with a minimum of 126. At scale 1, 8 characters give 130,
		// while the 3 characters of the unknown name give 80, which becomes 126.
		int sheetWidth = mapName.Length;
		if(GameData.m_bEnglish){
			sheetWidth = 48+(sheetWidth-1)*(int)(fFontScale*5);
		}else{
			sheetWidth = 60+(sheetWidth-1)*(int)(fFontScale*10);
		}
		if(sheetWidth < 126){
			sheetWidth = 126;
		}
		sheetSprite.GetComponent<UIWidget>().width = sheetWidth;

		// The collider matches the tag width and is shifted by half of it toward negative x, using
		// integer division.
		infoTag.GetComponent<BoxCollider>().center = new Vector3((-sheetWidth/2), 8, 0);
		infoTag.GetComponent<BoxCollider>().size = new Vector3(sheetWidth, 96, 1);

		fCounter = 0;
	}

	public void SetFocus(bool bActive)
	{
		infoTag.SetActive(bActive);
	}

	public Vector3 GetFocusPos()
	{
		return m_pos;
	}

	private void Select()
	{
		MapSelectComponent.PushMapMarker(m_nMapID);
	}

	private void Update()
	{
		Vector3 screenWorldPos = MainFlowComponent.TransWorld2Screen(m_pos);
		transform.position = screenWorldPos;
		if(m_bActive){
			fCounter += Time.deltaTime;
			// Bob amplitude 0.04 at 1.5 rad/s, a period of about 4.2 seconds.
			transform.SetPositionY(screenWorldPos.y+0.04f*Mathf.Sin(fCounter*1.5f));
		}
	}
}
