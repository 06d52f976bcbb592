/*
 * Extension helpers for toggling a component's object, shifting a RectTransform up, removing child
 * objects, picking a random list item and turning a DateTime into Unix seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ComponentExtensions
{
    /// <summary>
    /// コンポーネントのGameObjectの表示を切り替える
    /// </summary>
    public static void SetActive(this Component component, bool value)
    {
        component.gameObject.SetActive(value);
    }

    /// <summary>
    /// Y座標を加算する
    /// </summary>
    public static void AddY(this RectTransform rectTransform, float y)
    {
        rectTransform.localPosition += new Vector3(0, y);
    }

    /// <summary>
    /// 子オブジェクトを全て削除する
    /// </summary>
    public static void DestroyChildren(this Transform transform)
    {
        // Destroy is deferred to the end of the frame, so the loop can walk the children while
        // they are being removed.
        foreach (Transform child in transform)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }
}

public static class ListExtensions
{
    /// <summary>
    /// ランダムに要素を1個返す
    /// </summary>
    public static T Random<T>(this List<T> list)
    {
        // The upper bound is exclusive, so indexes run from 0 to Count-1. An empty list throws
        // ArgumentOutOfRangeException.
        return list[UnityEngine.Random.Range(0, list.Count)];
    }
}

public static class DateTimeExtensions
{
    /// <summary>
    /// UTCの日時をUnix秒にする
    /// </summary>
    public static double ToUnixTimeSec(this DateTime dateTime)
    {
        // Kind is not checked: 00:01:00 on the epoch date gives 60 whether or not the value is
        // UTC.
        return (dateTime - DateTime.UnixEpoch).TotalSeconds;
    }
}
