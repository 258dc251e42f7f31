// Stands in for the Unity engine: a plain stand-in with only the members that the plugin, the
// example and the test call, so the plugin runs outside the game.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        // Every object in memory, so that Resources can find what has been loaded.
        internal static readonly List<Object> Loaded = new List<Object>();

        public Object()
        {
            Loaded.Add(this);
        }

        public string name { get; set; }

        // Copies the GameObject with copies of its components, the Transform among them, so that
        // changing the copy leaves the original alone.
        public static GameObject Instantiate(GameObject original)
        {
            var copy = new GameObject(original.name + "(Clone)");
            copy.components.Clear();
            copy.components.AddRange(original.components.Select(component => component.Copy()));
            return copy;
        }
    }

    public static class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Object.Loaded.OfType<T>().ToArray();
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString()
        {
            return $"({x}, {y}, {z})";
        }
    }

    public class Component : Object
    {
        internal Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Transform : Component
    {
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
    }

    public class MonoBehaviour : Component
    {
        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class Sprite : Object
    {
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component> { new Transform() };

        public GameObject(string name)
        {
            this.name = name;
        }

        public Transform transform
        {
            get { return GetComponent<Transform>(); }
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        // As in Unity, the new component's Awake runs as soon as it is added.
        public Component AddComponent(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType);
            components.Add(component);
            componentType.GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(component, null);
            return component;
        }
    }

    // Reads the placeholder bundle format: a line per asset, its type, its name and, for a
    // GameObject, the components it carries; a line that starts with # is a comment.
    public class AssetBundle
    {
        private readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static AssetBundle LoadFromStream(Stream stream)
        {
            var bundle = new AssetBundle();
            foreach (string line in new StreamReader(stream).ReadToEnd().Split('\n'))
            {
                string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length < 2 || words[0].StartsWith("#"))
                {
                    continue;
                }
                Object asset;
                if (words[0] == "GameObject")
                {
                    var prefab = new GameObject(words[1]);
                    foreach (string componentName in words.Skip(2))
                    {
                        prefab.AddComponent(Type.GetType(componentName, true));
                    }
                    asset = prefab;
                }
                else
                {
                    asset = new Sprite { name = words[1] };
                }
                bundle.assets[words[1]] = asset;
            }
            return bundle;
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            Object asset;
            return assets.TryGetValue(name, out asset) ? asset as T : null;
        }

        // Only the bundle's own data goes; the objects already loaded from it stay usable, which
        // is what the plugin asks for with false.
        public void Unload(bool unloadAllLoadedObjects)
        {
            assets.Clear();
        }
    }
}
