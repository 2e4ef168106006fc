// A stand-in for the Unity engine: camera, physics, navigation, audio and UI components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 800, pixelHeight = 600;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault();

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float pixelsPerUnit = pixelHeight / (2 * orthographicSize);
            return new Vector3(pixelWidth / 2f + local.x * pixelsPerUnit, pixelHeight / 2f + local.y * pixelsPerUnit, local.z);
        }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// There is no gravity here: the engine moves a body only by its velocity, whereas a Unity
        /// Rigidbody falls under gravity by default.
        /// </summary>
        public Vector3 velocity;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }
    }

    // A sphere.
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Collision
    {
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Engine.Find<Collider>().Where(c => Vector3.Distance(c.transform.position, position) <= radius + c.radius).ToArray();
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Only sets a flag that never goes back to false, and plays nothing; in Unity
            // isPlaying turns false when the clip ends.
            isPlaying = true;
        }
    }
}

namespace UnityEngine.AI
{
    // Walks straight to its destination: there are no obstacles.
    public class NavMeshAgent : Behaviour
    {
        private Vector3 target;
        private bool walking;

        public float speed = 3.5f;
        public bool updateRotation = true;

        public Vector3 destination
        {
            get { return target; }
            set
            {
                target = value;
                walking = true;
            }
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.corners = new[] { transform.position, targetPosition };
            return true;
        }

        internal void Walk(float deltaTime)
        {
            Vector3 way = target - transform.position;
            if (walking && isActiveAndEnabled)
            {
                transform.position = way.magnitude <= speed * deltaTime ? target : transform.position + way.normalized * (speed * deltaTime);
            }
        }
    }

    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call)
            {
                listeners.Add(call);
            }

            public void Invoke()
            {
                listeners.ForEach(call => call());
            }
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text;
    }
}
