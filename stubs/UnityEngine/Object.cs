// Stand-in for the Unity engine (not Unity's code): objects, game objects, components, transforms
// and scripts, with only the members that the game's scripts and the example call.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object compares equal to null and is false as a bool, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Copies a game object with its children and components into the loaded scene and wakes
        /// it; the copy is named "name(Clone)".
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a game object can be copied in this stub, and a component fails the cast,
            // unlike Unity, which copies the component's whole game object and returns the copied
            // component.
            GameObject copy = ((GameObject)(Object)original).Copy(null);
            copy.name = original.name + "(Clone)";
            Engine.roots.Add(copy);
            Engine.Wake(copy, false);
            return (T)(Object)copy;
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.toDestroy.Add(obj);
        }

        /// <summary>
        /// The cast lets only a game object through in this stub, unlike Unity, which also takes a
        /// component and keeps its game object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;

        public Transform transform { get; private set; }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            if (inScene)
                Engine.roots.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Activating wakes the scripts that have not woken yet and calls OnEnable on the others.
        /// </summary>
        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            active = value;
            // Deactivating only clears the flag in this stub, unlike Unity, which calls OnDisable
            // on the object's enabled scripts.
            if (value && !wasActive)
                Engine.Wake(this, true);
        }

        public T GetComponent<T>()
        {
            // The transform is kept outside this list, so GetComponent<Transform>() gives null in
            // this stub, unlike Unity, which returns the object's transform.
            foreach (Component component in components)
                if (component is T found)
                    return found;
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
                Engine.Wake(behaviour);
            return component;
        }

        /// <summary>
        /// Sees only active objects of the loaded scene.
        /// </summary>
        public static GameObject Find(string name)
        {
            // A name with slashes matches only an object of that whole name here, unlike Unity,
            // which also reads it as a path down the hierarchy.
            foreach (GameObject root in Engine.roots)
            {
                GameObject found = root.Search(name);
                if (found != null)
                    return found;
            }
            return null;
        }

        GameObject Search(string name)
        {
            if (!active)
                return null;
            if (this.name == name)
                return this;
            foreach (Transform child in transform.children)
            {
                GameObject found = child.gameObject.Search(name);
                if (found != null)
                    return found;
            }
            return null;
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name, false) { active = active };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.parent = parent;
            if (parent != null)
                parent.children.Add(copy.transform);
            foreach (Component component in components)
            {
                Component componentCopy = component.Copy();
                componentCopy.gameObject = copy;
                copy.components.Add(componentCopy);
            }
            foreach (Transform child in transform.children)
                child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    /// <summary>
    /// Positions only, no rotation or scale: the world position is the parent's plus the local one.
    /// </summary>
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;

        public Transform parent { get; internal set; }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            Detach();
            parent = newParent;
            Attach();
            if (worldPositionStays)
                position = world;
        }

        public void SetAsLastSibling()
        {
            Detach();
            Attach();
        }

        public void Translate(Vector3 translation)
        {
            localPosition += translation;
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }

        // A transform without a parent is one of the scene's roots.
        internal void Detach()
        {
            if (parent == null)
                Engine.roots.Remove(gameObject);
            else
                parent.children.Remove(this);
        }

        void Attach()
        {
            if (parent == null)
                Engine.roots.Add(gameObject);
            else
                parent.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            if (coroutine.Step())
                Engine.coroutines.Add(coroutine);
            return coroutine;
        }

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awoken = false;
            copy.started = false;
            return copy;
        }
    }
}
