/*
 * Saves one shop product as its id, the code of its card model, its price and whether it is sold;
 * the product's CardModel must be non-null.
 */
using System;
using Orx.Core.Domain;

namespace Orx.Core.SaveData.Models
{
    [Serializable]
    public class ShopProductSaveModel: ISaveModel
    {
        public Guid Id { get; set; }
        public string CardCode { get; set; }
        public int Price { get; set; }
        public bool IsSold { get; set; }

        public ShopProductSaveModel()
        {
        }

        public ShopProductSaveModel(Product product)
        {
            Id = product.Id;
            CardCode = product.CardModel.Code;
            Price = product.Price;
            IsSold = product.IsSold;
        }
    }
}
