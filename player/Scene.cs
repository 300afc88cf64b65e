// The player's part of the scene: what Unity's scene file said and no script does. It makes the root
// object MainFlowObject with MainFlow, registers the scene-wide objects, and says:
// - the scene objects that a script names differently: BattleFlow.UnitSelectWin is MainFlow.UnitSelectObj;
//   UnitWin (UnitSelectHandler, UnitInfoHandler) is MainFlow.UnitWinObj; MapSelectHandler.ExpWinObj is
//   MainFlow.MapExpObj; BattleField.ModelRoot is BattleFlow.ModelRoot; and the one object that two
//   scripts name alike but are two: BattleFlow.ResultObj (the win/lose banner) is not MainFlow.ResultObj;
// - the game-script fields that no script assigns: BattleWinHandler's HP and damage controllers;
// - the components nothing asks for but whose Update/OnGUI the game waits on: FadeInOut on the root,
//   TurnMsgHandler on BattleFlow.TurnMsgObject; and the button message of BattleFlow.HitObjectMap, the
//   battle's full-screen touch catcher (FieldPress: a finger down sends StartMouseCheck);
// - which of a window's objects sit under one of its pages, so that the page hides them: a field named
//   after a GameObject field "<Name>Obj" ("ExpWinLabel_title" after "ExpWinObj", "LabelBeginnerWin" after
//   "BeginnerWinObj") sits under it, and s_Under names the others (TitleTopObj sits under MainFlow's title
//   panel); BattleFlow's windows (s_BattlePanel, the turn banner among them, whose letters MainFlow.Start
//   switches on through the panel) sit under MainFlow.GameObject_PanelBattle, and the camera's tilt button
//   sprite (MainCamera.TurnXButtonSprite) under BattleFlow.TurnButtonObject; the result
//   screen's full-gem window (ResultHandler.GemMessage2Obj) sits beside its gem window, not under it;
// - what a prefab showed that no script sets: the prize slot's hundreds digit (PrizeObjController "num_3")
//   is a 1; s_Art names the objects whose art only the prefab gave, which scripts switch on and off or
//   colour: a blank placeholder sprite named after the object, or the label's text;
// - the places of the squad select's two windows (LeftWin, RightWin), apart; the NGUI cameras are orthographic,
//   and the squad select stands under NGUI's root, which scales a pixel of the 960-high screen to 1/480 unit;
// - the layers the prefabs gave the touchable objects (map hit cubes 9, unit hits 12, fingers 8).
using System.Reflection;
using UnityEngine;

public static class Scene
{
	// Window type, the field of the page, the fields of the objects under it.
	static readonly string[,] s_Under = {
		{ "MainFlow", "GameObject_PanelTitle", "TitleTopObj" },
		{ "TitleTopHandler", "TitlePageObj", "LabelStart LabelVersion TitleSprite" },
		{ "TitleTopHandler", "MenuPageObj", "Label_mt Label_m1 Label_m2 Label_m3 Label_m4 Label_m5 Label_m6" },
		{ "TitleTopHandler", "OptionPageObj", "Label_st Label_s1 Label_s2 Label_s3 Label_s4 Label_s5" },
		{ "TitleTopHandler", "UpdateWinObj", "UpdateWinLabel" },
		{ "AreaSelectHandler", "ExpWinButton_OK", "ExpWinLabel_OK" },
		{ "MapExpWin", "LevelButtonObj_T", "LevelButton_T1 LevelButton_T2 LevelButton_T3 LabelLBtn_T1 LabelLBtn_T2 LabelLBtn_T3" },
		{ "MapExpWin", "LevelButtonObj_N", "NormalButton ChallengeButton ChallengeLevelTitle ChallengeLevelNum BeginnerButton LabelLBtn_N LabelLBtn_C LabelLBtn_B" },
		{ "DebugHandler", "DebugButtons", "LabelDebugNeverEnd LabelDebugRapidMode LabelDebugFPSMode" },
		{ "DebugHandler", "DebugParamButtons", "LabelDebugParamName LabelDebugParamValue" },
		{ "MapSelectHandler", "LowBanner_pelrolia", "LabelBanner_pelrolia" },
		{ "MapSelectHandler", "LowBanner_recommend", "LabelBanner_recommend" },
		{ "MapSelectHandler", "LowBanner_review", "LabelBanner_review" },
		{ "MapSelectHandler", "LowBanner_sns", "LabelBanner_sns" },
		{ "MapSelectMarker2", "Stars", "StarObj_1 StarObj_2 StarObj_3 StarObj_4 StarObj_5 StarObj_6" },
		{ "UnitSelectHandler", "EnemyInfoWin", "labelEnemyUnitTitle" },
		{ "UnitSelectHandler", "SallyWarningWin", "LabelSallyWarning" },
		{ "StatusWinHandler", "SW_UnitSpriteObj", "SW_CharaSprite SW_StatusSprite SW_LevelNum_0 SW_LevelNum_1" },
		{ "StatusWinHandler", "SW_PageHP", "SW_HPNumSprite_C1 SW_HPNumSprite_C2 SW_HPNumSprite_C3 SW_HPNumSprite_M1 SW_HPNumSprite_M2 SW_HPNumSprite_M3 SW_HPHideBar SW_AttrSprite SW_AttackTypeSprite SW_AttackNumSprite SW_ReachNumSprite SW_MoveNumSprite SW_GenderSprite" },
		{ "StatusWinHandler", "SW_PageATDF", "SW_LabelAT SW_ATParam SW_ATNumSprite_1 SW_ATNumSprite_2 SW_ATNumSprite_3 SW_ATAMObj SW_LabelDF SW_DFParam SW_DFNumSprite_1 SW_DFNumSprite_2 SW_DFNumSprite_3 SW_DFAMObj" },
		{ "StatusWinHandler", "SW_PageStatus", "SW_LabelStatus SW_LabelStatusTurn" },
		{ "StatusWinHandler", "SW_PageExp", "SW_OccupyNumObj SW_RareRankObj SW_LabelExp" },
		{ "StatusWinHandler", "SW_OccupyNumObj", "SW_LabelOccupy SW_OccupyParam SW_OccupyNGLabel" },
		{ "StatusWinHandler", "SW_OccupyParam", "SW_OccupyNumSprite_1 SW_OccupyNumSprite_2 SW_OccupyNumSprite_3 SW_OccupyNumSprite_p" },
		{ "StatusWinHandler", "SW_RareRankObj", "SW_LabelRareRank" },
		{ "StatusWinHandler", "SW_PageSlime", "SW_SlimeSprite SW_LabelSlimeExp" },
		{ "ResultHandler", "PrizeMessageObj", "LabelMessage" },
		{ "ResultHandler", "LevelUpObj", "NextButtonObj SNSButtonObj" },
		{ "ResultHandler", "GemMessage2Obj", "GemMessage2Title GemMessage2Exp GemMessage2Exp2 GemMessage2Sprite" },
		{ "MapExpWin", "ChallengeWin", "LevelButton_C1 LevelButton_C2 LevelButton_C3 LevelButton_C4 LevelButton_C5 LabelCleared_Lv1 LabelCleared_Lv2 LabelCleared_Lv3 LabelCleared_Lv4 LabelCleared_Lv5 ChallengeWinTitle LabelChWinTitle" },
		{ "InfoWinHandler", "RecommendAppObject", "Label_app" },
		{ "UnitWinHandler", "OccupyRestObj", "LabelOccupyTitle" },
		{ "UnitWinHandler", "ButtonExitUnit", "ButtonLabelRelease" },
		{ "UnitWinHandler", "ButtonChangeInfo", "ButtonLabelPage" },
		{ "UnitWinHandler", "ButtonDrop", "ButtonLabelDrop" },
		{ "UnitWinHandler", "ButtonItem", "ButtonLabelItem" },
		{ "UnitWinHandler", "ButtonClose", "ButtonLabelClose" },
		{ "UnitWinHandler", "ButtonJoinOK", "ButtonLabelJoinOK" },
		{ "UnitWinHandler", "ButtonJoinNG", "ButtonLabelJoinNG" },
		{ "UnitWinHandler2", "VariationButtonObj", "LabelVariation" },
		{ "ShopHandler", "RestoreButton_s", "ItemTitle_res" },
		{ "ShopHandler", "RestoreButton_x", "ItemTitle_x_res" },
	};

	// Window type, its objects (a field, else the child of that path), the labels' text ("" for sprites).
	static readonly string[,] s_Art = {
		{ "MainFlow", "DummyAdBanner", "" },
		{ "MapSelectMarker2", "StarObj_1 StarObj_2 StarObj_3 StarObj_4 StarObj_5 StarObj_6", "" },
		{ "AreaButtonHandler", "SpriteCleared", "" },
		{ "MapExpWin", "LabelCleared_Lv1 LabelCleared_Lv2 LabelCleared_Lv3 LabelCleared_Lv4 LabelCleared_Lv5", "CLEAR" },
		{ "BattleFlow", "ResultObj_win ResultObj_lose", "" },
		{ "UnitBlockHandler", "SpriteTired SpriteMax", "" },
		{ "UnitCollectionBlock", "LabelQ", "?" },
		{ "GemButtonHandler", "num/num_s", "" },
	};

	// BattleFlow's windows, which sit under MainFlow's battle panel.
	const string s_BattlePanel = "ConvWin StatusWin BattleWin TurnButtonObject ResultObj OccupyResultObj TurnMsgObject ActionButtonObject PauseWin BattleMesWin BattleConfirmWin TutorialWin HitObjectMap";

	public static MainFlow Build()
	{
		GameObject.ResetScene();
		PlayerPrefs.Reload();
		Physics.s_NameLayers.Clear();
		Physics.s_NameLayers["HC_"] = 9;
		Physics.s_NameLayers["UH_"] = 12;
		Physics.s_NameLayers["Finger"] = 8;

		GameObject root = GameObject.Register("MainFlowObject");
		foreach (FieldInfo f in typeof(MainFlow).GetFields(BindingFlags.Public | BindingFlags.Instance))
			if (f.FieldType == typeof(GameObject)) GameObject.Register(f.Name);
		GameObject.Share("UnitSelectWin", GameObject.Registered("UnitSelectObj"));
		GameObject.Share("UnitWin", GameObject.Registered("UnitWinObj"));

		GameObject.Registered("NGUICameraObject").GetComponent<Camera>().orthographic = true;
		GameObject.Registered("NGUI2CameraObject").GetComponent<Camera>().orthographic = true;

		GameObject.s_OnAdd = OnAdd;
		root.AddComponent<FadeInOut>();
		return root.AddComponent<MainFlow>();
	}

	static GameObject FieldObject(Component c, string field)
	{
		object v = c.GetType().GetField(field).GetValue(c);
		return v is Component ? ((Component)v).gameObject : v as GameObject;
	}

	static void OnAdd(Component c)
	{
		BattleFlow bf = c as BattleFlow;
		if (bf != null)	// the battle's own win/lose banner, not MainFlow's result screen of the same name
			bf.ResultObj = bf.transform.Find("BattleResultObj").gameObject;
		FieldInfo[] fields = c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
		foreach (FieldInfo page in fields)
		{
			if (page.FieldType != typeof(GameObject) || !page.Name.EndsWith("Obj") || page.Name.Length < 6) continue;
			string prefix = page.Name.Substring(0, page.Name.Length - 3);
			foreach (FieldInfo f in fields)
			{
				if (f == page || !(f.Name.StartsWith(prefix) || f.Name.StartsWith("Label" + prefix)) || !(f.GetValue(c) is Object)) continue;
				GameObject go = FieldObject(c, f.Name);
				if (go != null && go.transform.parent == c.transform) go.transform.parent = FieldObject(c, page.Name).transform;
			}
		}
		for (int i = 0; i < s_Under.GetLength(0); ++i)
		{
			if (c.GetType().Name != s_Under[i, 0]) continue;
			Transform page = FieldObject(c, s_Under[i, 1]).transform;
			foreach (string f in s_Under[i, 2].Split(' ')) FieldObject(c, f).transform.parent = page;
		}
		for (int i = 0; i < s_Art.GetLength(0); ++i)
		{
			if (c.GetType().Name != s_Art[i, 0]) continue;
			foreach (string f in s_Art[i, 1].Split(' '))
			{
				GameObject go = c.GetType().GetField(f) != null ? FieldObject(c, f) : c.transform.Find(f).gameObject;
				if (s_Art[i, 2] != "") go.GetComponent<UILabel>().text = s_Art[i, 2];
				else go.GetComponent<UISprite>().spriteName = go.name;
			}
		}
		if (c is UnitSelectHandler)	// under NGUI's root; the squad's window on the left of the screen, the waiting slimes' on the right
		{
			c.transform.localScale = Vector3.one / 480f;
			((UnitSelectHandler)c).LeftWin.transform.localPosition = new Vector3(-250f, 0f, 0f);
			((UnitSelectHandler)c).RightWin.transform.localPosition = new Vector3(250f, 0f, 0f);
		}
		if (c is MapSelectHandler)
			((MapSelectHandler)c).ExpWinObj = GameObject.Registered("MapExpObj");
		if (bf != null)
		{
			bf.TurnMsgObject.GetComponent<TurnMsgHandler>();
			bf.HitObjectMap.AddComponent<FieldPress>();
			foreach (string f in s_BattlePanel.Split(' ')) FieldObject(bf, f).transform.parent = GameObject.Registered("GameObject_PanelBattle").transform;
		}
		if (c is BattleField)
		{
			Object.Destroy(((BattleField)c).ModelRoot);
			((BattleField)c).ModelRoot = c.gameObject.FindComponent<BattleFlow>().ModelRoot;
		}
		if (c is MainCamera)
			((MainCamera)c).TurnXButtonSprite.transform.parent = ((MainCamera)c).MainFlowObject.GetComponent<BattleFlow>().TurnButtonObject.transform;
		if (c is ResultHandler)
			((ResultHandler)c).GemMessage2Obj.transform.parent = c.transform;
		if (c is PrizeObjController)
			c.transform.Find("num_3").GetComponent<UISprite>().spriteName = EtcFunc.GetNumberSpriteName(1, NUMBER_TYPE.menu_32);
		BattleWinHandler bw = c as BattleWinHandler;
		if (bw != null)
		{
			bw.MyUnitHP = bw.transform.Find("MyUnitHP").GetComponent<BattleHPController>();
			bw.EnemyUnitHP = bw.transform.Find("EnemyUnitHP").GetComponent<BattleHPController>();
			bw.MyUnitDamage = bw.transform.Find("MyUnitDamage").GetComponent<BattleDamageController>();
			bw.EnemyUnitDamage = bw.transform.Find("EnemyUnitDamage").GetComponent<BattleDamageController>();
		}
	}
}

// The button message on BattleFlow.HitObjectMap, the battle's full-screen touch catcher behind the
// buttons: a finger going down on the field sends StartMouseCheck to MainFlowObject.
public class FieldPress : MonoBehaviour
{
	void Update()
	{
		if (Input.GetMouseButtonDown(0)) GameObject.Find("MainFlowObject").SendMessage("StartMouseCheck");
	}
}
