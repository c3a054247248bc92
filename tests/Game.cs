using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The game's code run in this process, on the engine stand-in, with a fresh persistentDataPath
/// seeded from src/Data and the save and tables loaded, as the start does for a scene past the
/// first; the tests using it run one at a time.
/// </summary>
[CollectionDefinition("Game", DisableParallelization = true)]
public class Game
{
	public static void Start()
	{
		string strDir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
		Application.persistentDataPath = strDir;
		foreach (string f in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Data")))
			File.Copy(f, Path.Combine(strDir, Path.GetFileName(f)));
		PlayerPrefs.Reload();
		GamePlay.ResetData();
		GamePlay.data.ToString();
		SceneManager.LoadScene("SceneTest");
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			Loop.Frame();
			for (int nWait = 0; UnityEngine.Networking.UnityWebRequest.Pending > 0 && nWait < 1000; nWait++)
				System.Threading.Thread.Sleep(10);
		}
	}
}
