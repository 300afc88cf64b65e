/*
 * Runs the title screen: a spinning 3D title map with a stepped texture scroll, a blinking start
 * prompt, a main menu page, an options page and a paged update-notice window. Prepare must run
 * first, because it caches the MainFlow component that almost every other method reads or calls.
 * Each frame, Update either just keeps the model turning while a general or update window is open,
 * or acts on MainFlow's restart sequence, or advances the page timer and checks the number keys.
 * The page-opening methods switch the three page objects so only the requested one stays active,
 * and button releases and the back key move between pages or hand control to MainFlow.
 */
using System;
using UnityEngine;

public class TitleTopHandler : MonoBehaviour
{
	private GameObject MainFlowObj;

	private MainFlow MainFlowComponent;

	public GameObject NGUICameraObject;

	public GameObject TitlePageObj;

	public GameObject LabelStart;

	public GameObject LabelVersion;

	public UISprite TitleSprite;

	public GameObject MenuPageObj;

	public GameObject Label_mt;

	public GameObject Label_m1;

	public GameObject Label_m2;

	public GameObject Label_m3;

	public GameObject Label_m4;

	public GameObject Label_m5;

	public GameObject Label_m6;

	public GameObject DebugButton;

	private int m_nCurrentCursorOffs;

	/// <summary>
	/// Seconds since the current page was opened; it drives the start-label blink and only grows
	/// while no window is open and no restart is pending.
	/// </summary>
	private float fCounter;

	private bool m_bEnableLoad;

	public GameObject OptionPageObj;

	public GameObject Label_st;

	public GameObject Label_s1;

	public GameObject Label_s2;

	public GameObject Label_s3;

	public GameObject Label_s4;

	public GameObject Label_s5;

	public GameObject ModelRoot;

	public GameObject SkySheetObject;

	public float m_fTitleModelTurnSpeed = 30f;

	private GameObject m_TitleModelObject;

	/// <summary>
	/// Current scroll frame, always in 0..3.
	/// </summary>
	private int nFieldAnimeStep;

	private float fFieldAnimeCounter;

	public Material FieldAnimeMaterial_01;

	/// <summary>
	/// Material whose texture offset is scrolled; Prepare sets it from FieldAnimeMaterial_01, and
	/// null turns the scroll off.
	/// </summary>
	private Material FieldAnimeMaterial;

	public GameObject UpdateWinObj;

	public UILabel UpdateWinLabel;

	/// <summary>
	/// Makes the title screenshot happen once per Prepare.
	/// </summary>
	private bool m_bCaptured;

	/// <summary>
	/// Seconds the current update-window page has been shown, counted in Update only while the
	/// window is active.
	/// </summary>
	private float m_fUpdateWinCounter;

	private int m_nUpdateWinPageNo;

	public void Prepare(GameObject obj)
	{
		MainFlowObj = obj;
		MainFlowComponent = MainFlowObj.GetComponent<MainFlow>();
		float fFontScale = EtcFunc.GetOptimizedFontScale(3.34f);
		Vector3 vFontScale = new Vector3(fFontScale, fFontScale, 1f);
		Label_mt.transform.localScale = vFontScale;
		Label_m1.transform.localScale = vFontScale;
		Label_m2.transform.localScale = vFontScale;
		Label_m3.transform.localScale = vFontScale;
		Label_m4.transform.localScale = vFontScale;
		Label_m5.transform.localScale = vFontScale;
		Label_m6.transform.localScale = vFontScale;
		Label_st.transform.localScale = vFontScale;
		Label_s1.transform.localScale = vFontScale;
		Label_s2.transform.localScale = vFontScale;
		Label_s3.transform.localScale = vFontScale;
		Label_s4.transform.localScale = vFontScale;
		Label_s5.transform.localScale = vFontScale;
		fFontScale = EtcFunc.GetOptimizedFontScale(2.5f);
		vFontScale = new Vector3(fFontScale, fFontScale, 1f);
		LabelVersion.transform.localScale = vFontScale;
		fFontScale = EtcFunc.GetOptimizedFontScale(3.01f);
		vFontScale = new Vector3(fFontScale, fFontScale, 1f);
		UpdateWinLabel.transform.localScale = vFontScale;
		// The width is divided by the scale so the scaled label stays about 530 units wide; a
		// scale of 2 gives a width of 265.
		UpdateWinLabel.GetComponent<UIWidget>().width = Mathf.CeilToInt(530f / fFontScale);
		string strVersion;
		if (Defs.DEBUG_ENABLE)
		{
			strVersion = "Debug Ver." + Defs.DISP_VERSION / 100 + ".";
		}
		else
		{
			strVersion = "Ver." + Defs.DISP_VERSION / 100 + ".";
		}
		// The two low digits are the minor version, zero-padded, so DISP_VERSION 105 shows
		// "Ver.1.05" and 123 shows "Ver.1.23".
		int minorVersion = Defs.DISP_VERSION % 100;
		if (minorVersion < 10)
		{
			strVersion = strVersion + "0" + minorVersion;
		}
		else
		{
			strVersion += minorVersion;
		}
		LabelVersion.GetComponent<UILabel>().text = strVersion;
		m_TitleModelObject = null;
		nFieldAnimeStep = 0;
		fFieldAnimeCounter = 0f;
		FieldAnimeMaterial = FieldAnimeMaterial_01;
		m_bCaptured = false;
	}

	public void LoadTitleModel()
	{
		// The null check stops repeated calls from making more than one copy of the map.
		if (m_TitleModelObject == null)
		{
			GameObject prefabObj = (GameObject)Resources.Load("Prefabs/areamap/titlemap01");
			m_TitleModelObject = (GameObject)UnityEngine.Object.Instantiate(prefabObj);
			m_TitleModelObject.transform.parent = ModelRoot.transform;
			m_TitleModelObject.transform.localEulerAngles = new Vector3(0f, 111f, 0f);
			m_TitleModelObject.transform.localScale = Vector3.one;
			m_TitleModelObject.SetActive(true);
		}
	}

	public void UnloadTitleModel()
	{
		if (m_TitleModelObject != null)
		{
			UnityEngine.Object.Destroy(m_TitleModelObject);
			m_TitleModelObject = null;
		}
	}

	public void UpdateTitleModel()
	{
		if (m_TitleModelObject != null)
		{
			// The value passed is deltaTime times the turn speed, so at 60 fps and speed 30 each
			// frame passes 0.5.
			m_TitleModelObject.transform.SetLocalEulerAnglesY_R(Time.deltaTime * m_fTitleModelTurnSpeed);
			if (FieldAnimeMaterial != null)
			{
				fFieldAnimeCounter += Time.deltaTime;
				// Every half second the frame steps 0, 1, 2, 3, 0, so the x offset cycles through
				// 0, 0.0625, 0.125 and 0.1875 while y is kept. Resetting the counter to zero drops
				// any time past 0.5.
				if (fFieldAnimeCounter > 0.5f)
				{
					nFieldAnimeStep = (nFieldAnimeStep + 1) % 4;
					FieldAnimeMaterial.mainTextureOffset = new Vector2(nFieldAnimeStep * 32f / 512f, FieldAnimeMaterial.mainTextureOffset.y);
					fFieldAnimeCounter = 0f;
				}
			}
		}
	}

	/// <summary>
	/// Loads the map and turns on the sky, model root, main camera and NGUI panel together;
	/// EndDispTitleModel undoes the same set.
	/// </summary>
	public void StartDispTitleModel()
	{
		LoadTitleModel();
		SkySheetObject.GetComponent<UISprite>().spriteName = "sky_blue";
		SkySheetObject.SetActive(true);
		ModelRoot.SetActive(true);
		MainFlowComponent.MainCameraComponent.Init4Title();
		MainFlowComponent.MainCameraObject.SetActive(true);
		MainFlowComponent.GameObject_PanelNGUI.SetActive(true);
	}

	public void EndDispTitleModel()
	{
		UnloadTitleModel();
		SkySheetObject.SetActive(false);
		ModelRoot.SetActive(false);
		MainFlowComponent.MainCameraObject.SetActive(false);
		MainFlowComponent.GameObject_PanelNGUI.SetActive(false);
	}

	public bool IsTitleTopPage()
	{
		return TitlePageObj.activeInHierarchy;
	}

	public void OpenTitlePage()
	{
		MainFlowComponent.nTitleMode = TITLE_MODE.top;
		fCounter = 0f;
		// Besides the title page itself, this hides the start label, debug button and update
		// window, so the blink starts hidden.
		NGUICameraObject.camera.backgroundColor = Color.black;
		TitleSprite.spriteName = "00_title" + EtcFunc.GetLangExt();
		TitlePageObj.SetActive(true);
		MenuPageObj.SetActive(false);
		OptionPageObj.SetActive(false);
		base.gameObject.SetActive(true);
		DebugButton.SetActive(false);
		LabelStart.SetActive(false);
		UpdateWinObj.SetActive(false);
		StartDispTitleModel();
	}

	private void PushTitleStart()
	{
		OpenMenuPage();
		AudioHandler.se.PlayOneShot(SEID.start, 1f);
		EndDispTitleModel();
	}

	public void UpdateTitleTop()
	{
		UpdateTitleModel();
		// Blinks every half second: at fCounter 0.3, ceil(0.6)=1 and the label shows; at 0.7,
		// ceil(1.4)=2 and it hides. At exactly zero it is hidden.
		LabelStart.SetActive(Mathf.CeilToInt(fCounter * 2f) % 2 == 1);
		if (!m_bCaptured)
		{
			// Taken on the first title-top frame after Prepare, because m_bCaptured is only
			// cleared there.
			Application.CaptureScreenshot("title.png");
			m_bCaptured = true;
		}
	}

	public void OpenMenuPage()
	{
		MainFlowComponent.nTitleMode = TITLE_MODE.menu;
		fCounter = 0f;
		NGUICameraObject.camera.backgroundColor = Color.black;
		Label_mt.GetComponent<UILabel>().text = Strs.GetWord(WORD_ID.word_menu_title);
		Label_m1.GetComponent<UILabel>().text = Strs.GetWord(WORD_ID.word_menu_start);
		Label_m2.GetComponent<UILabel>().text = Strs.GetWord(WORD_ID.word_menu_unitinfo);
		Label_m3.GetComponent<UILabel>().text = Strs.GetWord(WORD_ID.word_menu_shop);
		Label_m4.GetComponent<UILabel>().text = Strs.GetWord(WORD_ID.word_menu_gem);
		Label_m5.GetComponent<UILabel>().text = Strs.GetWord(WORD_ID.word_menu_option);
		Label_m6.GetComponent<UILabel>().text = Strs.GetWord(WORD_ID.word_menu_returntitle);
		TitlePageObj.SetActive(false);
		MenuPageObj.SetActive(true);
		OptionPageObj.SetActive(false);
		DebugButton.SetActive(GameData.m_bDebugEnable);
		base.gameObject.SetActive(true);
	}

	public void OpenOptionPage()
	{
		// The options page shares the menu mode, so Update does not run the title-top logic for
		// it.
		MainFlowComponent.nTitleMode = TITLE_MODE.menu;
		fCounter = 0f;
		Label_st.GetComponent<UILabel>().text = Strs.GetWord(WORD_ID.word_menu_option);
		Label_s1.GetComponent<UILabel>().text = Strs.GetWord(WORD_ID.word_menu_settings);
		Label_s2.GetComponent<UILabel>().text = Strs.GetWord(WORD_ID.word_menu_ranking);
		Label_s3.GetComponent<UILabel>().text = Strs.GetWord(WORD_ID.word_menu_collection);
		Label_s4.GetComponent<UILabel>().text = Strs.GetWord(WORD_ID.word_menu_information);
		Label_s5.GetComponent<UILabel>().text = Strs.GetWord(WORD_ID.word_menu_returnmenu);
		TitlePageObj.SetActive(false);
		MenuPageObj.SetActive(false);
		OptionPageObj.SetActive(true);
		DebugButton.SetActive(GameData.m_bDebugEnable);
		base.gameObject.SetActive(true);
	}

	public void DispUpdateWin()
	{
		m_fUpdateWinCounter = 0f;
		m_nUpdateWinPageNo = 0;
		UpdateWinLabel.text = Strs.GetMesStr(MESSTR_ID.updateMes);
		UpdateWinObj.SetActive(true);
	}

	public void CloseUpdateWin()
	{
		// Closes are ignored until the page has been shown for at least 2 seconds.
		if (!(m_fUpdateWinCounter < 2f))
		{
			m_nUpdateWinPageNo++;
			// Every page after the first shows the same second message. With UPDATEINFO_PAGENUM 3,
			// the first two accepted closes show that message and the third hides the window.
			if (m_nUpdateWinPageNo < Defs.UPDATEINFO_PAGENUM)
			{
				UpdateWinLabel.text = Strs.GetMesStr(MESSTR_ID.updateMes2);
				m_fUpdateWinCounter = 0f;
			}
			else
			{
				UpdateWinObj.SetActive(false);
				// With a restart pending, a message window opens instead of the title music
				// starting.
				if (MainFlowComponent.m_nRestartSeq != 0)
				{
					MainFlowComponent.OpenMesWin(Strs.GetMesStr(MESSTR_ID.start_from_battle), 0);
				}
				else
				{
					AudioHandler.bgm.StartBgm(BGMID.title, 1f);
				}
			}
		}
	}

	public void PushBackButton()
	{
		AudioHandler.se.PlayOneShot(SEID.cancel, 1f);
		// Checked from the deepest page outward: options go back to the menu, the menu goes back
		// to the title, and on the title page the quit prompt opens only if the update window is
		// not shown.
		if (OptionPageObj.activeInHierarchy)
		{
			OpenMenuPage();
		}
		else if (MenuPageObj.activeInHierarchy)
		{
			OpenTitlePage();
		}
		else if (!UpdateWinObj.activeInHierarchy)
		{
			MainFlowComponent.OpenConfirmWin(CONFIRM_TYPE.end_app, Strs.GetMesStr(MESSTR_ID.terminate_app));
		}
	}

	public void ReleaseTitleTopButton(GameObject obj)
	{
		base.gameObject.GetComponent<ButtonColor>().ResetButtonColor();
		// Buttons are told apart by GameObject name. An unknown name changes nothing, but the
		// click sound below still plays.
		switch (obj.name)
		{
		case "ButtonGame":
			Close();
			MainFlowComponent.OpenAreaSelect(-1);
			break;
		case "ButtonSlime":
			Close();
			MainFlowComponent.OpenUnitInfo();
			break;
		case "ButtonShop":
			Close();
			MainFlowComponent.OpenShop();
			break;
		case "ButtonGem":
			Close();
			MainFlowComponent.OpenGemWin();
			break;
		case "ButtonOption":
			OpenOptionPage();
			break;
		case "ButtonBack":
			OpenTitlePage();
			break;
		case "ButtonSetting":
			Close();
			MainFlowComponent.OpenSettingWin();
			break;
		case "ButtonCollection":
			Close();
			MainFlowComponent.OpenCollectionRoot();
			break;
		case "ButtonInfo":
			Close();
			MainFlowComponent.OpenInfoPage();
			break;
		case "ButtonRanking":
			Close();
			MainFlowComponent.OpenRankingWin();
			break;
		case "ButtonOptionBack":
			OpenMenuPage();
			break;
		}
		AudioHandler.se.PlayOneShot(SEID.click, 1f);
	}

	public void Update()
	{
		if (UpdateWinObj.activeInHierarchy)
		{
			m_fUpdateWinCounter += Time.deltaTime;
		}
		// While any window is open, the page timer is frozen, the start label stays hidden and, on
		// the title top, the model keeps turning.
		if (MainFlowComponent.IsGenWinOpen() || UpdateWinObj.activeInHierarchy)
		{
			if (MainFlowComponent.nTitleMode == TITLE_MODE.top)
			{
				UpdateTitleModel();
			}
			LabelStart.SetActive(false);
		}
		else if (MainFlowComponent.m_nRestartSeq == 1)
		{
			EndDispTitleModel();
			MainFlowComponent.StartBattle(false);
		}
		else if (MainFlowComponent.m_nRestartSeq == 2)
		{
			EndDispTitleModel();
			Close();
			MainFlowComponent.GoResultFromTitle();
		}
		else
		{
			fCounter += Time.deltaTime;
			if (MainFlowComponent.nTitleMode == TITLE_MODE.top)
			{
				UpdateTitleTop();
			}
			// Keys 0 to 3 each close the title model and jump straight to a different ending
			// battle.
			if (Input.GetKeyDown(KeyCode.Alpha0))
			{
				EndDispTitleModel();
				MainFlowComponent.GoBattleEnding(Defs.BATTLEINFOID_ENDING_M);
			}
			else if (Input.GetKeyDown(KeyCode.Alpha1))
			{
				EndDispTitleModel();
				MainFlowComponent.GoBattleEnding(Defs.BATTLEINFOID_ENDING_F_2);
			}
			else if (Input.GetKeyDown(KeyCode.Alpha2))
			{
				EndDispTitleModel();
				MainFlowComponent.GoBattleEnding(Defs.BATTLEINFOID_ENDING_C_LV1);
			}
			else if (Input.GetKeyDown(KeyCode.Alpha3))
			{
				EndDispTitleModel();
				MainFlowComponent.GoBattleEnding(Defs.BATTLEINFOID_ENDING_C_LV5);
			}
		}
	}

	public void Close()
	{
		base.gameObject.SetActive(false);
	}
}
