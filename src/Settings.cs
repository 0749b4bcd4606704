using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's settings, kept in PlayerPrefs: sound effects, music, language and name.
/// </summary>
public static class Settings
{
    public static bool DEBUG = false;
    public static int SFX;
    public static int MUSIC;
    public static int LANGUAGE;

    public static readonly string KEY_NAME = "name";
    public static readonly string KEY_SFX = "sfx";
    public static readonly string KEY_MUSIC = "music";
    public static readonly string KEY_LANGUAGE = "language";
    public static readonly string KEY_COIN = "coin";

    // Each word in English, then Japanese, in the order of LANGUAGE.
    private static readonly Dictionary<string, string[]> words = new Dictionary<string, string[]>
    {
        { "gamestarting", new string[] { "Game starting", "ゲーム開始" } },
    };

    /// <summary>
    /// Sound and music are on and the language is the first unless saved otherwise. Safe to call
    /// more than once.
    /// </summary>
    public static void Initialize()
    {
        SFX = PlayerPrefs.GetInt(KEY_SFX, 1);
        MUSIC = PlayerPrefs.GetInt(KEY_MUSIC, 1);
        LANGUAGE = PlayerPrefs.GetInt(KEY_LANGUAGE, 0);
    }

    public static string GetString(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }

    public static void PlaySFX(AudioSource sound)
    {
        if (SFX > 0)
        {
            sound.Play();
        }
    }

    /// <summary>
    /// A word missing from the table comes back as it is.
    /// </summary>
    public static string TransWord(string word)
    {
        string[] translations;
        if (words.TryGetValue(word, out translations))
        {
            return translations[LANGUAGE];
        }
        return word;
    }

    /// <summary>
    /// Adds the coins won to the saved total.
    /// </summary>
    public static void UpdateCoin(int coin)
    {
        PlayerPrefs.SetInt(KEY_COIN, PlayerPrefs.GetInt(KEY_COIN, 0) + coin);
        PlayerPrefs.Save();
    }
}
