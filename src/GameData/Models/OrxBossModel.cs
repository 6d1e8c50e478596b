/*
 * Boss entry of a given BossType that links a unit code to prefab, soil and image names plus
 * free-form string settings. Validate checks nothing, so it reports neither missing names nor
 * unknown unit codes.
 */
using System;
using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class OrxBossModel : IEntityModel<string>
    {
        public string Code { get; set; }
        public string SpawnPlacePrefabName { get; set; }
        public string SpawnPlaceSoilName { get; set; }
        public string CastAlertLocationPrefabName { get; set; }
        public string UnitCode { get; set; }
        public string PreparingBlockedLocationPrefabName { get; set; }
        public string SelectMenuBackgroundImage { get; set; }
        public string ActNodeInfoIcon { get; set; }
        public string CampaignResultImage { get; set; }

        public Dictionary<string, string> Settings { get; set; }
        
        public BossType Type { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
        }
    }
}
