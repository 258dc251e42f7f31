// Does the plugin loader's part: loads CopperRoofs.dll, starts its plugin, then prints the pieces
// that it registered.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx;
using Jotunn.Configs;
using Jotunn.Entities;
using Jotunn.Managers;
using UnityEngine;

// Resolves the DLL beside the executable, not the working directory.
Assembly assembly = Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, "CopperRoofs.dll"));
// First throws if no type both derives from BaseUnityPlugin and carries BepInPlugin; with several,
// only the first starts.
Type pluginType = assembly.GetTypes().First(type => type.IsSubclassOf(typeof(BaseUnityPlugin)) && type.GetCustomAttribute<BepInPlugin>() != null);
BepInPlugin plugin = pluginType.GetCustomAttribute<BepInPlugin>();
Console.WriteLine($"Loading [{plugin.Name} {plugin.Version}]");
// The plugin's Awake runs inside AddComponent, so pieces it registers there are in
// PieceManager.Instance before the loop reads them.
new GameObject("BepInEx_Manager").AddComponent(pluginType);

foreach (CustomPiece piece in PieceManager.Instance.Pieces)
{
    Piece component = piece.PiecePrefab.GetComponent<Piece>();
    PieceConfig config = piece.PieceConfig;
    // Amount 2, Item Copper, Recover true gives "2 Copper, recovered".
    string requirements = string.Join(", ", config.Requirements.Select(requirement => $"{requirement.Amount} {requirement.Item}{(requirement.Recover ? ", recovered" : "")}"));
    Console.WriteLine($"{config.PieceTable}/{config.Category}: {component.m_name}, icon {component.m_icon.name}, scale {piece.PiecePrefab.transform.localScale}, at {config.CraftingStation}, costs {requirements}");
}
