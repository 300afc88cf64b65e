/*
 * Drives the main scene camera as an orbit around a focus point. The camera's position comes from
 * a pitch (X angle), a yaw (Y angle), the distance fCameraLen and the height offset fCameraFocusH;
 * in battle and result modes an orthographic size sets the zoom. Each Init4 method first picks a
 * projection through SetMainCameraMode and then sets angles, distance and fog. InitParam reads the
 * mode, so the mode must be set before it runs. Start methods only set targets and flags, and each
 * UpdateCamera call eases the focus, move offset, angles and ortho size toward those targets and
 * rewrites the transform.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour {

	public GameObject MainFlowObject;

	private BattleFlow BattleFlowComponent;
	private BattleField BattleFieldComponent;


	// Use this for initialization
	private void Awake() {

		// Both components must be on MainFlowObject. They supply field coordinates, the map cursor
		// and unit positions to the focus and unit-zoom methods.
		this.BattleFlowComponent = this.MainFlowObject.GetComponent<BattleFlow>();
		this.BattleFieldComponent = this.MainFlowObject.GetComponent<BattleField>();

	}

	//---------------------------------------------------------
	private MAIN_CAMERA_MODE m_nMode;

	//---------------------------------- カメラ移動のパラメータ
	public float fCameraMoveRate  = 0.95f;
	/// <summary>
	/// True while a leftover offset from StartMoveCamera is still being eased to zero. While it is
	/// set, UpdateCamera puts the camera at the orbit position plus that offset instead of exactly
	/// on the orbit.
	/// </summary>
	public bool bCameraMoving;

	//---------------------------------- カメラ移動
	private Vector3 cameraMoveVec;

	//---------------------------------- カメラ角度制御パラメータ
	public float m_fCameraTurnRate_X = 0.95f;
	public float m_fCameraTurnRate_Y = 0.98f;
	
	//---------------------------------- カメラ制御
	private bool bCameraTurning_X;
	private float m_fCurrentTurnAngleX;		// 回転時の現在の角度
	private float m_fTargetTurnAngleX;		// 回転時の目標の角度
	/// <summary>
	/// Pitch for the normal view. InitParam sets it together with the raised-view pitch for each
	/// map, and StartTurnCameraAngX switches the target between the two.
	/// </summary>
	public float m_fTurnAngX_normal;
	private float m_fTurnAngX_upMode;
	private bool m_bCameraAngX_upMode;
	public UISprite TurnXButtonSprite;
	
	private bool bCameraTurning_Y;
	private float m_fCurrentTurnAngleY;		// 回転時の現在の角度
	private float m_fTargetTurnAngleY;		// 回転時の目標の角度

	//---------------------------------- カメラの手動移動のパラメータ
	private float minCameraLen = 0.1f;
	/// <summary>
	/// Clamp range for fCameraLen, applied only by BattleCameraZoomIn and BattleCameraZoomOut. The
	/// unit-zoom easing in UpdateCamera does not use it.
	/// </summary>
	private float maxCameraLen = 10f;

	public float fCameraManualMoveRate = 2f;

	//---------------------------------- カメラの位置と焦点のパラメータ
	public float fCameraLen;			// カメラの焦点からの長さ
	/// <summary>
	/// Distance saved by StartZoomInUnit and eased back to after EndZoomInUnit.
	/// m_fCameraOrthoSizeBack does the same for the orthographic size.
	/// </summary>
	private float fCameraLenBack;
	public float fCameraFocusH;			// 焦点の高さ
	private Vector3 posCameraFocus;		// 焦点の現在位置

	//---------------------------------- カメラズームのパラメータ
	public float fCameraZoomSpeed = 1f;

	/// <summary>
	/// Set by StartResetZoom so UpdateCamera eases the ortho size back to
	/// m_fCameraOrthoSizeDefault. Any manual zoom or unit zoom start clears it.
	/// </summary>
	private bool bCameraZooming;

	public bool bCameraZoomInUnit;
	public bool bCameraZoomOutUnit;

	/// <summary>
	/// Focus target for the unit zoom, read from the unit's position when the zoom starts or ends.
	/// </summary>
	private Vector3 posZoomUnit;

	//---------------------------------- カメラ – 指で拡縮への対応
	public float fTouchZoomSense = 16f;

	//---------------------------------- Ortho対応
	private bool m_bCameraModeOrtho;
	private float m_fCameraOrthoSize;
	private float m_fCameraOrthoSizeBack;

	/// <summary>
	/// Ortho size applied when battle or result mode is entered, and the target of the zoom reset.
	/// </summary>
	public float m_fCameraOrthoSizeDefault = 0.32f;
	public float fCameraZoomRate_OrthoSize = 0.97f;
	public float m_fCameraOrthoZoomSpeed = 0.1f;
	public float m_fCameraOrthoSizeMin = 0.1f;
	public float m_fCameraOrthoSizeMax = 1f;
	public float fCameraLenZoomUnit = 1f;
	public float fCameraOrthoSizeZoomUnit = 0.25f;

	public float fCameraZoomInUnitRate_Pos = 0.95f;
	public float fCameraZoomInUnitRate_Len = 0.99f;
	public float fCameraZoomInUnitRate_OrthoSize = 0.97f;

	public float fCameraZoomOutUnitRate_Pos = 0.95f;
	public float fCameraZoomOutUnitRate_Len = 0.99f;
	public float fCameraZoomOutUnitRate_OrthoSize = 0.99f;



	//---------------------------------- 操作系パラメータ
	private float flickSenseRate;



	//==========================================
	//---------------------------------- 初期化

	//______________________________________
	//
	// カメラパラメータの初期化
	//
	public void InitParam(float firstAngleY, bool bCameraUpMap) {

		// 移動のパラメータ
		bCameraMoving		= false;

		posCameraFocus		= new Vector3 (0, 0, 0);

		// 位置と焦点のパラメータ
		fCameraManualMoveRate = 0.03f;

		// 距離
		fCameraLen			= 3f;

		// 高さ
		if (bCameraUpMap) {
			m_fTurnAngX_normal = 58f;
			m_fTurnAngX_upMode = 74f;
		}
		else {
			m_fTurnAngX_normal = 30f;
			m_fTurnAngX_upMode = 48f;
		}
		
		// 角度制御パラメータ
		bCameraTurning_X	= false;
		m_bCameraAngX_upMode = false;
		// Targets start equal to the current angles, so UpdateCamera has nothing to turn until a
		// Start method changes them.
		m_fCurrentTurnAngleX = m_fTurnAngX_normal;
		m_fTargetTurnAngleX = m_fCurrentTurnAngleX;
		SetTurnXButtonDisp();

		bCameraTurning_Y	= false;
		m_fCurrentTurnAngleY = firstAngleY;
		m_fTargetTurnAngleY = m_fCurrentTurnAngleY;

		// Area map overrides pitch and distance only after the targets were copied, so
		// m_fTargetTurnAngleX keeps the normal pitch here.
		if (m_nMode == MAIN_CAMERA_MODE.areaMap) {
			m_fCurrentTurnAngleX = 25;
			m_fCurrentTurnAngleY = firstAngleY;
			fCameraLen		= 3.2f;
		}			
		
		// CalcCameraPos reads the angles from the transform, so they must be written before
		// SetCameraPos runs.
		camera.transform.localEulerAngles = new Vector3(m_fCurrentTurnAngleX, m_fCurrentTurnAngleY, 0);

		SetCameraPos();


		// 操作系パラメータ
		flickSenseRate		= this.MainFlowObject.GetComponent<MainFlow>().flickSenseRate;		// 操作に対するカメラ移動の倍率

		// Clears any unit zoom or zoom reset still pending from an earlier scene.
		bCameraZoomInUnit = false;
		bCameraZoomOutUnit = false;
		bCameraZooming = false;

	}

	//______________________________________
	//
	// タイトル用の初期化
	//
	public void Init4Title() {

		this.SetMainCameraMode(MAIN_CAMERA_MODE.areaMap);

		// Title places the camera directly instead of using the focus and orbit fields. A later
		// SetCameraPos would move it to the orbit position built from whatever focus and distance
		// are stored.
		camera.transform.localPosition = new Vector3(0f, 1.39f, -3.5f);
		camera.transform.localEulerAngles = new Vector3(20f, 0f, 0f);

		RenderSettings.fogStartDistance = 3.2f;
		RenderSettings.fogEndDistance = 5.5f;
	}
	
	//______________________________________
	//
	// バトル用の初期化
	//
	public void Init4Battle(MAP_ID nMapID) {

		this.SetMainCameraMode(MAIN_CAMERA_MODE.battle);

		float angY = MapModelTable.GetFirstAngY(nMapID);

		// For this battle the starting yaw is reduced by 90 degrees, the same step that
		// StartTurnCameraRight takes.
		if (BattleInfoTable.m_nCurrentBattleInfoID == Defs.BATTLEINFOID_CHALLENGE_55) {
			angY = angY - 90f;
		}
		// 大規模アップデートに伴い、ステージによってカメラ初期角度を変えます
		this.InitParam(angY, MapModelTable.IsCameraUpMap(nMapID));

		RenderSettings.fogStartDistance = 2.8f;
		RenderSettings.fogEndDistance = 4f;
	}
	
	//______________________________________
	//
	// エリア用の初期化
	//
	public void Init4AreaMap() {

		this.SetMainCameraMode(MAIN_CAMERA_MODE.areaMap);

		// 大規模アップデートに伴い、カメラ初期角度調整
		this.InitParam(340, false);

		RenderSettings.fogStartDistance = 2.8f;
		RenderSettings.fogEndDistance = 4f;
	}
	
	//______________________________________
	//
	// 勝敗結果用の初期化
	//
	public void Init4Result() {

		this.SetMainCameraMode(MAIN_CAMERA_MODE.result);

		camera.transform.localEulerAngles = Vector3.zero;
		camera.transform.localPosition = Vector3.zero;

		RenderSettings.fogStartDistance = 2.8f;
		RenderSettings.fogEndDistance = 4f;
	}
	
	//______________________________________
	//
	// mainCameraのmodeを設定する
	//
	public void SetMainCameraMode(MAIN_CAMERA_MODE mode) {
		m_nMode = mode;

		switch (mode) {
			case MAIN_CAMERA_MODE.battle:				// バトル用
			case MAIN_CAMERA_MODE.result:				// 勝敗結果用
				m_fCameraOrthoSize = m_fCameraOrthoSizeDefault;
				camera.orthographic = true;
				camera.orthographicSize = m_fCameraOrthoSize;
				// A negative near plane lets the orthographic camera also draw objects behind its
				// own position, so moving it along the orbit does not clip the field.
				camera.nearClipPlane = -100;
				camera.farClipPlane = 100;
				break;

			case MAIN_CAMERA_MODE.areaMap:				// エリアマップ用
				camera.orthographic = false;
				camera.fieldOfView = 14f;
				camera.nearClipPlane = 0.01f;
				camera.farClipPlane = 100;
				break;
		}
		// Cached so other methods can check the projection cheaply. A mode outside these cases
		// keeps the previous projection.
		m_bCameraModeOrtho = camera.orthographic;
	}

	//---------------------------------- 
	// 角度の取得
	public float GetCameraAngY() { return m_fCurrentTurnAngleY; }
		
	//---------------------------------- 
	// 焦点位置の指定
	public void SetCameraFocus(Vector3 pos) {
		// Only the focus changes here. The camera moves when SetCameraPos, MoveCamera or
		// StartMoveCamera is called, or when UpdateCamera repositions it.
		posCameraFocus = pos;
	}

	// マス座標を指定して焦点を指定する
	public void SetCameraFocusOnMap(int x, int z) {
		this.SetCameraFocus( this.BattleFieldComponent.GetFieldPos(x, z) );
	}

	// カーソルの場所を焦点にする
	public void SetCameraFocusOnCursor() {
		this.SetCameraFocusOnMap( this.BattleFieldComponent.nMapCursorX, this.BattleFieldComponent.nMapCursorZ );
	}

	//---------------------------------- 
	// 位置計算
	private Vector3 CalcCameraPos() {
		Vector3 pos;

		// Spherical placement behind the focus. Example: focus at origin, fCameraFocusH 0, length
		// 3, pitch 30, yaw 0 gives x = 0, y = 3·sin30 = 1.5, z = −3·cos30 ≈ −2.6.
		pos.x = posCameraFocus.x - fCameraLen * Mathf.Cos( Mathf.Deg2Rad * camera.transform.localEulerAngles.x ) * Mathf.Sin( Mathf.Deg2Rad * camera.transform.localEulerAngles.y );
		pos.y = posCameraFocus.y + fCameraLen * Mathf.Sin( Mathf.Deg2Rad * camera.transform.localEulerAngles.x ) + fCameraFocusH;
		pos.z = posCameraFocus.z - fCameraLen * Mathf.Cos( Mathf.Deg2Rad * camera.transform.localEulerAngles.x ) * Mathf.Cos( Mathf.Deg2Rad * camera.transform.localEulerAngles.y );

		return pos;
	}
		

	//---------------------------------- 
	// カメラの位置決定
	public void SetCameraPos() {
		if (m_bCameraModeOrtho) {
			camera.orthographicSize = m_fCameraOrthoSize;
		}
		camera.transform.localPosition = CalcCameraPos();
	}

	//---------------------------------- 

	// 移動(引数はfocusをカーソルにあわせることするか)
	public void StartMoveCamera(bool bFocusOnCursor) {
		if (bFocusOnCursor) {
			this.SetCameraFocusOnCursor();
		}

		// The offset is old position minus new orbit position, so the camera first stays where it
		// is. UpdateCamera then shrinks the offset, which slides the camera to the new focus
		// instead of jumping.
		cameraMoveVec = camera.transform.localPosition - CalcCameraPos();
		bCameraMoving = true;
	}

	// 移動を即終了
	public void ForceEndMoveCamera() {
		bCameraMoving = false;
	}

	// 移動（その場）
	public void MoveCamera(float dx, float dy) {
		Vector3 vec;
		Quaternion quat;
		
		float fDeltaTime = Time.deltaTime;
		
		// Scaled by frame time, so speed does not depend on frame rate. Example: dx 10, rate 0.03,
		// deltaTime 1/60 and flickSenseRate 1 move the focus 0.005 units.
		vec = new Vector3(dx * fCameraManualMoveRate * fDeltaTime * flickSenseRate, 0, dy * fCameraManualMoveRate * fDeltaTime * flickSenseRate);
		
		// Rotating by yaw makes dy move the focus along the camera's ground-plane viewing
		// direction and dx move it sideways.
		quat = Quaternion.AngleAxis(camera.transform.localEulerAngles.y, Vector3.up);
		posCameraFocus += quat * vec;
		
		SetCameraPos();
	}


	//---------------------------------- 
	// 現在カメラの角度を変更しているか返す
	public bool IsTurningY() { return bCameraTurning_Y; }

	//---------------------------------- 左にカメラを回転開始
	public void StartTurnCameraLeft() {
		bCameraTurning_Y = true;
		// Adds to the target, not the current angle, so two presses mid-turn aim 180 degrees away.
		// The target may pass 360 until the turn ends and UpdateCamera reloads it from the
		// transform.
		m_fTargetTurnAngleY = m_fTargetTurnAngleY + 90;
	}
	
	//---------------------------------- 右にカメラを回転開始
	public void StartTurnCameraRight() {
		bCameraTurning_Y = true;
		m_fTargetTurnAngleY = m_fTargetTurnAngleY - 90;
	}

	//---------------------------------- カメラのX軸回転に関するUI
	public void SetTurnXButtonDisp() {
		if (m_bCameraAngX_upMode) {
			TurnXButtonSprite.spriteName = "07_h_down";
		}
		else {
			TurnXButtonSprite.spriteName = "07_h_up";
		}
	}
	/// <summary>
	/// Returns to the normal pitch by toggling, and only when the raised view is on.
	/// </summary>
	public void ResetCameraAngX() {
		if (m_bCameraAngX_upMode) {
			StartTurnCameraAngX();
		}
	}

	//---------------------------------- 
	// カメラの角度調整
	public void StartTurnCameraAngX() {
		if (m_bCameraAngX_upMode) {
			m_fTargetTurnAngleX = m_fTurnAngX_normal;
		}
		else {
			m_fTargetTurnAngleX = m_fTurnAngX_upMode;
		}
		
		// The flag flips after the target is chosen, so the button sprite set below shows the
		// action that the next press will take.
		m_bCameraAngX_upMode = !m_bCameraAngX_upMode;

		bCameraTurning_X = true;

		SetTurnXButtonDisp();
	}

	//---------------------------------- 
	// ユニット状態確認用

	// ズームイン開始
	public void StartZoomInUnit(int zoomInUnitOffs) {
		// Cancels a zoom reset so the two easings do not both drive the ortho size.
		bCameraZooming = false;
		if (m_bCameraModeOrtho) {
			m_fCameraOrthoSizeBack = m_fCameraOrthoSize;
		}
		// Backups are taken only here, so EndZoomInUnit restores the values from the latest
		// StartZoomInUnit. The index must be valid in UnitDataArray.
		fCameraLenBack = fCameraLen;
		posZoomUnit = this.BattleFlowComponent.UnitDataArray[zoomInUnitOffs].GetUnitPos();
		
		bCameraZoomInUnit = true;
		bCameraZoomOutUnit = false;
	}
	
	//---------------------------------- 
	// ズームアウト開始（元に戻る）
	public void EndZoomInUnit(int zoomOutUnitOffs) {
		bCameraZooming = false;
		posZoomUnit = this.BattleFlowComponent.UnitDataArray[zoomOutUnitOffs].GetUnitPos();

		bCameraZoomOutUnit = true;
		bCameraZoomInUnit = false;
	}
	
	//---------------------------------- 
	// ズームイン
	public void BattleCameraZoomIn() {
		bCameraZooming = false;
		
		if (m_bCameraModeOrtho) {
			// A smaller ortho size shows less of the field, which zooms in. fCameraLen shrinks
			// too, so perspective modes zoom as well. Example: speed 0.1 at 60 fps lowers the size
			// by about 0.0017 per call, down to m_fCameraOrthoSizeMin.
			m_fCameraOrthoSize -= m_fCameraOrthoZoomSpeed * Time.deltaTime;
			if (m_fCameraOrthoSize < m_fCameraOrthoSizeMin) m_fCameraOrthoSize = m_fCameraOrthoSizeMin;
		}
		
		fCameraLen -= fCameraZoomSpeed * Time.deltaTime;
		if (fCameraLen < minCameraLen) fCameraLen = minCameraLen;
		
		SetCameraPos();
	}
	
	//---------------------------------- 
	// ズームアウト
	public void BattleCameraZoomOut() {
		bCameraZooming = false;
		
		if (m_bCameraModeOrtho) {
			m_fCameraOrthoSize += m_fCameraOrthoZoomSpeed * Time.deltaTime;
			if (m_fCameraOrthoSize > m_fCameraOrthoSizeMax) m_fCameraOrthoSize = m_fCameraOrthoSizeMax;
		}
		
		fCameraLen += fCameraZoomSpeed * Time.deltaTime;
		if (fCameraLen > maxCameraLen) fCameraLen = maxCameraLen;
		
		SetCameraPos();
	}

	//---------------------------------- 
	// カメラズームのリセット
	public void StartResetZoom() {
		bCameraZooming = true;
	}
	
	//______________________________________
	// メインループ

	public void UpdateCamera() {
		bool bEnd;

		//---------------------------------- ユニット状態確認中
		if (bCameraZoomInUnit) {
			// bEnd keeps the flag from the focus step, because the flag is read again after the
			// size or distance step below. The zoom stops only when both steps report done.
			posCameraFocus = EtcFunc.SmoothVector3(posCameraFocus, posZoomUnit, fCameraZoomInUnitRate_Pos, 0.002f);
			bEnd = EtcFunc.bSmoothFloatEnd;
			if (m_bCameraModeOrtho) {
				m_fCameraOrthoSize = EtcFunc.SmoothFloat(m_fCameraOrthoSize, fCameraOrthoSizeZoomUnit, fCameraZoomInUnitRate_OrthoSize, 0.001f);
			}
			else {
				fCameraLen = EtcFunc.SmoothFloat(fCameraLen, fCameraLenZoomUnit, fCameraZoomInUnitRate_Len, 0.002f);
			}
			if (bEnd) {
				if (EtcFunc.bSmoothFloatEnd) {
					bCameraZoomInUnit = false;
				}
			}
			SetCameraPos();
		}
		else if (bCameraZoomOutUnit) {
			// Same as zoom-in, but the size or distance eases back to the saved value. The focus
			// stays on the unit instead of returning to the earlier focus.
			posCameraFocus = EtcFunc.SmoothVector3(posCameraFocus, posZoomUnit, fCameraZoomOutUnitRate_Pos, 0.001f);
			bEnd = EtcFunc.bSmoothFloatEnd;

			if (m_bCameraModeOrtho) {
				m_fCameraOrthoSize = EtcFunc.SmoothFloat(m_fCameraOrthoSize, m_fCameraOrthoSizeBack, fCameraZoomOutUnitRate_OrthoSize, 0.001f);
			}
			else {
				fCameraLen = EtcFunc.SmoothFloat(fCameraLen, fCameraLenBack, fCameraZoomOutUnitRate_Len, 0.001f);
			}
			if (bEnd) {
				if (EtcFunc.bSmoothFloatEnd) {
					bCameraZoomOutUnit = false;
				}
			}
			SetCameraPos();
		}
		
		//---------------------------------- カメラの移動ベクトルが消えるようにする
		if (bCameraMoving) {
			Vector3 vZero = Vector3.zero;
			// The offset decays on each call. Once it ends, the camera sits exactly on the orbit
			// around the current focus.
			cameraMoveVec = EtcFunc.SmoothVector3(cameraMoveVec, vZero, fCameraMoveRate, 0.001f);
			
			if (EtcFunc.bSmoothFloatEnd) bCameraMoving = false;
			camera.transform.localPosition = CalcCameraPos() + cameraMoveVec;
		}
		
		//---------------------------------- 角度
		if (bCameraTurning_X) {
			m_fCurrentTurnAngleX = EtcFunc.SmoothFloat(m_fCurrentTurnAngleX, m_fTargetTurnAngleX, m_fCameraTurnRate_X, 0.001f);
			camera.transform.SetLocalEulerAnglesX(m_fCurrentTurnAngleX);
			
			if (EtcFunc.bSmoothFloatEnd) {
				bCameraTurning_X = false;
				
				// 端数を消す（何回も回ると delta=0 でない値になっちゃう）
				m_fCurrentTurnAngleX = camera.transform.localEulerAngles.x;
				m_fTargetTurnAngleX = m_fCurrentTurnAngleX;
			}
			// 移動中
			if (bCameraMoving) camera.transform.localPosition = CalcCameraPos() + cameraMoveVec;
			else SetCameraPos();
		}
		// Yaw turns the same way as pitch. Both keep the move offset while bCameraMoving, so a
		// turn during a slide does not snap the camera.
		if (bCameraTurning_Y) {
			m_fCurrentTurnAngleY = EtcFunc.SmoothFloat(m_fCurrentTurnAngleY, m_fTargetTurnAngleY, m_fCameraTurnRate_Y, 0.001f);
			camera.transform.SetLocalEulerAnglesY(m_fCurrentTurnAngleY);
			
			if (EtcFunc.bSmoothFloatEnd) {
				bCameraTurning_Y = false;
				
				// 端数を消す（何回も回ると delta=0 でない値になっちゃう）
				m_fCurrentTurnAngleY = camera.transform.localEulerAngles.y;
				m_fTargetTurnAngleY = m_fCurrentTurnAngleY;
			}
			// 移動中
			if (bCameraMoving) camera.transform.localPosition = CalcCameraPos() + cameraMoveVec;
			else SetCameraPos();
		}
		
		//---------------------------------- 拡大・縮小
		if (bCameraZooming) {
			// 段階的に拡大率アップ
			m_fCameraOrthoSize = EtcFunc.SmoothFloat(m_fCameraOrthoSize, m_fCameraOrthoSizeDefault, fCameraZoomRate_OrthoSize, 0.001f);
			if (EtcFunc.bSmoothFloatEnd) bCameraZooming = false;
			
			// 移動中
			if (bCameraMoving) {
				// SetCameraPos would drop the move offset, so the ortho size is applied here by
				// hand. In perspective mode Unity ignores orthographicSize.
				camera.transform.localPosition = CalcCameraPos() + cameraMoveVec;
				camera.orthographicSize = m_fCameraOrthoSize;
			}
			else {
				SetCameraPos();
			}
		}
		// Checked on every call in every mode. Holding a key zooms continuously and also cancels a
		// running zoom reset.
		if (Input.GetKey(KeyCode.UpArrow)) {		// 十字キーで開発時に拡大縮小
			BattleCameraZoomIn();
		}
		if (Input.GetKey(KeyCode.DownArrow)) {
			BattleCameraZoomOut();
		}
	}

}
