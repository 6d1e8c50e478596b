/*
 * Value type describing one campaign act: its biome, line count, event and question code lists,
 * commander counts, stages, description and the faction code it unlocks. Because it is a struct,
 * each assignment copies it, but the arrays and dictionary stay shared between copies.
 */
namespace Orx.Core.GameData.Models
{
    using System;
    using System.Collections.Generic;

    using Orx.Core.GameData.Enums;

    /// <summary>
    /// This is model for GameData.
    /// </summary>
    [Serializable]
    public struct CampaignActModel
    {
        public BiomeCode BiomeCode { get; set; }

        public int LineCount { get; set; }

        public string[] Events { get; set; }

        public Dictionary<string, int> ActOrxCommanders { get; set; }

        public string[] GuaranteedPreMissionQuestions { get; set; }

        public string[] PreMissionQuestions { get; set; }

        public string[] PostMissionQuestions { get; set; }

        public StageModel[] Stages { get; set; }

        public string Description { get; set; }

        public string FactionToUnlock { get; set; }
    }
}
