/*
 * Sets up the map selection screen from saved data. A map flag of 0 shows its lock overlay and
 * disables its Button; any other value hides the lock and enables it. Best scores are shown under
 * each map.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockMaps : MonoBehaviour {

	public GameObject m_MountainMap;
	public GameObject m_CityMap;
	public GameObject m_MountainMapLock;
	public GameObject m_CityMapLock;

	public Text m_WinterScore;
	public Text m_DesertScore;
	public Text m_MountainScore;
	public Text m_CityScore;


	// Use this for initialization
	void Start () {
		// A missing key reads as 0, which means locked. The first-run seeding sets both flags to
		// 1.
		int _openMountainMap = PlayerPrefs.GetInt("mountain_map");
		int _openCityMap = PlayerPrefs.GetInt("city_map");
		if (_openMountainMap == 0)
		{
			m_MountainMapLock.SetActive(true);
			m_MountainMap.GetComponent<Button>().interactable = false;
		}
		else
		{
			m_MountainMapLock.SetActive(false);
			m_MountainMap.GetComponent<Button>().interactable = true;
		}

		if (_openCityMap == 0)
		{
			m_CityMapLock.SetActive(true);
			m_CityMap.GetComponent<Button>().interactable = false;
		}
		else
		{
			m_CityMapLock.SetActive(false);
			m_CityMap.GetComponent<Button>().interactable = true;
		}

		// Each score key is a scene name, also seeded to 0 on first run.
		m_WinterScore.text = "Best score: " + PlayerPrefs.GetInt("WinterScene").ToString();
		m_DesertScore.text = "Best score: " + PlayerPrefs.GetInt("DesertScene").ToString();
		m_MountainScore.text = "Best score: " + PlayerPrefs.GetInt("MountainScene").ToString();
		m_CityScore.text = "Best score: " + PlayerPrefs.GetInt("RCC City").ToString();

	}

	// Update is called once per frame
	void Update () {
		
	}
}
