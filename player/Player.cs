// The short example that does Unity's part: it builds the scene (Scene.Build), runs frames of 1/60 s and
// turns typed commands, one a line, into what a finger on the screen would do:
//   wait N | send OBJ METHOD [ARG] | tap OBJ | click | key NAME | show | quit
// show prints the labels and sprites that hold something, with a sprite's colour where it is not white.
using System;
using System.IO;
using UnityEngine;

public class Player
{
	readonly TextWriter m_Out;
	public bool m_bQuit;

	public Player(TextWriter output)
	{
		m_Out = output;
		Application.s_bQuit = false;
		Scene.Build();
	}

	public static int Main(string[] args)
	{
		Player p = new Player(Console.Out);
		string line;
		while (!p.m_bQuit && (line = Console.ReadLine()) != null)
			p.Command(line);
		if (!p.m_bQuit) p.Quit();
		return 0;
	}

	public void Frame()
	{
		if (m_bQuit) return;
		Time.time += Time.deltaTime;
		Behaviour.RunFrame();
		for (int i = 0; i < 3; ++i) { Input.s_bButtonDown[i] = false; Input.s_bButtonUp[i] = false; }
		Input.s_Key = KeyCode.None;
		if (Application.s_bQuit) Quit();
	}

	public void Wait(int frames)
	{
		for (int i = 0; i < frames && !m_bQuit; ++i) Frame();
	}

	public void Quit()
	{
		if (m_bQuit) return;
		Behaviour.Broadcast("OnApplicationQuit", null);
		m_bQuit = true;
	}

	// The live object of that name or path end, an active one first; "NAME#N" is the Nth of them
	// (copies made by Instantiate share one name).
	public static GameObject Find(string name)
	{
		int nth = -1, hash = name.LastIndexOf('#');
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth)) name = name.Substring(0, hash);
		GameObject found = null;
		foreach (GameObject go in GameObject.All())
		{
			if (go.name != name && !("/" + go.Path()).EndsWith("/" + name)) continue;
			if (nth > 0) { --nth; continue; }
			if (nth == 0 || go.activeInHierarchy) return go;
			if (found == null) found = go;
		}
		return found;
	}

	public void Command(string line)
	{
		string[] w = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		GameObject go;
		switch (w[0])
		{
		case "wait":
			Wait(w.Length > 1 ? int.Parse(w[1]) : 1);
			break;
		case "send":
			go = w.Length > 2 ? Find(w[1]) : null;
			if (go == null) { m_Out.WriteLine("no object " + (w.Length > 1 ? w[1] : "")); break; }
			// The pressed button itself is a scene object that no script names: made the first time. Without
			// one, OBJ is the button and sends its message to itself (UIButtonMessage with no target).
			go.SendMessage(w[2], w.Length > 3 ? Find(w[3]) ?? GameObject.Find(w[3]) : go);
			break;
		case "tap":
			go = w.Length > 1 ? Find(w[1]) : null;
			if (go == null) { m_Out.WriteLine("no object " + (w.Length > 1 ? w[1] : "")); break; }
			Touch(go);
			break;
		case "click":
			Touch(null);
			break;
		case "key":
			KeyCode key;
			if (w.Length < 2 || !Enum.TryParse(w[1], out key)) { m_Out.WriteLine("no key " + (w.Length > 1 ? w[1] : "")); break; }
			Input.s_Key = key;
			Frame();
			break;
		case "show":
			Show();
			break;
		case "quit":
			Quit();
			break;
		default:
			m_Out.WriteLine("no command " + w[0]);
			break;
		}
	}

	// The finger goes down on the object for one frame and up on the next; without one, where it was.
	void Touch(GameObject go)
	{
		Input.s_FingerObject = go;
		// The screen point through the camera that sees it: the main camera for the 3D field's layers, else NGUI's.
		if (go != null) Input.mousePosition = (Physics.LayerOf(go) != 0 ? Camera.main : GameObject.Find("NGUI2CameraObject").GetComponent<Camera>()).WorldToScreenPoint(go.transform.position);
		Input.s_bButton[0] = true;
		Input.s_bButtonDown[0] = true;
		Frame();
		Input.s_bButton[0] = false;
		Input.s_bButtonUp[0] = true;
		Frame();
		Input.s_FingerObject = null;
	}

	// Prints the screen in the order of the hierarchy. Objects that share a path (copies made by
	// Instantiate) are told apart by "#N", as send and tap take them.
	public void Show()
	{
		System.Collections.Generic.Dictionary<string, int> count = new System.Collections.Generic.Dictionary<string, int>();
		System.Collections.Generic.Dictionary<GameObject, int> index = new System.Collections.Generic.Dictionary<GameObject, int>();
		foreach (GameObject go in GameObject.All())
		{
			int n;
			count.TryGetValue(go.Path(), out n);
			count[go.Path()] = n + 1;
			index[go] = n;
		}
		foreach (GameObject go in GameObject.All())
			if (go.transform.parent == null) Show(go, count, index);
	}

	void Show(GameObject go, System.Collections.Generic.Dictionary<string, int> count, System.Collections.Generic.Dictionary<GameObject, int> index)
	{
		if (!go.activeInHierarchy) return;
		UIWidget wd = go.FindComponent<UIWidget>();
		if (wd != null && wd.enabled)
		{
			string path = go.Path() + (count[go.Path()] > 1 ? "#" + index[go] : "");
			UILabel label = wd as UILabel;
			if (label != null && label.text != "") m_Out.WriteLine(path + ": " + label.text.Replace("\n", "\\n"));
			UISprite sprite = wd as UISprite;
			if (sprite != null && sprite.spriteName != "") m_Out.WriteLine(path + " [" + sprite.spriteName + "]" + (sprite.color.Equals(Color.white) ? "" : " " + sprite.color));
		}
		foreach (Transform t in go.transform) Show(t.gameObject, count, index);
	}
}
