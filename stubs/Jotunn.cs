// Stands in for the Jotunn modding library: a small working replacement with only the members
// that the plugin calls and that example/ and the test read back.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Jotunn.Configs;
using Jotunn.Entities;

namespace Jotunn
{
    public class Main
    {
        public const string ModGuid = "com.jotunn.jotunn";
    }

    public static class Logger
    {
        public static void LogInfo(object data)
        {
            System.Console.WriteLine("[Info   :Jotunn] " + data);
        }

        internal static void LogWarning(object data)
        {
            System.Console.WriteLine("[Warning:Jotunn] " + data);
        }
    }
}

namespace Jotunn.Utils
{
    public enum CompatibilityLevel
    {
        EverybodyMustHaveMod
    }

    public enum VersionStrictness
    {
        Minor
    }

    // The check runs in the game server's handshake, which is not rebuilt here: the attribute
    // only carries its values.
    public class NetworkCompatibilityAttribute : System.Attribute
    {
        public NetworkCompatibilityAttribute(CompatibilityLevel compatibilityLevel, VersionStrictness versionStrictness)
        {
            CompatibilityLevel = compatibilityLevel;
            VersionStrictness = versionStrictness;
        }

        public CompatibilityLevel CompatibilityLevel { get; }
        public VersionStrictness VersionStrictness { get; }
    }

    public static class AssetUtils
    {
        // Not inlined, so that the calling assembly is the plugin's own.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static AssetBundle LoadAssetBundleFromResources(string bundleName)
        {
            Assembly assembly = Assembly.GetCallingAssembly();
            string resourceName = assembly.GetManifestResourceNames().FirstOrDefault(name => name.EndsWith(bundleName));
            if (resourceName == null)
            {
                Logger.LogWarning($"No resource ending in {bundleName} in {assembly.GetName().Name}");
                return null;
            }
            return AssetBundle.LoadFromStream(assembly.GetManifestResourceStream(resourceName));
        }
    }
}

namespace Jotunn.Configs
{
    public class RequirementConfig
    {
        public string Item { get; set; }
        public int Amount { get; set; }
        public bool Recover { get; set; }
    }

    public class PieceConfig
    {
        public string PieceTable { get; set; }
        public string CraftingStation { get; set; }
        public string Category { get; set; }
        public RequirementConfig[] Requirements { get; set; }
    }
}

namespace Jotunn.Entities
{
    public class CustomPiece
    {
        // fixReference resolves references to the game's own assets, and there are none here to
        // resolve, so it is not kept.
        public CustomPiece(GameObject piecePrefab, bool fixReference, PieceConfig pieceConfig)
        {
            PiecePrefab = piecePrefab;
            PieceConfig = pieceConfig;
        }

        public GameObject PiecePrefab { get; }
        public PieceConfig PieceConfig { get; }
    }
}

namespace Jotunn.Managers
{
    public class PieceManager
    {
        public static readonly PieceManager Instance = new PieceManager();

        public readonly List<CustomPiece> Pieces = new List<CustomPiece>();

        public void AddPiece(CustomPiece customPiece)
        {
            Pieces.Add(customPiece);
        }
    }

    public class PrefabManager
    {
        public static readonly PrefabManager Instance = new PrefabManager();

        public GameObject CreateClonedPrefab(string name, string baseName)
        {
            GameObject prefab = Resources.FindObjectsOfTypeAll<GameObject>().FirstOrDefault(loaded => loaded.name == baseName);
            if (prefab == null)
            {
                Logger.LogWarning($"No prefab {baseName} to clone as {name}");
                return null;
            }
            GameObject clone = Object.Instantiate(prefab);
            clone.name = name;
            return clone;
        }
    }
}
