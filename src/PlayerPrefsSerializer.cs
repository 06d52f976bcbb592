using Belravio;
using UnityEngine;

/// <summary>
/// PlayerPrefsにJsonUtilityのJSONで保存する（Encryptは暗号化して保存）
/// </summary>
public static class PlayerPrefsSerializer
{
    public static T GetData<T>(string key)
    {
        return FromJson<T>(PlayerPrefs.GetString(key));
    }

    public static void SetData<T>(string key, T value)
    {
        PlayerPrefs.SetString(key, JsonUtility.ToJson(value));
    }

    public static T GetEncryptData<T>(string key)
    {
        return FromJson<T>(CryptPlayerPrefs.GetString(key));
    }

    public static void SetEncryptData<T>(string key, T value)
    {
        CryptPlayerPrefs.SetString(key, JsonUtility.ToJson(value));
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }

    private static T FromJson<T>(string json)
    {
        return string.IsNullOrEmpty(json) ? default(T) : JsonUtility.FromJson<T>(json);
    }
}
