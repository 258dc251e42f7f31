// Stands in for the BepInEx plugin loader: a plain stand-in whose attributes keep their values so
// that a loader (example/ here) can read them.
using System;
using UnityEngine;

namespace BepInEx
{
    public abstract class BaseUnityPlugin : MonoBehaviour
    {
    }

    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string guid, string name, string version)
        {
            GUID = guid;
            Name = name;
            Version = version;
        }

        public string GUID { get; }
        public string Name { get; }
        public string Version { get; }
    }

    public class BepInDependency : Attribute
    {
        public BepInDependency(string dependencyGuid)
        {
            DependencyGUID = dependencyGuid;
        }

        public string DependencyGUID { get; }
    }
}
