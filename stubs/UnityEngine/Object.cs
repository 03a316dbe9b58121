// Stands in for the Unity engine, which can't run here: its objects, components and transforms.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // false once the object is null or destroyed
        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;

        internal Object Copy() => (Object)MemberwiseClone();

        // clones a GameObject with its components at that place, live in the scene
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = new GameObject(original.name + "(Clone)") { activeSelf = original.activeSelf };
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.transform.localScale = original.transform.localScale;
            // Only components are copied, each shallowly, and children are not; Unity's
            // Instantiate clones the whole hierarchy under the original.
            foreach (Component component in original.components.Skip(1))
            {
                Component copy = (Component)component.Copy();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            return clone;
        }

        // at once, or after t seconds on the player's clock
        public static void Destroy(Object obj, float t = 0)
        {
            if (t > 0)
            {
                Player.dying.Add((obj, Player.time + t));
                return;
            }
            // Without a delay the object is gone at once here, while Unity destroys it only after
            // the current Update loop.
            if (obj is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.children.ToList())
                    Destroy(child.gameObject);
                gameObject.transform.parent?.children.Remove(gameObject.transform);
                gameObject.components.ForEach(c => c.destroyed = true);
                Player.scene.Remove(gameObject);
            }
            obj.destroyed = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform => (Transform)components[0];

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Player.scene.Add(this);
        }

        // a prefab asset, as the Editor makes one: outside every scene
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            Player.scene.Remove(prefab);
            return prefab;
        }

        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Transform : Component
    {
        Vector3 worldPosition;
        public Vector3 position
        {
            get => worldPosition;
            // children move along with their parent
            set
            {
                children.ForEach(c => c.position += value - worldPosition);
                worldPosition = value;
            }
        }
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();

        public void SetParent(Transform parent)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }

        /// <summary>
        /// Only a direct child with exactly that name matches here; Unity's Find also takes a path
        /// such as arm/hand.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
    }
}
