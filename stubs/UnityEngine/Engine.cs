// Stand-in for the host program that Unity is (not Unity API): the scene, frames, coroutines,
// destruction, input and contacts, for the example and the tests to drive. No physics is simulated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<(Object target, float due)> doomed = new List<(Object, float)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int frameCount;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float due;
        }

        /// <summary>The active scene objects, in the order they joined it.</summary>
        public static List<GameObject> Objects => scene.Where(g => g.activeInHierarchy).ToList();

        /// <summary>One frame: Start for new scripts (also those that Start made), Update, coroutines, LateUpdate, due destructions; then time advances.</summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            while (Pass("Start", true)) { }
            Pass("Update", false);
            foreach (Routine r in routines.ToList().Where(r => frameCount > r.frame && Time.time >= r.due))
            {
                Resume(r);
            }
            Pass("LateUpdate", false);
            foreach (var d in doomed.Where(d => d.due <= Time.time).ToList())
            {
                doomed.Remove(d);
                if (d.target)
                {
                    d.target.Remove();
                }
            }
            Time.time += Time.deltaTime;
            frameCount++;
            SetInput(null, null);
        }

        /// <summary>Sends the message to the live scripts that have (or, starting, have not) started; tells whether any got it.</summary>
        static bool Pass(string message, bool starting)
        {
            bool any = false;
            foreach (MonoBehaviour b in scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                if (b && b.enabled && b.gameObject.activeInHierarchy && b.started != starting)
                {
                    b.started = any = true;
                    Call(b, message);
                }
            }
            return any;
        }

        internal static void Call(MonoBehaviour b, string name, params object[] args)
        {
            var key = (b.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                methods[key] = m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
            }
            m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        /// <summary>Runs to the first yield now; null resumes next frame, WaitForSeconds after that many scaled seconds.</summary>
        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Resume(r);
        }

        static void Resume(Routine r)
        {
            if (!r.owner || !r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.frame = frameCount;
            r.due = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        /// <summary>Takes a built hierarchy out of the scene, to be instantiated.</summary>
        public static GameObject Prefab(GameObject root)
        {
            scene.Remove(root);
            foreach (Transform child in root.transform.children)
            {
                Prefab(child.gameObject);
            }
            return root;
        }

        /// <summary>Input for the next frame: a key down, and the pointer held and moved along "Mouse X".</summary>
        public static void SetInput(KeyCode? key, float? drag)
        {
            Input.key = key;
            Input.drag = drag;
        }

        /// <summary>The player meets another object: a trigger gets OnTriggerEnter, a solid one OnCollisionEnter at its position.</summary>
        public static void Touch(GameObject player, GameObject other)
        {
            if (other.GetComponent<Collider>().isTrigger)
            {
                other.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
            }
            else
            {
                other.SendMessage("OnCollisionEnter", new Collision(player, other.transform.position));
            }
        }

        /// <summary>Ends the scene and resets time and the devices, as a new launch would find them.</summary>
        public static void Clear()
        {
            foreach (GameObject g in scene.ToList().Where(g => g))
            {
                g.Remove();
            }
            doomed.Clear();
            routines.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            GoogleMobileAds.Api.RewardBasedVideoAd.Instance = new GoogleMobileAds.Api.RewardBasedVideoAd();
            Social.Active = null;
        }
    }
}
