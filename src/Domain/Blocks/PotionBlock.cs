/*
 * Holds a unit's heal potions and drinks them automatically when the unit is hurt. Each Damaged
 * call drinks the smallest potion again and again while CanUseHealPotion allows, removing each
 * used potion from the list.
 */
namespace Orx.Core.Domain.Blocks
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Orx.Core.Common.Extensions;
    using Orx.Core.Domain.BorealProducts;
    using Orx.Core.Domain.HealInfos;
    using Orx.Core.Domain.Units;
    using Orx.Core.GameData;

    public class PotionBlock
    {
        /// <summary>
        /// Fractions of the unit's Health, which the code treats as maximum health measured against
        /// CurrentHealth.
        /// </summary>
        private const float FirstHealPotionUseThresholdRatio = 0.5f;
        private const float SecondHealPotionUseThresholdRatio = 0.3f;
        private const float DesirableHealPotionRestoreAmountRatio = 0.7f;

        private readonly IBorealUnit _borealUnit;
        private readonly List<BorealHealPotion> _equippedHealPotion;

        /// <summary>
        /// Rounded up: a unit with Health 150 gives 105.
        /// </summary>
        public int DesirableHealPotionRestoreAmount =>
            (int) Math.Ceiling(this._borealUnit.Health * DesirableHealPotionRestoreAmountRatio);

        public List<BorealHealPotion> EquippedHealPotion => this._equippedHealPotion;

        public PotionBlock(IBorealUnit borealUnit, string[] healPotionCodes, IGameDataManager gameDataManager)
        {
            this._borealUnit = borealUnit;
            this._equippedHealPotion = new List<BorealHealPotion>();
            // A null or empty code array leaves the unit with no potions; otherwise each code is
            // looked up in the game's potion data.
            if (!healPotionCodes.IsNullOrEmpty())
            {
                var healPotionCodesLength = healPotionCodes.Length;
                for (var index = 0; index < healPotionCodesLength; ++index)
                {
                    _equippedHealPotion.Add(new BorealHealPotion(gameDataManager.BorealPotions
                        .GetItem(healPotionCodes[index])));
                }
            }
        }

        public void EquipPotion(IBorealHealPotionProduct potionProduct)
        {
            this._equippedHealPotion.Add(potionProduct.BorealHealPotion);
        }

        public void Damaged()
        {
            this.UseHealPotion();
        }

        private void UseHealPotion()
        {
            while (this.CanUseHealPotion())
            {
                // The weakest potion is used first, and on a tie the first one in the list is
                // taken. The loop re-checks the rules against the unit's health after each heal.
                int healthToRestore = this._equippedHealPotion.Min<BorealHealPotion>(x => x.HealthToRestore);
                BorealHealPotion borealHealPotion = this._equippedHealPotion.First<BorealHealPotion>(x => x.HealthToRestore == healthToRestore);
                this._borealUnit.Heal(new PotionHealInfo(this._borealUnit, borealHealPotion.HealthToRestore));
                this._equippedHealPotion.Remove(borealHealPotion);
            }
        }

        private bool CanUseHealPotion()
        {
            // Example with Health 100 and a smallest potion of 60. At 55 health it is above 50, so
            // no potion is used. At 45, the 55 missing is under 60 and 45 is above 30, so still
            // no. At 40, the 60 missing reaches 60, so yes. With a smallest potion of 90, it waits
            // until health is 30 or below.
            if (this._equippedHealPotion.Count == 0)
                return false;
            int firstThresholdHealth = (int)Math.Ceiling(this._borealUnit.Health * FirstHealPotionUseThresholdRatio);
            if (this._borealUnit.CurrentHealth > firstThresholdHealth)
                return false;
            int smallestPotionHeal = this._equippedHealPotion.Min(x => x.HealthToRestore);
            if ((this._borealUnit.Health - this._borealUnit.CurrentHealth) >= smallestPotionHeal)
                return true;
            int secondThresholdHealth = (int)Math.Ceiling(this._borealUnit.Health * SecondHealPotionUseThresholdRatio);
            return this._borealUnit.CurrentHealth <= secondThresholdHealth;
        }
    }
}
