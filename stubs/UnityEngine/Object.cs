// Stands in for the Unity engine (see README.md): its objects, components, transforms and scripts,
// written from the game's calls and Unity's documented behaviour. It is not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object tests false, as in Unity.
        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        /// <summary>
        /// Rotation is ignored here, while Unity applies it to the copy. Only a GameObject original
        /// works: a component gives a NullReferenceException, where Unity clones its object.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject;
            GameObject copy = new GameObject(source.name + "(Clone)");
            foreach (Component component in source.components.Where(c => !(c is Transform)))
                copy.components.Add(component.CopyTo(copy));
            copy.transform.position = position;
            return copy as T;
        }

        public static void Destroy(Object o)
        {
            // Destruction happens at once here, while Unity destroys the object only after the
            // current Update loop.
            o.destroyed = true;
            if (!(o is GameObject gameObject))
                return;
            gameObject.components.ForEach(c => c.destroyed = true);
            Engine.objects.Remove(gameObject);
            foreach (GameObject child in Engine.objects.Where(g => g.transform.parent == gameObject.transform).ToList())
                Destroy(child);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public int layer;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name) : this(name, true) { }

        // A prefab loaded from Resources is not part of the scene.
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene)
                Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject target)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = target;
            return copy;
        }

        // Called once a frame, after the scripts, for the engine's own work (animation, audio).
        internal virtual void Tick() { }
    }

    public class Transform : Component
    {
        Vector3 localPosition;
        Transform parentTransform;

        // A child keeps its place relative to its parent, so it moves with it.
        public Vector3 position
        {
            // Only the parent's position is added; Unity also applies the parent's rotation and
            // scale.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set { Vector3 world = position; parentTransform = value; position = world; }
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        List<(IEnumerator routine, float resumeAt, int frame)> coroutines = new List<(IEnumerator, float, int)>();

        // A coroutine runs at once up to its first yield.
        public void StartCoroutine(IEnumerator routine)
        {
            try
            {
                if (!routine.MoveNext())
                    return;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return;
            }
            float wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
            coroutines.Add((routine, Engine.time + wait, Engine.frameCount));
        }

        public void StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public void StartCoroutine(string methodName, object value)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            StartCoroutine((IEnumerator)method.Invoke(this, value == null ? null : new[] { value }));
        }

        internal void RunCoroutines()
        {
            foreach (var coroutine in coroutines.ToList())
            {
                if (coroutine.frame < Engine.frameCount && Engine.time >= coroutine.resumeAt - 0.0001f)
                {
                    coroutines.Remove(coroutine);
                    StartCoroutine(coroutine.routine);
                }
            }
        }
    }
}
