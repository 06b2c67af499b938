// Stand-in for Unity (not the engine): objects, game objects, components and transforms.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        /// <summary>Copies the original's object with its children and components, fields that point
        /// inside it pointing at the copy, then makes the copy active and wakes it.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<object, object>();
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = Copy(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (object o in map.Values)
                for (System.Type t = o.GetType(); t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                        if (f.GetValue(o) is object v && map.TryGetValue(v, out object mapped))
                            f.SetValue(o, mapped);
            // The rotation argument is ignored; only the position is applied.
            copy.transform.position = position;
            // The copy is always made active here, even from an inactive original; Unity keeps the
            // original's active state.
            copy.SetActive(true);
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var copy = (GameObject)source.MemberwiseClone();
            map[source] = copy;
            Player.objects.Add(copy);
            copy.components = new List<Component>();
            foreach (Component c in source.components)
            {
                var k = (Component)c.MemberwiseClone();
                k.awoken = k.started = false;
                map[c] = k;
                copy.components.Add(k);
                Player.components.Add(k);
            }
            copy.transform = (Transform)map[source.transform];
            copy.transform.children = new List<Transform>();
            copy.transform.SetParent(parent);
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Player.destroying.Add(obj);
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public string tag = "Untagged";
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            Player.objects.Add(this);
            AddComponent<Transform>();
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            if (value)
                Player.Wake();
        }

        /// <summary>A Transform or RectTransform added becomes the object's transform.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            if (c is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(c);
            Player.components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t)
                    return t;
            return default;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken, started;

        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            // Only the parents' local positions are added up; parent rotation and scale, which
            // Unity applies, do not exist here.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        /// <summary>
        /// localPosition is kept, so the world position moves with the new parent; Unity's
        /// SetParent(p) keeps the world position instead.
        /// </summary>
        public void SetParent(Transform p)
        {
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }
}
