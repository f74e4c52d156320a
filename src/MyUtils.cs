/*
 * Static helpers over PlayerPrefs, so every screen reads and writes the same keys. Bools are
 * stored as the ints 1 and 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class MyUtils : MonoBehaviour {
	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt (key, value);
	}

	public static int GetInt(string key)
	{
		return PlayerPrefs.GetInt (key);
	}
	
	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString (key, value);
	}

	public static string GetString(string key)
	{
		return PlayerPrefs.GetString (key);
	}

	public static void SetBool(string key, bool value)
	{
		if (value == true) {
			PlayerPrefs.SetInt (key, 1);
		} else {
			PlayerPrefs.SetInt (key, 0);
		}
		
	}

	/// <summary>
	/// Only a stored 1 reads as true. A missing key reads as 0 through PlayerPrefs.GetInt's
	/// default, so it reads as false.
	/// </summary>
	public static bool GetBool(string key)
	{
		int temp=PlayerPrefs.GetInt(key);
		if (temp == 1) {
			return true;
		} else {
			return false;
		}
	}
}
