// Stand-in for Unity (not the engine): the components the game's scripts use. Nothing draws or
// sounds; values are kept, and what a player would hear or see besides is printed as one line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SelectionBaseAttribute : Attribute { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The camera of the active object tagged MainCamera.</summary>
        public static Camera main => Player.active.Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault();

        float unit => orthographicSize * 2 / Screen.height;

        /// <summary>
        /// Orthographic only and without rotation; the result's z is the z given, whereas Unity
        /// takes that z as a distance in front of the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            new Vector3(transform.position.x + (position.x - Screen.width / 2f) * unit, transform.position.y + (position.y - Screen.height / 2f) * unit, position.z);

        /// <summary>
        /// The returned z is always 0, whereas Unity gives the point's distance from the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position) =>
            new Vector3((position.x - transform.position.x) / unit + Screen.width / 2f, (position.y - transform.position.y) / unit + Screen.height / 2f, 0);
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
    }

    public class SpriteRenderer : Component
    {
        Material own;
        public Sprite sprite;
        public bool flipX;
        public int sortingOrder;
        public Material material => own ??= new Material();
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Player.Print("music: " + clip?.name + " at " + volume);
        }

        public void Stop()
        {
            isPlaying = false;
            Player.Print("music: stopped");
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Player.Print("sound: " + clip?.name + " at " + volume * volumeScale);
    }

    /// <summary>Keeps the state played; the scene may give a state events, methods called on the
    /// object's components at a time into the clip.</summary>
    public class Animator : Behaviour
    {
        readonly List<(string state, float time, string method)> events = new List<(string, float, string)>();
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        float time;
        public string state { get; private set; }

        public void AddEvent(string stateName, float at, string method) => events.Add((stateName, at, method));
        public void Play(string stateName) => Play(stateName, -1, 0);

        /// <summary>
        /// layer and normalizedTime are ignored and the state always restarts at time 0, whereas
        /// Unity starts it at normalizedTime.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            time = 0;
        }

        public void SetInteger(string name, int value) => integers[name] = value;
        public int GetInteger(string name) => integers.TryGetValue(name, out int v) ? v : 0;

        void Update()
        {
            float before = time;
            time += Time.deltaTime;
            foreach (var e in events.ToArray())
                if (e.state == state && e.time >= before && e.time < time)
                    foreach (Component c in gameObject.components.ToArray())
                        Player.Send(c, e.method);
        }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
    }

    public static class Physics2D
    {
        /// <summary>The first active box collider holding the point, else null.</summary>
        public static Collider2D OverlapPoint(Vector2 point) =>
            Player.active.Select(o => o.GetComponent<BoxCollider2D>()).FirstOrDefault(b => b != null && b.enabled &&
                Math.Abs(point.x - b.transform.position.x - b.offset.x) <= b.size.x / 2 && Math.Abs(point.y - b.transform.position.y - b.offset.y) <= b.size.y / 2);
    }

    /// <summary>Draws nothing.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
