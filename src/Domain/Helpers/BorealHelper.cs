/*
 * Derives boreal unit data from game data: a level and perk from experience, the weapon a unit
 * carries, and the animation preset that weapon implies. GetSkinName chains the other two,
 * resolving the weapon through TryGetWeapon against GameDataManager.Instance and passing the
 * possibly null result to GetSkinNameWithWeapon.
 */
using Orx.Core.Domain.Camps.Data;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Helpers
{
    public static class BorealHelper
    {
        /// <summary>
        /// Returns 1 plus the number of levels passed before the first one whose ExperienceFrom
        /// exceeds experience, so it relies on BorealLevels.Values enumerating thresholds in
        /// ascending order. Example: thresholds 0, 100 and 250 with experience 120 give 3 and the
        /// perk code of the 100 level; the perk code stays null when no level is passed.
        /// </summary>
        public static int GetLevel(int experience, IGameDataManager gameDataManager, out string currentLevelPerkCode)
        {
            int maxLevel = 1;
            currentLevelPerkCode = null;
            foreach (BorealLevelModel borealLevel in gameDataManager.BorealLevels.Values)
            {
                if (experience < borealLevel.ExperienceFrom)
                {
                    break;
                }

                currentLevelPerkCode = borealLevel.PerkCode;
                maxLevel++;
            }

            return maxLevel;
        }

        public static string GetSkinName(IUnitData unitData, ICard card)
        {
            TryGetWeapon(new BorealUnitData(unitData, card), GameDataManager.Instance, out BorealWeaponModel borealWeaponModel);

            return GetSkinNameWithWeapon(unitData, borealWeaponModel);
        }
        
        public static string GetSkinNameWithWeapon(IUnitData unitData, BorealWeaponModel weaponModel)
        {
            string result;
            if (weaponModel?.AnimationPresetCodes != null &&
                weaponModel.AnimationPresetCodes.TryGetValue(unitData.UnitType, out string[] animationPresetCodes))
            {
                // UnitLevel is 1-based here: level 1 reads element 0.
                result = animationPresetCodes[unitData.UnitLevel - 1];
            }
            else
            {
                result = unitData.AnimationPresetCode;
            }

            return result;
        }

        public static bool TryGetWeapon(IBorealUnitData unitData,
            IGameDataManager gameDataManager,
            out BorealWeaponModel weaponModel)
        {
            // The unit's own weapon code wins; the DefaultBorealWeaponCode setting is only a
            // fallback.
            string weaponCode = unitData.WeaponCode ??
                                (unitData.Settings != null &&
                                 unitData.Settings.TryGetValue("DefaultBorealWeaponCode", out string defaultWeaponCode)
                                    ? defaultWeaponCode
                                    : null);

            // True means a code was found, not that BorealWeapons held a model for it.
            bool hasWeaponModel = !string.IsNullOrEmpty(weaponCode);

            weaponModel = hasWeaponModel ? gameDataManager.BorealWeapons.GetItem(weaponCode) : null;

            return hasWeaponModel;
        }
    }
}
