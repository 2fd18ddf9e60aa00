// Stand-in for the PlayerPrefsX script (an outside helper over PlayerPrefs): colours and int arrays
// stored in PlayerPrefs.
using System;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
	public static void SetColor(string key, Color color)
	{
		PlayerPrefs.SetFloat(key + "_r", color.r);
		PlayerPrefs.SetFloat(key + "_g", color.g);
		PlayerPrefs.SetFloat(key + "_b", color.b);
		PlayerPrefs.SetFloat(key + "_a", color.a);
	}

	public static Color GetColor(string key) => new Color(PlayerPrefs.GetFloat(key + "_r"), PlayerPrefs.GetFloat(key + "_g"), PlayerPrefs.GetFloat(key + "_b"), PlayerPrefs.GetFloat(key + "_a"));

	public static void SetIntArray(string key, int[] values) => PlayerPrefs.SetString(key, string.Join(",", values));

	public static int[] GetIntArray(string key) => PlayerPrefs.GetString(key).Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
}
