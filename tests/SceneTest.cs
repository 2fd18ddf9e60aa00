using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// PlayerPrefs, Time, the active scene and the console are shared: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty save and builds the scene with the example's own code.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected SceneTest()
	{
		PlayerPrefs.DeleteAll();
		Advertisements.Instance = new Advertisements();
		Time.time = 0;
		Console.SetOut(log);
	}

	public void Dispose() => Console.SetOut(console);

	protected static MenuScene Started(string jsonRawURL = null, int percentage = 0)
	{
		MenuScene scene = new MenuScene(jsonRawURL ?? GameList(Game("newGame", "20", "FF8000", "NEW"), Game("game0", "21", "20C040", "0.99$")));
		scene.promotion.crossPromotion_Database.percentage = percentage;
		scene.Start();
		return scene;
	}

	protected static void Press(MonoBehaviour script, string method, object argument = null) => script.gameObject.SendMessage(method, argument);

	protected static string Game(string key, string id, string hexColor, string price) =>
		$"\"{key}\": {{ \"name\": \"{key}\", \"image\": \"promo.png\", \"playStoreID\": \"com.test.{key}\", \"appStoreID\": \"1\", \"hexColor\": \"{hexColor}\", \"price\": \"{price}\", \"id\": \"{id}\" }}";

	// Writes the list to a file and returns its path, which UnityWebRequest reads from disk.
	protected static string GameList(params string[] games)
	{
		string path = Path.GetTempFileName();
		File.WriteAllText(path, "{" + string.Join(",", games) + "}");
		return path;
	}

	protected static string[] Active(params GameObject[] objects) => objects.Where(o => o.activeSelf).Select(o => o.name).ToArray();
}
