/*
 * Checks one job of the scripts per test. Each test takes a scene from Started and calls methods
 * on it through Press, then asserts on UI fields, PlayerPrefs, the captured log, Application
 * events and the active scene. PlayerPrefs, Advertisements.Instance, SceneManager and Time are
 * static. So state written earlier in a test is seen by a scene started later in the same test,
 * and the first test uses this to stand for a second launch.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each job of the game, run as the example runs it.
/// </summary>
public class JobTests : SceneTest
{
	[Fact]
	public void MenuStart_SeedsAFreshSaveAsksForConsentAndKeepsTheSaveLater()
	{
		MenuScene scene = Started();
		UIController menu = scene.menu;

		Assert.Equal("10000", menu.m_MoneyText.text);
		Assert.Equal(new[] { "WheelA0" }, Active(menu.m_CarWheelsArrayA));
		// Index 0 reads 0 and the next ones read 1: on a fresh save only the first wheel is
		// unlocked, and buying a wheel writes 0 at its index.
		Assert.Equal(new[] { 0, 1, 1 }, PlayerPrefsX.GetIntArray("locked_wheels").Take(3));
		Assert.Equal(Color.white, menu.m_CarColorMaterial.color);
		Assert.Equal(0.2f, menu.m_Car.frontSuspensionDistance);
		Assert.Equal(0.2f, menu.m_Car.rearSuspensionDistance);
		// Fresh-save sliders read 200, 3000, 25000, 0 and 20, and every upgrade at level 0 costs
		// 5000.
		Assert.Equal(new[] { 200f, 3000f, 25000f, 0f, 20f }, new[] { menu.m_MaxSpeedSlider, menu.m_MaxTorqueSlider, menu.m_MaxBrakeSlider, menu.m_MaxHandlingSlider, menu.m_MaxNitroSlider }.Select(s => s.value));
		Assert.All(new[] { menu.m_MaxSpeedPrice, menu.m_MaxTorquePrice, menu.m_MaxBrakePrice, menu.m_MaxHandlingPrice, menu.m_MaxNitroPrice }, price => Assert.Equal("5000", price.text));
		Assert.True(menu.m_TOSPanel.activeSelf);
		// Ads are not initialized while the terms panel is still waiting for consent.
		Assert.False(Advertisements.Instance.IsRewardVideoAvailable());

		// SetTos stores consent. The new Advertisements instance loses its initialized flag while
		// PlayerPrefs keep money and consent, so the second Started stands for a later launch.
		Press(menu, "SetTos");
		PlayerPrefs.SetInt("money", 1234);
		Advertisements.Instance = new Advertisements();
		UIController later = Started().menu;

		// The saved 1234 is shown rather than reseeded to 10000. With consent already stored, the
		// terms panel stays closed and ads are initialized at Start.
		Assert.Equal("1234", later.m_MoneyText.text);
		Assert.False(later.m_TOSPanel.activeSelf);
		Assert.True(Advertisements.Instance.IsRewardVideoAvailable());
	}

	[Fact]
	public void BrowseWheels_ShowsOneWheelWrappingAtBothEnds()
	{
		UIController menu = Started().menu;

		// From wheel 0, ScrollLeft wraps to 29, the last of 30, which is a locked wheel priced
		// 10000.
		Press(menu, "ScrollLeft");
		Assert.Equal(new[] { "WheelA29" }, Active(menu.m_CarWheelsArrayA));
		Assert.Equal(new[] { "WheelB29" }, Active(menu.m_CarWheelsArrayB));
		Assert.Equal("10000$ BUY", menu.m_BuyWheelButtonTxt.text);
		Press(menu, "ScrollRight");
		Assert.Equal(new[] { "WheelA0" }, Active(menu.m_CarWheelsArrayA));
		// Wheel 0 is owned and mounted, so there is no buy button.
		Assert.False(menu.m_BuyWheelButton.activeSelf);

		Press(menu, "ScrollRight");
		Assert.True(menu.m_BuyWheelButton.activeSelf);
		Assert.Equal("5000$ BUY", menu.m_BuyWheelButtonTxt.text);
		Press(menu, "ScrollRight");
		// SetMountedWheels puts the display back on the mounted wheel 0 and the index with it,
		// since the next ScrollRight lands on 1. The label text is left as it was.
		Press(menu, "SetMountedWheels");
		Assert.Equal(new[] { "WheelA0" }, Active(menu.m_CarWheelsArrayA));
		Assert.Equal("5000$ BUY", menu.m_BuyWheelButtonTxt.text);
		Press(menu, "ScrollRight");
		Assert.Equal(new[] { "WheelA1" }, Active(menu.m_CarWheelsArrayA));
		// WheelsReset does the same and also hides the buy button.
		Press(menu, "WheelsReset");
		Assert.Equal(new[] { "WheelA0" }, Active(menu.m_CarWheelsArrayA));
		Assert.False(menu.m_BuyWheelButton.activeSelf);
		Press(menu, "ScrollRight");
		Assert.Equal(new[] { "WheelA1" }, Active(menu.m_CarWheelsArrayA));
	}

	[Fact]
	public void BuyAndMountWheels_BuysALockedWheelThenMountsIt()
	{
		UIController menu = Started().menu;
		Press(menu, "ScrollRight");

		// The first press buys wheel 1: money goes 10000 − 5000 = 5000, index 1 is unlocked and
		// the label changes, but car_wheels stays 0.
		Press(menu, "BuyOrMountWheels");
		Assert.Equal("5000", menu.m_MoneyText.text);
		Assert.Equal(0, PlayerPrefsX.GetIntArray("locked_wheels")[1]);
		Assert.Equal("Set Wheels", menu.m_BuyWheelButtonTxt.text);
		Assert.Equal(0, PlayerPrefs.GetInt("car_wheels"));

		// The second press on the same wheel mounts it at no cost, and the button hides because
		// the shown wheel is now the mounted one.
		Press(menu, "BuyOrMountWheels");
		Assert.Equal(1, PlayerPrefs.GetInt("car_wheels"));
		Assert.Equal("5000", menu.m_MoneyText.text);
		Assert.False(menu.m_BuyWheelButton.activeSelf);
	}

	[Fact]
	public void UpgradeTheCar_EachStatGoesUpALevel()
	{
		UIController menu = Started().menu;
		// Money is set after Started, so the text shows the old amount until the first upgrade.
		// Five upgrades at 5000 each leave 100000 − 25000 = 75000.
		PlayerPrefs.SetInt("money", 100000);
		var stats = new (string type, string level, string stat, float value, Slider slider, Text price)[]
		{
			("max_speed", "car_max_speed_level", "car_max_speed", 220, menu.m_MaxSpeedSlider, menu.m_MaxSpeedPrice),
			("max_torque", "car_max_torque_level", "car_max_torque", 3800, menu.m_MaxTorqueSlider, menu.m_MaxTorquePrice),
			("max_braking", "car_max_brake_level", "car_max_brake", 28000, menu.m_MaxBrakeSlider, menu.m_MaxBrakePrice),
			("max_handling", "car_max_handling_level", "car_max_handling", 0.01f, menu.m_MaxHandlingSlider, menu.m_MaxHandlingPrice),
			("max_nitro", "car_max_nitro_level", "car_max_nitro", 28, menu.m_MaxNitroSlider, menu.m_MaxNitroPrice),
		};

		foreach (var stat in stats)
		{
			Press(menu, "IncriseLevel", stat.type);
			Assert.Equal(1, PlayerPrefs.GetInt(stat.level));
			// Handling and nitro are saved as floats, the other stats as ints.
			Assert.Equal(stat.value, stat.type == "max_handling" || stat.type == "max_nitro" ? PlayerPrefs.GetFloat(stat.stat) : PlayerPrefs.GetInt(stat.stat));
			Assert.Equal("10000", stat.price.text);
		}
		// Nitro's slider shows 22 while car_max_nitro holds 28; the other sliders match their
		// saved values.
		Assert.Equal(new[] { 220f, 3800f, 28000f, 0.01f, 22f }, stats.Select(s => s.slider.value));
		Assert.Equal("75000", menu.m_MoneyText.text);
	}

	[Fact]
	public void MoveBetweenScreens_OneAtATimeAndCloseReturnsToTheScreenBeforeTheShop()
	{
		UIController menu = Started().menu;
		GameObject[] screens = { menu.m_GarageScene, menu.m_MapScene, menu.m_ModeScene, menu.m_ShopScene, menu.m_Profile };

		// The mode screen comes with the profile. The shop replaces every screen, and Close
		// returns to the one open before it, without the profile.
		Press(menu, "ShowModeScreen");
		Assert.Equal(new[] { "ModeScene", "Profile" }, Active(screens));
		Press(menu, "ShowShopScreen");
		Assert.Equal(new[] { "ShopScene" }, Active(screens));
		Press(menu, "Close");
		Assert.Equal(new[] { "ModeScene" }, Active(screens));
		Press(menu, "ShowGarageScreen");
		Assert.Equal(new[] { "GarageScene" }, Active(screens));
		Press(menu, "ShowMapScreen");
		Assert.Equal(new[] { "MapScene" }, Active(screens));
		Press(menu, "ShowShopScreen");
		Press(menu, "Close");
		Assert.Equal(new[] { "MapScene" }, Active(screens));
	}

	[Fact]
	public void StartALevel_ShowsTheReadyInterstitialThenLoadsTheLevel()
	{
		UIController menu = Started().menu;
		Press(menu, "SetTos");

		Press(menu, "load_scene", "RCC City");

		Assert.Contains("interstitial shown", log.ToString());
		Assert.Equal("RCC City", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void Panels_EachTogglesItsPanelAndClosesTheOthers()
	{
		UIController menu = Started().menu;
		// A fresh save opens the terms panel at Start; this press closes it so the loop starts
		// with no panel open.
		Press(menu, "HideShowAcceptTOS");
		GameObject[] panels = { menu.m_ExitPanel, menu.m_RatingPanel, menu.m_FacebookPanel, menu.m_VideoPanel, menu.m_SettingsPanel };
		string[] methods = { "HideShowExitGamePanel", "HideShowRatingPanel", "HideShowFacebookPanel", "HideShowVideoPanel", "HideShowSettingsPanel" };

		for (int i = 0; i < panels.Length; i++)
		{
			// Another panel is opened first to show that opening panel i closes it: for i = 4 the
			// exit panel opens, then the settings panel replaces it.
			Press(menu, methods[(i + 1) % panels.Length]);
			Press(menu, methods[i]);
			Assert.Equal(new[] { panels[i].name }, Active(panels));
			Press(menu, methods[i]);
			Assert.Empty(Active(panels));
		}

		// The terms panel closes the others; they leave it open until the terms are accepted.
		Press(menu, "HideShowExitGamePanel");
		Press(menu, "HideShowAcceptTOS");
		Assert.Equal(new[] { "TOSPanel" }, Active(panels.Append(menu.m_TOSPanel).ToArray()));
		Press(menu, "HideShowAcceptTOS");
		Assert.False(menu.m_TOSPanel.activeSelf);

		Press(menu, "ShowHide", menu.m_Profile);
		Assert.True(menu.m_Profile.activeSelf);
		Press(menu, "ShowHide", menu.m_Profile);
		Assert.False(menu.m_Profile.activeSelf);
	}

	[Fact]
	public void AdConsent_TosStartsTheAdsAndTheToggleShowsTheSavedChoice()
	{
		MenuScene scene = Started();
		UIController menu = scene.menu;

		Press(menu, "SetTos");
		Assert.True(Advertisements.Instance.UserConsentWasSet());
		Assert.True(Advertisements.Instance.IsInterstitialAvailable());
		Press(menu, "HideShowSettingsPanel");
		Assert.True(menu.m_PersonalizedAdsToggle.isOn);

		// Each time, the settings panel is closed and reopened to read the saved choice back: off
		// after the first press, on after the second.
		scene.PressPersonalizedAdsToggle();
		Press(menu, "HideShowSettingsPanel");
		Press(menu, "HideShowSettingsPanel");
		Assert.False(menu.m_PersonalizedAdsToggle.isOn);

		scene.PressPersonalizedAdsToggle();
		Press(menu, "HideShowSettingsPanel");
		Press(menu, "HideShowSettingsPanel");
		Assert.True(menu.m_PersonalizedAdsToggle.isOn);
	}

	[Fact]
	public void RewardedVideo_ButtonFollowsReadinessAndAWatchedVideoPays()
	{
		MenuScene scene = Started();
		// Before consent the button is still hidden after a frame; after SetTos and another frame
		// it shows.
		scene.Frame();
		Assert.False(scene.menu.videoButton.activeSelf);

		Press(scene.menu, "SetTos");
		scene.Frame();
		Assert.True(scene.menu.videoButton.activeSelf);

		Press(scene.menu, "ShowRewardedVideo");
		Assert.Equal("20000", scene.menu.m_MoneyText.text);
		Assert.Equal(20000, PlayerPrefs.GetInt("money"));
	}

	[Fact]
	public void QuitAndLinks_QuitsTheApplicationAndOpensTheLink()
	{
		UIController menu = Started().menu;
		bool quit = false;
		// The handler is kept in a local so it can be removed again. Application.quitting is
		// static and would otherwise call into this test later.
		Action quitting = () => quit = true;
		Application.quitting += quitting;

		Press(menu, "GoToLink", "https://example.com/rate");
		Press(menu, "ExitGame");
		Application.quitting -= quitting;

		Assert.Contains("OpenURL: https://example.com/rate", log.ToString());
		Assert.True(quit);
	}

	[Fact]
	public void CrossPromotion_ShowsTheDrawnGamesImagePriceAndColour()
	{
		CrossPromotion promotion = Started().promotion;

		Assert.Equal("0.99$", promotion.Text_Corner.text);
		Assert.Equal((Color)new Color32(0x20, 0xC0, 0x40, 255), promotion.Image_Tag.color);
		Assert.Equal(promotion.Image_Tag.color, promotion.Image_Frame.color);
		Assert.Equal(64, promotion.Image_Background.sprite.texture.width);
		Assert.Equal(32, promotion.Image_Background.sprite.texture.height);
		Assert.False(promotion.CrossPromotion_Finished);
	}

	[Fact]
	public void StoreLinkAndClose_OpensTheShownGamesStorePageAndHidesThePanel()
	{
		CrossPromotion promotion = Started().promotion;

		Press(promotion, "OpenPlatformStore");
		Press(promotion, "CloseCrossPromotion");

		Assert.Contains("OpenURL: market://details?id=com.test.game0", log.ToString());
		Assert.False(promotion.Panel_CrossPromotion.activeSelf);
		// CloseCrossPromotion both hides the panel and marks the promotion finished.
		Assert.True(promotion.CrossPromotion_Finished);
	}

	[Fact]
	public void MapScreen_OpensSeededMapsAndShowsTheBestScores()
	{
		UnlockMaps maps = Started().maps;
		Assert.False(maps.m_MountainMapLock.activeSelf);
		Assert.False(maps.m_CityMapLock.activeSelf);
		Assert.True(maps.m_CityMap.GetComponent<Button>().interactable);

		PlayerPrefs.SetInt("WinterScene", 1);
		PlayerPrefs.SetInt("DesertScene", 2);
		PlayerPrefs.SetInt("MountainScene", 3);
		PlayerPrefs.SetInt("RCC City", 4);
		// Start is pressed again so the maps re-read the scores saved after the first Start; the
		// city's key is "RCC City".
		Press(maps, "Start");

		Assert.Equal(new[] { "Best score: 1", "Best score: 2", "Best score: 3", "Best score: 4" }, new[] { maps.m_WinterScore, maps.m_DesertScore, maps.m_MountainScore, maps.m_CityScore }.Select(t => t.text));
	}

	[Fact]
	public void AICharacter_WalksToItsTargetAndStopsWithinTheStoppingDistance()
	{
		MenuScene scene = Started();
		Transform character = scene.character.transform;
		// 50 frames of 0.1 s give 5 s of game time.
		for (int i = 0; i < 50; i++)
			scene.Frame();
		Vector3 stopped = character.position;
		float distance = (scene.character.target.position - stopped).magnitude;
		// The lower bound of 0.01 means the character stops inside the stopping distance, not on
		// the target. The extra frame then must not move it.
		Assert.InRange(distance, 0.01f, scene.character.agent.stoppingDistance);
		scene.Frame();
		Assert.Equal(stopped, character.position);

		// The new target belongs to no registered object and is passed as the argument of
		// SetTarget.
		Transform target = new GameObject("NewTarget").transform;
		target.position = new Vector3(0, 0, -3);
		Press(scene.character, "SetTarget", target);
		for (int i = 0; i < 50; i++)
			scene.Frame();
		Assert.InRange((target.position - character.position).magnitude, 0.01f, scene.character.agent.stoppingDistance);
	}

	[Fact]
	public void Water_ScrollsTheWaveOffsetWithTime()
	{
		MenuScene scene = Started();
		scene.Frame();

		// WaveSpeed (19, 9, -16, -7) * (0.1 s / 20 * _WaveScale 0.1), each part wrapped into 0..1.
		Vector4 offset = scene.water.GetComponent<Renderer>().sharedMaterial.GetVector("_WaveOffset");
		// Worked through: 0.1 / 20 × 0.1 = 0.0005, so x = 19 × 0.0005 = 0.0095 and y = 0.0045,
		// while z = −0.008 wraps to 0.992 and w = −0.0035 wraps to 0.9965. The tolerance absorbs
		// float rounding.
		Assert.Equal(new[] { 0.0095f, 0.0045f, 0.992f, 0.9965f }, new[] { offset.x, offset.y, offset.z, offset.w }, (a, b) => Math.Abs(a - b) < 1e-5f);
	}
}
