/*
 * Drives the map-selection screen for one area. Prepare lays out the UI for the screen size,
 * builds a fixed pool of marker objects and hides the screen; it must run before Open, which
 * relies on that pool and on m_nBannerType. Open loads the area's 3D model, shows one marker per
 * map, points the camera at the last selected map and picks a bottom banner. A marker press enters
 * through PushMapMarker; UpdateTouch then resolves it on release into a refocus or a selection, or
 * turns it into a camera drag. GoUnitSelect writes the chosen map and level into AreaInfoTable and
 * BattleInfoTable before MainFlow takes over.
 */
using UnityEngine;

public class MapSelectHandler : MonoBehaviour
{
	private GameObject	MainFlowObj;
	public MainFlow		MainFlowComponent;

	private MainCamera	MainCameraComponent;

	/// <summary>
	/// Size of the marker pool; SetMapMarker indexes it by map number, so an area's m_nMapNum must
	/// not exceed it.
	/// </summary>
	private int	MAX_MAP_MARKER	= 8;

	public GameObject	ObjSheetTop;
	public GameObject	ObjSheetBottom;
	public GameObject	ModelRoot;
	public UILabel		LabelAreaName;
	public GameObject	BackButtonObj;
	public GameObject	ExpWinObj;
	public GameObject	SkySheetObject;

	private GameObject	m_AreaMapObject;
	private int			m_nCurrentAreaID;
	private int			m_nCurrentMapID;
	private int			m_nMapNum;
	/// <summary>
	/// Index of the marker whose tag is shown and that the camera targets; -1 means none, as set by
	/// ReleaseFocus.
	/// </summary>
	private int			m_nFocusedMapID;
	/// <summary>
	/// Map pressed in the current touch, or -1 when there was no press or a drag cancelled it.
	/// </summary>
	private int			m_nPushMapID;

	GameObject prefabMapMarker;
	GameObject[] MapMarker;

	private bool isMouseDown;
	private bool isMouseDragging;
	/// <summary>
	/// Compared with the squared drag distance in UpdateTouch after scaling by flickSenseRate; with
	/// a rate of 1 a drag must pass about 8.9 pixels, the square root of 80.
	/// </summary>
	private float flickDisBorder = 80f;
	private float mouseDownX;
	private float mouseDownY;

	public GameObject	LowBanner;
	public GameObject	LowBanner_pelrolia;
	public GameObject	LowBanner_recommend;
	public GameObject	LowBanner_review;
	public GameObject	LowBanner_sns;
	public UILabel		LabelBanner_pelrolia;
	public UILabel		LabelBanner_recommend;
	public UILabel		LabelBanner_review;
	public UILabel		LabelBanner_sns;
	private int[]		m_nBannerType;

	public UILabel		LabelBtnBack;
	public UISprite		BackButtonSprite;

	public void Prepare(GameObject obj)
	{
		MainFlowObj = obj;

		MainFlowComponent = MainFlowObj.GetComponent<MainFlow>();
		MainCameraComponent = MainFlowComponent.MainCameraComponent;

		int i;
		float fScreenRate = MainFlowComponent.fScreenRate;
		// Screen size in UI units: pixels times fScreenRate, so the edge positions below follow
		// the device resolution.
		float fDisWidth = (float)Screen.width*fScreenRate;
		float fDisHeight = (float)Screen.height*fScreenRate;

		// Puts the top and bottom sheets one unit beyond half the display height from the centre.
		ObjSheetTop.transform.SetLocalPositionY(fDisHeight*0.5f+1f);
		ObjSheetBottom.transform.SetLocalPositionY(-fDisHeight*0.5f-1f);
		LabelAreaName.gameObject.transform.SetLocalPositionX(-fDisWidth*0.5f+16f*fScreenRate);
		LowBanner.gameObject.transform.SetLocalPositionX(fDisWidth*0.5f-40f*fScreenRate);
		
		BackButtonObj.gameObject.transform.SetLocalPositionX(-fDisWidth*0.5f+16f*fScreenRate+80);

		// An aspect ratio under 1.6 gets scale 3 and a wider one gets scale 4; a 1280x800 screen
		// is exactly 1.6, so it gets 4.
		if(fDisWidth/fDisHeight < 1.6f){
			LabelAreaName.gameObject.transform.localScale = new Vector3(3f, 3f, 1f);
		}else{
			LabelAreaName.gameObject.transform.localScale = new Vector3(4f, 4f, 1f);
		}

		// Markers are created once here, parented to this object and hidden; each Open reuses them
		// for the current area.
		MapMarker = new GameObject[MAX_MAP_MARKER];
		prefabMapMarker	= (GameObject)Resources.Load("Prefabs/MapSelectMarker2");
		for(i=0;i<MAX_MAP_MARKER;i++){
			MapMarker[i] = (GameObject)Instantiate(prefabMapMarker);
			MapMarker[i].transform.parent = gameObject.transform;
			MapMarker[i].transform.localEulerAngles = new Vector3(0,0,0);
			MapMarker[i].transform.localScale = Vector3.one;
			MapMarker[i].SetActive(false);
		}

		m_nBannerType = new int[BANNER_TYPE.max];

		m_AreaMapObject = null;

		float fFontScale = EtcFunc.GetOptimizedFontScale(4.01f);
		Vector3 scale = new Vector3(fFontScale, fFontScale, 1f);
		LabelAreaName.gameObject.transform.localScale = scale;
		fFontScale = EtcFunc.GetOptimizedFontScale(2.26f);
		scale = new Vector3(fFontScale, fFontScale, 1f);
		LabelBanner_pelrolia.gameObject.transform.localScale = scale;
		LabelBanner_recommend.gameObject.transform.localScale = scale;
		LabelBanner_review.gameObject.transform.localScale = scale;
		LabelBanner_sns.gameObject.transform.localScale = scale;

		gameObject.SetActive(false);
	}

	public void Open(bool bOpenFromExp)
	{
		MainFlowComponent.nTitleMode = TITLE_MODE.map_sel;

		m_nCurrentAreaID = AreaInfoTable.m_nCurrentAreaID;
		// Clears any press left over from an earlier visit, so a stale map ID cannot be selected
		// on the first release.
		m_nPushMapID = -1;

		LabelBtnBack.text = Strs.GetWord(WORD_ID.word_back);
		float fFontScale;
		// English area names use the smaller base scale of 3.01 instead of 4.01.
		if(GameData.m_bEnglish){
			fFontScale = EtcFunc.GetOptimizedFontScale(3.01f);
		}else{
			fFontScale = EtcFunc.GetOptimizedFontScale(4.01f);
		}
		Vector3 scale = new Vector3(fFontScale, fFontScale, 1f);
		LabelAreaName.transform.localScale = scale;
		LabelAreaName.text = Strs.GetAreaName(m_nCurrentAreaID);

		// A new model instance is created on each Open, and UnloadAreaMapModel destroys only the
		// one held in m_AreaMapObject, so each Open needs a matching Close before the next.
		LoadAreaMapModel(m_nCurrentAreaID);
		MainCameraComponent.Init4AreaMap();
		MainFlowComponent.MainCameraObject.SetActive(true);

		// When called from OpenExp, the sky and the model stay hidden because the explanation
		// window is shown instead.
		if(bOpenFromExp == false){
			SkySheetObject.GetComponent<UISprite>().spriteName = "sky_blue";
			SkySheetObject.SetActive(true);
		}

		MainFlowComponent.GameObject_PanelNGUI.SetActive(true);

		SetMapMarker();
		// bInit is true because SetMapMarker has just cleared every marker's focus, so there is no
		// previous marker to unfocus.
		SetCameraFocus(AreaInfoTable.GetAreaLatestSelectNo(m_nCurrentAreaID), true);

		ExpWinObj.SetActive(false);
		gameObject.SetActive(true);
		if(bOpenFromExp == false){
			ModelRoot.SetActive(true);
		}

		AdAccess.DispAdBanner(true);
		SetLowBanner();
	}

	public void ReOpen()
	{
		gameObject.SetActive(true);
		ModelRoot.SetActive(true);
		
		SkySheetObject.GetComponent<UISprite>().spriteName = "sky_blue";
		SkySheetObject.SetActive(true);	}

	public void OpenExp()
	{
		Open(true);

		m_nCurrentMapID = AreaInfoTable.m_nCurrentMapID;

		gameObject.SetActive(false);
		ExpWinObj.GetComponent<MapExpWin>().Open(gameObject, m_nCurrentAreaID, m_nCurrentMapID, AreaInfoTable.m_nCurrentMapLevel, AreaInfoTable.m_bBeginnerMode);
	}

	public void Close()
	{
		UnloadAreaMapModel();

		gameObject.SetActive(false);
		ModelRoot.SetActive(false);
		MainFlowComponent.MainCameraObject.SetActive(false);
		SkySheetObject.SetActive(false);

		MainFlowComponent.GameObject_PanelNGUI.SetActive(false);
		AdAccess.DispAdBanner(false);
	}

	public void LoadAreaMapModel(int areaID)
	{
		// Loads the area's model prefab and places it under ModelRoot, turned 180 degrees about Y.
		GameObject ldObj = (GameObject)Resources.Load("Prefabs/areamap/"+Strs.GetAreaModelName(areaID));
		m_AreaMapObject = (GameObject)Instantiate(ldObj);
		m_AreaMapObject.transform.parent = ModelRoot.transform;
		m_AreaMapObject.transform.localEulerAngles = new Vector3(0,180,0);
		m_AreaMapObject.transform.localScale = Vector3.one;
		m_AreaMapObject.SetActive(true);
	}
	
	public void UnloadAreaMapModel()
	{
		if(m_AreaMapObject != null){
			Destroy(m_AreaMapObject);
			m_AreaMapObject = null;
		}
	}

	private void SetMapMarker()
	{
		m_nMapNum = AreaInfoTable.m_AreaInfo[m_nCurrentAreaID].m_nMapNum;

		int i;
		for(i=0;i<m_nMapNum;i++){
			MapMarker[i].SetActive(true);
			MapMarker[i].GetComponent<MapSelectMarker2>().SetData(gameObject, MainFlowObj, m_nCurrentAreaID, i);
			MapMarker[i].GetComponent<MapSelectMarker2>().SetFocus(false);
		}
		for(;i<MAX_MAP_MARKER;i++){
			MapMarker[i].SetActive(false);
		}
	}

	private void SetCameraFocus(int nMapID, bool bInit)
	{
		if(bInit == false && m_nFocusedMapID != -1){
			MapMarker[m_nFocusedMapID].GetComponent<MapSelectMarker2>().SetFocus(false);
		}

		m_nFocusedMapID = nMapID;
		
		MapMarker[m_nFocusedMapID].GetComponent<MapSelectMarker2>().SetFocus(true);
		Vector3 pivotFocus = MapMarker[nMapID].GetComponent<MapSelectMarker2>().GetFocusPos();

		if(bInit){
			Vector3 focusAdd = -0.65f*pivotFocus.normalized;
			MainCameraComponent.SetCameraFocus(pivotFocus+focusAdd);
			MainCameraComponent.SetCameraPos();
		}

		MainCameraComponent.SetCameraFocus(pivotFocus);
		MainCameraComponent.StartMoveCamera(false);
	}

	public void PushMapMarker(int nMapID)
	{
		m_nPushMapID = nMapID;
		if(m_nFocusedMapID != nMapID){
			AudioHandler.se.PlayOneShot(SEID.click, 1f);
		}
		StartMouseCheck();
	}

	public void ReleaseFocus()
	{
		if(m_nFocusedMapID != -1){
			MapMarker[m_nFocusedMapID].GetComponent<MapSelectMarker2>().SetFocus(false);
		}
		m_nFocusedMapID = -1;
	}

	public void OpenExpWin(int nMapID)
	{
		m_nCurrentMapID = nMapID;

		gameObject.SetActive(false);
		ModelRoot.SetActive(false);
		SkySheetObject.SetActive(false);
		ExpWinObj.GetComponent<MapExpWin>().Open(gameObject, m_nCurrentAreaID, m_nCurrentMapID, -1, false);
	}

	public void GoUnitSelect(int nLevel, int nChallengeLevel, bool bTutorial)
	{
		Close();

		// Stored so that the next Open focuses this map again.
		AreaInfoTable.SetAreaLatestSelectNo(m_nCurrentAreaID, m_nCurrentMapID);
		AreaInfoTable.m_nCurrentMapID = m_nCurrentMapID;
		AreaInfoTable.m_bBeginnerMode = false;

		if(bTutorial){
			AreaInfoTable.m_nCurrentMapLevel = nLevel;
			BattleInfoTable.m_nCurrentBattleInfoLevel = 0;
		}else{
			if(nLevel == 1){
				AreaInfoTable.m_nCurrentMapLevel = nChallengeLevel;
				BattleInfoTable.m_nCurrentBattleInfoLevel = nChallengeLevel-1;
			}else{
				if(nLevel == 2){
					AreaInfoTable.m_bBeginnerMode = true;
				}
				BattleInfoTable.m_nCurrentBattleInfoLevel = 0;
				AreaInfoTable.m_nCurrentMapLevel = 0;
			}
		}

		BattleInfoTable.m_nCurrentBattleInfoID = AreaInfoTable.GetBattleInfoID(m_nCurrentAreaID, m_nCurrentMapID, nLevel);
		if(BattleInfoTable.IsCurrentDataTutorial()){
			MainFlowComponent.OpenTutorialBattle();
		}else{
			MainFlowComponent.OpenUnitSelect();
		}
	}

	public void PushBackButton()
	{
		// While the explanation window is up, Back cancels only that window and does not leave the
		// screen.
		if(ExpWinObj.activeInHierarchy){
			ExpWinObj.GetComponent<MapExpWin>().PushCancel();
		}else{
			AudioHandler.se.PlayOneShot(SEID.cancel, 1f);
			Close();
			MainFlowComponent.OpenAreaSelect(m_nCurrentAreaID);
			gameObject.GetComponent<ButtonColor>().ResetButtonColor();
		}
	}

// MouseProc

	public void InitMouseCheck()
	{
		isMouseDown = false;
		isMouseDragging = false;
		m_nPushMapID = -1;
	}

	private void StartMouseCheck()
	{
		mouseDownX = Input.mousePosition.x;
		mouseDownY = Input.mousePosition.y;
		isMouseDown = true;
		isMouseDragging = false;
	}

	private void SelectMap()
	{
		if(AreaInfoTable.IsMapOpen(m_nCurrentAreaID, m_nFocusedMapID)){
			AudioHandler.se.PlayOneShot(SEID.click, 1f);
			OpenExpWin(m_nFocusedMapID);
		}else{
			MainFlowComponent.OpenMesWin(Strs.GetMesStr(MESSTR_ID.ng_select_map), 0);
		}
	}

	private void UpdateTouch()
	{
		if(isMouseDown){
			float moveX = mouseDownX-Input.mousePosition.x;
			float moveY = mouseDownY-Input.mousePosition.y;

			if(Input.GetMouseButtonUp(0)){
				if(m_nPushMapID != -1){
					if(m_nFocusedMapID == m_nPushMapID){
						SelectMap();
					}else{
						SetCameraFocus(m_nPushMapID, false);
					}
				}
				InitMouseCheck();
			}else{
				if(isMouseDragging){
					MainCameraComponent.MoveCamera(moveX, moveY);
					// The start point moves each frame, so the camera pans by the movement since
					// the last frame rather than since the press.
					mouseDownX = Input.mousePosition.x;
					mouseDownY = Input.mousePosition.y;
				}else{
					// Squared distances are compared; a move of (6,6) gives 72 and stays a press,
					// while (7,7) gives 98 and starts a drag at rate 1.
					if((moveX*moveX)+(moveY*moveY) > (flickDisBorder*MainFlowComponent.flickSenseRate)){
						isMouseDragging = true;
						MainCameraComponent.ForceEndMoveCamera();
						m_nPushMapID = -1;
						ReleaseFocus();
						mouseDownX = Input.mousePosition.x;
						mouseDownY = Input.mousePosition.y;
					}
				}
			}
		}
	}

	private void Update()
	{
		// Touch and camera updates pause while the explanation window is open.
		if(ExpWinObj.activeInHierarchy == false){
			UpdateTouch();

			MainCameraComponent.UpdateCamera();
		}
	}

// LOW BANNER

	private void SetLowBanner()
	{
		LowBanner.SetActive(true);

		// The pelrolia banner is always first, so nBannerNum is at least 1 and the modulo never
		// divides by zero.
		int nBannerNum = 0;

		m_nBannerType[nBannerNum++] = BANNER_TYPE.pelrolia;
		if(GameData.m_nBattleTurn >= 5){
			m_nBannerType[nBannerNum++] = BANNER_TYPE.sns;
		}
		if(GameData.m_nBattleTurn >= 7){
			m_nBannerType[nBannerNum++] = BANNER_TYPE.review;
		}

		int bannerIdx = GameData.m_nBannerTypeCounter%nBannerNum;

		LowBanner_pelrolia.SetActive(false);
		LowBanner_recommend.SetActive(false);
		LowBanner_review.SetActive(false);
		LowBanner_sns.SetActive(false);
		switch(m_nBannerType[bannerIdx])
		{
		case BANNER_TYPE.pelrolia:
			LabelBanner_pelrolia.text = Strs.GetWord(WORD_ID.word_info_pelrolia);
			LowBanner_pelrolia.SetActive(true);
			break;
		case BANNER_TYPE.recommend:
			LabelBanner_recommend.text = Strs.GetWord(WORD_ID.word_info_recommend);
			LowBanner_recommend.SetActive(true);
			break;
		case BANNER_TYPE.review:
			// The label text depends on whether the review has already been done.
			if(GameData.m_bReviewDone){
				LabelBanner_review.text = Strs.GetMesStr(MESSTR_ID.req_googleplay);
			}else{
				LabelBanner_review.text = Strs.GetMesStr(MESSTR_ID.req_googleplay_p);
			}
			LowBanner_review.SetActive(true);
			break;
		case BANNER_TYPE.sns:
			if(GameData.m_bShareDone){
				LabelBanner_sns.text = Strs.GetMesStr(MESSTR_ID.req_sns);
			}else{
				LabelBanner_sns.text = Strs.GetMesStr(MESSTR_ID.req_sns_p);
			}
			LowBanner_sns.SetActive(true);
			break;
		default:
			break;
		}

		// Advancing the counter shows the next candidate on the following Open.
		GameData.m_nBannerTypeCounter ++;
	}

	private void PushPelroliaButton()
	{
		AudioHandler.se.PlayOneShot(SEID.click, 1f);

		Close();

		// Undoes the increment SetLowBanner made, so the next SetLowBanner picks the same index
		// again.
		--GameData.m_nBannerTypeCounter;
		MainFlowComponent.OpenPelroliaGameList(true);
	}

	private void PushRecommendButton()
	{
		AdAccess.CallAppView();
	}

	private void PushReviewButton()
	{
		MainFlowObj.GetComponent<URLAccess>().OpenReview();
	}

	private void PushSNSButton()
	{
		MainFlowObj.GetComponent<URLAccess>().SendSNS_GameData();
		// The share reward of 5 potions and its message are given only the first time, since the
		// flag is set afterwards.
		if(GameData.m_bShareDone == false){
			MainFlowComponent.OpenMesWinReserve(Strs.GetMesStr(MESSTR_ID.req_award), 0, 0.5f);
			GameData.AddItem(ITEM_TYPE.potion, 5);
			GameData.m_bShareDone = true;
		}
	}
}
