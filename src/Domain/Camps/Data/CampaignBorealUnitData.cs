/*
 * An immutable record of a campaign boreal unit's experience, souls, weapon, potions, persistent
 * perks and name that converts to and from its save model. One constructor copies each value from
 * a save model and the other takes the values directly, and ToSaveModel writes the same six values
 * back, so a round trip keeps them. The arrays are passed by reference, so this object and its
 * save models share the same array instances.
 */
using Orx.Core.SaveData.Models;

namespace Orx.Core.Domain.Camps.Data
{
    public class CampaignBorealUnitData
    {
        public int Experience { get; }
        public string Name { get; }
        public int CollectedSouls { get; }
        public string WeaponCode { get; }
        public string[] HealPotionCodes { get; }
        public string[] PersistentPerkCodes { get; }

        /// <summary>
        /// Reads each property straight from the save model, so the save model must not be null.
        /// </summary>
        public CampaignBorealUnitData(CampaignBorealUnitSaveModel unitSaveModel)
        {
            Experience = unitSaveModel.Experience;
            CollectedSouls = unitSaveModel.CollectedSouls;
            WeaponCode = unitSaveModel.WeaponCode;
            HealPotionCodes = unitSaveModel.HealPotionCodes;
            PersistentPerkCodes = unitSaveModel.PersistentPerkCodes;
            Name = unitSaveModel.Name;
        }

        public CampaignBorealUnitData(int experience, int collectedSouls, string weaponCode, string[] healPotionCodes, 
            string[] persistentPerkCodes, string name)
        {
            Experience = experience;
            CollectedSouls = collectedSouls;
            WeaponCode = weaponCode;
            HealPotionCodes = healPotionCodes;
            PersistentPerkCodes = persistentPerkCodes;
            Name = name;
        }

        /// <summary>
        /// Builds a new save model on every call.
        /// </summary>
        public CampaignBorealUnitSaveModel ToSaveModel()
        {
            return new CampaignBorealUnitSaveModel
            {
                Experience = Experience,
                CollectedSouls = CollectedSouls,
                WeaponCode = WeaponCode,
                HealPotionCodes = HealPotionCodes,
                PersistentPerkCodes = PersistentPerkCodes,
                Name = Name
            };
        }
    }
}
