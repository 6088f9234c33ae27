// Stand-ins for UnityEngine.Component, Behaviour, Transform, Rigidbody and the colliders (see README.md).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject Owner;

        internal bool HasGameObject
        {
            get { return Owner != null; }
        }

        /// <summary>
        /// A script made outside a game object (a mock, say) gets one of its own when first asked.
        /// </summary>
        public GameObject gameObject
        {
            get
            {
                if (Owner == null)
                {
                    new GameObject(GetType().Name).Attach(this);
                }
                return Owner;
            }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        /// <summary>
        /// As in Unity, a change of value calls the script's OnDisable or OnEnable.
        /// </summary>
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                Invoke(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class Transform : Component
    {
        private Transform _parent;

        internal readonly List<Transform> Children = new List<Transform>();

        /// <summary>
        /// Unlike Unity, position and rotation are plain stored values: moving a parent never moves
        /// its children, and there is no local position or rotation.
        /// </summary>
        public Vector3 position { get; set; }

        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (_parent != null)
                {
                    _parent.Children.Remove(this);
                }
                _parent = value;
                if (_parent != null)
                {
                    _parent.Children.Add(this);
                }
            }
        }

        public int childCount
        {
            get { return Children.Count; }
        }

        public Transform GetChild(int index)
        {
            return Children[index];
        }
    }

    /// <summary>
    /// Unlike Unity's, this Rigidbody and these colliders carry no physics at all: no mass,
    /// velocity or collision.
    /// </summary>
    public class Rigidbody : Component
    {
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
    }

    public static class LayerMask
    {
        private static readonly string[] Layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "BodyCollider" };

        public static int NameToLayer(string layerName)
        {
            return System.Array.IndexOf(Layers, layerName);
        }
    }
}
