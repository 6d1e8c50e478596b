/*
 * Named collection of side building settings; its Validate checks nothing.
 */
using System;

using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class SideBuildingCollectionModel : IEntityModel
    {
        public string Code { get; set; }

        public SideBuildingSettingsModel[] SideBuildings { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
        }
    }
}
