// Stand-in for UnityEngine.Object: part of the plain engine stand-in that lets the game's scripts run
// outside Unity (see README.md). Only the members the project calls are here.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name;

        internal bool IsDestroyed { get; private set; }

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// As in Unity, a destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.IsDestroyed;
            bool bNull = ReferenceEquals(b, null) || b.IsDestroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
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
        /// Unlike Unity, which destroys at the end of the frame, this stub destroys at once, so the
        /// object already compares equal to null when the call returns.
        /// </summary>
        public static void Destroy(Object obj)
        {
            DestroyImmediate(obj);
        }

        /// <summary>
        /// Destroys a game object with its children, or one component, calling OnDisable and
        /// OnDestroy on the scripts as the player does.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.Children.ToArray())
                {
                    DestroyImmediate(child.gameObject);
                }
                foreach (Component component in go.Components.ToArray())
                {
                    DestroyImmediate(component);
                }
                GameObject.All.Remove(go);
            }
            else if (obj is Component component)
            {
                if (component is Behaviour behaviour && behaviour.enabled)
                {
                    Invoke(component, "OnDisable");
                }
                Invoke(component, "OnDestroy");
                if (component.HasGameObject)
                {
                    component.gameObject.Components.Remove(component);
                }
            }
            obj.IsDestroyed = true;
        }

        /// <summary>
        /// Unlike Unity, the copy takes only each script's public fields, not private serialized
        /// ones, the children or the transform's position. It calls Awake but no OnEnable, and
        /// anything that is not a game object comes back as itself rather than cloned.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            if (original is GameObject go)
            {
                var copy = new GameObject(go.name);
                foreach (Component component in go.Components)
                {
                    if (component is Transform)
                    {
                        continue;
                    }
                    var clone = (Component)Activator.CreateInstance(component.GetType());
                    foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    {
                        field.SetValue(clone, field.GetValue(component));
                    }
                    copy.Attach(clone);
                }
                foreach (Component component in copy.Components.ToArray())
                {
                    Invoke(component, "Awake");
                }
                return copy;
            }
            return original;
        }

        /// <summary>
        /// Calls a script's message method, public or not, if it has one.
        /// </summary>
        internal static void Invoke(Component component, string message)
        {
            for (Type t = component.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    m.Invoke(component, null);
                    return;
                }
            }
        }

        public override string ToString()
        {
            return name;
        }
    }
}
