/*
 * Stand-in for the Unity player's loop (not Unity itself): the lifecycle messages in Unity's order,
 * the frames (Start, FixedUpdate, Update, coroutines, tweens and timers, then the frame's
 * Destroys), and the host's stand-ins for the touch screen and the native side: show, tap, drag,
 * pause, SendMessage, quit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameSeconds = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> live = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Calls the named message of a component or asset, private ones included, as Unity does.</summary>
        internal static object Send(object target, string message, params object[] args)
        {
            var method = FindMessage(target.GetType(), message, args.Length);
            if (method == null) return null;
            try
            {
                var result = method.Invoke(target, args);
                if (result is System.Collections.IEnumerator routine && target is MonoBehaviour mono) mono.StartCoroutine(routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static MethodInfo FindMessage(Type type, string message, int arity)
        {
            var key = (type, message, arity);
            if (messages.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == arity);
            }
            return messages[key] = found;
        }

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform)
            {
                foreach (var go in Tree(child.gameObject)) yield return go;
            }
        }

        internal static IEnumerable<GameObject> ActiveObjects()
            => objects.Where(go => go.transform.parent == null).ToList().SelectMany(Tree).Where(go => go.activeInHierarchy);

        /// <summary>Awake, OnEnable and OnDisable for a tree whose active state may have changed.</summary>
        internal static void Refresh(GameObject root)
        {
            var tree = Tree(root).ToList();
            if (root.activeInHierarchy)
            {
                foreach (var behaviour in tree.SelectMany(go => go.components).OfType<Behaviour>().Where(b => !b.awoken).ToList())
                {
                    Cloner.FillMissingArt(behaviour);
                }
            }
            foreach (var behaviour in tree.SelectMany(go => go.components.ToList()).OfType<Behaviour>())
            {
                behaviour.UpdateState();
            }
        }

        internal static void DestroyLater(Object obj)
        {
            if (obj) pendingDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            var gameObject = obj as GameObject;
            var targets = gameObject != null ? Tree(gameObject).SelectMany(go => go.components).ToList() : new List<Component> { (Component)obj };
            foreach (var behaviour in targets.OfType<Behaviour>().Where(b => b.isOn))
            {
                behaviour.isOn = false;
                Send(behaviour, "OnDisable");
            }
            foreach (var behaviour in targets.OfType<Behaviour>().Where(b => b.awoken)) Send(behaviour, "OnDestroy");
            foreach (var component in targets)
            {
                (component as MonoBehaviour)?.StopAllCoroutines();
                component.destroyed = true;
                live.Remove(component as Behaviour);
            }
            if (gameObject == null)
            {
                ((Component)obj).gameObject.components.Remove((Component)obj);
                return;
            }
            foreach (var go in Tree(gameObject).ToList())
            {
                go.destroyed = true;
                objects.Remove(go);
            }
            gameObject.transform.Attach(null);
        }

        /// <summary>One frame: Start, FixedUpdate, Update, coroutines, tweens and timers, then the Destroys.</summary>
        public static void Frame()
        {
            foreach (var behaviour in live.Where(b => b.isOn && !b.started).ToList())
            {
                if (!behaviour.isOn || behaviour.started) continue;
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            // LateUpdate is never sent, while Unity calls it after Update each frame; FixedUpdate
            // runs exactly once per frame here, whereas Unity runs it as many times as its fixed
            // step fits into the frame, zero included.
            foreach (var message in new[] { "FixedUpdate", "Update" })
            {
                foreach (var behaviour in live.Where(b => b.isOn && b.started).ToList())
                {
                    if (behaviour.isOn) Send(behaviour, message);
                }
            }
            Time.time += FrameSeconds;
            foreach (var coroutine in coroutines.ToList())
            {
                if (!coroutine.done && coroutine.owner && coroutine.Ready) coroutine.Step();
            }
            coroutines.RemoveAll(c => c.done || !c.owner);
            DG.Tweening.DOTween.Update(FrameSeconds);
            UniRx.Observable.MainThread.AdvanceBy(TimeSpan.FromSeconds(FrameSeconds));
            Time.frameCount++;
            foreach (var obj in pendingDestroy.ToList()) DestroyNow(obj);
            pendingDestroy.Clear();
        }

        /// <summary>S seconds of frames.</summary>
        public static void Wait(float seconds)
        {
            for (var i = 0; i < Math.Max(1, (int)Math.Round(seconds / FrameSeconds)); i++) Frame();
        }

        /// <summary>The app to the background (true) and back (false).</summary>
        public static void Pause(bool paused)
        {
            foreach (var behaviour in live.Where(b => b.isOn).ToList()) Send(behaviour, "OnApplicationPause", paused);
        }

        /// <summary>The app ends: Unity saves PlayerPrefs.</summary>
        public static void Quit() => PlayerPrefs.Save();

        /// <summary>Drops the whole scene and every pending frame job, and reads PlayerPrefs anew.</summary>
        public static void Reset()
        {
            objects.Clear();
            live.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            DG.Tweening.DOTween.Clear();
            UniRx.Observable.ResetMainThread();
            PlayerPrefs.Reload();
        }

        /// <summary>A native SDK's UnitySendMessage to the named object.</summary>
        public static void SendMessage(string objectName, string method, string text)
        {
            // An unknown or inactive object name throws here, whereas Unity's native message to an
            // object it cannot find only logs an error.
            var target = ActiveObjects().FirstOrDefault(go => go.name == objectName)
                         ?? throw new ArgumentException("no active object " + objectName);
            foreach (var behaviour in target.GetComponents<MonoBehaviour>()) Send(behaviour, method, text);
        }

        static List<GameObject> Buttons(string name)
            => ActiveObjects().Where(go => go.name == name && go.GetComponent<Button>() != null).ToList();

        /// <summary>A tap on the active button NAME (the topmost, drawn last, where several have it), or NAME#n for the n-th one.</summary>
        public static void Tap(string name)
        {
            var hash = name.LastIndexOf('#');
            var buttons = Buttons(hash > 0 ? name.Substring(0, hash) : name);
            var index = hash > 0 ? int.Parse(name.Substring(hash + 1)) : buttons.Count;
            if (index < 1 || index > buttons.Count) throw new ArgumentException("no active button " + name);
            var target = buttons[index - 1];
            foreach (var handler in target.GetComponents<IPointerClickHandler>()) handler.OnPointerClick(new PointerEventData { position = Vector2.zero });
            // onClick is invoked directly, with no check that the button is interactable or not
            // covered by another object, whereas Unity's Button ignores clicks while not
            // interactable and a click reaches only the object under the pointer.
            target.GetComponent<Button>().onClick.Invoke();
        }

        /// <summary>A finger down on the first point, moved through the next, lifted on the last.</summary>
        public static void Drag(params Vector2[] points)
        {
            // No raycast picks the target: the last active object in hierarchy order with a
            // pointer-down handler takes the whole touch wherever the points lie, and no
            // begin-drag or end-drag handlers are called, unlike Unity's event system.
            var target = ActiveObjects().LastOrDefault(go => go.GetComponent<IPointerDownHandler>() != null)
                         ?? throw new InvalidOperationException("nothing takes a touch here");
            var previous = points[0];
            foreach (var handler in target.GetComponents<IPointerDownHandler>()) handler.OnPointerDown(new PointerEventData { position = previous, pressPosition = previous });
            foreach (var point in points.Skip(1))
            {
                var data = new PointerEventData { position = point, pressPosition = points[0], delta = point - previous };
                foreach (var handler in target.GetComponents<IDragHandler>()) handler.OnDrag(data);
                previous = point;
            }
            foreach (var handler in target.GetComponents<IPointerUpHandler>()) handler.OnPointerUp(new PointerEventData { position = previous, pressPosition = points[0] });
        }

        /// <summary>
        /// The screen: the active objects that show a text, an image or a button, under their parents;
        /// an object's childless parts on its own line.
        /// </summary>
        public static string Show()
        {
            var text = new StringBuilder();
            foreach (var root in objects.Where(go => go.transform.parent == null && go.activeInHierarchy).ToList())
            {
                foreach (var line in Render(root, out _)) text.AppendLine(line);
            }
            return text.ToString();
        }

        static List<string> Render(GameObject go, out bool leaf)
        {
            var parts = go.transform.children.Where(c => c.gameObject.activeSelf)
                .Select(c => (lines: Render(c.gameObject, out var childLeaf), leaf: childLeaf)).Where(p => p.lines.Count > 0).ToList();
            var head = go.name;
            if (go.GetComponent<Text>() is Text label && !string.IsNullOrEmpty(label.text)) head += " \"" + label.text.Replace("\n", "\\n") + "\"";
            if (go.GetComponent<Button>() != null)
            {
                var same = Buttons(go.name);
                head += same.Count > 1 ? " [tap " + go.name + "#" + (same.IndexOf(go) + 1) + "]" : " [tap " + go.name + "]";
            }
            leaf = parts.Count == 0;
            if (leaf && go.GetComponent<Graphic>() == null && go.GetComponent<Button>() == null) return new List<string>();
            if (!leaf && parts.All(p => p.leaf)) return new List<string> { head + " { " + string.Join(", ", parts.Select(p => p.lines[0])) + " }" };
            return parts.SelectMany(p => p.lines.Select(line => "  " + line)).Prepend(head).ToList();
        }
    }
}
