// A plain stand-in for the engine, written for these scripts: the host's side. It runs frames
// (input edges, Awake/OnEnable/Start/Update, trigger messages, coroutines, agents, due Destroys),
// holds the trigger contacts the host begins and ends, loads scenes and resets everything.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        static readonly List<Contact> contacts = new List<Contact>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int frameCount;
        internal static double time;

        class Contact { public Collider a, b; public bool inside; }

        /// <summary>Back to an empty world: objects, time, input, contacts, scenes, saved preferences.</summary>
        public static void Reset()
        {
            UnloadScene();
            frameCount = 0; time = 0;
            Time.timeScale = 1; Time.deltaTime = 0; Time.unscaledDeltaTime = 0;
            Input.Reset();
            PlayerPrefs.DeleteAll();
            AudioListener.volume = 1;
            Cursor.visible = true;
            Application.quitRequested = false;
            InputSystem.Gamepad.current = null;
            EventSystems.EventSystem.current = null;
            SceneManager.Reset();
            Random.InitState(0);
        }

        /// <summary>Runs frames of dt seconds until the given time has passed.</summary>
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            int frames = (int)Math.Round(seconds / dt);
            for (int i = 0; i < frames; i++) Frame(dt);
        }

        /// <summary>One frame of dt seconds.</summary>
        public static void Frame(float dt = 1f / 60f)
        {
            frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            time += Time.deltaTime;
            Input.NextFrame();
            InputSystem.Gamepad.current?.NextFrame();

            foreach (var go in objects.ToList())
            {
                // Components added since the previous frame are only marked loaded here, so their
                // Awake and OnEnable wait for the start of the next Frame; Unity sends both inside
                // AddComponent when the object is active.
                foreach (var c in go.components) c.loaded = true;
                Refresh(go);
            }
            foreach (var b in Scripts())
            {
                if (Live(b) && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            // Trigger messages come only from contacts the host declares with Enter; unlike Unity,
            // which also needs a Rigidbody on one side and overlapping shapes, no body or position
            // is checked.
            Triggers();
            foreach (var b in Scripts())
            {
                if (Live(b) && b.started) Send(b, "Update");
            }

            foreach (var c in coroutines.ToList())
            {
                if (!c.done && frameCount >= c.readyFrame && time >= c.resumeAt) Step(c);
            }
            coroutines.RemoveAll(c => c.done);

            foreach (var go in objects.ToList())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var agent in go.components.OfType<NavMeshAgent>().ToList())
                    if (agent.enabled) agent.Move(Time.deltaTime);
            }

            foreach (var d in destroys.Where(d => time >= d.at).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
        }

        static IEnumerable<MonoBehaviour> Scripts()
        {
            return objects.ToList().SelectMany(go => go.components.OfType<MonoBehaviour>().ToList());
        }

        static bool Live(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        /// <summary>Sends a message to a script if it has that method, logging what it throws, as the engine does.</summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            var key = (target.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
            {
                method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[key] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(target.GetType().Name + "." + message + ": " + e.InnerException);
            }
        }

        /// <summary>Awake the first time a loaded component's object is active, OnEnable each time it becomes active and enabled.</summary>
        internal static void Refresh(GameObject go)
        {
            if (go is null) return;
            foreach (var c in go.components.ToList())
            {
                if (!c.loaded || c.destroyed) continue;
                if (go.activeInHierarchy && !c.awoken)
                {
                    c.awoken = true;
                    Send(c, "Awake");
                }
                // Only Awake and OnEnable are ever sent: turning a component or object off just
                // clears enableSent, so OnDisable, which Unity sends then, never arrives, and
                // destroying sends no OnDestroy.
                bool on = go.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
                if (on && !c.enableSent)
                {
                    c.enableSent = true;
                    Send(c, "OnEnable");
                }
                else if (!on) c.enableSent = false;
            }
            foreach (var child in go.transform.children.ToList()) Refresh(child.gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // An inactive owner gets null and nothing runs, with no message, where Unity logs an
            // error instead.
            if (!owner.gameObject.activeInHierarchy) return null;
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
            object current;
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
                current = c.routine.Current;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(c.owner.GetType().Name + " coroutine: " + e);
                c.done = true;
                return;
            }
            c.readyFrame = frameCount + 1;
            // Any yielded value other than WaitForSeconds, a Coroutine included, resumes on the
            // next frame, whereas Unity waits for a yielded Coroutine to finish.
            c.resumeAt = current is WaitForSeconds w ? time + w.seconds : 0;
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (var c in coroutines) if (which(c)) c.done = true;
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj is null) return;
            destroys.Add((obj, time + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                Mark(go);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
            StopCoroutines(c => c.owner.destroyed);
        }

        static void Mark(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            foreach (var child in go.transform.children.ToList())
            {
                Mark(child.gameObject);
                objects.Remove(child.gameObject);
            }
        }

        /// <summary>Says that collider a is now inside collider b's trigger.</summary>
        public static void Enter(Collider a, Collider b)
        {
            contacts.Add(new Contact { a = a, b = b });
        }

        /// <summary>Ends the contact; OnTriggerExit goes to both sides if they were in contact.</summary>
        public static void Exit(Collider a, Collider b)
        {
            foreach (var c in contacts.Where(c => c.a == a && c.b == b).ToList())
            {
                contacts.Remove(c);
                if (c.inside) Message(c, "OnTriggerExit");
            }
        }

        static void Triggers()
        {
            contacts.RemoveAll(c => c.a.destroyed || c.b.destroyed);
            foreach (var c in contacts.ToList())
            {
                bool touching = c.a.enabled && c.b.enabled && c.a.gameObject.activeInHierarchy && c.b.gameObject.activeInHierarchy;
                if (!touching) { c.inside = false; continue; }
                Message(c, c.inside ? "OnTriggerStay" : "OnTriggerEnter");
                c.inside = true;
            }
        }

        static void Message(Contact c, string message)
        {
            foreach (var s in c.a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(s, message, c.b);
            foreach (var s in c.b.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(s, message, c.a);
        }

        internal static void UnloadScene()
        {
            foreach (var go in objects.ToList()) Mark(go);
            objects.Clear(); coroutines.Clear(); destroys.Clear(); contacts.Clear();
        }

        /// <summary>
        /// The scene-loading helper: a GameObject with script T whose unassigned public object
        /// fields get fresh objects of their types, as a scene file would wire them.
        /// </summary>
        public static T Spawn<T>(string name = null) where T : Component
        {
            var script = new GameObject(name ?? typeof(T).Name).AddComponent<T>();
            foreach (var field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (field.GetValue(script) != null) continue;
                var type = field.FieldType;
                if (type == typeof(GameObject)) field.SetValue(script, new GameObject(field.Name));
                else if (type == typeof(Transform)) field.SetValue(script, new GameObject(field.Name).transform);
                else if (typeof(Component).IsAssignableFrom(type)) field.SetValue(script, new GameObject(field.Name).AddComponent(type));
                else if (typeof(Object).IsAssignableFrom(type))
                {
                    var obj = (Object)Activator.CreateInstance(type);
                    obj.name = field.Name;
                    field.SetValue(script, obj);
                }
                else if (type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType()))
                    field.SetValue(script, Array.CreateInstance(type.GetElementType(), 0));
            }
            return script;
        }
    }
}
