/*
 * Holds a finite stock of gold at a map location and pays it out one unit per ProduceGold call,
 * reporting each payment, refill and disposal through the mission messenger. When the stock
 * reaches zero it raises OnGoldIsOver once and then drops all of its handlers.
 */
using System;
using Orx.Core.Common;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain
{
    public class GoldGenerator : BaseDomainEntity, IGoldGeneratorWithLocation
    {
        private readonly MissionMessenger _missionMessenger;

        private readonly Point _location;
        private readonly Point[] _alternativeLocations;
        private int _goldLeft;
        public event EventHandler? OnGoldIsOver;

        public bool IsEmpty => _goldLeft == 0;
        
        public Point Location => _location;
        public Point[] AlternativeLocations => _alternativeLocations;

        public GoldGenerator(
            int goldCount,
            MissionMessenger missionMessenger,
            Point location,
            Point[] alternativeLocations
        ) : base(EntityType.GoldGenerator)
        {
            _missionMessenger = missionMessenger;

            _goldLeft = goldCount;
            _location = location;
            _alternativeLocations = alternativeLocations;
        }

        public void ProduceGold()
        {
            // Example: a stock of 2 pays on the first two calls and raises OnGoldIsOver on the
            // second, and later calls do nothing; a zero or negative starting stock never pays.
            if (_goldLeft > 0)
            {
                _goldLeft--;
                _missionMessenger.GoldGeneratorPayGold(this);
            
                if (_goldLeft == 0)
                {
                    GoldIsOver();
                }
            }
        }

        public int GetGoldLeft()
        {
            return _goldLeft;
        }

        public void AddGoldLeft(int count)
        {
            // Zero or negative counts are ignored, so the stock never shrinks here; refilling
            // after exhaustion makes ProduceGold pay again.
            if (count > 0)
            {
                _goldLeft += count;
                _missionMessenger.GoldGeneratorChanged(this);
            }
        }
        
        private void GoldIsOver()
        {
            OnGoldIsOver?.Invoke(this, EventArgs.Empty);

            // Unsubscribes every handler after the single notification, so a refilled generator
            // only notifies handlers that subscribe again.
            var subscribers = OnGoldIsOver?.GetInvocationList();
            if (subscribers is not null)
            {
                foreach (var subscriber in subscribers)
                {
                    OnGoldIsOver -= (EventHandler)subscriber;
                }
            }            
        }

        public int GetGoldInNextTick()
        {
            if (_goldLeft <= 0)
            {
                return 0;
            }
            return 1;
        }

        protected override void Disposed()
        {
            base.Disposed();
            
            _missionMessenger.GoldGeneratorDestroyed(Id);
        }
    }
}
