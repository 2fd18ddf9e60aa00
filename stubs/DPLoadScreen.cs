// Stand-in for the loading-screen package: no loading screen is drawn, the level is loaded at once.
using UnityEngine.SceneManagement;

public class DPLoadScreen
{
	public static DPLoadScreen Instance { get; } = new DPLoadScreen();

	public void LoadLevel(string levelName, bool useAsync, string loadScreen) => SceneManager.LoadScene(levelName);
}
