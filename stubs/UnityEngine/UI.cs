// Stand-in for Unity's UI system (UnityEngine.UI, UnityEngine.Events), scene loading
// (UnityEngine.SceneManagement), social API (UnityEngine.SocialPlatforms, UnityEngine.Social) and
// post-processing stack (UnityEngine.PostProcessing). Only the members the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>Listeners added in code, and the scene's wiring: a target, a method, an argument.</summary>
    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        private readonly List<Tuple<Object, string, object>> persistent = new List<Tuple<Object, string, object>>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        /// <summary>The scene's wiring of this event, as the host builds it.</summary>
        public void AddPersistentListener(Object target, string method, object argument = null)
        {
            persistent.Add(Tuple.Create(target, method, argument));
        }

        public void Invoke()
        {
            foreach (Tuple<Object, string, object> call in persistent.ToList())
            {
                object[] arguments = call.Item3 == null ? new object[0] : new[] { call.Item3 };
                MethodInfo method = call.Item1.GetType().GetMethods().First(m => m.Name == call.Item2 && m.GetParameters().Length == arguments.Length);
                EngineLoop.Run(() => method.Invoke(call.Item1, arguments));
            }
            foreach (UnityAction listener in listeners.ToList()) EngineLoop.Run(() => listener());
        }

        /// <summary>The wiring copied to point at the copy; listeners added in code stay behind.</summary>
        internal void CopyWiring(UnityEvent from, Func<object, object> remap)
        {
            persistent.AddRange(from.persistent.Select(c => Tuple.Create((Object) remap(c.Item1), c.Item2, c.Item3)));
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;

        internal override void Copied(Func<object, object> remap)
        {
            base.Copied(remap);
            ButtonClickedEvent original = onClick;
            onClick = new ButtonClickedEvent();
            onClick.CopyWiring(original, remap);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame: all but DontDestroyOnLoad objects go.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            EngineLoop.pendingScene = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }
    }
}

namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour
    {
    }
}
