/*
 * A shop cell with an unlimited supply. It always reports a produced product and can always be
 * reserved. Buying passes straight to the shop, and the production, reservation and update calls
 * do nothing.
 */
using System;
using Orx.Core.Domain.BorealProducts;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain
{
	/// <summary>
	/// Cell without cooldown | SELLS IF CAN BE BOUGHT
	/// </summary>
	public class BorealShopEndlessProductCell<TBorealProduct> : BaseEntity, IBorealShopProductCell<TBorealProduct> where TBorealProduct : IBorealProduct
	{
		public TBorealProduct Product { get; }
		public IBorealShop Shop { get; }

		public ShopCellState State => ShopCellState.Produced;
		public bool CanBeReserved => true;

		#region EventHandlers

		public event EventHandler OnStateChanged;

		#endregion

		public BorealShopEndlessProductCell(TBorealProduct product, IBorealShop shop)
		{
			Product = product;
			Shop = shop;
		}

		/// <summary>
		/// The customer id is ignored, so every call sells, whether or not anything was reserved.
		/// </summary>
		public void Buy(Guid customerEntityId)
		{
			Shop.SellProduct(Product);
		}

		public void Produce()
		{
		}

		public void Reserve(Guid reserveForEntityId)
		{
		}

		public void CancelReserve(Guid customerEntityId)
		{
		}

		public void OnUpdate(float gameSpeed, float deltaTime)
		{
		}

		public void StartProduce()
		{
		}
	}
}
