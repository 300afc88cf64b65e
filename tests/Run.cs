// Runs the game through the player's own scene setup, in a folder of its own, and returns what it prints.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Run
{
	public readonly Player m_Player;
	readonly StringWriter m_Out = new StringWriter();
	public readonly string m_strDir;

	public Run(string dir = null)
	{
		m_strDir = dir ?? Directory.CreateTempSubdirectory("game").FullName;
		Application.persistentDataPath = m_strDir;
		Console.SetOut(m_Out);
		UnityEngine.Random.seed = 1;
		Time.timeScale = 1f;	// a new start of the program (a pause window left open stopped it)
		m_Player = new Player(m_Out);
	}

	// Runs the commands (one a line) and returns what was printed while they ran.
	public string Do(string commands)
	{
		int start = m_Out.GetStringBuilder().Length;
		foreach (string line in commands.Split('\n')) m_Player.Command(line);
		return m_Out.ToString().Substring(start);
	}
}
