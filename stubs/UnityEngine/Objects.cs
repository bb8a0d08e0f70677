// Stand-in for the Unity engine (UnityEngine): game objects, components and the transform
// hierarchy. The engine is not rebuilt; this is just enough of it to run the game's scripts.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T FindObjectOfType<T>() where T : class
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                T found = go.activeInHierarchy ? go.GetComponent<T>() : null;
                if (found != null)
                    return found;
            }
            return null;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        bool active = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
                Engine.Propagate(this, !was);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour script)
                Engine.Wake(script);
            return component;
        }

        public T[] GetComponents<T>() where T : class
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T found)
                    return found;
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

        public T GetComponentInParent<T>() where T : class
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return null;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Coroutine { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, live, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
    }

    /// <summary>Position, z rotation and scale, each local to the parent; z rotation turns the children.</summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        Vector3 localEuler;
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }

        /// <summary>Hangs this transform under parent, keeping its local values.</summary>
        public void SetParent(Transform newParent)
        {
            if (parent != null)
                parent.children.Remove(this);
            parent = newParent;
            if (parent != null)
                parent.children.Add(this);
        }

        public Transform Find(string childName)
        {
            return children.Find(c => c.gameObject.name == childName);
        }

        float worldZ { get { return localEuler.z + (parent == null ? 0 : parent.worldZ); } }
        Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(localScale, parent.lossyScale); }
        }

        public Vector3 eulerAngles
        {
            get { Vector3 e = localEuler; e.z = Mathf.Repeat(worldZ, 360f); return e; }
            set { localEuler = value; localEuler.z -= parent == null ? 0 : parent.worldZ; }
        }

        public Vector3 right
        {
            get { float z = worldZ * Mathf.Deg2Rad; return new Vector3(Mathf.Cos(z), Mathf.Sin(z), 0); }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        Vector3 TransformPoint(Vector3 p)
        {
            return position + Vector3.Rotate(Vector3.Scale(p, lossyScale), worldZ);
        }

        Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 r = Vector3.Rotate(p - position, -worldZ);
            return new Vector3(r.x / s.x, r.y / s.y, r.z / s.z);
        }
    }
}
