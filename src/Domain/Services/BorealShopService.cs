/*
 * Collects boreal shops as the mission messenger announces them and sorts their product cells into
 * one list per product type. The constructor registers for BorealShopAdded. Each Consume call
 * stores the shop under its entity id and appends its cells to the weapon, polish or heal-potion
 * list. Disposed removes the registration, so the disposed service gets no more shop events.
 */
using Orx.Core.Domain.BorealProducts;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using System;
using System.Collections.Generic;

namespace Orx.Core.Domain.Services
{
    public class BorealShopService : BaseEntity, IBorealShopService, IConsumer<BorealShopAddedEventArgs, MissionEvent>
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly List<IBorealShopProductCell<IBorealWeaponProduct>> _weaponProductCells;
        private readonly List<IBorealShopProductCell<IBorealPolishProduct>> _polishProductCells;
        private readonly List<IBorealShopProductCell<IBorealHealPotionProduct>> _healPotionProductCells;
        private readonly Dictionary<Guid, IBorealShop> _shops;

        /// <summary>
        /// These views grow with every shop consumed; cells from all shops are kept together in one
        /// list per type.
        /// </summary>
        public IEnumerable<IBorealShopProductCell<IBorealWeaponProduct>> WeaponProductCells => _weaponProductCells;
        public IEnumerable<IBorealShopProductCell<IBorealPolishProduct>> PolishProductCells => _polishProductCells;
        public IEnumerable<IBorealShopProductCell<IBorealHealPotionProduct>> HealPotionProductCells => _healPotionProductCells;

        public Dictionary<Guid, IBorealShop> Shops => _shops;

        public BorealShopService(MissionMessenger missionMessenger)
        {
            _missionMessenger = missionMessenger;
            _shops = new Dictionary<Guid, IBorealShop>();
            _weaponProductCells = new List<IBorealShopProductCell<IBorealWeaponProduct>>();
            _polishProductCells = new List<IBorealShopProductCell<IBorealPolishProduct>>();
            _healPotionProductCells = new List<IBorealShopProductCell<IBorealHealPotionProduct>>();
            missionMessenger.Register<BorealShopAddedEventArgs>(MissionEvent.BorealShopAdded, this);
        }
        
        public void Consume(BorealShopAddedEventArgs eventArgs)
        {
            // Dictionary.Add throws if a second shop arrives with an EntityId already stored.
            _shops.Add(eventArgs.EntityId, eventArgs.BorealShopPlugin);

            foreach (var productCell in eventArgs.BorealShopPlugin.ProductCells)
            {
                // Each cast relies on the cell's product type matching its generic product
                // interface. An unlisted type throws ArgumentOutOfRangeException after the shop
                // and any earlier cells are already stored.
                switch (productCell.Product.Type)
                {
                    case BorealProductType.Weapon:
                        _weaponProductCells.Add((IBorealShopProductCell<IBorealWeaponProduct>)productCell);
                        break;
                    case BorealProductType.Polish:
                        _polishProductCells.Add((IBorealShopProductCell<IBorealPolishProduct>)productCell);
                        break;
                    case BorealProductType.HealPotion:
                        _healPotionProductCells.Add((IBorealShopProductCell< IBorealHealPotionProduct>)productCell);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
        
        protected override void Disposed()
        {
            base.Disposed();
            _missionMessenger.Remove(MissionEvent.BorealShopAdded, this);
        }
    }
}
