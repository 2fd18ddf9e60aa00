/*
 * These tests check the menu, wheel, upgrade, cross-promotion, map and water rules by driving the
 * example scripts as a player would. Each test builds a scene with Started, invokes script methods
 * by name through Press, and then reads PlayerPrefs, UI captions and the captured console log.
 * Calling Started a second time reuses the saved PlayerPrefs, which stands for the next launch of
 * the game.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Water;
using Xunit;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests : SceneTest
{
	/// <summary>
	/// Presses ScrollRight once per step, so on a freshly started menu the wheel index equals the
	/// count; zero presses leaves the first wheel.
	/// </summary>
	static void ScrollTo(UIController menu, int wheel)
	{
		for (int i = 0; i < wheel; i++)
			Press(menu, "ScrollRight");
	}

	[Fact]
	public void Wheels_PriceBandsChangeAfterTenAndTwenty()
	{
		UIController menu = Started().menu;
		string[] texts = new string[30];
		// Starting at 1 makes texts[wheel] the caption after that many presses; texts[0] stays
		// null.
		for (int wheel = 1; wheel < 30; wheel++)
		{
			Press(menu, "ScrollRight");
			texts[wheel] = menu.m_BuyWheelButtonTxt.text;
		}

		// Checks both sides of each band edge: 5000 at wheel 10, 7500 at 11 and 20, and 10000 at
		// 21.
		Assert.Equal(new[] { "5000$ BUY", "7500$ BUY", "7500$ BUY", "10000$ BUY" }, new[] { texts[10], texts[11], texts[20], texts[21] });
	}

	[Fact]
	public void Wheels_APurchaseRefusedForWantOfMoneyLeavesMoneyAndLock()
	{
		UIController menu = Started().menu;
		// 7000 is below the 7500 price of wheel 11, so the purchase must be refused.
		PlayerPrefs.SetInt("money", 7000);
		ScrollTo(menu, 11);

		Press(menu, "BuyOrMountWheels");

		Assert.Equal(7000, PlayerPrefs.GetInt("money"));
		// A 1 in locked_wheels means the wheel is still locked.
		Assert.Equal(1, PlayerPrefsX.GetIntArray("locked_wheels")[11]);
		Assert.Equal("7500$ BUY", menu.m_BuyWheelButtonTxt.text);
	}

	[Fact]
	public void Wheels_TheMountedWheelIsShownAtTheNextStart()
	{
		UIController menu = Started().menu;
		ScrollTo(menu, 2);
		Press(menu, "BuyOrMountWheels");
		Press(menu, "BuyOrMountWheels");

		// A second start reads the saved choice back from PlayerPrefs.
		UIController later = Started().menu;

		Assert.Equal(new[] { "WheelA2" }, Active(later.m_CarWheelsArrayA));
		Assert.Equal(new[] { "WheelB2" }, Active(later.m_CarWheelsArrayB));
	}

	[Fact]
	public void Upgrades_PriceClimbsToTheLastLevelWhichSellsNothingMore()
	{
		UIController menu = Started().menu;
		PlayerPrefs.SetInt("money", 100000);
		string[] prices = new string[5];
		for (int level = 0; level < 5; level++)
		{
			Press(menu, "IncriseLevel", "max_torque");
			prices[level] = menu.m_MaxTorquePrice.text;
		}

		// Each caption is the price of the next level. With a 5000 first level, five purchases
		// cost 5000+10000+15000+20000+25000 = 75000, which leaves 25000 of 100000.
		Assert.Equal(new[] { "10000", "15000", "20000", "25000", "Max level" }, prices);
		Assert.False(menu.m_MaxTorqueIcon.activeSelf);
		Assert.Equal(25000, PlayerPrefs.GetInt("money"));

		// A sixth press at the last level must charge nothing and raise nothing.
		Press(menu, "IncriseLevel", "max_torque");
		Assert.Equal(25000, PlayerPrefs.GetInt("money"));
		Assert.Equal(5, PlayerPrefs.GetInt("car_max_torque_level"));
		Assert.Equal(7000, PlayerPrefs.GetInt("car_max_torque"));

		UIController later = Started().menu;
		// After a restart the caption reads "Max Level", which differs in case from the "Max
		// level" shown right after buying.
		Assert.Equal("Max Level", later.m_MaxTorquePrice.text);
		Assert.False(later.m_MaxTorqueIcon.activeSelf);
	}

	[Fact]
	public void Upgrades_APurchaseRefusedForWantOfMoneyChangesNothing()
	{
		UIController menu = Started().menu;
		// 4999 is one short of the 5000 level-zero price.
		PlayerPrefs.SetInt("money", 4999);

		Press(menu, "IncriseLevel", "max_nitro");

		Assert.Equal(4999, PlayerPrefs.GetInt("money"));
		Assert.Equal(0, PlayerPrefs.GetInt("car_max_nitro_level"));
		Assert.Equal(20f, menu.m_MaxNitroSlider.value);
		Assert.Equal("5000", menu.m_MaxNitroPrice.text);
	}

	[Fact]
	public void CrossPromotion_ThisGamesEntryIsNeverChosen()
	{
		string own = MenuScene.ExampleGameID.ToString();
		// Both entries carrying this game's id are skipped, which leaves game1 as the only choice
		// at any percentage.
		CrossPromotion promotion = Started(GameList(Game("newGame", own, "000000", "OWN"), Game("game0", own, "000000", "OWN"), Game("game1", "30", "FFFFFF", "OTHER")), 50).promotion;

		// Twenty draws make a random pick of a skipped entry very likely to show up.
		for (int draw = 0; draw < 20; draw++)
		{
			Press(promotion, "Start");
			Assert.Equal("OTHER", promotion.Text_Corner.text);
		}
	}

	[Fact]
	public void CrossPromotion_PercentageHundredAlwaysPicksTheNewGame()
	{
		// Uses the default list, whose newGame entry shows "NEW".
		CrossPromotion promotion = Started(percentage: 100).promotion;

		for (int draw = 0; draw < 20; draw++)
		{
			Press(promotion, "Start");
			Assert.Equal("NEW", promotion.Text_Corner.text);
		}
	}

	[Fact]
	public void CrossPromotion_NoUsableGameOrAFailedFetchFinishes()
	{
		// An empty list is written as "{}".
		CrossPromotion empty = Started(GameList()).promotion;
		Assert.True(empty.CrossPromotion_Finished);
		Assert.Null(empty.Text_Corner.text);

		// The file does not exist, so the fetch fails and logs to the captured console.
		CrossPromotion failed = Started("no-such-list.json").promotion;
		Assert.True(failed.CrossPromotion_Finished);
		Assert.Contains("ERROR", log.ToString());
	}

	[Fact]
	public void CrossPromotion_HexColorParserReadsPairsOfHexDigits()
	{
		Color color = Started().promotion.HexColor_Parser("FF8000");

		// "FF" gives 1, "80" gives 128/255 and "00" gives 0, with alpha fixed at 1.
		Assert.Equal(new Color(1f, 128 / 255f, 0f, 1f), color);
	}

	[Fact]
	public void MapScreen_AMapSavedAsZeroIsLocked()
	{
		// The scene is never started as a whole, so only the map script's Start runs.
		UnlockMaps maps = new MenuScene("no-such-list.json").maps;
		PlayerPrefs.SetInt("mountain_map", 0);
		PlayerPrefs.SetInt("city_map", 1);

		Press(maps, "Start");

		Assert.True(maps.m_MountainMapLock.activeSelf);
		Assert.False(maps.m_MountainMap.GetComponent<Button>().interactable);
		Assert.False(maps.m_CityMapLock.activeSelf);
		Assert.True(maps.m_CityMap.GetComponent<Button>().interactable);
	}

	[Fact]
	public void StartALevel_WithoutAnInterstitialTheLevelLoadsAtOnce()
	{
		UIController menu = Started().menu;

		Press(menu, "load_scene", "DesertScene");

		Assert.DoesNotContain("interstitial", log.ToString());
		Assert.Equal("DesertScene", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void Water_WrapsEachOffsetIntoZeroToOneAndNeedsARendererAndMaterial()
	{
		MenuScene scene = Started();
		// A large time makes the unwrapped offsets exceed one.
		Time.time = 1234.5f;
		scene.Frame();
		Vector4 offset = scene.water.GetComponent<Renderer>().sharedMaterial.GetVector("_WaveOffset");
		Assert.All(new[] { offset.x, offset.y, offset.z, offset.w }, part => Assert.InRange(part, 0f, 1f));

		// These calls run Update with no renderer and then with a renderer but no material, and
		// the test passes if neither throws.
		GameObject bare = new GameObject("BareWater");
		bare.AddComponent<WaterBasic>();
		bare.SendMessage("Update");
		bare.AddComponent<Renderer>();
		bare.SendMessage("Update");
	}
}
