/*
 * Starts the CopperRoofs plugin as the loader does, then checks each registered piece against a
 * fixed table. PieceManager.Instance is static, so another start in the same process would grow
 * its list and break the count.
 */
using System;
using System.Linq;
using System.Reflection;
using BepInEx;
using Jotunn.Managers;
using UnityEngine;
using Xunit;

public class CopperRoofsTests
{
    [Fact]
    public void LoadingThePluginRegistersSixCopperRoofsWhoseSizeMatchesTheirCost()
    {
        // Start the plugin as the loader does: find the type that carries BepInPlugin, add it.
        Type pluginType = Assembly.Load("CopperRoofs").GetTypes().Single(type => type.GetCustomAttribute<BepInPlugin>() != null);
        new GameObject("BepInEx_Manager").AddComponent(pluginType);

        // Each size sets the expected uniform scale and Copper amount: the 4m cone needs (4, 4, 4)
        // and 4 Copper.
        var expected = new[]
        {
            ("$piece_dome_sphere 1m", "dome_sphere_icon1", 1),
            ("$piece_dome_sphere 2m", "dome_sphere_icon2", 2),
            ("$piece_dome_sphere 4m", "dome_sphere_icon4", 4),
            ("$piece_dome_cone 1m", "dome_cone_icon1", 1),
            ("$piece_dome_cone 2m", "dome_cone_icon2", 2),
            ("$piece_dome_cone 4m", "dome_cone_icon4", 4),
        };
        var pieces = PieceManager.Instance.Pieces;
        Assert.Equal(expected.Length, pieces.Count);
        // Zip pairs by position, so registration order must match the table; the count check
        // guards against Zip stopping at the shorter list.
        foreach (var (piece, (name, icon, size)) in pieces.Zip(expected))
        {
            Piece component = piece.PiecePrefab.GetComponent<Piece>();
            Assert.Equal(name, component.m_name);
            Assert.Equal(icon, component.m_icon.name);
            Assert.Equal(new Vector3(size, size, size), piece.PiecePrefab.transform.localScale);
            Assert.Equal("Hammer", piece.PieceConfig.PieceTable);
            Assert.Equal("forge", piece.PieceConfig.CraftingStation);
            Assert.Equal("copper_roofs", piece.PieceConfig.Category);
            var requirement = Assert.Single(piece.PieceConfig.Requirements);
            Assert.Equal(("Copper", size, true), (requirement.Item, requirement.Amount, requirement.Recover));
        }
    }
}
