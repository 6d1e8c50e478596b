/*
 * Describes a boreal unit by combining the damage, squad, side, element, heal, camp and unit roles
 * with its own weapon, experience, souls, potions, relic and contract state. Its methods cover
 * shop reservations, weapon and potion equipping, wonder collection, relic carrying, contract
 * participation, bounty and souls. It also has hooks for target and aggression-mode changes and a
 * snapshot of campaign data.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.BorealProducts;
using Orx.Core.Domain.Camps.Data;
using Orx.Core.Domain.Contracts;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Relics;
using Orx.Core.Domain.Wonders;
using Orx.Core.GameData.Enums;
using Point = Orx.Core.Common.Point;

namespace Orx.Core.Domain.Units
{
    public interface IBorealUnit : IDamageSource, IEntityWithSquad, IEntityWithSide, IEntityWithElement, IDamageable, IHealSource, ICampUnit, IUnit
    {
        string WeaponCode { get; }
        string UnitName { get; }
        /// <summary>
        /// Nullable, so a unit may have no connected card id.
        /// </summary>
        Guid? ConnectedCardId { get; }
        int Experience { get; }
        int CollectedSouls { get; }
        float SecondsToCollectTreasure { get; }
        Guid BorealBuildingId { get; }
        int DesirableHealPotionRestoreAmount { get; }
        int MaxEquippedHealPotionCount { get; }
        List<BorealHealPotion> EquippedHealPotions { get; }
        RelicWonder CarriedRelicWonder { get; }
        RelicSlot ReservedRelicSlot { get; }
        IContract Contract { get; }
        TargetInfo ReservedCollectableWonderTarget { get; }

        void CollectSouls(int souls);
        void DropCarriedRelic();
        void InstallCarriedRelic();
        void BuyReservedProduct();
        /// <summary>
        /// The shop holding the reservation is returned through the out value. BuyReservedProduct
        /// and CancelReservedProduct take no shop argument.
        /// </summary>
        bool TryReserveProduct(out IBorealShop shop);
        void CancelReservedProduct();
        void EquipWeapon(string weaponCode);
        void EquipPotion(IBorealHealPotionProduct potionProduct);
        void CollectBounty(int bounty);
        void StartWonderCollection(ICollectableWonderTarget collectableWonderTarget);
        void CancelWonderCollection();
        void CollectWonder();
        void ParticipateInContract(IContract contract);
        void CancelContractParticipation();
        /// <summary>
        /// Despite its Try prefix this returns void, so callers cannot learn from it whether an
        /// adaptation element was applied.
        /// </summary>
        void TryApplyAdaptationElement(ElementCode targetElementCode, IEnumerable<ElementCode> adaptationElementCodes);
        void ForceTargetScan();
        void TargetChanged(TargetInfo oldTargetInfo);
        void AggressionModeChanged();
        void SoulsCountAdded(int value);
        CampaignBorealUnitData GetCampaignBorealUnitData();
    }
}
