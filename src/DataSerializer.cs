/*
 * Saves values as JSON strings in PlayerPrefs under a key and reads them back. Because the
 * Serializable attribute is honored, marked types are written field by field. Replace makes loaded
 * collections overwrite the ones set by constructors instead of appending to them.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

/// <summary>
/// 旧バージョンのデータ保存：[Serializable]のクラスを[NonSerialized]以外の全フィールドでPlayerPrefsに保存する
/// </summary>
public static class DataSerializer
{
    private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
    {
        ContractResolver = new DefaultContractResolver { IgnoreSerializableAttribute = false },
        ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
        ObjectCreationHandling = ObjectCreationHandling.Replace,
    };

    public static T GetData<T>(string key, T defaultValue)
    {
        var json = PlayerPrefs.GetString(key);
        // A missing or empty entry returns the default without parsing.
        return string.IsNullOrEmpty(json) ? defaultValue : JsonConvert.DeserializeObject<T>(json, Settings);
    }

    public static void SetData<T>(string key, T value, bool withApply)
    {
        PlayerPrefs.SetString(key, JsonConvert.SerializeObject(value, Settings));
        if (withApply)
        {
            // Without withApply, the write stays pending until a later PlayerPrefs save.
            PlayerPrefs.Save();
        }
    }
}
