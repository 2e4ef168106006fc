// A stand-in for the Unity engine: the host's frame step, time, input, scenes and quitting.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.AI;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object target, float due)> destroys = new List<(Object, float)>();
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, float due)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static string activeScene, sceneToLoad;

        internal static List<T> Find<T>()
        {
            return objects.Where(o => o.live).SelectMany(o => o.components).OfType<T>().ToList();
        }

        public static void Load(string name)
        {
            sceneToLoad = null;
            if (!scenes.TryGetValue(name, out Action build))
            {
                Console.WriteLine("No scene named " + name);
                return;
            }
            objects.ToList().ForEach(o => o.Kill());
            destroys.Clear();
            coroutines.Clear();
            touching.Clear();
            activeScene = name;
            build();
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                coroutines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        public static void Step(float deltaTime)
        {
            Time.deltaTime = Time.fixedDeltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour behaviour in Find<MonoBehaviour>())
            {
                if (!behaviour.started && behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            Call("FixedUpdate");
            foreach (Rigidbody body in Find<Rigidbody>())
            {
                body.position += body.velocity * deltaTime;
            }
            foreach (NavMeshAgent agent in Find<NavMeshAgent>())
            {
                agent.Walk(deltaTime);
            }
            Meet();
            Call("Update");
            foreach (var coroutine in coroutines.FindAll(c => c.due <= Time.time || !c.owner.gameObject.live))
            {
                coroutines.Remove(coroutine);
                if (coroutine.owner.gameObject.live)
                {
                    Resume(coroutine.owner, coroutine.routine);
                }
            }
            foreach (var destroy in destroys.FindAll(d => d.due <= Time.time))
            {
                destroys.Remove(destroy);
                destroy.target.Kill();
            }
            Input.keysDown.Clear();
            if (sceneToLoad != null)
            {
                Load(sceneToLoad);
            }
        }

        private static void Call(string message)
        {
            foreach (MonoBehaviour behaviour in Find<MonoBehaviour>())
            {
                if (behaviour.started && behaviour.isActiveAndEnabled)
                {
                    behaviour.Send(message);
                }
            }
        }

        private static void Meet()
        {
            List<Collider> colliders = Find<Collider>();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Every overlapping pair of spheres gets messages on the frame they first
                    // touch, with or without a Rigidbody, whereas Unity sends trigger and
                    // collision messages only when one of the pair has a Rigidbody.
                    if (Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius && now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        Send(a, b);
                        Send(b, a);
                    }
                }
            }
            touching = now;
        }

        private static void Send(Collider self, Collider other)
        {
            bool trigger = self.isTrigger || other.isTrigger;
            foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (behaviour.isActiveAndEnabled)
                {
                    // The Collision passed here is empty, unlike Unity's, which carries the other
                    // collider and the contact points.
                    behaviour.Send(trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? other : new Collision());
                }
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static readonly bool[] mouseButtons = new bool[3];
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static float horizontal, vertical;
        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button)
        {
            return mouseButtons[button];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static float GetAxisRaw(string axisName)
        {
            // Any axis name other than "Horizontal" reads the vertical value, while Unity throws
            // an ArgumentException for an axis that is not set up.
            return axisName == "Horizontal" ? horizontal : vertical;
        }
    }

    public static class Application
    {
        public static bool isQuitting { get; private set; }

        public static void Quit()
        {
            isQuitting = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.sceneToLoad = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.activeScene };
        }
    }
}
