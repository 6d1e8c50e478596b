/*
 * Stores a silver balance at a map location and pays it out as whole gold, taking
 * Constants.SilverInGold silver for each unit of gold paid. It shares the gold generator interface
 * and entity type with GoldGenerator and reports payments, changes and disposal through the
 * mission messenger. GetRemainderAndDestroy hands the remaining balance to the caller and disposes
 * the generator.
 */
using System;
using Orx.Core.Common;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain
{
    public class SilverGenerator : BaseDomainEntity, IGoldGeneratorWithLocation
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly Point _location;
        private readonly Point[] _alternativeLocations;

        private int _silverCount;
        
        public event EventHandler? OnGoldIsOver;

        public int CurrentSilverCount => _silverCount;
        
        public bool IsEmpty => _silverCount == 0;

        public Point Location => _location;
        
        public Point[] AlternativeLocations => _alternativeLocations;

        public SilverGenerator(
            int silver,
            MissionMessenger missionMessenger,
            Point location,
            Point[] alternativeLocations
        ) : base(EntityType.GoldGenerator)
        {
            _missionMessenger = missionMessenger;

            _silverCount = silver;
            _location = location;
            _alternativeLocations = alternativeLocations;
        }

        public void ProduceGold()
        {
            // A balance below one gold's worth is never paid out. OnGoldIsOver fires only when a
            // payment leaves exactly zero, so a balance worth two and a half gold pays twice and
            // keeps the half.
            if (_silverCount >= Constants.SilverInGold)
            {
                _silverCount -= Constants.SilverInGold;
                _missionMessenger.GoldGeneratorPayGold(this);

                if (_silverCount == 0)
                {
                    GoldIsOver();
                }
            }
        }

        public int GetGoldLeft()
        {
            // Integer division drops any partial gold, matching what ProduceGold can still pay.
            return _silverCount / Constants.SilverInGold;
        }

        public void AddSilver(int count)
        {
            // Unlike GoldGenerator.AddGoldLeft, any count is applied here, including zero or
            // negative values.
            _silverCount += count;
            _missionMessenger.GoldGeneratorChanged(this);
        }
        
        private void GoldIsOver()
        {
            OnGoldIsOver?.Invoke(this, EventArgs.Empty);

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
            if (_silverCount < Constants.SilverInGold)
            {
                return 0;
            }
            return 1;
        }
        
        public void GetRemainderAndDestroy(out int silver)
        {
            // Reads the balance before Dispose, because Disposed resets it to zero.
            silver = CurrentSilverCount;
            Dispose();
        }
        
        protected override void Disposed()
        {
            base.Disposed();

            _silverCount = 0;
            _missionMessenger.GoldGeneratorDestroyed(Id);
        }
    }

}
