// Stands in for the Unity engine: objects, components and behaviours of the one current scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        public virtual string name { get; set; }

        internal virtual bool Dead => false;

        /// <summary>As in Unity, a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b) {
            bool aNull = a is null || a.Dead, bNull = b is null || b.Dead;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original, Transform parent) {
            Vector3 offset = original.transform.position - (original.transform.parent is null ? new Vector3() : original.transform.parent.position);
            return Host.Clone(original, parent.position + offset, original.transform.rotation, parent);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            return Host.Clone(original, position, rotation, null);
        }

        /// <summary>Takes effect at the end of the frame, children with it.</summary>
        public static void Destroy(GameObject obj) {
            Host.destroyQueue.Add(obj);
        }
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        internal override bool Dead => destroyed;

        public GameObject(string name) {
            this.name = name;
            transform = new Transform { gameObject = this };
            Host.objects.Add(this);
        }

        /// <summary>A behaviour added to an active object is awoken at once.</summary>
        public T AddComponent<T>() where T : Component, new() {
            T c = new T { gameObject = this };
            components.Add(c);
            if (activeInHierarchy && c is MonoBehaviour b) {
                Host.Wake(b);
            }
            return c;
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>Behaviours that become active in the hierarchy for the first time are awoken.</summary>
        public void SetActive(bool value) {
            activeSelf = value;
            foreach (GameObject g in Host.objects.ToList()) {
                if (g.activeInHierarchy && g.transform.IsUnder(transform)) {
                    g.components.OfType<MonoBehaviour>().ToList().ForEach(Host.Wake);
                }
            }
        }

        public static GameObject FindGameObjectWithTag(string tag) {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) {
            return Host.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool Dead => gameObject.destroyed;

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>Position is in world units; moving a transform moves its children with it.</summary>
    public class Transform : Component {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 worldPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;

        public Vector3 position {
            get => worldPosition;
            set {
                Vector3 delta = value - worldPosition;
                worldPosition = value;
                foreach (Transform child in children) {
                    child.position += delta;
                }
            }
        }

        public Transform parent {
            get => parentTransform;
            set {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public void Rotate(float x, float y, float z) {
            rotation.eulerAngles += new Vector3(x, y, z);
        }

        public void Rotate(Vector3 eulers) {
            Rotate(eulers.x, eulers.y, eulers.z);
        }

        internal bool IsUnder(Transform t) {
            return ReferenceEquals(this, t) || (parentTransform is not null && parentTransform.IsUnder(t));
        }
    }

    public class RectTransform : Transform {
    }

    public class MonoBehaviour : Component {
        internal bool awoken, started;

        /// <summary>Runs to the first yield at once; resumed by the host's frames.</summary>
        public void StartCoroutine(IEnumerator routine) {
            Host.Resume(new Host.Routine { owner = this, body = routine });
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute {
    }
}
