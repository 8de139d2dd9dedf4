// A plain stand-in for the Unity engine's scene, frame loop, input and values: just the members
// that the game's scripts, the start and the tests call. It is not Unity.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Copies a game object and each of its components; the copy starts active.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject;
            // The copy is active even when the original is inactive, unlike Unity, where a clone
            // keeps the original's active state; components are copied field by field and no Awake
            // runs, while Unity calls Awake on an active clone during Instantiate.
            GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                copy.Attach((Component)component.MemberwiseClone());
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy as T;
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Only game objects leave the scene at the end of Step; a component passed here stays
            // attached, unlike Unity, which removes it.
            Engine.doomed.Add(obj);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public GameObject gameObject => this;

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Attach(new T());
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return Engine.Live().FirstOrDefault(o => o.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An unknown tag gives an empty array here, unlike Unity, which throws for a tag not
            // defined in the project.
            return Engine.Live().Where(o => o.tag == tag).ToArray();
        }

        /// <summary>
        /// Calls the method on every behaviour of this object that has it, private ones included.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component component in components.ToList())
            {
                // A method that no component has is passed over silently, while Unity's
                // SendMessage with these arguments logs an error when nothing receives it.
                Engine.Call(component, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Runs the routine to its first yield at once; the engine resumes it from then on.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(new Engine.Timer { owner = this, routine = routine });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.timers.RemoveAll(t => t.owner == this && t.method == methodName);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 right => rotation * new Vector3(1, 0, 0);
        public Vector3 up => rotation * new Vector3(0, 1, 0);

        /// <summary>
        /// Moves in local space, so the rotation turns the step.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Plays the scene one frame at a time, in Unity's order.
    /// </summary>
    public static class Engine
    {
        internal class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public float due;
            public float rate;
            public int frame;
        }

        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<Timer> timers = new List<Timer>();
        internal static List<Object> doomed = new List<Object>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static int frame;

        public static void Reset()
        {
            scene.Clear();
            timers.Clear();
            doomed.Clear();
            touching.Clear();
            frame = 0;
            Time.time = 0;
            Input.Hold();
            Input.previous.Clear();
            Screen.SetResolution(1920, 1080, true);
        }

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> fresh;
            while ((fresh = All<MonoBehaviour>().Where(b => !b.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour behaviour in fresh)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            Physics(deltaTime);
            foreach (MonoBehaviour behaviour in All<MonoBehaviour>())
            {
                Call(behaviour, "Update");
            }
            foreach (Timer timer in timers.Where(t => t.method != null).ToList())
            {
                if (timers.Contains(timer) && Time.time >= timer.due)
                {
                    timer.due += timer.rate;
                    Call(timer.owner, timer.method);
                }
            }
            foreach (Timer timer in timers.Where(t => t.routine != null).ToList())
            {
                if (frame >= timer.frame && Time.time >= timer.due)
                {
                    Resume(timer);
                }
            }
            scene.RemoveAll(o => doomed.Contains(o));
            timers.RemoveAll(t => doomed.Contains(t.owner.gameObject));
            doomed.Clear();
            Input.previous = Input.held;
            Time.time += deltaTime;
            frame++;
        }

        internal static List<GameObject> Live()
        {
            return scene.Where(o => o.activeSelf).ToList();
        }

        static List<T> All<T>()
        {
            return Live().SelectMany(o => o.components.OfType<T>()).ToList();
        }

        internal static void Call(object target, string methodName, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // An exception from a script propagates out of Step, unlike Unity, which logs it and
            // goes on with the other scripts.
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args.Take(method.GetParameters().Length).ToArray(), null);
        }

        /// <summary>
        /// A null yield waits one frame; WaitForSeconds waits until Time.time has moved on by its
        /// seconds.
        /// </summary>
        internal static void Resume(Timer timer)
        {
            timers.Remove(timer);
            if (timer.routine.MoveNext())
            {
                timer.due = Time.time + ((timer.routine.Current as WaitForSeconds)?.seconds ?? 0);
                timer.frame = frame + 1;
                timers.Add(timer);
            }
        }

        /// <summary>
        /// Gravity and velocity move the bodies, which stop at the ground y = 0, then overlapping
        /// boxes get the trigger or collision messages.
        /// </summary>
        static void Physics(float deltaTime)
        {
            foreach (Rigidbody2D body in All<Rigidbody2D>())
            {
                body.velocity.y -= 9.81f * body.gravityScale * deltaTime;
                Transform transform = body.transform;
                transform.position = transform.position + (Vector3)body.velocity * deltaTime;
                if (body.gravityScale != 0 && transform.position.y < 0)
                {
                    transform.position.y = 0;
                    body.velocity.y = 0;
                }
            }
            List<BoxCollider2D> boxes = All<BoxCollider2D>();
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    // Any two boxes on different objects exchange messages here, even with no
                    // Rigidbody2D on either, while Unity sends contact messages only when at least
                    // one of them has a Rigidbody2D.
                    if (boxes[i].gameObject != boxes[j].gameObject && boxes[i].Overlaps(boxes[j]))
                    {
                        now.Add((boxes[i], boxes[j]));
                    }
                }
            }
            foreach ((BoxCollider2D, BoxCollider2D) pair in now)
            {
                Touch(pair, touching.Contains(pair) ? "Stay" : "Enter");
            }
            foreach ((BoxCollider2D, BoxCollider2D) pair in touching.Where(p => !now.Contains(p)))
            {
                Touch(pair, "Exit");
            }
            touching = now;
        }

        static void Touch((BoxCollider2D a, BoxCollider2D b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            pair.a.gameObject.SendMessage(message, trigger ? pair.b : (object)new Collision2D { gameObject = pair.b.gameObject });
            pair.b.gameObject.SendMessage(message, trigger ? pair.a : (object)new Collision2D { gameObject = pair.a.gameObject });
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
    }

    public enum KeyCode
    {
        Space,
        LeftArrow,
        RightArrow,
        UpArrow,
        DownArrow
    }

    /// <summary>
    /// The host holds keys by name: a d w space left right up down. A key is down on the first
    /// frame it is held.
    /// </summary>
    public static class Input
    {
        internal static HashSet<string> held = new HashSet<string>();
        internal static HashSet<string> previous = new HashSet<string>();

        public static void Hold(params string[] keys)
        {
            held = new HashSet<string>(keys);
        }

        static string Name(KeyCode key)
        {
            return key.ToString().Replace("Arrow", "").ToLower();
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(Name(key));
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return GetKeyDown(Name(key));
        }

        public static bool GetKeyDown(string name)
        {
            return held.Contains(name) && !previous.Contains(name);
        }

        /// <summary>
        /// "Horizontal" only, raw: a or left -1, d or right +1.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            return (held.Contains("d") || held.Contains("right") ? 1 : 0) - (held.Contains("a") || held.Contains("left") ? 1 : 0);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        /// <summary>
        /// Excludes max.
        /// </summary>
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            // The float range never returns max here, unlike Unity, whose float Random.Range can
            // return max.
            return min + (float)generator.NextDouble() * (max - min);
        }
    }
}
