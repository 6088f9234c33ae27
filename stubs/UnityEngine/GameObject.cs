// Stand-in for UnityEngine.GameObject (see README.md).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();

        internal readonly List<Component> Components = new List<Component>();

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            All.Add(this);
            Attach(new Transform());
        }

        public int layer { get; set; }

        public Transform transform
        {
            get { return (Transform)Components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public static GameObject Find(string name)
        {
            return All.FirstOrDefault(go => go.name == name);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Calls no Awake, as AddComponent does in Unity's edit-mode tests; the host or the test
        /// wakes the script.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.Owner = this;
            Components.Add(component);
        }

        /// <summary>
        /// Calls the method of that name, public or not, on every script of the object that has
        /// one.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (Component component in Components.ToArray())
            {
                Invoke(component, methodName);
            }
        }

        public T GetComponent<T>() where T : class
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            return GetComponent<T>() ?? transform.Children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }
    }
}
