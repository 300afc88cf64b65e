// Runs the game through the player's own scene setup, in a folder of its own, and returns what it prints.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Run
{
	// The commands from the start to the menu, and from the menu to the first tutorial battle.
	public const string Menu = "wait 300\nsend TitleTopObj PushTitleStart\nwait 10";
	public const string ToTutorialBattle = "send TitleTopObj ReleaseTitleTopButton ButtonGame\nwait 30\nsend prefabAreaButton(Clone)#0 ReleaseButton\n" +
		"send AreaSelectObj PushOK\nwait 100\nsend MapSelectMarker2(Clone)#0 Select\nclick\nwait 60\nsend MapExpObj PushOK\nwait 300";

	public readonly Player m_Player;
	readonly StringWriter m_Out = new StringWriter();
	public readonly string m_strDir;

	// The game starts in the language LANG gives, English unless a test asks for another.
	public Run(string dir = null, string lang = "en_US.UTF-8")
	{
		Environment.SetEnvironmentVariable("LANG", lang);
		m_strDir = dir ?? Directory.CreateTempSubdirectory("game").FullName;
		Application.persistentDataPath = m_strDir;
		Console.SetOut(m_Out);
		UnityEngine.Random.seed = 1;
		Time.timeScale = 1f;	// a new start of the program (a pause window left open stopped it)
		m_Player = new Player(m_Out);
	}

	// A new game, on the menu.
	public static Run AtMenu()
	{
		Run run = new Run();
		run.Do(Menu);
		return run;
	}

	// Runs the commands (one a line) and returns what was printed while they ran.
	public string Do(string commands)
	{
		int start = m_Out.GetStringBuilder().Length;
		foreach (string line in commands.Split('\n')) m_Player.Command(line);
		return m_Out.ToString().Substring(start);
	}
}
