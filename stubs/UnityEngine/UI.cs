// Stand-in for Unity UI (UnityEngine.UI), CanvasGroup and UnityEngine.Events (no engine here): texts, images with
// fill, buttons whose click runs their onClick listeners when interactable, outlines and canvas groups; no drawing.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// Gives UI components as bare data fields, and lets a button's click invoke its onClick
    /// listeners.
    /// </summary>
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Outline : Behaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
    }

    public class Button : Behaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public bool interactable = true;
        [NonSerialized] public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// Runs the listeners whenever the button is interactable and active, ignoring eventData
        /// and any CanvasGroup, unlike Unity, which reacts only to a left-button click and also
        /// honours a parent CanvasGroup's interactable flag.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && isActiveAndEnabled)
            {
                onClick.Invoke();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public class EventSystem : Behaviour
    {
    }

    public class PointerEventData
    {
        public Vector2 position;
        public int pointerId;

        public PointerEventData(EventSystem eventSystem)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public int buildIndex { get; }
        public string name { get; }

        internal Scene(int buildIndex, string name)
        {
            this.buildIndex = buildIndex;
            this.name = name;
        }
    }

    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.RequestScene(sceneBuildIndex);
        }

        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(Engine.SceneIndex(sceneName));
        }

        public static Scene GetActiveScene()
        {
            return Engine.CurrentScene;
        }

        /// <summary>
        /// Always passes LoadSceneMode.Single, whereas Unity reports the mode the scene was
        /// actually loaded with.
        /// </summary>
        internal static void RaiseSceneLoaded(Scene scene)
        {
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        }

        internal static void ClearHandlers()
        {
            sceneLoaded = null;
        }
    }
}
