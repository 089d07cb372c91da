// Stand-in for UnityEngine.Object, GameObject, Component, Behaviour and MonoBehaviour: names,
// components, the active flag, Destroy at the end of the frame and Unity's "== null" for destroyed objects.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// GameObject and its components pass creation, destruction, activation changes, lookups,
    /// messages, coroutines and invokes to Engine; names, component lists and the destroyed flag
    /// behind the null comparison are kept here.
    /// </summary>
    public class Object
    {
        string strName = "";
        internal bool bDestroyed;

        public virtual string name { get { return strName; } set { strName = value; } }

        static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.bDestroyed;
        }

        // A destroyed object compares equal to null and converts to false, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) && IsNull(b)) return true;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return !IsNull(obj);
        }

        public override bool Equals(object other)
        {
            // Equals compares references only, so a destroyed object's Equals(null) is false,
            // while Unity's Equals treats it as null, as == does.
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        internal Object CloneShallow()
        {
            return (Object)MemberwiseClone();
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.Clone(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Engine.Clone(original, parent);
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            return Engine.FindObjectsOfType<T>(includeInactive);
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> listComponents = new List<Component>();
        internal bool bActive = true;
        Transform mTransform;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool bWithTransform)
        {
            this.name = name;
            if (bWithTransform) Attach(new Transform());
            Engine.Register(this);
        }

        internal void Attach(Component component)
        {
            component.go = this;
            listComponents.Add(component);
            if (component is Transform) mTransform = (Transform)component;
        }

        public Transform transform { get { return mTransform; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = mTransform.parent;
                return bActive && (ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (bActive == value) return;
            bool bWasActive = activeInHierarchy;
            bActive = value;
            Engine.OnActiveChanged(this, bWasActive);
        }

        public T GetComponent<T>()
        {
            foreach (Component component in listComponents)
            {
                if (component is T) return (T)(object)component;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            Engine.OnComponentAdded(component);
            return component;
        }

        public void SendMessage(string methodName, object value = null)
        {
            Engine.SendMessage(this, methodName, value);
        }

        public static GameObject Find(string name)
        {
            return Engine.Find(name, false);
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            go.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it calls nothing, unlike Unity, where enabling or disabling a
        /// script calls its OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool bAwoken;
        internal bool bStarted;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        // A null routine stops nothing.
        public void StopCoroutine(IEnumerator routine)
        {
            if (routine != null) Engine.StopCoroutines(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this, null);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvoke(this, methodName);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
