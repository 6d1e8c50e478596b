/*
 * Base class for purchasable products that copies its identity, type, price, production time and
 * cooldown icon from a product model once, at construction. The values never change after that.
 * Derived products read their extra details from the model's Settings map.
 */
using JetBrains.Annotations;
using Orx.Core.Domain.Enums;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Domain.BorealProducts
{
    public abstract class BaseBorealProduct : BaseEntity
    {
        public string Code { get; }
        public BorealProductType Type { get; }
        public int Price { get; }
        public int ProductionTimeSec { get; }
        public string ProductCooldownIcon { get; }

        protected BaseBorealProduct([NotNull] IBorealProductModel productModel)
        {
            Code = productModel.Code;
            Type = productModel.Type;
            Price = productModel.Price;
            ProductionTimeSec = productModel.ProductionTimeSec;
            ProductCooldownIcon = productModel.ProductCooldownIcon;
        }
    }
}
