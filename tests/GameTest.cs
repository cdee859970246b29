using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, from a clean engine, server, shop and prefs file, and runs
/// the host's commands, returning what they print.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	readonly string prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".txt");

	protected GameTest()
	{
		Console.SetOut(output);
		Host.Reset();
		PhotonServer.Reset();
		Social.Reset();
		SIS.AppStore.pays = false;
		PlayerPrefs.Open(prefs);
		UnityEngine.Random.InitState(1);
		Screen.SetResolution(1920, 1080, true);
		Scenes.Register();
		Start();
	}

	/// <summary>
	/// A start of the program: scene 0 and its first frames, on the same prefs file.
	/// </summary>
	protected void Start()
	{
		Host.LoadScene(0);
		Host.Run(0.1f);
	}

	/// <summary>
	/// Runs the commands and returns what they printed.
	/// </summary>
	protected string Run(params string[] lines)
	{
		int from = output.GetStringBuilder().Length;
		foreach (string line in lines)
		{
			Commands.Run(line);
		}
		return output.ToString().Substring(from);
	}

	protected static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// True when an active object has that name.
	/// </summary>
	protected static bool Shown(string name)
	{
		return GameObject.Find(name) != null;
	}

	protected static string TextOf(string name)
	{
		return Find<UnityEngine.UI.Text>(name).text;
	}

	protected static int Coins => SIS.DBManager.GetFunds("coins");

	/// <summary>
	/// Clicks through the three tutorial pages of a first start.
	/// </summary>
	protected void SkipTutorial()
	{
		Run("click NextButton", "click NextButton", "click NextButton");
	}

	/// <summary>
	/// Quick play from the menu to a map: the pistol bought, a room made, everyone ready.
	/// </summary>
	protected void ToMatch()
	{
		Run("Armory.UnlockWeapon", "MenuUIController.ChangeScreen playMenu", "Matchmaker.JoinRandomRoom", "wait 1", "LobbyManager.PlayerReady true", "wait 1");
	}

	public void Dispose()
	{
		Console.SetOut(console);
		File.Delete(prefs);
	}
}
