/*
 * Walks a transform's ancestors and passes each component that implements a given event-handler
 * interface to a callback, so a child can forward UI events upward.
 */
using UnityEngine.EventSystems;
using System;
using UnityEngine;

public static class FindInterface
{
    /// <summary>
    /// 親へのEventSystemHandlerを処理する
    /// </summary>
    public static void DoParentEventSystemHandler<T>(this Transform self, Action<T> action) where T : IEventSystemHandler
    {
        // Starts at the parent, so self's own components are skipped, and climbs until the root.
        for (var parent = self.transform.parent; parent != null; parent = parent.parent)
        {
            var components = parent.GetComponents<Component>();
            foreach (var comp in components)
            {
                if (comp is T) action((T)(IEventSystemHandler)comp); //キャストを正常にできるかわからなかったら二度タイプキャストを行う
            }
        }
    }
}
