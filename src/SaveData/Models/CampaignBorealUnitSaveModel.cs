/*
 * Serializable record of one boreal campaign unit's persistent state: experience, name, collected
 * souls, weapon code, heal potion codes and persistent perk codes.
 */
using System;
using Orx.Core.Domain;

namespace Orx.Core.SaveData.Models
{
    [Serializable]
    public class CampaignBorealUnitSaveModel : ISaveModel
    {
        public int Experience { get; set; }
        public string Name { get; set; }
        public int CollectedSouls { get; set; }
        public string WeaponCode { get; set; }
        public string[] HealPotionCodes { get; set; }
        public string[] PersistentPerkCodes { get; set; }
    }
}
