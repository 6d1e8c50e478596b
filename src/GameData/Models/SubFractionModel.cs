/*
 * Sub-faction definition naming a standalone main building and the default and upgraded start
 * location codes. Its Validate checks nothing.
 */
using System;

using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class SubFractionModel : IEntityModel<string>
    {
        public string Code { get; set; }

        public string StandaloneMainBuildingCode { get; set; }

        public string[] DefaultStartLocationCodes { get; set; }

        public string[] UpgradedStartLocationCodes { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
        }
    }
}
