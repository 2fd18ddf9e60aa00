// Builds the menu scene and a piece of a level the way the Unity scene would, and plays the
// engine's part for them: Start once, then Update every frame. The tests build it the same way.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.Water;

public class MenuScene
{
	public const int ExampleGameID = 7;
	/// <summary>
	/// Each Frame advances the clock by exactly this much, so runs repeat: 10 frames add about 1 s
	/// to Time.time, and 50 frames about 5 s.
	/// </summary>
	public const float FrameTime = 0.1f;

	// The objects that carry scripts.
	public readonly List<GameObject> objects = new List<GameObject>();
	/// <summary>
	/// These are typed handles to the five scripted components, so Program and the tests can call
	/// their methods and read their fields without searching objects.
	/// </summary>
	public readonly UIController menu;
	public readonly UnlockMaps maps;
	public readonly CrossPromotion promotion;
	public readonly AICharacterControl character;
	public readonly WaterBasic water;

	/// <summary>
	/// Everything the scripts refer to is wired here and nothing runs yet; call Start once
	/// afterwards, then Frame for each frame. jsonRawURL goes unchanged into the cross-promotion
	/// database.
	/// </summary>
	public MenuScene(string jsonRawURL)
	{
		menu = Script<UIController>("Menu");
		menu.m_GarageScene = Create("GarageScene", true);
		menu.m_MapScene = Create("MapScene", false);
		menu.m_ModeScene = Create("ModeScene", false);
		menu.m_ShopScene = Create("ShopScene", false);
		menu.m_Profile = Create("Profile", false);
		menu.m_CarColorMaterial = new Material();
		// Thirty wheels per side are all created active. Which single wheel stays shown is up to
		// UIController's Start, after which the tests expect only WheelA0.
		menu.m_CarWheelsArrayA = Enumerable.Range(0, 30).Select(i => Create("WheelA" + i, true)).ToArray();
		menu.m_CarWheelsArrayB = Enumerable.Range(0, 30).Select(i => Create("WheelB" + i, true)).ToArray();
		menu.m_BuyWheelButton = Create("BuyWheelButton", false);
		menu.m_BuyWheelButtonTxt = Create<Text>("BuyWheelButtonText");
		menu.m_MoneyText = Create<Text>("MoneyText");
		menu.m_Car = Create<RCC_CarControllerV3>("Car");
		menu.m_MaxSpeedSlider = Create<Slider>("MaxSpeedSlider");
		menu.m_MaxTorqueSlider = Create<Slider>("MaxTorqueSlider");
		menu.m_MaxBrakeSlider = Create<Slider>("MaxBrakeSlider");
		menu.m_MaxHandlingSlider = Create<Slider>("MaxHandlingSlider");
		menu.m_MaxNitroSlider = Create<Slider>("MaxNitroSlider");
		menu.m_MaxSpeedPrice = Create<Text>("MaxSpeedPrice");
		menu.m_MaxTorquePrice = Create<Text>("MaxTorquePrice");
		menu.m_MaxBrakePrice = Create<Text>("MaxBrakePrice");
		menu.m_MaxHandlingPrice = Create<Text>("MaxHandlingPrice");
		menu.m_MaxNitroPrice = Create<Text>("MaxNitroPrice");
		menu.m_MaxSpeedIcon = Create("MaxSpeedIcon", true);
		menu.m_MaxTorqueIcon = Create("MaxTorqueIcon", true);
		menu.m_MaxBrakeIcon = Create("MaxBrakeIcon", true);
		menu.m_MaxHandlingIcon = Create("MaxHandlingIcon", true);
		menu.m_MaxNitroIcon = Create("MaxNitroIcon", true);
		menu.m_ExitPanel = Create("ExitPanel", false);
		menu.m_FacebookPanel = Create("FacebookPanel", false);
		menu.m_RatingPanel = Create("RatingPanel", false);
		menu.m_VideoPanel = Create("VideoPanel", false);
		menu.m_SettingsPanel = Create("SettingsPanel", false);
		menu.m_TOSPanel = Create("TOSPanel", false);
		menu.m_PersonalizedAdsToggle = Create<Toggle>("PersonalizedAdsToggle");
		// The video button starts hidden; the rewarded-video test expects it to appear only in a
		// frame after ads consent has been given.
		menu.videoButton = Create("VideoButton", false);

		maps = Script<UnlockMaps>("Maps");
		// The fields want GameObjects, but a Button is added first so its interactable flag can be
		// read back with GetComponent<Button>, as Program's Map and the map test do.
		maps.m_MountainMap = Create<Button>("MountainMap").gameObject;
		maps.m_CityMap = Create<Button>("CityMap").gameObject;
		maps.m_MountainMapLock = Create("MountainMapLock", true);
		maps.m_CityMapLock = Create("CityMapLock", true);
		maps.m_WinterScore = Create<Text>("WinterScore");
		maps.m_DesertScore = Create<Text>("DesertScore");
		maps.m_MountainScore = Create<Text>("MountainScore");
		maps.m_CityScore = Create<Text>("CityScore");

		promotion = Script<CrossPromotion>("CrossPromotion");
		promotion.crossPromotion_Database = new CrossPromotion_Database { gameID = ExampleGameID, percentage = 50, jsonRawURL = jsonRawURL };
		promotion.Panel_CrossPromotion = Create("Panel_CrossPromotion", true);
		promotion.Image_Background = Create<Image>("Image_Background");
		promotion.Text_Corner = Create<Text>("Text_Corner");
		promotion.Image_Tag = Create<Image>("Image_Tag");
		promotion.Image_Frame = Create<Image>("Image_Frame");

		// A piece of a level: a character walking to a target, and a water surface.
		GameObject target = Create("Target", true);
		// The character starts at the origin, since a new Transform's position is zero, so the
		// target is 5 units away along x.
		target.transform.position = new Vector3(5, 0, 0);
		NavMeshAgent agent = Create<NavMeshAgent>("Character");
		agent.speed = 2f;
		agent.stoppingDistance = 0.5f;
		agent.gameObject.AddComponent<ThirdPersonCharacter>();
		character = agent.gameObject.AddComponent<AICharacterControl>();
		character.target = target.transform;
		// Create<NavMeshAgent> does not register the object, so it is added here. Without this the
		// character would receive neither Start nor Update.
		objects.Add(agent.gameObject);

		water = Script<WaterBasic>("Water");
		Material waterMaterial = new Material();
		// With these values the water test expects x = 19 × 0.0005 = 0.0095 after one 0.1 s frame.
		waterMaterial.SetVector("WaveSpeed", new Vector4(19, 9, -16, -7));
		waterMaterial.SetFloat("_WaveScale", 0.1f);
		// The material sits on a Renderer added to the water object, where Program's State looks
		// it up with GetComponent<Renderer>.
		water.gameObject.AddComponent<Renderer>().sharedMaterial = waterMaterial;
	}

	/// <summary>
	/// Sends Start to each registered object in the order added: menu, maps, cross-promotion,
	/// character, water.
	/// </summary>
	public void Start()
	{
		foreach (GameObject scripted in objects)
			scripted.SendMessage("Start");
	}

	// One frame: the clock advances, then Update runs on every object.
	public void Frame()
	{
		// deltaTime is set before any Update runs. Time is static and never reset here, so a
		// second scene built in the same process continues the same clock.
		Time.deltaTime = FrameTime;
		Time.time += FrameTime;
		foreach (GameObject scripted in objects)
			scripted.SendMessage("Update");
	}

	// The toggle flips, and its value-changed event calls the handler the scene wires to it.
	public void PressPersonalizedAdsToggle()
	{
		// isOn changes before the message is sent, the order in which a Unity toggle updates its
		// value and then raises onValueChanged.
		menu.m_PersonalizedAdsToggle.isOn = !menu.m_PersonalizedAdsToggle.isOn;
		menu.gameObject.SendMessage("TogglePersonalizedAds");
	}

	T Script<T>(string name) where T : MonoBehaviour, new()
	{
		T script = Create<T>(name);
		objects.Add(script.gameObject);
		return script;
	}

	static T Create<T>(string name) where T : Component, new() => Create(name, true).AddComponent<T>();

	static GameObject Create(string name, bool active)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.SetActive(active);
		return gameObject;
	}
}
