// The engine's part for the menu scene: builds it, calls Start, then reads lines from standard input
// and delivers each as a button press, runs a frame, and prints what the screen shows that changed.
//   <Component> <Method> [argument]   e.g. UIController IncriseLevel max_speed
//   toggle                            presses the personalized-ads toggle
//   wait N                            runs N frames
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Set by the quitting handler and checked before each read, so after ExitGame no further input is
// taken.
bool quit = false;
Application.quitting += () =>
{
	quit = true;
	Console.WriteLine("Application.Quit");
};
MenuScene scene = new MenuScene(args.Length > 0 ? args[0] : "example/games.json");
scene.Start();
// Holds the last printed text for each screen part. It starts empty, so the first Print writes
// every part that has a non-null text.
Dictionary<string, string> shown = new Dictionary<string, string>();
Print();

string line;
while (!quit && (line = Console.ReadLine()) != null)
{
	// The line splits into at most three words, the third keeping its spaces: "UIController
	// load_scene RCC City" passes "RCC City" whole. A blank line gives no words and is skipped
	// without a frame or print.
	string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
	if (words.Length == 0)
		continue;
	Console.WriteLine("> " + line);
	try
	{
		// "wait" alone runs one frame and "wait 0" runs none. A non-number makes int.Parse throw,
		// which is reported below.
		if (words[0] == "wait")
			for (int i = words.Length > 1 ? int.Parse(words[1]) : 1; i > 0; i--)
				scene.Frame();
		else
		{
			if (words[0] == "toggle")
				scene.PressPersonalizedAdsToggle();
			else
				Press(words);
			// Each press is followed by one frame, so changes made in Update show in the same
			// print.
			scene.Frame();
		}
	}
	catch (Exception e)
	{
		Console.WriteLine("error: " + e.Message);
	}
	Print();
}

// Calls the method as a button would; an argument naming one of the component's fields passes that object.
void Press(string[] words)
{
	// Only these five scripts can be addressed, matched by exact type name.
	MonoBehaviour[] scripts = { scene.menu, scene.maps, scene.promotion, scene.character, scene.water };
	MonoBehaviour script = scripts.FirstOrDefault(s => s.GetType().Name == words[0]);
	// The lookup uses the same flags as SendMessage, so private handlers pass too. An overloaded
	// name makes GetMethod throw, which the loop reports.
	if (script == null || words.Length < 2 || script.GetType().GetMethod(words[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) == null)
	{
		Console.WriteLine("no such component or method: " + string.Join(" ", words));
		return;
	}
	// A third word naming a public field passes that field's value, so "UIController ShowHide
	// m_Profile" passes the Profile object. Any other word, or a field holding null, passes the
	// word itself.
	object argument = words.Length > 2 ? script.GetType().GetField(words[2])?.GetValue(script) ?? words[2] : null;
	script.gameObject.SendMessage(words[1], argument);
}

// Prints each part of the screen whose text changed since the last print.
void Print()
{
	// GetValueOrDefault gives null for an unseen part, so a text that is still null is not printed
	// until it gets a value.
	foreach ((string part, string text) in State())
		if (shown.GetValueOrDefault(part) != text)
		{
			shown[part] = text;
			Console.WriteLine($"  {part}: {text}");
		}
}

IEnumerable<(string, string)> State()
{
	UIController menu = scene.menu;
	yield return ("money", menu.m_MoneyText.text);
	yield return ("wheels shown", $"{Active(menu.m_CarWheelsArrayA)} / {Active(menu.m_CarWheelsArrayB)}");
	yield return ("buy wheel button", menu.m_BuyWheelButton.activeSelf ? menu.m_BuyWheelButtonTxt.text : "hidden");
	RCC_CarControllerV3 car = menu.m_Car;
	yield return ("car", $"colour {menu.m_CarColorMaterial.color}, cambers {car.frontCamber}/{car.rearCamber}, suspension {car.frontSuspensionDistance}/{car.rearSuspensionDistance}");
	yield return ("max speed", Stat(menu.m_MaxSpeedSlider, menu.m_MaxSpeedPrice, menu.m_MaxSpeedIcon));
	yield return ("max torque", Stat(menu.m_MaxTorqueSlider, menu.m_MaxTorquePrice, menu.m_MaxTorqueIcon));
	yield return ("max braking", Stat(menu.m_MaxBrakeSlider, menu.m_MaxBrakePrice, menu.m_MaxBrakeIcon));
	yield return ("max handling", Stat(menu.m_MaxHandlingSlider, menu.m_MaxHandlingPrice, menu.m_MaxHandlingIcon));
	yield return ("max nitro", Stat(menu.m_MaxNitroSlider, menu.m_MaxNitroPrice, menu.m_MaxNitroIcon));
	yield return ("screens", Active(menu.m_GarageScene, menu.m_MapScene, menu.m_ModeScene, menu.m_ShopScene, menu.m_Profile));
	yield return ("panels", Active(menu.m_ExitPanel, menu.m_FacebookPanel, menu.m_RatingPanel, menu.m_VideoPanel, menu.m_SettingsPanel, menu.m_TOSPanel));
	yield return ("personalized ads toggle", menu.m_PersonalizedAdsToggle.isOn ? "on" : "off");
	yield return ("video button", menu.videoButton.activeSelf ? "shown" : "hidden");
	// A default Scene's name is null until LoadScene runs, so "menu" shows until a level loads.
	yield return ("active scene", SceneManager.GetActiveScene().name ?? "menu");
	CrossPromotion promotion = scene.promotion;
	Texture2D image = promotion.Image_Background.sprite?.texture;
	yield return ("cross-promotion", $"panel {(promotion.Panel_CrossPromotion.activeSelf ? "shown" : "hidden")}, price {promotion.Text_Corner.text}, tag {promotion.Image_Tag.color}, frame {promotion.Image_Frame.color}, image {(image ? $"{image.width}x{image.height}" : "none")}, finished {promotion.CrossPromotion_Finished}");
	UnlockMaps maps = scene.maps;
	yield return ("maps", $"mountain {Map(maps.m_MountainMap, maps.m_MountainMapLock)}, city {Map(maps.m_CityMap, maps.m_CityMapLock)}");
	yield return ("scores", $"winter \"{maps.m_WinterScore.text}\", desert \"{maps.m_DesertScore.text}\", mountain \"{maps.m_MountainScore.text}\", city \"{maps.m_CityScore.text}\"");
	yield return ("character", scene.character.transform.position.ToString());
	// GetVector gives a zero vector for a property never set, so this reads all zeros until
	// _WaveOffset is written.
	yield return ("water _WaveOffset", scene.water.GetComponent<Renderer>().sharedMaterial.GetVector("_WaveOffset").ToString());
}

static string Stat(Slider slider, Text price, GameObject icon) => $"slider {slider.value}, price {price.text}, icon {(icon.activeSelf ? "shown" : "hidden")}";

// Gives the names of the active objects in argument order, e.g. "ModeScene, Profile" after
// ShowModeScreen, or "none".
static string Active(params GameObject[] objects) => objects.Any(o => o.activeSelf) ? string.Join(", ", objects.Where(o => o.activeSelf).Select(o => o.name)) : "none";

// Reads "locked" while the lock object is active; the button flag comes from the Button added to
// the map object.
static string Map(GameObject map, GameObject mapLock) => (mapLock.activeSelf ? "locked" : "open") + (map.GetComponent<Button>().interactable ? ", button on" : ", button off");
