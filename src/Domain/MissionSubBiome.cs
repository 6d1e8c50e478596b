/*
 * Builds a mission's sub-biome settings from three sources: the static sub-biome model, the
 * mission's own sub-biome text and the ground data. One forest, one lake and one mountain soil
 * code are picked at random from the model's lists using the given random source.
 */
using System;
using System.Collections.Generic;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain
{
    public class MissionSubBiome
    {
        public BiomeCode Biome { get; }
        public string SubBiomeCode { get; }
        public string TitleTranslation { get; }
        public string DescriptionTranslation { get; }
        public string NodeViewCode { get; }
        public ElementCode[] Elements { get; }
        public string[] SettledSpriteNames { get; }
        public string[] BasicSpriteNames { get; }
        public string ForestSoilCode { get; }
        public string LakeSoilCode { get; }
        public string MountainSoilCode { get; }
        public string DecorationSoilCode { get; }
        public MapSoilModel DecorationMapSoil { get; }
        public string MissionIsleImage { get; }

        public Dictionary<string, int> WeatherCodes { get; }

        public string SkyAtlas { get; }
        public string UnitsAtlas { get; }
        public string DirtAtlas { get; }
        public string TileAtlas { get; }

        public MissionSubBiome(SubBiomeModel subBiomeModel, MissionSubBiomeModel subBiome, Random rnd, IGameDataManager gameDataManager)
        {
            Biome = subBiomeModel.BiomeCode;
            SubBiomeCode = subBiomeModel.Code;
            // Elements, weather codes and the ground's sprite-name arrays are shared by reference
            // with the game data, not copied.
            Elements = subBiomeModel.Elements;
            TitleTranslation = subBiome.TitleTranslation;
            DescriptionTranslation = subBiome.DescriptionTranslation;
            NodeViewCode = subBiome.NodeViewCode;
            MissionIsleImage = subBiomeModel.MissionIsleImage;
            WeatherCodes = subBiomeModel.WeatherCodes;

            // The ground, found by the sub-biome's ground code, supplies only the two sprite-name
            // arrays.
            var ground = gameDataManager.Grounds.GetItem(subBiomeModel.GroundCode);

            SettledSpriteNames = ground.SettledSpriteNames;
            BasicSpriteNames = ground.BasicSpriteNames;
            // A null soil list leaves the code null and draws no random number; a non-null list
            // must hold at least one code. With three forest soils, Next(3) gives index 0, 1 or 2.
            // Draws happen in forest, lake, mountain order, so a seeded random source gives
            // repeatable picks only while this order stays the same.
            ForestSoilCode = subBiomeModel.ForestSoils?[rnd.Next(subBiomeModel.ForestSoils.Length)];
            LakeSoilCode = subBiomeModel.LakeSoils?[rnd.Next(subBiomeModel.LakeSoils.Length)];
            MountainSoilCode = subBiomeModel.MountainSoils?[rnd.Next(subBiomeModel.MountainSoils.Length)];
            DecorationSoilCode = subBiomeModel.DecorationSoilCode;
            DecorationMapSoil = subBiomeModel.DecorationMapSoil;
            SkyAtlas = subBiomeModel.SkyAtlas;
            UnitsAtlas = subBiomeModel.UnitsAtlas;
            DirtAtlas = subBiomeModel.DirtAtlas;
            TileAtlas = subBiomeModel.TileAtlas;
        }
    }
}
