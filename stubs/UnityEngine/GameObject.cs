// Stand-in for Unity's UnityEngine.GameObject, Component, Behaviour and MonoBehaviour (no Unity here).
// GetComponent adds a missing concrete component (there is no scene file); lifecycle lives in Engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, dontDestroy, isAsset;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) { this.name = name; Engine.NewGameObject(this); }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { Transform p = transform.parentT; return active && (p is null || p.gameObject.activeInHierarchy); }
        }
        public void SetActive(bool value) { Engine.SetActive(this, value); }
        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType, true); }

        internal Component Own(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            Component c = Own(type);
            if (c is null && Engine.CanAdd(type)) c = AddComponent(type);
            return c;
        }
        public T GetComponentInChildren<T>()
        {
            T found = GetComponentInChildrenOnly<T>(false);
            if (found is null) found = GetComponentInChildrenOnly<T>(true);   // an inactive one rather than a second one
            if (found is null && Engine.CanAdd(typeof(T))) found = (T)(object)AddComponent(typeof(T));
            return found;
        }
        internal T GetComponentInChildrenOnly<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return default(T);
            if (Own(typeof(T)) is T mine) return mine;
            foreach (Transform child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildrenOnly<T>(includeInactive);
                if (!(found is null)) return found;
            }
            return default(T);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !(t is null); t = t.parentT)
                if (t.gameObject.activeInHierarchy && t.gameObject.Own(typeof(T)) is T found) return found;
            return default(T);
        }
        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components) if (!c.destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }
        // Active objects only, as Unity's default.
        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            Collect(list);
            return list.ToArray();
        }
        void Collect<T>(List<T> list)
        {
            if (!activeInHierarchy) return;
            list.AddRange(GetComponents<T>());
            foreach (Transform child in transform.children) child.gameObject.Collect(list);
        }

        // The path's missing objects are created (GameObject.Find never returns null here).
        public static GameObject Find(string name) { return Engine.FindOrCreate(name); }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go?.transform; } }
        public override string name { get { return go is null ? base.name : go.name; } set { if (go is null) base.name = value; else go.name = value; } }
        public bool CompareTag(string tag) { return go.tag == tag; }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true, awoken, onEnabled, started;
        public bool enabled { get { return enabledField; } set { Engine.SetEnabled(this, value); } }
        public bool isActiveAndEnabled { get { return enabledField && !(go is null) && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine); }
        public static void print(object message) { Debug.Log(message); }
    }
}
