/*
 * Stores booleans in PlayerPrefs as 1 or 0; only a stored 1 reads as true. The two-argument
 * GetBool returns defaultValue when the key is absent.
 */
using System;
using UnityEngine;


[Serializable]
public class PlayerPrefsX : MonoBehaviour
{
	
    public static void SetBool(String name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
    }
 
    public static bool GetBool(String name)
    {
        return PlayerPrefs.GetInt(name) == 1;
    }
    
    public static bool GetBool(String name, bool defaultValue)
    {
        return PlayerPrefs.HasKey(name) ? GetBool(name) : defaultValue;
    }
	
}
