/*
 * Stand-in for Unity's Object.Instantiate and for the scene's serialized fields: clones a whole
 * hierarchy and points every reference inside it (fields, lists and button listeners) at the
 * clone; gives each engine-typed serialized field that the scene left empty a blank object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component).ToList())
            {
                foreach (var field in Fields(pair.Key.GetType()).Where(IsSerialized))
                {
                    field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                }
            }
            if (parent != null) root.transform.Attach(parent);
            EngineLoop.Refresh(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var clone = new GameObject(source.name);
            if (!source.activeSelf) clone.SetActive(false);
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (var component in source.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.AddRaw(copy);
                map[component] = copy;
            }
            foreach (Transform child in source.transform)
            {
                CloneTree(child.gameObject, map).transform.Attach(clone.transform);
            }
            return clone;
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out var clone) ? clone : o;
                case UnityEvent e:
                    var copy = (UnityEvent)Activator.CreateInstance(e.GetType());
                    foreach (var d in e.listeners)
                    {
                        copy.listeners.Add(d.Target != null && map.TryGetValue(d.Target, out var target)
                            ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, d.Method)
                            : d);
                    }
                    return copy;
                case Array array when typeof(Object).IsAssignableFrom(array.GetType().GetElementType()):
                    var newArray = (Array)array.Clone();
                    for (var i = 0; i < array.Length; i++) newArray.SetValue(Remap(array.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]):
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(Remap(item, map));
                    return newList;
                default:
                    return value;
            }
        }

        /// <summary>Unity's blank stand-in for missing art: runs once per component as its scene activates.</summary>
        internal static void FillMissingArt(Component component)
        {
            foreach (var field in Fields(component.GetType()).Where(f => IsSerialized(f) && !IsEngineType(f.DeclaringType)))
            {
                var type = field.FieldType;
                if (field.GetValue(component) != null) continue;
                if (type.IsArray && IsEngineType(type.GetElementType()))
                {
                    field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && IsEngineType(type.GetGenericArguments()[0]))
                {
                    field.SetValue(component, Activator.CreateInstance(type));
                }
                else if (IsEngineType(type) && !type.IsAbstract)
                {
                    // Unlike Unity, where a reference the scene left empty stays null, the field
                    // gets a fresh object here: a blank asset named after the field, or a new
                    // child GameObject of that name under the component, carrying the needed
                    // component.
                    field.SetValue(component, Blank(type, field.Name, component.transform));
                }
            }
        }

        static object Blank(Type type, string name, Transform parent)
        {
            if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            var child = new GameObject(name);
            child.transform.Attach(parent);
            if (type == typeof(GameObject)) return child;
            if (typeof(Transform).IsAssignableFrom(type)) return child.transform;
            var component = (Component)Activator.CreateInstance(type, true);
            child.AddRaw(component);
            return component;
        }

        static bool IsEngineType(Type type)
            => typeof(Object).IsAssignableFrom(type) && type.Namespace != null && type.Namespace.StartsWith("UnityEngine");

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (; type != null && type != typeof(Object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return field;
                }
            }
        }

        /// <summary>
        /// Unity's serialization rule: public or [SerializeField] fields, never static, readonly or
        /// [NonSerialized]; for the engine stand-in's own types, every field but its runtime state.
        /// </summary>
        internal static bool IsSerialized(FieldInfo field)
        {
            // The field's type is not checked, so a public Dictionary or interface field counts
            // here, while Unity skips fields of types it cannot serialize.
            if (field.IsInitOnly || field.IsNotSerialized) return false;
            return IsEngineType(field.DeclaringType) || field.IsPublic || field.IsDefined(typeof(SerializeField), false);
        }
    }
}
