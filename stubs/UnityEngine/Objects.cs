// Stand-in for the Unity engine: Object, GameObject, Component (with SendMessage), MonoBehaviour and Camera.
// Not Unity's code; only the members this project calls.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name = string.Empty;

        // A component leaves its game object; a game object leaves the list Find searches.
        public static void DestroyImmediate(Object obj)
        {
            Component component = obj as Component;
            if (component != null && component.gameObject != null)
            {
                component.gameObject.components.Remove(component);
                component.gameObject = null;
            }
            GameObject gameObject = obj as GameObject;
            if (gameObject != null)
            {
                GameObject.s_all.Remove(gameObject);
            }
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> s_all = new List<GameObject>();

        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            s_all.Add(this);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject gameObject in s_all)
            {
                if (gameObject.name == name)
                {
                    return gameObject;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        // Calls this object's instance method of that name (declared on its own class, any access level),
        // with value when it takes an argument, as Unity does for its messages.
        public void SendMessage(string methodName, object value = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object[] args = method.GetParameters().Length == 1 ? new object[] { value } : null;
            method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class MonoBehaviour : Component
    {
    }

    // Orthographic, size 1 (half the view height in world units), centred at x = y = 0. The stand-in has one.
    public class Camera : Component
    {
        public static readonly Camera main = new Camera();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float aspect = (float)Screen.width / (float)Screen.height;
            return new Vector3((position.x / Screen.width * 2f - 1f) * aspect, position.y / Screen.height * 2f - 1f, position.z);
        }
    }
}
