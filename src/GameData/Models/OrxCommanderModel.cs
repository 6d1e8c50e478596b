/*
 * Commander entry linking a unit code, translation keys, an info icon and deck card codes;
 * Validate checks nothing.
 */
using System;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class OrxCommanderModel : IEntityModel<string>
    {
        public string Code { get; set; }
        public string TitleTranslation { get; set; }
        public string DescriptionTranslation { get; set; }
        public string UnitCode { get; set; }
        public string MissionInfoIcon { get; set; }
        public string[] OrxDeckCards { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
        }
    }
}
