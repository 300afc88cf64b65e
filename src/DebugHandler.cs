/*
 * Drives a developer panel. On the title screen, buttons overwrite progress tables and item counts
 * with preset test states, or erase the save. In game, the panel flips two flags, cycles a target
 * frame rate and steps camera or drag tuning values shown in two labels. InitTitleDebug caches
 * only the sibling MainFlow. InitGameDebug also caches BattleFlow, BattleField and the MainCamera
 * on MainCameraObject, and the handlers reach game state through these components and the static
 * tables.
 */
using UnityEngine;

/// <summary>
/// Debug panel handlers. MainFlowComponent is assigned only in InitTitleDebug and InitGameDebug, so
/// one of these must run before PushDebugButton or SetDebugData's callers use it.
/// </summary>
public class DebugHandler : MonoBehaviour {
	/// <summary>
	/// Conversation window checked by ToggleDebugButtons; while it is active the parameter menu is
	/// not toggled.
	/// </summary>
	public GameObject ConvWin;
	public GameObject MainCameraObject;
	MainFlow MainFlowComponent;
	BattleFlow BattleFlowComponent;
	BattleField BattleFieldComponent;
	MainCamera MainCameraComponent;

	// デバッグボタン
	public GameObject DebugButtons;
	public GameObject TitleMesWin;
	public GameObject DebugParamButtons;
	public UILabel LabelDebugNeverEnd;
	/// <summary>
	/// Read by DebugBattleEndSoon to choose between a quick loss and a quick win.
	/// </summary>
	public bool bDebugNeverEnd;
	public UILabel LabelDebugRapidMode;
	public bool bDebugRapid;
	public UILabel LabelDebugFPSMode;
	public int nDebugFPSMode;
	/// <summary>
	/// Multiplier for every step in SetDebugParam; parameter 0 doubles or halves it.
	/// </summary>
	private float fDebugParamChangeRate = 1.0f;
	/// <summary>
	/// Index 0–6 of the value SetDebugParam shows and steps; ToggleDebugParam advances it.
	/// </summary>
	private int nCurrentDebugParamID;
	public UILabel LabelDebugParamName;
	public UILabel LabelDebugParamValue;
	public GameObject FpsCounterObject;

	// タイトル画面用の初期化
	public void InitTitleDebug() {
		DebugButtons.SetActive(false);
		// The title path leaves the battle, field and camera fields null, so SetDebugParam cases
		// 1–6 and DebugBattleEndSoon depend on InitGameDebug.
		MainFlowComponent = gameObject.GetComponent<MainFlow>();
	}
	
	private void ToggleDebug() {
		// デバッグボタンの表示/非表示をトグル
		if(DebugButtons.activeInHierarchy) {
			DebugButtons.SetActive(false);
		} else {
			DebugButtons.SetActive(true);
		}
	}

	/******************/
	/* データセット系 */
	/******************/
	// デバッグデータをセット
	public void SetDebugData(int nID) {
		// No step here resets the tables first, so each preset writes on top of whatever progress
		// already exists; an nID outside 0–3 changes nothing and is only logged.
		switch(nID) {
		case 0:
			SlimeDataTable.DebugFillSlime();
			AreaInfoTable.DebugFullOpen();
			UnitTypeTable.DebugFillOpen();
			GameData.DebugSetGemAllActive();
			// Preset 0 opens everything and gives 100 battle turns, the most of any preset.
			GameData.m_nBattleTurn = 100;
			break;
		// {おためし恋愛】 → 0-0
		case 1:
			// エリア開放
			AreaInfoTable.DebugAreaFullOpen(0);
			AreaInfoTable.SetAreaOpen(1);
			AreaInfoTable.SetMapOpen(1, 0);
			// スライム入手
			SlimeDataTable.DebugSetSlime(1);
			// 手数
			GameData.m_nBattleTurn = 5;
			// Presets 1 and 2 also sign out of the social service; preset 3 does not.
			AdAccess.Social_SignOut();
			break;
		// 【乙女色ダークネス】→ 2-0
		case 2:
			// エリア開放
			AreaInfoTable.DebugAreaFullOpen(0);
			AreaInfoTable.DebugAreaFullOpen(1);
			AreaInfoTable.DebugAreaFullOpen(2);
			AreaInfoTable.DebugAreaFullOpen(3);
			AreaInfoTable.SetAreaOpen(4);
			AreaInfoTable.SetMapOpen(4, 0);
			AreaInfoTable.SetMapOpen(4, 1);
			AreaInfoTable.SetMapOpen(4, 2);
			AreaInfoTable.SetMapOpen(4, 3);
			AreaInfoTable.SetMapOpen(4, 4);
			// Maps 0–4 of area 4 are opened but only 0–3 are marked cleared, so map 4 is left open
			// and uncleared.
			AreaInfoTable.DebugSetMapClear(4, 0, 0); // Sally
			AreaInfoTable.DebugSetMapClear(4, 1, 0); // Ema
			AreaInfoTable.DebugSetMapClear(4, 2, 0);
			AreaInfoTable.DebugSetMapClear(4, 3, 0);

			// スライム入手
			SlimeDataTable.DebugSetSlime(2); // 15-19
			// ジェム入手
			GameData.DebugSetGemActive(0);
			GameData.DebugSetGemActive(1);
			GameData.DebugSetGemActive(2);
			// Gem indices 0–2 go through DebugSetGemActive, while index 3 is written directly into
			// the status array.
			GameData.m_nGemStatus[3] = 0;

			// 手数
			GameData.m_nBattleTurn = 20;
			AdAccess.Social_SignOut();
			break;
		// 【乙女七色ロジック】→ 3-0
		case 3:
			// エリア開放
			AreaInfoTable.DebugAreaFullOpen(0);
			AreaInfoTable.DebugAreaFullOpen(1);
			AreaInfoTable.DebugAreaFullOpen(2);
			AreaInfoTable.DebugAreaFullOpen(3);
			AreaInfoTable.DebugAreaFullOpen(4);
			AreaInfoTable.DebugAreaFullOpen(5);
			AreaInfoTable.DebugAreaFullOpen(6);
			AreaInfoTable.SetAreaOpen(7);
			AreaInfoTable.SetMapOpen(7, 0);
			// In area 7, maps 0–2 are opened and cleared, and map 3 is only opened.
			AreaInfoTable.DebugSetMapClear(7, 0, 5);
			AreaInfoTable.SetMapOpen(7, 1);
			AreaInfoTable.DebugSetMapClear(7, 1, 5);
			AreaInfoTable.SetMapOpen(7, 2);
			AreaInfoTable.DebugSetMapClear(7, 2, 5);
			AreaInfoTable.SetMapOpen(7, 3);
			// ジェム入手
			GameData.DebugSetGemActive(0);
			GameData.DebugSetGemActive(1);
			GameData.DebugSetGemActive(2);
			GameData.DebugSetGemActive(3);
			GameData.DebugSetGemActive(4);
			GameData.DebugSetGemActive(5);
			// As in preset 2, the gem after the activated ones is set directly in m_nGemStatus
			// rather than through DebugSetGemActive.
			GameData.m_nGemStatus[6] = 3;
			// スライム入手
			SlimeDataTable.DebugSetSlime(3); // 25-30
			// 手数
			GameData.m_nBattleTurn = 20;
			break;
		default:
			break;
		}
		Debug.Log("SetDebugData:"+nID);
	}
	// デバッグボタンを押した
	private void PushDebugButton(GameObject obj) {
		// Dispatch is by the pressed object's name; any name other than ButtonInit or the first
		// three set buttons falls to the final else and loads preset 3.
		if(obj.name == "ButtonInit") {
			// 初期化
			MainFlowComponent.EraseSaveData();
			// 実績もついでに初期化
			AdAccess.InitAchievement();
			MainFlowComponent.OpenMesWin("セーブデータを初期化しました",0);
			TitleMesWin.SetActive(true);
			// 道具も初期化
			GameData.SetItemNum(ITEM_TYPE.potion,0);
			GameData.SetItemNum(ITEM_TYPE.sallyplus,0);
			GameData.SetItemNum(ITEM_TYPE.slimebox,0);
			GameData.SetItemNum(ITEM_TYPE.powerstone,0);
		} else {
			if(obj.name == "ButtonSetDebug1") {
				// ButtonSetDebug1 and the fallback grant 10, 3 and 1 items before their preset;
				// ButtonSetDebug2 and ButtonSetDebug3 change no items.
				GameData.SetItemNum(ITEM_TYPE.potion,10);
				GameData.SetItemNum(ITEM_TYPE.sallyplus,3);
				GameData.SetItemNum(ITEM_TYPE.slimebox,1);
				SetDebugData(0);
			} else if(obj.name == "ButtonSetDebug2") {
				SetDebugData(1);
			} else if(obj.name == "ButtonSetDebug3") {
				SetDebugData(2);
			} else {
				GameData.SetItemNum(ITEM_TYPE.potion,10);
				GameData.SetItemNum(ITEM_TYPE.sallyplus,3);
				GameData.SetItemNum(ITEM_TYPE.slimebox,1);
				SetDebugData(3);
			}
			// Every set button ends by opening the message window and showing TitleMesWin, as the
			// init branch does.
			MainFlowComponent.OpenMesWin("デバッグデータをセットしました",0);
			TitleMesWin.SetActive(true);
		}
	}
	/******************/

	/******************/
	/* その他デバッグ */
	/******************/
	// ゲーム初期化
	public void InitGameDebug() {
		MainFlowComponent = gameObject.GetComponent<MainFlow>();
		BattleFlowComponent = gameObject.GetComponent<BattleFlow>();
		MainCameraComponent = MainCameraObject.GetComponent<MainCamera>();
		BattleFieldComponent = gameObject.GetComponent<BattleField>();
		DebugParamButtons.SetActive(false);

		// Setting the flag true and then toggling leaves NeverEnd off with its label reading
		// "NeverEnd OFF", so the flag and label start in step.
		bDebugNeverEnd = true;

		// 再度バトル回数リミッターの機能をオンにするように戻した
		ToggleNeverEndMode();

		// Same pairing as above: rapid mode ends up off with the label "RAPID OFF".
		bDebugRapid = true;
		ToggleRapidMode();
	}

	// デバッグ用各種パラメータ変更メニュー
	private void ToggleDebugButtons() {
		if(ConvWin.activeInHierarchy) { 
			ConvWin.SendMessage("DebugEndConvSet");
			return;
		}

		bool bActive = DebugParamButtons.activeInHierarchy;
		// The SetDebugParam(0) call that follows only redraws the labels for the current index; it
		// changes no value.
		DebugParamButtons.SetActive(!bActive);
		// パラメータ表示の初期化
		SetDebugParam(0);
	}
	/// <summary>
	/// nMode 1 steps the selected value up and 2 steps it down; 0 or any other mode only redraws. A
	/// step is the base step times fDebugParamChangeRate, so after two doublings (rate 4) one
	/// fCameraLen press moves it by 0.1*4 = 0.4.
	/// </summary>
	private void SetDebugParam(int nMode) {
		string strName = "";
		string strValue = "";
		switch(nCurrentDebugParamID) {
		case 0:
			strName = "fDebugParamChangeRate";
			if(nMode == 1) {
				// Doubling and halving from 1.0 keep the rate a power of two, for example 1 → 2 →
				// 4 or 1 → 0.5.
				fDebugParamChangeRate *= 2;
			} else if(nMode == 2) {
				fDebugParamChangeRate *= 0.5f;
			}
			strValue = ""+fDebugParamChangeRate;
			break;
		case 1:
			strName = "fCameraLen";
			if(nMode == 1) {
				// Cases 1–5 write to MainCameraComponent and case 6 to BattleFieldComponent; no
				// value is clamped here.
				MainCameraComponent.fCameraLen += 0.1f*fDebugParamChangeRate;
			} else if(nMode == 2) {
				MainCameraComponent.fCameraLen -= 0.1f*fDebugParamChangeRate;
			}
			strValue = ""+MainCameraComponent.fCameraLen;
			break;
		case 2:
			strName = "fCameraMoveRate";
			if(nMode == 1) {
				MainCameraComponent.fCameraMoveRate += 0.01f*fDebugParamChangeRate;
			} else if(nMode == 2) {
				MainCameraComponent.fCameraMoveRate -= 0.01f*fDebugParamChangeRate;
			}
			strValue = ""+MainCameraComponent.fCameraMoveRate;
			break;
		case 3:
			strName = "fCameraFocusH";
			if(nMode == 1) {
				MainCameraComponent.fCameraFocusH += 0.01f*fDebugParamChangeRate;
			} else if(nMode == 2) {
				MainCameraComponent.fCameraFocusH -= 0.01f*fDebugParamChangeRate;
			}
			strValue = ""+MainCameraComponent.fCameraFocusH;
			break;
		case 4:
			strName = "fTouchZoomSense";
			if(nMode == 1) {
				MainCameraComponent.fTouchZoomSense += 1.0f*fDebugParamChangeRate;
			} else if(nMode == 2) {
				MainCameraComponent.fTouchZoomSense -= 1.0f*fDebugParamChangeRate;
			}
			strValue = ""+MainCameraComponent.fTouchZoomSense;
			break;
		case 5:
			strName = "fCameraZoomSpeed";
			if(nMode == 1) {
				MainCameraComponent.fCameraZoomSpeed += 0.1f*fDebugParamChangeRate;
			} else if(nMode == 2) {
				MainCameraComponent.fCameraZoomSpeed -= 0.1f*fDebugParamChangeRate;
			}
			strValue = ""+MainCameraComponent.fCameraZoomSpeed;
			break;
		case 6:
			strName = "fingerDragAmendY";
			if(nMode == 1) {
				BattleFieldComponent.fingerDragAmendY += 0.01f*fDebugParamChangeRate;
			} else if(nMode == 2) {
				BattleFieldComponent.fingerDragAmendY -= 0.01f*fDebugParamChangeRate;
			}
			strValue = ""+BattleFieldComponent.fingerDragAmendY;
			break;
		default:
			strName = "err";
			strValue = "err";
			break;
		}
		LabelDebugParamName.text = strName;
		LabelDebugParamValue.text = strValue;
	}
	// デバッグ用各種パラメータ変更メニュー デバッグパラメータを切り替える
	private void ToggleDebugParam() {
		// Wraps from 6 back to 0, matching cases 0–6 of SetDebugParam.
		nCurrentDebugParamID = (nCurrentDebugParamID + 1) % 7;
		// パラメータ表示を更新
		SetDebugParam(0);
	}
	// デバッグ用各種パラメータ変更UP
	private void DebugParamUp() {
		// パラメータ表示を更新
		SetDebugParam(1);
	}
	// デバッグ用各種パラメータ変更DOWN
	private void DebugParamDown() {
		// パラメータ表示を更新
		SetDebugParam(2);
	}

	// Never End モードをオンオフ
	private void ToggleNeverEndMode() {
		bDebugNeverEnd = !bDebugNeverEnd;
		if(bDebugNeverEnd) {
			LabelDebugNeverEnd.text = "NeverEnd ON";
		} else {
			LabelDebugNeverEnd.text = "NeverEnd OFF";
		}
	}

	// Rapid モードをオンオフ
	private void ToggleRapidMode() {
		bDebugRapid = !bDebugRapid;
		if(bDebugRapid) {
			LabelDebugRapidMode.text = "RAPID ON";
		} else {
			LabelDebugRapidMode.text = "RAPID OFF";
		}
	}

	// バトル勝ち負けを速くする
	private void DebugBattleEndSoon() {
		// With NeverEnd on the battle is pushed to a loss, otherwise to a win.
		if(bDebugNeverEnd) {
			BattleFlowComponent.DebugLoseSoon();
		} else {
			BattleFlowComponent.DebugWinSoon();
		}
	}

	// FPSを切り替える
	private void ToggleFPSMode() {
		// The counter is shown on the first press and stays shown; later presses only cycle the
		// target.
		if(!FpsCounterObject.activeInHierarchy) {
			FpsCounterObject.SetActive(true);
		}
		// nDebugFPSMode starts at 0, so the first press gives mode 1 (30 FPS), and further presses
		// go 20 → 60 → 30.
		nDebugFPSMode = (nDebugFPSMode + 1) % 3;
		if(nDebugFPSMode == 0) {
			LabelDebugFPSMode.text = "Target:60";
			Application.targetFrameRate = 60;
		} else if(nDebugFPSMode == 1) {
			LabelDebugFPSMode.text = "Target:30";
			Application.targetFrameRate = 30;
		} else {
			LabelDebugFPSMode.text = "Target:20";
			Application.targetFrameRate = 20;
		}
	}

	/******************/
}
