// Stand-in for Unity's UnityEngine.GameObject (no engine here): components, tag, layer, active state and the
// messages that come with activation; a root belongs to a scene, or to no scene when it is a prefab template.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Engine.SceneData scene;
        bool active = true;

        /// <summary>
        /// tag and layer are plain fields here: any string or int is kept, and CompareTag only
        /// compares strings. Unity throws when an undefined tag is assigned and accepts layers only
        /// from 0 to 31.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Engine.Register(this);
            scene = Engine.BuildingScene ?? Engine.ActiveScene;
            components.Add(new Transform { gameObject = this });
            if (Engine.BuildingScene == null)
            {
                Engine.Activate(this);
            }
        }

        public GameObject(string name, params Type[] types) : this(name)
        {
            foreach (Type type in types)
            {
                AddComponent(type);
            }
        }

        internal GameObject(GameObject src, Dictionary<Object, Object> map)
        {
            name = src.name;
            Engine.Register(this);
            tag = src.tag;
            layer = src.layer;
            active = src.active;
            map[src] = this;
            foreach (Component c in src.components)
            {
                var copy = Engine.Create(c.GetType());
                copy.gameObject = this;
                components.Add(copy);
                map[c] = copy;
            }
        }

        /// <summary>Host-side: a prefab template, outside every scene; it gets no messages.</summary>
        public static GameObject CreatePrefab(string name)
        {
            var go = new GameObject(name);
            go.scene = null;
            return go;
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform p = transform.parent;
                return active && (p == null || p.gameObject.activeInHierarchy);
            }
        }

        internal bool InScene
        {
            get { return !destroyed && transform.root.gameObject.scene != null; }
        }

        internal bool Live
        {
            get { return InScene && activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            if (active == value || destroyed)
            {
                return;
            }
            bool was = Live;
            active = value;
            if (!was && Live)
            {
                Engine.Activate(this);
            }
            else if (was && !Live)
            {
                Engine.Deactivate(this);
            }
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null)
                {
                    AddComponent(req.m_Type0);
                }
            }
            var c = Engine.Create(type);
            if (c is Transform t)
            {
                transform.MoveTo(t);
                return t;
            }
            c.gameObject = this;
            components.Add(c);
            if (Live && Engine.BuildingScene == null)
            {
                Engine.Wake(c);
            }
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            Collect(list, false, true);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            if (includeInactive || activeInHierarchy)
            {
                Collect(list, includeInactive, false);
            }
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null && t.gameObject.activeInHierarchy)
                {
                    return found;
                }
            }
            return default(T);
        }

        void Collect<T>(List<T> list, bool includeInactive, bool selfOnly)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T t)
                {
                    list.Add(t);
                }
            }
            if (selfOnly)
            {
                return;
            }
            foreach (Transform child in transform.children)
            {
                if (includeInactive || child.gameObject.active)
                {
                    child.gameObject.Collect(list, includeInactive, false);
                }
            }
        }

        /// <summary>
        /// Only an exact name matches here; Unity's GameObject.Find also treats a name containing
        /// '/' as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
