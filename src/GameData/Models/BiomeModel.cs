/*
 * Biome definition keyed by BiomeCode. It holds its sub-biomes, sprite and decoration names, a
 * night profile name, images and a Guid for the day sound event. It has no behavior.
 */
namespace Orx.Core.GameData.Models
{
    using System;

    using Orx.Core.GameData.Enums;

    [Serializable]
    public class BiomeModel
    {
        public BiomeCode Code { get; set; }

        public SubBiomeModel[] SubBiomes { get; set; }

        [Obsolete]
        public string[] SettledSpriteName { get; set; }

        [Obsolete]
        public string[] BasicSpriteName { get; set; }

        public string NightProfileName { get; set; }

        public string[] DecorationName { get; set; }

        public string SelectMenuBackgroundImage { get; set; }

        public Guid DaySoundEventId { get; set; }

        public string ActTransitionImage { get; set; }

        public string FinalImage { get; set; }
    }
}
