// A plain stand-in for the engine, written for these scripts: events, event system, UI, scenes,
// navigation agent, gamepad, text and camera, each in the namespace the scripts name.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0) { foreach (var l in listeners.ToArray()) l(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject { get; private set; }

        void OnEnable() { current = this; }
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
    }

    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public CanvasRenderer canvasRenderer { get; } = new CanvasRenderer();
        // The target alpha of the last cross-fade asked for.
        public float crossFadeAlpha = -1;

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            // Only records the target alpha; the duration and flag are ignored and
            // canvasRenderer's alpha stays as it was, while Unity fades that alpha to the target
            // over the duration.
            crossFadeAlpha = alpha;
        }
    }

    public class RawImage : MonoBehaviour
    {
        public Rect uvRect;
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : MonoBehaviour
    {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        public float value
        {
            get { return current; }
            // There is no clamping here, whereas Unity keeps the value within the slider's minimum
            // and maximum, 0 to 1 by default, before firing onValueChanged.
            set { if (current == value) return; current = value; onValueChanged.Invoke(value); }
        }
    }

    public class Outline : MonoBehaviour { }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        static string[] buildList = new string[0];
        static int active;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>The host's side: the scene names in build order, the first one active.</summary>
        public static void SetBuildList(params string[] names) { buildList = names; active = 0; }

        public static Scene GetActiveScene() { return new Scene { buildIndex = active, name = buildList.Length > active ? buildList[active] : "" }; }
        public static void LoadScene(string sceneName) { LoadScene(Array.IndexOf(buildList, sceneName)); }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= buildList.Length) throw new ArgumentException("Scene " + sceneBuildIndex + " is not in the build list");
            // The old objects go at once and sceneLoaded fires inside this call with no new
            // objects, whereas Unity finishes the load on a later frame.
            Engine.UnloadScene();
            active = sceneBuildIndex;
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }

        internal static void Reset() { buildList = new string[0]; active = 0; sceneLoaded = null; }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Moves its transform in a straight line toward the destination at speed; no navmesh.</summary>
    public class NavMeshAgent : Behaviour
    {
        bool hasDestination;
        Vector3 destination;
        public float speed = 3.5f;
        public Vector3 velocity { get; private set; }
        public float remainingDistance { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasDestination = true;
            remainingDistance = (destination - transform.position).magnitude;
            return true;
        }

        internal void Move(float dt)
        {
            if (!hasDestination || dt <= 0) { velocity = new Vector3(0, 0, 0); return; }
            var to = destination - transform.position;
            float distance = to.magnitude, step = speed * dt;
            var moved = step >= distance ? to : to * (step / distance);
            transform.position = transform.position + moved;
            velocity = moved * (1 / dt);
            remainingDistance = (destination - transform.position).magnitude;
        }
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl
    {
        bool before, now;
        // The host's side: whether the button is held, read from the next frame on.
        public bool held;
        public bool isPressed { get { return now; } }
        public bool wasPressedThisFrame { get { return now && !before; } }
        public bool wasReleasedThisFrame { get { return before && !now; } }
        internal void NextFrame() { before = now; now = held; }
    }
}

namespace UnityEngine.InputSystem
{
    using UnityEngine.InputSystem.Controls;

    public class Gamepad
    {
        public static Gamepad current;
        public ButtonControl buttonSouth = new ButtonControl(), buttonNorth = new ButtonControl(),
            buttonEast = new ButtonControl(), startButton = new ButtonControl();

        internal void NextFrame()
        {
            buttonSouth.NextFrame(); buttonNorth.NextFrame(); buttonEast.NextFrame(); startButton.NextFrame();
        }
    }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : MonoBehaviour
    {
        public class DropdownEvent : UnityEvent<int> { }
        int current;
        public DropdownEvent onValueChanged = new DropdownEvent();
        public int value
        {
            get { return current; }
            set { if (current == value) return; current = value; onValueChanged.Invoke(value); }
        }
    }
}

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform m_Follow;
    }
}
