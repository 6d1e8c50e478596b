/*
 * A shop cell that makes one product at a time on a timer. StartProduce loads the timer and
 * announces a cooldown counter. OnUpdate counts the timer down, and once it has run out, Produce
 * marks the product ready and asks the shop to start production again. One entity can then reserve
 * the product, and only that entity can cancel the reservation or buy.
 */
using System;
using Orx.Core.Domain.BorealProducts;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain
{
	/// <summary>
	/// Cell with cooldown | SELLS IF CAN BE BOUGHT
	/// </summary>
	public class BorealShopProducesProductCell<TBorealProduct> : BaseEntity, IBorealShopProductCell<TBorealProduct>, ICooldownProvider where TBorealProduct : IBorealProduct
	{
		private readonly MissionMessenger _missionMessenger;

		private ShopCellState _state;
		private Guid? _reservedByEntityId;
		private float _produceTimeLeft;

		public TBorealProduct Product { get; }
		public IBorealShop Shop { get; }

		public ShopCellState State => _state;
		/// <summary>
		/// A reservation needs both a living shop and a finished product.
		/// </summary>
		public bool CanBeReserved => Shop.IsAlive && _state == ShopCellState.Produced;

		#region EventHandlers	

		public event EventHandler OnStateChanged;

		#endregion

		public float CooldownSec => Product.ProductionTimeSec;
		public float TimeLeft => _produceTimeLeft;

		public BorealShopProducesProductCell(TBorealProduct product, IBorealShop shop, MissionMessenger missionMessenger)
		{
			_missionMessenger = missionMessenger;
			Product = product;
			Shop = shop;
		}

		public void StartProduce()
		{
			_produceTimeLeft = Product.ProductionTimeSec;
			SetState(ShopCellState.Produces);

			// Announces the cooldown at the trading post's location with the full production time
			// and the product's icon.
			_missionMessenger.Invoke(new BuildingCooldownCounterCreatedEventArgs(Shop.TradingPost.Id, Shop.TradingPost.Location, Product.ProductionTimeSec, Product.ProductCooldownIcon));
		}
		public void Produce()
		{
			SetState(ShopCellState.Produced);
			Shop.TryStartProduceProduct();
		}

		public void Reserve(Guid reserveForEntityId)
		{
			if (_state == ShopCellState.Produced)
			{
				_reservedByEntityId = reserveForEntityId;
				SetState(ShopCellState.Reserved);
			}
		}

		public void CancelReserve(Guid customerEntityId)
		{
			if (IsReservedFor(customerEntityId))
			{
				_reservedByEntityId = null;
				SetState(ShopCellState.Produced);
			}
		}

		public void Buy(Guid customerEntityId)
		{
			if (IsReservedFor(customerEntityId))
			{
				_reservedByEntityId = null;
				SetState(ShopCellState.Empty);
				Shop.SellProduct(Product);
			}
		}

		public void OnUpdate(float gameSpeed, float deltaTime)
		{
			// Only a cell that is producing advances its timer.
			if(_state != ShopCellState.Produces)
				return;

			// The timer uses scaled time. With 2 s left, deltaTime 0.5 and gameSpeed 2, it goes 2
			// → 1 → 0, and Produce runs on the following update.
			if (_produceTimeLeft > 0)
				_produceTimeLeft -= deltaTime * gameSpeed;
			else
				Produce();
		}

		/// <summary>
		/// The event fires only on a real change and always passes a null sender, so handlers must
		/// read State themselves.
		/// </summary>
		void SetState(ShopCellState state)
		{
			if (_state == state)
				return;

			_state = state;
			OnStateChanged?.Invoke(null, EventArgs.Empty);
		}

		private bool IsReservedFor(Guid reserveForEntityId)
		{
			// Needs the Reserved state and a matching stored id, so a stale or foreign id does
			// nothing.
			return _state == ShopCellState.Reserved && _reservedByEntityId.HasValue && _reservedByEntityId.Value == reserveForEntityId;
		}
	}
}
