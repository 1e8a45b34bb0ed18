// Stand-in for the Unity engine: objects, game objects, components and the hierarchy. Only the
// members the game's scripts call; EngineLoop drives their Awake/Start/Update each frame.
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

        /// <summary>A destroyed object compares equal to null, as in the engine.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;

            return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Copies a game object with its children; references inside it point at the copy.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var copy = original.CloneInto(map, null);

            foreach (var component in map.Values.OfType<Component>())
            {
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(component) is Object value && map.TryGetValue(value, out var mapped))
                            field.SetValue(component, mapped);
                    }
                }
            }

            return copy;
        }

        /// <summary>
        /// Destruction takes effect at once, whereas Unity delays Destroy to the end of the frame;
        /// OnDisable and OnDestroy run only for behaviours that have already had Awake.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null)
                return;

            if (obj is GameObject gameObject)
            {
                foreach (var child in gameObject.children.ToArray())
                    Destroy(child);

                foreach (var component in gameObject.components.ToArray())
                    Destroy(component);

                gameObject.SetParent(null);
                GameObject.all.Remove(gameObject);
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour behaviour && behaviour.awoken)
                {
                    behaviour.Call("OnDisable");
                    behaviour.Call("OnDestroy");
                }

                component.gameObject.components.Remove(component);
            }

            obj.destroyed = true;
        }

        /// <summary>Keeps the object's root alive across scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var gameObject = target as GameObject ?? (target as Component)?.gameObject;

            if (gameObject != null)
                gameObject.Root.persistent = true;
        }

        /// <summary>The live objects of a type in the scenes, oldest first; assets are left out.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            return GameObject.all.Where(g => g.IsLive)
                .SelectMany(g => g.components.Cast<Object>().Prepend(g))
                .Where(type.IsInstanceOfType).ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal readonly List<GameObject> children = new List<GameObject>();
        internal GameObject parent;
        internal bool persistent;
        internal bool asset;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
        }

        internal GameObject Root => parent == null ? this : parent.Root;

        /// <summary>In a scene, not destroyed and not an asset.</summary>
        internal bool IsLive => !destroyed && !Root.asset;

        internal void SetParent(GameObject newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the component and, first, the ones it requires.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(require.type.IsInstanceOfType))
                    AddComponent(require.type);
            }

            // Awake waits for the next EngineLoop.Frame, whereas Unity calls Awake inside
            // AddComponent.
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);

            return component;
        }

        internal GameObject CloneInto(Dictionary<Object, Object> map, GameObject newParent)
        {
            var copy = new GameObject(name);
            map[this] = copy;
            copy.SetParent(newParent);

            foreach (var component in components)
            {
                // This is a memberwise copy, so arrays and lists in fields stay shared with the
                // original, and a behaviour that has already started keeps its awoken and started
                // flags, so the copy gets no Awake or Start; Unity copies serialized data and
                // calls Awake on each new instance.
                var componentCopy = component.Copy();
                componentCopy.gameObject = copy;
                copy.components.Add(componentCopy);
                map[component] = componentCopy;
            }

            foreach (var child in children)
                child.CloneInto(map, copy);

            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        internal void Call(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
        }

        /// <summary>Runs the routine to its first yield now, then on later frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);

            if (coroutine.Step())
                EngineLoop.coroutines.Add(coroutine);

            return coroutine;
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone => true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour owner;
        private readonly IEnumerator routine;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        /// <summary>Moves on unless it waits on an operation; false once it ended or its owner is gone.</summary>
        internal bool Step()
        {
            if (owner == null)
                return false;

            // Only an unfinished AsyncOperation holds a routine back; after a yielded Coroutine or
            // anything else the routine goes on at the next frame, whereas Unity waits for a
            // yielded coroutine to finish.
            if (routine.Current is AsyncOperation operation && !operation.isDone)
                return true;

            return routine.MoveNext();
        }
    }

    public class RectTransform : Component
    {
        public Vector2 sizeDelta { get; set; }

        public Rect rect => new Rect(0f, 0f, sizeDelta.x, sizeDelta.y);

        public RectTransform parent => gameObject.parent == null ? null : gameObject.parent.GetComponent<RectTransform>();

        public void SetParent(RectTransform parent, bool worldPositionStays)
        {
            // worldPositionStays is ignored, as this stub keeps no positions.
            gameObject.SetParent(parent == null ? null : parent.gameObject);
        }
    }
}
