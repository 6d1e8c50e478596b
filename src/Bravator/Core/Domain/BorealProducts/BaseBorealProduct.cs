using JetBrains.Annotations;
using Bravator.Core.Domain.Enums;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Interfaces;

namespace Bravator.Core.Domain.BorealProducts
{
    /// <summary>
    /// Holds the shop fields shared by every product, copied once from the model at construction.
    /// </summary>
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
