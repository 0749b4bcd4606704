// Stand-in for the Unity engine, not the engine: the UI components, events, pointer events and
// scene loading that the game's scripts use; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Behaviour
    {
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList())
                call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    /// <summary>
    /// Plays a user's pointer on an object as the engine's event system does: down, then begin
    /// drag and drag as it moves, then up, then end drag when it was dragged.
    /// </summary>
    public static class EventSystem
    {
        private static GameObject pressed;
        private static bool dragging;

        public static void PointerDown(GameObject target, Vector3 screenPosition)
        {
            Input.mousePosition = screenPosition;
            pressed = target;
            dragging = false;
            Send<IPointerDownHandler>(h => h.OnPointerDown(new PointerEventData()));
        }

        public static void DragTo(Vector3 screenPosition)
        {
            if (!dragging)
                Send<IBeginDragHandler>(h => h.OnBeginDrag(new PointerEventData()));
            dragging = true;
            Input.mousePosition = screenPosition;
            Send<IDragHandler>(h => h.OnDrag(new PointerEventData()));
        }

        public static void PointerUp()
        {
            Send<IPointerUpHandler>(h => h.OnPointerUp(new PointerEventData()));
            if (dragging)
                Send<IEndDragHandler>(h => h.OnEndDrag(new PointerEventData()));
            pressed = null;
            dragging = false;
        }

        private static void Send<T>(Action<T> handle)
        {
            foreach (T handler in pressed.components.OfType<T>().ToList())
                handle(handler);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>
    /// A load completes at the end of the next frame: every object not kept by DontDestroyOnLoad
    /// is destroyed and the scene's name becomes the active one; the stand-in holds no scene
    /// content of its own.
    /// </summary>
    public static class SceneManager
    {
        private static string activeScene = "";
        internal static string loading;

        public static void LoadSceneAsync(string sceneName)
        {
            loading = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = activeScene };
        }

        internal static void FinishLoad()
        {
            if (loading == null)
                return;
            foreach (GameObject go in GameObject.all.ToList())
                if (go.transform.parent == null && !go.isAsset && !go.keptOnLoad)
                    Object.DestroyImmediate(go);
            activeScene = loading;
            loading = null;
        }
    }
}
