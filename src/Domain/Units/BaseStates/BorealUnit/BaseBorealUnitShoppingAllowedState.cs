/*
 * Extends the idle boreal state with periodic shop scans. A countdown in game-scaled seconds,
 * starting at the BorealShopSearchRateSec setting, drops on each update. On the first targeting
 * tick after it falls below zero, the unit tries to reserve a product and switches to the shopping
 * state for that shop if it succeeds.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Interfaces.StateFactories;

namespace Orx.Core.Domain.Units.BaseStates.BorealUnit
{
    public abstract class BaseBorealUnitShoppingAllowedState<TEntity, TState> : BaseBorealUnitNoTargetActiveState<TEntity, TState>
        where TEntity : IBorealUnit where TState : class, IState
    {
        private readonly IBaseBorealUnitStateContext<TEntity> _context;
        private readonly IBaseBorealUnitStateFactory<TState> _factory;
        private readonly float _shopScanCooldownSec;
        private float _timeToNextShopScan;

        protected BaseBorealUnitShoppingAllowedState(IBaseBorealUnitStateContext<TEntity> context, IBaseBorealUnitStateFactory<TState> factory)
            : base(context, factory)
        {
            _context = context;
            _factory = factory;
            _shopScanCooldownSec = context.GameDataManager.Settings.BorealShopSearchRateSec;
            _timeToNextShopScan = _shopScanCooldownSec;
        }

        protected override bool TryChangeStateOnTargetingTick(out TState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                return true;
            }

            // Target transitions from the base come first. A failed reservation restarts the
            // countdown, so with a 5-second setting the next try waits at least 5 game seconds. A
            // successful one passes the reserved shop to the new state.
            if (_timeToNextShopScan < 0)
            {
                if (_context.Entity.TryReserveProduct(out var borealShop))
                {
                    newState = _factory.GetShoppingState(borealShop);
                    return true;
                }

                _timeToNextShopScan = _shopScanCooldownSec;
            }

            return false;
        }

        protected override void OnUpdate(float gameSpeed, float deltaTime)
        {
            base.OnUpdate(gameSpeed, deltaTime);
            // Scaled by gameSpeed, so at double speed the scan comes twice as soon in real time.
            _timeToNextShopScan -= gameSpeed * deltaTime;
        }
    }
}
