/*
 * Looks up localized strings by numeric code or string key in two lists held by a ScriptableObject
 * asset, one Japanese and one English. When the asset loads, Awake stores it as the static
 * instance and picks the active list from the device's system language. Every static Text,
 * TextByKey, Format and FormatByKey call reads that active list, so none of them may run before
 * Awake has set the instance. The static readonly string fields are key names meant for the by-key
 * lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TextData : ScriptableObject
{
    public static readonly string result_dialog_share_text = "result_dialog_share_text";
    public static readonly string dialog_button_ok = "dialog_button_ok";
    public static readonly string new_world_add_dialog_title = "new_world_add_dialog_title";
    public static readonly string new_world_add_dialog_message = "new_world_add_dialog_message";
    public static readonly string clear_dialog_title_congrat = "clear_dialog_title_congrat";
    public static readonly string clear_dialog_header_level_unlock = "clear_dialog_header_level_unlock";
    public static readonly string clear_dialog_lucky_chance_title = "clear_dialog_lucky_chance_title";
    public static readonly string clear_dialog_lucky_chance_message = "clear_dialog_lucky_chance_message";
    public static readonly string clear_dialog_body_review_request_body = "clear_dialog_body_review_request_body";
    public static readonly string button_text_ok = "button_text_ok";
    public static readonly string info_dialog_title_thank_you = "info_dialog_title_thank_you";
    public static readonly string info_dialog_message_complete_pack_get = "info_dialog_message_complete_pack_get";
    public static readonly string info_dialog_title_thank_you_special_message = "info_dialog_title_thank_you_special_message";
    public static readonly string restore_button_text = "restore_button_text";
    public static readonly string abtest_ad_error_title = "abtest_ad_error_title";
    public static readonly string abtest_ad_error_message = "abtest_ad_error_message";

    /// <summary>
    /// Serializable lets Unity store these elements inside the asset's two lists and edit them in
    /// the Inspector.
    /// </summary>
    [Serializable]
    public struct TextElement
    {
        public int Code;
        public string Key;
        public string TextValue;

        public TextElement(int code, string key, string textValue)
        {
            Code = code;
            Key = key;
            TextValue = textValue;
        }
    }

    /// <summary>
    /// Set by Awake, so the last asset to load wins; every static method reads through this handle.
    /// </summary>
    private static TextData Instance;

    public List<TextElement> JpTextElementList;
    public List<TextElement> EnTextElementList;

    /// <summary>
    /// Stays null until InternalUpdateLanguage or SetLang assigns it, so a lookup made before then
    /// throws from FirstOrDefault.
    /// </summary>
    private List<TextElement> currentTextElementList;

    private void Awake()
    {
        Instance = this;
        UpdateLanguage();
    }

    public static string Text(int code)
    {
        return Instance.FindTextByCode(code);
    }

    public static string TextByKey(string key)
    {
        return Instance.FindTextByKey(key);
    }

    /// <summary>
    /// A code with no entry makes the format string null, which String.Format rejects with an
    /// exception; placeholders such as {0} must match the arguments passed.
    /// </summary>
    public static string Format(int code, params object[] parasmsObjects)
    {
        return String.Format(Instance.FindTextByCode(code), parasmsObjects);
    }

    public static string FormatByKey(string key, params object[] parasmsObjects)
    {
        return String.Format(Instance.FindTextByKey(key), parasmsObjects);
    }

    string FindTextByCode(int code)
    {
        // The first match wins, so a duplicated code resolves to its earliest entry; a miss yields
        // a default element with null text, so Text(999) with no 999 entry returns null.
        var textElement = currentTextElementList.FirstOrDefault(element => element.Code == code);

        return textElement.TextValue;
    }

    string FindTextByKey(string key)
    {
        // Key matching is exact and case-sensitive; a missing key also returns null text.
        var textElement = currentTextElementList.FirstOrDefault(element => element.Key == key);

        return textElement.TextValue;
    }

    public static void UpdateLanguage()
    {
        // Before Awake has set Instance, this call does nothing instead of throwing.
        if (Instance != null)
        {
            Instance.InternalUpdateLanguage();
        }
    }

    void InternalUpdateLanguage()
    {
        // Every language other than Japanese, such as Korean or French, gets the English list.
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            currentTextElementList = JpTextElementList;
        }
        else
        {
            currentTextElementList = EnTextElementList;
        }
    }

    /// <summary>
    /// Calls to this method compile away unless DEVELOPMENT_BUILD is defined; unlike UpdateLanguage
    /// it does not check Instance, so Awake must have run first.
    /// </summary>
    [System.Diagnostics.Conditional("DEVELOPMENT_BUILD")]
    public static void SetLang(SystemLanguage systemLanguage)
    {
        if (systemLanguage == SystemLanguage.Japanese)
        {
            Instance.currentTextElementList = Instance.JpTextElementList;
        }
        else
        {
            Instance.currentTextElementList = Instance.EnTextElementList;
        }
    }
}
