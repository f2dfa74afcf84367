// Stands in for the Unity engine: the frame loop that the host runs once a frame, with its time,
// keys, coroutines, collisions and timed destroys.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine { public MonoBehaviour owner; public IEnumerator body; public float at; }

        internal static readonly List<GameObject> objects = new();
        static readonly HashSet<Component> started = new();
        static readonly List<Routine> routines = new();
        internal static readonly List<(Object obj, float at)> destroys = new();
        static readonly HashSet<(GameObject, GameObject)> touching = new();

        public static GameObject Prefab(GameObject original)
        {
            objects.Remove(original);
            return original;
        }

        public static void Clear()
        {
            objects.Clear(); started.Clear(); routines.Clear(); destroys.Clear(); touching.Clear();
            Time.time = 0;
            Time.frameCount = 0;
        }

        public static void Frame(params KeyCode[] keys)
        {
            Input.down = keys;
            foreach (var b in Behaviours().Where(started.Add).ToList())
                Call(b, "Start");
            Collide();
            foreach (var b in Behaviours().Where(started.Contains).ToList())
                Call(b, "Update");
            foreach (var r in routines.ToList())
                if (r.at <= Time.time)
                    Resume(r);
            foreach (var d in destroys.Where(d => d.at <= Time.time).ToList())
            {
                destroys.Remove(d);
                d.obj.destroyed = true;
                if (d.obj is GameObject g) objects.Remove(g);
            }
            Input.down = new KeyCode[0];
            Time.time += Time.deltaTime;
            Time.frameCount++;
        }

        internal static void Resume(Routine r)
        {
            routines.Remove(r);
            if (!r.owner.gameObject || !r.body.MoveNext()) return;
            // Only a destroyed object ends a coroutine here; Unity also stops it when the object
            // is deactivated.
            r.at = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : Time.deltaTime);
            routines.Add(r);
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>());

        static void Call(MonoBehaviour b, string name, params object[] args)
        {
            var method = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method?.Invoke(b, args) is IEnumerator routine)
                b.StartCoroutine(routine);
        }

        static void Collide()
        {
            var boxes = objects.Where(o => o.activeSelf && Box(o) != null).ToList();
            foreach (var a in boxes)
                foreach (var b in boxes)
                {
                    if (a == b) continue;
                    // Any two overlapping active boxes get OnCollisionEnter once per touch, on
                    // both sides; Unity sends collision messages only when a Rigidbody is
                    // involved.
                    if (!Overlap(a, b)) touching.Remove((a, b));
                    else if (touching.Add((a, b)))
                        foreach (var behaviour in a.components.OfType<MonoBehaviour>().ToList())
                            Call(behaviour, "OnCollisionEnter", new Collision { gameObject = b });
                }
        }

        static BoxCollider Box(GameObject o) => o.GetComponent("BoxCollider") as BoxCollider;

        static bool Overlap(GameObject a, GameObject b)
        {
            Vector3 d = a.transform.position - b.transform.position;
            Vector3 s = Box(a).size + Box(b).size;
            return Mathf.Abs(d.x) * 2 <= s.x && Mathf.Abs(d.y) * 2 <= s.y && Mathf.Abs(d.z) * 2 <= s.z;
        }
    }

    public class BoxCollider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 here, while Unity measures the real frame time.
        /// </summary>
        public static float deltaTime => 1f / 60;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// Only Escape exists here, unlike Unity's full key list, so other key names fail to parse.
    /// </summary>
    public enum KeyCode { Escape }

    public static class Input
    {
        internal static KeyCode[] down = new KeyCode[0];
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }
}
