/*
 * Runs the garage menu. On start it writes default PlayerPrefs on the first run, then loads the
 * saved car colour, wheel choice, suspension and upgrade levels into the scene and the UI.
 * Scrolling changes only the browsed wheel (currentWheels), while mountedWheels tracks the saved
 * one, and WheelState sets the buy or mount button from the stored locked_wheels array. Wheel and
 * upgrade purchases go through SetMoney, which updates the saved balance and the money label
 * together. Screen changes call hide_all before showing one screen, and lastScreen lets Close
 * return to it. Scene loads may show an interstitial ad first, keeping the scene name for the
 * close callback.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIController : MonoBehaviour {

	public GameObject m_GarageScene;
	public GameObject m_MapScene;
	public GameObject m_ModeScene;
	public GameObject m_ShopScene;
	public GameObject m_Profile;

	public Material m_CarColorMaterial;

	/// <summary>
	/// Arrays A and B are indexed together with one wheel index, and every loop runs to A's length,
	/// so B needs at least as many entries as A.
	/// </summary>
	public GameObject[] m_CarWheelsArrayA;
	public GameObject[] m_CarWheelsArrayB;

	public GameObject m_BuyWheelButton;
	public Text m_BuyWheelButtonTxt;
	public Text m_MoneyText;

	/// <summary>
	/// The screen that Close reactivates. Start sets it to the garage, and the map, garage and mode
	/// screens overwrite it, but the shop does not.
	/// </summary>
	private GameObject lastScreen;

	/// <summary>
	/// Index of the wheel currently displayed in both wheel arrays. Scrolling wraps it within
	/// 0..Length-1.
	/// </summary>
	private int currentWheels = 0;
	/// <summary>
	/// Index saved under car_wheels, the wheel actually mounted on the car.
	/// </summary>
	private int mountedWheels = 0;

	public RCC_CarControllerV3 m_Car;

	public Slider m_MaxSpeedSlider;
	public Slider m_MaxTorqueSlider;
	public Slider m_MaxBrakeSlider;
	public Slider m_MaxHandlingSlider;
	public Slider m_MaxNitroSlider;

	public Text m_MaxSpeedPrice;
	public Text m_MaxTorquePrice;
	public Text m_MaxBrakePrice;
	public Text m_MaxHandlingPrice;
	public Text m_MaxNitroPrice;

	public GameObject m_MaxSpeedIcon;
	public GameObject m_MaxTorqueIcon;
	public GameObject m_MaxBrakeIcon;
	public GameObject m_MaxHandlingIcon;
	public GameObject m_MaxNitroIcon;



	public GameObject m_ExitPanel;
	public GameObject m_FacebookPanel;
	public GameObject m_RatingPanel;
	public GameObject m_VideoPanel;
	public GameObject m_SettingsPanel;

	public GameObject m_TOSPanel;
	public Toggle m_PersonalizedAdsToggle;
	public GameObject videoButton;
	/// <summary>
	/// Holds the target scene between load_scene and the interstitial close callback.
	/// </summary>
	string scene_name;
	/// <summary>
	/// GetInt returns 0 for a missing key, so a fresh install takes the first branch. Both branches
	/// end in GameInit, so the saved values are applied right after seeding.
	/// </summary>
	void Start () {
		lastScreen = m_GarageScene;
		if (PlayerPrefs.GetInt("FirstRun")==0)
        {
			GameInitFirstTime();
			GameInit();
			
        }
		else
        {
			GameInit();
        }
		
	}
	/// <summary>
	/// Polled every frame, so the video button appears and disappears as a rewarded video becomes
	/// ready or is used.
	/// </summary>
	private void Update()
    {
		if (Advertisements.Instance.IsRewardVideoAvailable())
        {
			videoButton.SetActive(true);
        }
		else
        {
			videoButton.SetActive(false);
        }
    }


	/// <summary>
	/// Writes the starting save state: money, map flags, car setup, upgrade levels at 0 and best
	/// scores at 0. FirstRun is written last, and any nonzero value stops this from running again.
	/// </summary>
	private void GameInitFirstTime()
	{
		PlayerPrefs.SetInt("accept_tos", 0);
		PlayerPrefsX.SetColor("car_color", Color.white);
		PlayerPrefs.SetInt("car_wheels", 0);
		PlayerPrefs.SetInt("money", 10000);
		PlayerPrefs.SetInt ("has_ads", 0);
		PlayerPrefs.SetInt("show_facebook", 0);
		PlayerPrefs.SetInt("show_rating", 0);
		PlayerPrefs.SetInt("mountain_map", 1);
		PlayerPrefs.SetInt("city_map", 1);

		PlayerPrefs.SetFloat ("car_front_camber", 0f);
		PlayerPrefs.SetFloat ("car_rear_camber", 0f);
		PlayerPrefs.SetFloat ("car_front_suspension", 0.2f);
		PlayerPrefs.SetFloat ("car_rear_suspension", 0.2f);
		PlayerPrefs.SetInt ("car_max_speed", 200);
		PlayerPrefs.SetInt ("car_max_brake", 25000);
		PlayerPrefs.SetInt ("car_max_torque", 3000);
		PlayerPrefs.SetFloat ("car_max_handling", 0f);
		PlayerPrefs.SetFloat ("car_max_nitro", 30f);

		PlayerPrefs.SetInt ("car_max_speed_level", 0);
		PlayerPrefs.SetInt ("car_max_brake_level", 0);
		PlayerPrefs.SetInt ("car_max_torque_level", 0);
		PlayerPrefs.SetInt ("car_max_handling_level", 0);
		PlayerPrefs.SetInt ("car_max_nitro_level", 0);

		PlayerPrefs.SetInt("WinterScene", 0);
		PlayerPrefs.SetInt("DesertScene", 0);
		PlayerPrefs.SetInt("MountainScene", 0);
		PlayerPrefs.SetInt("RCC City", 0);
		//Wheels
		int[] _lockedWheels = new int[m_CarWheelsArrayA.Length];
		// Each entry is 1 (buyable) or 0 (owned), one per wheel in array A. Index 0 is owned so
		// the default car_wheels of 0 is a mountable wheel. With four wheels this stores
		// {0,1,1,1}.
		for (int i = 0; i < m_CarWheelsArrayA.Length; i++) 
		{
			_lockedWheels[i] = 1;
			
		}
		_lockedWheels[0] = 0;
		PlayerPrefsX.SetIntArray("locked_wheels", _lockedWheels);
		PlayerPrefs.SetInt("FirstRun",3);//при первом запуске ставим
	}


	/// <summary>
	/// ИГРА В ЦЕЛОМ
	/// </summary>
	private void GameInit()
	{

		// Applies the saved state to the scene. It runs on every start, after the first-run
		// seeding when that happens.
		m_CarColorMaterial.color = PlayerPrefsX.GetColor("car_color");
		currentWheels = PlayerPrefs.GetInt("car_wheels");
		// Browsed and mounted wheel start equal; scrolling moves only currentWheels until the
		// player mounts.
		mountedWheels = PlayerPrefs.GetInt("car_wheels");

		//скрываем все колеса при начале загрузки игры
		for (int i = 0; i < m_CarWheelsArrayA.Length; i++)
		{
			// All wheels are hidden first, so only the saved wheel stays visible. car_wheels must
			// be a valid index into both arrays.
			m_CarWheelsArrayA[i].SetActive(false);
			m_CarWheelsArrayB[i].SetActive(false);
		}
		//показываем то колесо, на котором остановились
		m_CarWheelsArrayA[currentWheels].SetActive(true);
		m_CarWheelsArrayB[currentWheels].SetActive(true);
		m_MoneyText.text = PlayerPrefs.GetInt("money").ToString();


		//параметры тачки
		RCC_Customization.SetFrontCambers(m_Car, PlayerPrefs.GetFloat("car_front_camber"));
		// Camber and suspension values go straight onto the car controller through
		// RCC_Customization.
		RCC_Customization.SetRearCambers(m_Car, PlayerPrefs.GetFloat("car_rear_camber"));
		RCC_Customization.SetFrontSuspensionsDistances(m_Car, PlayerPrefs.GetFloat("car_front_suspension"));
		RCC_Customization.SetRearSuspensionsDistances(m_Car, PlayerPrefs.GetFloat("car_rear_suspension"));

		//ползунки параметров
		m_MaxSpeedSlider.value = PlayerPrefs.GetInt("car_max_speed");
		// Speed, torque, brake and handling sliders show the stored stat values directly.
		m_MaxTorqueSlider.value = PlayerPrefs.GetInt("car_max_torque");
		m_MaxBrakeSlider.value = PlayerPrefs.GetInt("car_max_brake");
		m_MaxHandlingSlider.value = PlayerPrefs.GetFloat("car_max_handling");
		// The nitro slider is derived from the level, not from car_max_nitro: level 0 gives 20 and
		// level 5 gives 30, matching the +2 per upgrade in IncriseLevel.
		m_MaxNitroSlider.value = PlayerPrefs.GetInt("car_max_nitro_level") * 2 + 20;

		//параметры
		if (PlayerPrefs.GetInt("car_max_speed_level") !=5)
			m_MaxSpeedPrice.text = ((PlayerPrefs.GetInt("car_max_speed_level") + 1) * 5000).ToString();
		else {
			m_MaxSpeedPrice.text = "Max Level";
			m_MaxSpeedIcon.SetActive(false);
		}

		if (PlayerPrefs.GetInt ("car_max_torque_level") != 5)
			m_MaxTorquePrice.text = ((PlayerPrefs.GetInt("car_max_torque_level") + 1) * 5000).ToString();
		else {
			m_MaxTorquePrice.text = "Max Level";
			m_MaxTorqueIcon.SetActive(false);
		}

		if (PlayerPrefs.GetInt ("car_max_brake_level") != 5)
			m_MaxBrakePrice.text = ((PlayerPrefs.GetInt("car_max_brake_level") + 1) * 5000).ToString();
		else {
			m_MaxBrakePrice.text = "Max Level";
			m_MaxBrakeIcon.SetActive(false);
		}

		if(PlayerPrefs.GetInt("car_max_handling_level") != 5)
			m_MaxHandlingPrice.text = ((PlayerPrefs.GetInt("car_max_handling_level") + 1) * 5000).ToString();
		else {
			m_MaxHandlingPrice.text = "Max Level";
			m_MaxHandlingIcon.SetActive(false);
		}

		if(PlayerPrefs.GetInt("car_max_nitro_level") != 5)
			m_MaxNitroPrice.text = ((PlayerPrefs.GetInt("car_max_nitro_level") + 1) * 5000).ToString();
		else {
			m_MaxNitroPrice.text = "Max Level";
			m_MaxNitroIcon.SetActive(false);
		}






		// Without a recorded consent the terms panel opens, and ads are initialised later in
		// SetTos. Otherwise they are initialised now.
		if (!Advertisements.Instance.UserConsentWasSet())
			m_TOSPanel.SetActive(true);
		else
			Advertisements.Instance.Initialize();
	}



	/// <summary>
	/// колесо влево
	/// </summary>
	public void ScrollLeft()
	{
		
			//скрываем текущее колесо
			m_CarWheelsArrayA[currentWheels].SetActive(false);
			// The outgoing wheel is hidden before the index changes, because afterwards its index
			// is lost.
			m_CarWheelsArrayB[currentWheels].SetActive(false);
			//проверяем, колесо в начале или нет
			if (currentWheels - 1 < 0)
			{
				// Wraps from the first wheel to the last; with 5 wheels, index 0 becomes 4.
				currentWheels = m_CarWheelsArrayA.Length - 1;
			}
			else
			{
				currentWheels--;
			}
			//показываем колесо
			m_CarWheelsArrayA[currentWheels].SetActive(true);
			m_CarWheelsArrayB[currentWheels].SetActive(true);
			// Refreshes the buy or mount button for the newly shown wheel.
			WheelState();
			
	}


	/// <summary>
	/// колесо вправо
	/// </summary>
	public void ScrollRight()
	{
		
			//скрываем текущее колесо
			m_CarWheelsArrayA[currentWheels].SetActive(false);
			// Same hide-move-show order as ScrollLeft, in the other direction.
			m_CarWheelsArrayB[currentWheels].SetActive(false);
			//проверяем, колесо в конце или нет
			if (currentWheels + 1 == m_CarWheelsArrayA.Length)
			{
				// Wraps from the last wheel back to index 0.
				currentWheels = 0;
			}
			else
			{
				currentWheels++;
			}
			//показываем колесо
			m_CarWheelsArrayA[currentWheels].SetActive(true);
			m_CarWheelsArrayB[currentWheels].SetActive(true);

			//настройка и проверка состояния колеса
			WheelState();
		
	}


	/// <summary>
	/// установить колесо
	/// </summary>
	public void SetMountedWheels()
	{
		// Shows the mounted wheel and makes it the browsed one, so the next scroll starts from it;
		// the buy button stays as it was.
		currentWheels = mountedWheels;
		for (int i = 0; i < m_CarWheelsArrayA.Length; i++)
		{
			m_CarWheelsArrayA[i].SetActive(false);
			m_CarWheelsArrayB[i].SetActive(false);
		}
		m_CarWheelsArrayA[mountedWheels].SetActive(true);
		m_CarWheelsArrayB[mountedWheels].SetActive(true);
	}

	/// <summary>
	/// сброс колеса
	/// </summary>
	public void WheelsReset()
	{
		// Same as SetMountedWheels, but also calls WheelState. For an owned mounted wheel this
		// hides the button, since current equals mounted.
		currentWheels = mountedWheels;
		for (int i = 0; i < m_CarWheelsArrayA.Length; i++)
		{
			m_CarWheelsArrayA[i].SetActive(false);
			m_CarWheelsArrayB[i].SetActive(false);
		}
		m_CarWheelsArrayA[currentWheels].SetActive(true);
		m_CarWheelsArrayB[currentWheels].SetActive(true);
		WheelState();
	}

	/// <summary>
	/// Reads locked_wheels fresh from PlayerPrefs on each call, so it reflects purchases at once.
	/// Any value other than 0 or 1 leaves the button untouched.
	/// </summary>
	private void WheelState()
	{
		
			//колеса
			switch (PlayerPrefsX.GetIntArray("locked_wheels")[currentWheels])
			{
				case 0://установлено
					// An owned wheel needs a button only when it differs from the mounted one, and
					// then the button offers to mount it.
					if (currentWheels == mountedWheels)
					{
						m_BuyWheelButton.SetActive(false);
					}
					else
					{
						m_BuyWheelButton.SetActive(true);
						m_BuyWheelButtonTxt.text = "Set Wheels";
					}
					break;
				case 1://доступно для покупки
					m_BuyWheelButton.SetActive(true);
					// The price depends on the wheel's index tier: 0–10 costs 5000, 11–20 costs
					// 7500, and above 20 costs 10000. For example, index 15 shows 7500$. These
					// tiers must match the charges in BuyOrMountWheels.
					if (currentWheels <= 10)
					{
						m_BuyWheelButtonTxt.text = "5000$ BUY";
					}
					else if ((currentWheels > 10) && (currentWheels <= 20))
					{
						m_BuyWheelButtonTxt.text = "7500$ BUY";
					}
					else
					{
						m_BuyWheelButtonTxt.text = "10000$ BUY";
					}
					break;

			}
		

	}

	/// <summary>
	/// покупка колеса
	/// </summary>
	public void BuyOrMountWheels()
	{
		// One button serves both actions: a locked wheel is bought, an owned one is mounted.
		// Buying only unlocks it, so WheelState then shows Set Wheels and a second press mounts
		// it.
		int[] _lockedWheels = PlayerPrefsX.GetIntArray("locked_wheels");
		int _money = PlayerPrefs.GetInt("money");
		if (_lockedWheels[currentWheels] == 1)
		{
			bool _purchase = false;
			// Tiers mirror WheelState. If the balance is short for the wheel's tier, no branch
			// charges and the wheel stays locked. For example, index 5 with 4000 money fails all
			// three checks.
			if (currentWheels <= 10 && _money >= 5000)
			{
				SetMoney(5000, 1);
				_purchase = true;
			}
			else if (currentWheels > 10 && currentWheels <= 20 && _money >= 7500)
			{
				SetMoney(7500, 1);
				_purchase = true;
			}
			else if (_money >= 10000)
			{
				SetMoney(10000, 1);
				_purchase = true;
			}
			if (_purchase)
			{
				_lockedWheels[currentWheels] = 0;
				// The whole array is written back, so the unlock persists across restarts.
				PlayerPrefsX.SetIntArray("locked_wheels", _lockedWheels);
			}
		}
		else
		{
			// Mounting saves the index and updates mountedWheels, so the WheelState call below
			// hides the button.
			PlayerPrefs.SetInt ("car_wheels", currentWheels);
			mountedWheels = currentWheels;
		}
		WheelState();
	}

	/// <summary>
	/// покупка параметров
	/// </summary>
	public void IncriseLevel(string type)
	{
		// Money is read once, and each call raises a stat by at most one level. The upgrade from
		// level n to n+1 costs (n+1)*5000; for example level 3 to 4 costs 20000. Level 5 has no
		// case, so a maxed stat does nothing. An unknown type string also does nothing.
		int _money = PlayerPrefs.GetInt("money");
		switch (type)
		{
			case "max_speed":
				int _maxS = PlayerPrefs.GetInt("car_max_speed_level");
				switch (_maxS)
				{
					case 0:
						if ((_money - 5000) >= 0)
						{
							SetMoney(5000, 1);
							_maxS++;
						}
						break;
					case 1:
						if ((_money - 10000) >= 0)
						{
							SetMoney(10000, 1);
							_maxS++;
						}
						break;
					case 2:
						if ((_money - 15000) >= 0)
						{
							SetMoney(15000, 1);
							_maxS++;
						}
						break;
					case 3:
						if ((_money - 20000) >= 0)
						{
							SetMoney(20000, 1);
							_maxS++;
						}
						break;
					case 4:
						if ((_money - 25000) >= 0)
						{
							SetMoney(25000, 1);
							_maxS++;
						}
						break;
				}
				// A level higher than the stored one means a charge happened. Only then are the
				// stat, slider and price label updated.
				if (_maxS > PlayerPrefs.GetInt("car_max_speed_level"))
				{
					PlayerPrefs.SetInt("car_max_speed_level", _maxS);
					// +20 per level, so speed goes from 200 at level 0 to 300 at level 5.
					PlayerPrefs.SetInt("car_max_speed", PlayerPrefs.GetInt("car_max_speed") + 20);

					m_MaxSpeedSlider.value += 20;
					if (_maxS != 5)
						m_MaxSpeedPrice.text = ((_maxS + 1) * 5000).ToString();
					else
					{
						m_MaxSpeedPrice.text = "Max level";
						m_MaxSpeedIcon.SetActive(false);
					}

				}
				break;
			case "max_torque":
				int _maxT = PlayerPrefs.GetInt("car_max_torque_level");
				switch (_maxT)
				{
					case 0:
						if ((_money - 5000) >= 0)
						{
							SetMoney(5000, 1);
							_maxT++;
						}
						break;
					case 1:
						if ((_money - 10000) >= 0)
						{
							SetMoney(10000, 1);
							_maxT++;
						}
						break;
					case 2:
						if ((_money - 15000) >= 0)
						{
							SetMoney(15000, 1);
							_maxT++;
						}
						break;
					case 3:
						if ((_money - 20000) >= 0)
						{
							SetMoney(20000, 1);
							_maxT++;
						}
						break;
					case 4:
						if ((_money - 25000) >= 0)
						{
							SetMoney(25000, 1);
							_maxT++;
						}
						break;
				}
				if (_maxT > PlayerPrefs.GetInt("car_max_torque_level"))
				{
					PlayerPrefs.SetInt("car_max_torque_level", _maxT);
					// +800 per level, so torque goes from 3000 to 7000.
					PlayerPrefs.SetInt("car_max_torque", PlayerPrefs.GetInt("car_max_torque") + 800);

					m_MaxTorqueSlider.value += 800;
					if (_maxT != 5)
						m_MaxTorquePrice.text = ((_maxT + 1) * 5000).ToString();
					else
					{
						m_MaxTorquePrice.text = "Max level";
						m_MaxTorqueIcon.SetActive(false);
					}

				}
				break;
			case "max_braking":
				int _maxB = PlayerPrefs.GetInt("car_max_brake_level");
				switch (_maxB)
				{
					case 0:
						if ((_money - 5000) >= 0)
						{
							SetMoney(5000, 1);
							_maxB++;
						}
						break;
					case 1:
						if ((_money - 10000) >= 0)
						{
							SetMoney(10000, 1);
							_maxB++;
						}
						break;
					case 2:
						if ((_money - 15000) >= 0)
						{
							SetMoney(15000, 1);
							_maxB++;
						}
						break;
					case 3:
						if ((_money - 20000) >= 0)
						{
							SetMoney(20000, 1);
							_maxB++;
						}
						break;
					case 4:
						if ((_money - 25000) >= 0)
						{
							SetMoney(25000, 1);
							_maxB++;
						}
						break;
				}
				if (_maxB > PlayerPrefs.GetInt("car_max_brake_level"))
				{
					PlayerPrefs.SetInt("car_max_brake_level", _maxB);
					// +3000 per level, so brake goes from 25000 to 40000.
					PlayerPrefs.SetInt("car_max_brake", PlayerPrefs.GetInt("car_max_brake") + 3000);

					m_MaxBrakeSlider.value += 3000;
					if (_maxB != 5)
						m_MaxBrakePrice.text = ((_maxB + 1) * 5000).ToString();
					else
					{
						m_MaxBrakePrice.text = "Max level";
						m_MaxBrakeIcon.SetActive(false);
					}

				}
				break;
			case "max_handling":
				int _maxH = PlayerPrefs.GetInt("car_max_handling_level");
				switch (_maxH)
				{
					case 0:
						if ((_money - 5000) >= 0)
						{
							SetMoney(5000, 1);
							_maxH++;
						}
						break;
					case 1:
						if ((_money - 10000) >= 0)
						{
							SetMoney(10000, 1);
							_maxH++;
						}
						break;
					case 2:
						if ((_money - 15000) >= 0)
						{
							SetMoney(15000, 1);
							_maxH++;
						}
						break;
					case 3:
						if ((_money - 20000) >= 0)
						{
							SetMoney(20000, 1);
							_maxH++;
						}
						break;
					case 4:
						if ((_money - 25000) >= 0)
						{
							SetMoney(25000, 1);
							_maxH++;
						}
						break;
				}
				if (_maxH > PlayerPrefs.GetInt("car_max_handling_level"))
				{
					PlayerPrefs.SetInt("car_max_handling_level", _maxH);
					// +0.01 per level, so handling goes from 0 to 0.05.
					PlayerPrefs.SetFloat("car_max_handling", PlayerPrefs.GetFloat("car_max_handling") + 0.01f);

					m_MaxHandlingSlider.value += 0.01f;
					if (_maxH != 5)
						m_MaxHandlingPrice.text = ((_maxH + 1) * 5000).ToString();
					else
					{
						m_MaxHandlingPrice.text = "Max level";
						m_MaxHandlingIcon.SetActive(false);
					}

				}
				break;
			case "max_nitro":
				int _maxN = PlayerPrefs.GetInt("car_max_nitro_level");
				switch (_maxN)
				{
					case 0:
						if ((_money - 5000) >= 0)
						{
							SetMoney(5000, 1);
							_maxN++;
						}
						break;
					case 1:
						if ((_money - 10000) >= 0)
						{
							SetMoney(10000, 1);
							_maxN++;
						}
						break;
					case 2:
						if ((_money - 15000) >= 0)
						{
							SetMoney(15000, 1);
							_maxN++;
						}
						break;
					case 3:
						if ((_money - 20000) >= 0)
						{
							SetMoney(20000, 1);
							_maxN++;
						}
						break;
					case 4:
						if ((_money - 25000) >= 0)
						{
							SetMoney(25000, 1);
							_maxN++;
						}
						break;
				}
				if (_maxN > PlayerPrefs.GetInt("car_max_nitro_level"))
				{
					PlayerPrefs.SetInt("car_max_nitro_level", _maxN);
					// The stored nitro value falls by 2 per level (30 to 20) while the slider
					// rises by 2 (20 to 30).
					PlayerPrefs.SetFloat("car_max_nitro", PlayerPrefs.GetFloat("car_max_nitro") - 2);

					m_MaxNitroSlider.value += 2;
					if (_maxN != 5)
						m_MaxNitroPrice.text = ((_maxN + 1) * 5000).ToString();
					else
					{
						m_MaxNitroPrice.text = "Max level";
						m_MaxNitroIcon.SetActive(false);
					}

				}
				break;
		}
	}

	/// <summary>
	/// Начислить-убавить деньги
	/// </summary>
	/// <param name="amount"></param>
	/// <param name="type"></param>
	private void SetMoney(int amount, int type)
	{
		// Type 0 adds and type 1 subtracts; any other type leaves the amount unchanged but still
		// rewrites it. There is no lower bound here, so callers check the balance first.
		int _money = PlayerPrefs.GetInt("money");
		switch (type)
		{
			case 0:
				_money = _money + amount;
				break;

			case 1:
				_money = _money - amount;
				break;
		}
		PlayerPrefs.SetInt("money", _money);
		m_MoneyText.text = _money.ToString();
	}

	/// <summary>
	/// показать карты
	/// </summary>
	public void ShowMapScreen()
	{
		
			// hide_all clears every screen first, so only the one shown next stays visible.
			hide_all();
			m_MapScene.SetActive(true);
			lastScreen = m_MapScene;
		
	}

	/// <summary>
	/// показать гараж
	/// </summary>
	public void ShowGarageScreen()
	{
		
			hide_all();
			m_GarageScene.SetActive(true);
			lastScreen = m_GarageScene;
		
	}


	/// <summary>
	/// показать режим
	/// </summary>
	public void ShowModeScreen()
	{
		
			hide_all();
			m_ModeScene.SetActive(true);
			// The profile is shown only with the mode screen, and hide_all hides it on any other
			// screen change.
			m_Profile.SetActive(true);
			lastScreen = m_ModeScene;
		
	}

	/// <summary>
	/// показать магазин
	/// </summary>
	public void ShowShopScreen()
	{
		
			hide_all();
			// lastScreen is left as it was, so Close from the shop returns to the screen shown
			// before it.
			m_ShopScene.SetActive(true);
		
	}


	/// <summary>
	/// закрыть
	/// </summary>
	public void Close()
	{
		hide_all();
		// Unity's object truth test skips the call when lastScreen is null or destroyed.
		if (lastScreen)
			lastScreen.SetActive(true);
    }

	/// <summary>
	/// скрыть всё
	/// </summary>
	private void hide_all()
	{
		m_GarageScene.SetActive(false);
		m_MapScene.SetActive(false);
		m_ModeScene.SetActive(false);
		m_ShopScene.SetActive(false);
		m_Profile.SetActive(false);
	}

	/// <summary>
	/// загрузка сцены
	/// </summary>
	/// <param name="sceneName"></param>
	public void load_scene(string sceneName)
	{
		// With an ad ready, the load waits for the ad to close. Otherwise the scene loads at once.
		if (Advertisements.Instance.IsInterstitialAvailable())
		{
			// The scene name is kept for InterstitialClosed, which loads the level once the ad
			// closes; it is stored first, as the ad may close at once.
			scene_name = sceneName;
			Advertisements.Instance.ShowInterstitial(InterstitialClosed);
		}
        else
        {
			
			DPLoadScreen.Instance.LoadLevel(sceneName, false, "LoadScreen");
			
		}

        
    }
	/// <summary>
	/// Ad-close callback; it relies on scene_name set by load_scene just before the ad was shown.
	/// </summary>
	void InterstitialClosed()
	{

		DPLoadScreen.Instance.LoadLevel(scene_name, false, "LoadScreen");
	}

	/// <summary>
	/// выход из игры
	/// </summary>
	public void ExitGame()
	{
		Application.Quit();
	}

	/// <summary>
	/// спрятать-показать панель паузы
	/// </summary>
	public void HideShowExitGamePanel()
	{
		// Each HideShow panel method toggles its own panel and closes the others. So among the
		// exit, rating, Facebook, video and settings panels, at most one stays open.
		m_ExitPanel.SetActive(!m_ExitPanel.activeSelf);
		m_FacebookPanel.SetActive(false);
		m_RatingPanel.SetActive(false);
		m_VideoPanel.SetActive(false);
		m_SettingsPanel.SetActive(false);
	}

	/// <summary>
	/// спрятать-показать панель рейтинга
	/// </summary>
	public void HideShowRatingPanel()
	{
		m_ExitPanel.SetActive(false);
		m_RatingPanel.SetActive(!m_RatingPanel.activeSelf);
		m_FacebookPanel.SetActive(false);
		m_VideoPanel.SetActive(false);
		m_SettingsPanel.SetActive(false);
	}

	/// <summary>
	/// спрятать-показать панель фейсбука
	/// </summary>
	public void HideShowFacebookPanel()
	{
		m_ExitPanel.SetActive(false);
		m_FacebookPanel.SetActive(!m_FacebookPanel.activeSelf);
		m_RatingPanel.SetActive(false);
		m_VideoPanel.SetActive(false);
		m_SettingsPanel.SetActive(false);
	}


	/// <summary>
	/// спрятать-показать панель видео
	/// </summary>
	public void HideShowVideoPanel()
	{
		m_ExitPanel.SetActive(false);
		m_VideoPanel.SetActive(!m_VideoPanel.activeSelf);
		m_RatingPanel.SetActive(false);
		m_FacebookPanel.SetActive(false);
		m_SettingsPanel.SetActive(false);
		
	}


	/// <summary>
	/// спрятать-показать панель настроек
	/// </summary>
	public void HideShowSettingsPanel()
	{
		m_SettingsPanel.SetActive(!m_SettingsPanel.activeSelf);
		m_ExitPanel.SetActive(false);
		m_VideoPanel.SetActive(false);
		m_RatingPanel.SetActive(false);
		m_FacebookPanel.SetActive(false);
		// Syncs the toggle with the saved personalized_ads flag each time the panel toggles.
		if (PlayerPrefs.GetInt("personalized_ads") == 1)
			m_PersonalizedAdsToggle.isOn = true;
		else
			m_PersonalizedAdsToggle.isOn = false;
	}

	public void HideShowAcceptTOS()
	{

		// Also closes the other five panels.
		m_TOSPanel.SetActive(!m_TOSPanel.activeSelf);
		m_SettingsPanel.SetActive(false);
		m_ExitPanel.SetActive(false);
		m_VideoPanel.SetActive(false);
		m_RatingPanel.SetActive(false);
		m_FacebookPanel.SetActive(false);
	}

	/// <summary>
	/// переход по сслыке
	/// </summary>
	/// <param name="link"></param>
	public void GoToLink(string link)
	{
		Application.OpenURL (link);
	}

	/// <summary>
	/// показать-скрыть
	/// </summary>
	/// <param name="go"></param>
	public void ShowHide(GameObject go)
	{
		// Generic toggle for any object wired to it.
		go.SetActive(!go.activeSelf);
	}

	public void TogglePersonalizedAds()
	{
		// The saved flag and the consent sent to the ad service always carry the same choice.
		PlayerPrefs.SetInt("personalized_ads", m_PersonalizedAdsToggle.isOn ? 1 : 0);
		if (m_PersonalizedAdsToggle.isOn)
			Advertisements.Instance.SetUserConsent(true);
		else
			Advertisements.Instance.SetUserConsent(false);
	}

	public void SetTos()
	{
		// Accepting the terms grants consent and saves personalized_ads as 1, so the settings
		// toggle shows on. It then runs the ad initialisation that GameInit skipped while consent
		// was unset.
		Advertisements.Instance.SetUserConsent(true);
		PlayerPrefs.SetInt("personalized_ads", 1);
		Advertisements.Instance.Initialize();
	}

	public void ShowRewardedVideo()
	{
		// The callback receives whether the video was completed.
		Advertisements.Instance.ShowRewardedVideo(CompleteRewardedVideo);
	}

	private void CompleteRewardedVideo(bool completed)
	{
		// The reward is paid only for a completed video: 10000 added through SetMoney type 0.
		if (completed) 
		{
			SetMoney(10000, 0);
		}
	}

}
