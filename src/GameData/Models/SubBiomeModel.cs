/*
 * Describes a sub-biome: its biome, weighted weather codes, elements, soil lists, atlas names and
 * decoration settings. BiomeCode cannot be set from outside except through SetBiome. Validate's
 * only job is to forward validation to the decoration soil. The class implements
 * IEntityModel<string> but not IEntityModel.
 */
using System;
using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class SubBiomeModel : IEntityModel<string>
    {
        public string Code { get; set; }

        /// <summary>
        /// The private setter makes SetBiome the only external way to change this value. Until
        /// SetBiome is called, it holds the enum's default.
        /// </summary>
        public BiomeCode BiomeCode { get; private set; }
        public Dictionary<string, int> WeatherCodes { get; set; }

        public ElementCode[] Elements { get; set; }

        public string MissionIsleImage { get; set; }

        public string GroundCode { get; set; }

        public string[] ForestSoils { get; set; }
        public string[] LakeSoils { get; set; }
        public string[] MountainSoils { get; set; }

        // images
        public string SkyAtlas { get; set; }
        public string UnitsAtlas { get; set; }
        public string DirtAtlas { get; set; }
        public string TileAtlas { get; set; }
        
        public string DecorationSoilCode { get; set; }
        public MapSoilModel DecorationMapSoil { get; set; }
        public string DecorationCollectionCode { get; set; }
        
        public void Validate(IGameDataManager gameDataManager)
        {
            // The null-conditional call skips validation when no decoration soil is assigned.
            DecorationMapSoil?.Validate();
        }

        public void SetBiome(BiomeCode biomeCode)
        {
            BiomeCode = biomeCode;
        }
    }
}
