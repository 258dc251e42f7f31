/*
 * Runs as a BepInEx plugin that, on Awake, loads an embedded asset bundle and registers six
 * buildable pieces through Jotunn: a dome and a cone, each in 1m, 2m and 4m sizes. The 1m prefabs
 * come straight from the bundle. The 2m and 4m prefabs are Jotunn clones of the matching 1m
 * prefab, scaled up evenly and given their own name, icon and copper cost equal to the size
 * factor. Every piece goes on the Hammer table, needs the forge and shares one category. The
 * bundle is unloaded in a finally block whether registration finishes or throws.
 */
using BepInEx;
using UnityEngine;
using Jotunn.Entities;
using Jotunn.Managers;
using Jotunn.Utils;
using Jotunn.Configs;

namespace CopperRoofs
{
    /// <summary>
    /// With EverybodyMustHaveMod and Minor strictness, Jotunn's connection check expects client and
    /// server both to have this mod, with matching major and minor version numbers.
    /// </summary>
    [BepInPlugin(PluginGUID, PluginName, PluginVersion)]
    [BepInDependency(Jotunn.Main.ModGuid)]
    [NetworkCompatibility(CompatibilityLevel.EverybodyMustHaveMod, VersionStrictness.Minor)]
    class CopperRoofs : BaseUnityPlugin
    {
        public const string PluginGUID = "org.bepinex.plugins.bid.copperroofs";
        public const string PluginName = "CopperRoofs";
        /// <summary>
        /// Takes part in the network version check above, so moving from 0.2 to 0.3 stops mixed
        /// installs from joining each other, while a patch bump does not.
        /// </summary>
        public const string PluginVersion = "0.2.0";
        
        /// <summary>
        /// Awake runs when BepInEx loads the plugin, and all piece registration happens here in one
        /// pass.
        /// </summary>
        private void Awake()
        {
            Jotunn.Logger.LogInfo("CopperRoof has landed");

            // All six pieces share this category string, so they appear together in one hammer
            // category.
            string category = "copper_roofs";

            // Reads the bundle named "copperroofs" from the plugin assembly's embedded resources.
            AssetBundle assets = AssetUtils.LoadAssetBundleFromResources("copperroofs");
            if (assets == null)
            {
                // Nothing is registered on this path, and print only writes to the Unity log.
                print("Error loading assetbundle copperroof");
                return;
            }
            // The finally block still unloads the bundle if a missing asset makes GetComponent or
            // LoadAsset throw partway through, which leaves the pieces added so far registered.
            try
            {
            
                // Dome 1m
                GameObject dome1 = assets.LoadAsset<GameObject>("bid_dome_sphere_1m"); 
                // The leading "$" marks the name as a localization token, not literal text.
                dome1.GetComponent<Piece>().m_name = "$piece_dome_sphere 1m";
                dome1.GetComponent<Piece>().m_icon = assets.LoadAsset<Sprite>("dome_sphere_icon1");
                // Recover = true returns the copper when the piece is deconstructed. The 1m piece
                // is added before the clones below, which look up their base prefab by this name.
                PieceManager.Instance.AddPiece(new CustomPiece(dome1  ,true , 
                    new PieceConfig { 
                          PieceTable = "Hammer", 
                          Requirements = new[] {
                                      new RequirementConfig { Item = "Copper", Recover = true, Amount=1 }
                                  }, 
                                  CraftingStation = "forge",
                                  Category = category
                            }));
                // Dome 2m
                GameObject dome2 = PrefabManager.Instance.CreateClonedPrefab("bid_dome_sphere_2m", "bid_dome_sphere_1m");
                // The clone inherits the 1m name and icon, so both are overwritten here.
                dome2.GetComponent<Piece>().m_name = "$piece_dome_sphere 2m";
                dome2.GetComponent<Piece>().m_icon = assets.LoadAsset<Sprite>("dome_sphere_icon2");
                // The scale is multiplied rather than set, so any scale already on the base prefab
                // carries through. For example, (1,1,1) becomes (2,2,2), and (0.5,0.5,0.5) would
                // become (1,1,1).
                var scale_x = dome2.transform.localScale;
                scale_x.x = scale_x.x * 2;
                scale_x.y = scale_x.y * 2;
                scale_x.z = scale_x.z * 2;
                dome2.transform.localScale = scale_x;
                // The cost of 2 copper follows the size factor: 1, 2 and 4 copper for 1m, 2m and
                // 4m.
                PieceManager.Instance.AddPiece(new CustomPiece(dome2  ,true , 
                    new PieceConfig { 
                          PieceTable = "Hammer", 
                          Requirements = new[] {
                                      new RequirementConfig { Item = "Copper", Recover = true, Amount=2 }
                                  }, 
                                  CraftingStation = "forge",
                                  Category = category
                            }));
                // Dome 4m
                GameObject dome4 = PrefabManager.Instance.CreateClonedPrefab("bid_dome_sphere_4m", "bid_dome_sphere_1m");
                dome4.GetComponent<Piece>().m_name = "$piece_dome_sphere 4m";
                dome4.GetComponent<Piece>().m_icon = assets.LoadAsset<Sprite>("dome_sphere_icon4");
                // This uses the same pattern with a factor of 4, so a base scale of (1,1,1)
                // becomes (4,4,4) and the piece costs 4 copper.
                var scale_y = dome4.transform.localScale;
                scale_y.x = scale_y.x * 4;
                scale_y.y = scale_y.y * 4;
                scale_y.z = scale_y.z * 4;
                dome4.transform.localScale = scale_y;
                PieceManager.Instance.AddPiece(new CustomPiece(dome4  ,true , 
                    new PieceConfig { 
                          PieceTable = "Hammer", 
                          Requirements = new[] {
                                      new RequirementConfig { Item = "Copper", Recover = true, Amount=4 }
                                  }, 
                                  CraftingStation = "forge",
                                  Category = category
                            }));
                              
                // Cone 1m
                GameObject cone1 = assets.LoadAsset<GameObject>("bid_dome_cone_1m"); 
                // The cones repeat the dome pattern, with the cone 1m bundle prefab as the base
                // for the larger sizes.
                cone1.GetComponent<Piece>().m_name = "$piece_dome_cone 1m";
                cone1.GetComponent<Piece>().m_icon = assets.LoadAsset<Sprite>("dome_cone_icon1");
                PieceManager.Instance.AddPiece(new CustomPiece(cone1  ,true , 
                    new PieceConfig { 
                          PieceTable = "Hammer", 
                          Requirements = new[] {
                                      new RequirementConfig { Item = "Copper", Recover = true, Amount=1 }
                                  }, 
                                  CraftingStation = "forge",
                                  Category = category
                            }));
                // Cone 2m
                GameObject cone2 = PrefabManager.Instance.CreateClonedPrefab("bid_dome_cone_2m", "bid_dome_cone_1m");
                cone2.GetComponent<Piece>().m_name = "$piece_dome_cone 2m";
                cone2.GetComponent<Piece>().m_icon = assets.LoadAsset<Sprite>("dome_cone_icon2");
                // Doubling each axis of the clone's own scale gives a cone twice the size of the
                // 1m one.
                var cscale_x = cone2.transform.localScale;
                cscale_x.x = cscale_x.x * 2;
                cscale_x.y = cscale_x.y * 2;
                cscale_x.z = cscale_x.z * 2;
                cone2.transform.localScale = cscale_x;
                PieceManager.Instance.AddPiece(new CustomPiece(cone2  ,true , 
                    new PieceConfig { 
                          PieceTable = "Hammer", 
                          Requirements = new[] {
                                      new RequirementConfig { Item = "Copper", Recover = true, Amount=2 }
                                  }, 
                                  CraftingStation = "forge",
                                  Category = category
                            }));
                // Cone 4m
                GameObject cone4 = PrefabManager.Instance.CreateClonedPrefab("bid_dome_cone_4m", "bid_dome_cone_1m");
                cone4.GetComponent<Piece>().m_name = "$piece_dome_cone 4m";
                cone4.GetComponent<Piece>().m_icon = assets.LoadAsset<Sprite>("dome_cone_icon4");
                // Each axis is multiplied by 4, matching the 4 copper cost set below.
                var cscale_k = cone4.transform.localScale;
                cscale_k.x = cscale_k.x * 4;
                cscale_k.y = cscale_k.y * 4;
                cscale_k.z = cscale_k.z * 4;
                cone4.transform.localScale = cscale_k;	
                PieceManager.Instance.AddPiece(new CustomPiece(cone4  ,true , 
                    new PieceConfig { 
                          PieceTable = "Hammer", 
                          Requirements = new[] {
                                      new RequirementConfig { Item = "Copper", Recover = true, Amount=4 }
                                  }, 
                                  CraftingStation = "forge",
                                  Category = category
                            }));
                                                      
            }
            finally
            {
                // Passing false frees the bundle's own data but keeps the prefabs and sprites
                // already loaded from it. The registered pieces still reference those objects, and
                // passing true would destroy them.
                assets.Unload(false);
            }
        }
    }
}
