/*
 * Stores one orc clan entry: its own code, a clan code, and two integer arrays for waves and
 * trojan numbers. Validate has an empty body, so neither array is checked.
 */
using System;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class OrxClanCollectionModel : IEntityModel, IEntityModel<string>
    {
        public string Code { get; set; }
        public string OrxClanCode { get; set; }

        public int[] Waves { get; set; }
        public int[] OrxTrojanNumbers { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
        }
    }
}
