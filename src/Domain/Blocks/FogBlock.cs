/*
 * Tracks whether any of an entity's map points is under fog and pushes each change of that flag to
 * an optional mediator and to local listeners. The flag is first computed from FogService at
 * construction. After that it is recomputed when the mission messenger reports a point fogged or
 * unfogged, or when the owner moves the block. The block registers with the messenger in its
 * constructor and unregisters in Disposed, so it must be disposed to stop receiving fog events.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using Orx.Core.Common;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using SceneMain.Mediators;

namespace Orx.Core.Domain.Blocks
{
    public class FogBlock : BaseEntity, IConsumer<LocationUnfoggedEventArgs>
    {
        private readonly FogService _fogService;
        private readonly FogBlockEventsMediator _fogBlockEventsMediator;
        private readonly MissionMessenger _missionMessenger;

        private bool _isFogged;
        private Point[] _currentLocations;

        /// <summary>
        /// The setter does nothing unless the value really changes. The mediator is notified before
        /// the event, so event listeners see the mediator already updated.
        /// </summary>
        public bool IsFogged
        {
            get => _isFogged;
            private set
            {
                if (_isFogged == value)
                {
                    return;
                }

                _isFogged = value;
                _fogBlockEventsMediator?.OnIsFoggedChanged(value);
                OnIsFoggedChanged?.Invoke(value);
            }
        }

        [CanBeNull]
        public event Action<bool> OnIsFoggedChanged;

        public FogBlock(
            [NotNull] FogService fogService,
            [NotNull] MissionMessenger missionMessenger,
            Point location,
            [CanBeNull] FogBlockEventsMediator mediator = null)
            : this(new[] {location}, fogService, missionMessenger, mediator)
        {
            LocationChanged(location);
        }

        public FogBlock(
            [NotNull] FogService fogService,
            [NotNull] MissionMessenger missionMessenger,
            [NotNull] Point[] locations,
            [CanBeNull] FogBlockEventsMediator mediator = null)
            : this(locations, fogService, missionMessenger, mediator)
        {
            LocationChanged(locations);
        }

        /// <summary>
        /// Assigns the fog flag to the field directly, so construction never raises change
        /// notifications. The array is stored as given, not copied, and later single-point moves
        /// can write into it.
        /// </summary>
        private FogBlock(
            Point[] currentLocations,
            FogService fogService,
            MissionMessenger missionMessenger,
            [CanBeNull] FogBlockEventsMediator mediator)
        {
            _fogService = fogService;
            _fogBlockEventsMediator = mediator;
            _missionMessenger = missionMessenger;
            _currentLocations = currentLocations;

            // If any point is fogged the block counts as fogged. An empty array gives false.
            _isFogged = _currentLocations.Any(x => _fogService.PointIsFog(x));
            _missionMessenger.LocationUnfoggedEventHandler.Register(this);
            _missionMessenger.OnLocationFogged += OnLocationFogged;
        }

        /// <summary>
        /// Only a fogged point that belongs to this block matters. The flag is then read again from
        /// FogService for that one point, and the loop stops at the first match.
        /// </summary>
        private void OnLocationFogged(Point location)
        {
            foreach (var currentLocation in _currentLocations)
            {
                if (currentLocation != location)
                {
                    continue;
                }

                IsFogged = _fogService.PointIsFog(location);

                return;
            }
        }

        /// <summary>
        /// With exactly one stored point, element 0 is overwritten in place. Any other length is
        /// replaced with a new one-point array. The flag then follows only the new point.
        /// </summary>
        public void LocationChanged(Point location)
        {
            if (_currentLocations.Length == 1)
            {
                if (!_currentLocations[0].Equals(location))
                {
                    _currentLocations[0] = location;
                }
            }
            else
            {
                _currentLocations = new[] {location};
            }

            IsFogged = _fogService.PointIsFog(location);
        }

        /// <summary>
        /// Stops at the first fogged point, so the final value is true when any point is fogged and
        /// false when none is.
        /// </summary>
        private void LocationChanged(Point[] locations)
        {
            _currentLocations = locations;
            foreach (var location in locations)
            {
                 IsFogged = _fogService.PointIsFog(location);
                 if (IsFogged)
                 {
                     break;
                 }
            }
        }

        /// <summary>
        /// When an unfogged point belongs to this block, every point is checked again. A two-point
        /// block whose other point is still fogged therefore stays fogged.
        /// </summary>
        public void Consume(LocationUnfoggedEventArgs eventArgs)
        {
            foreach (var currentLocation in _currentLocations)
            {
                if (currentLocation != eventArgs.Location)
                {
                    continue;
                }

                // Unfogging one point clears IsFogged only when no other point of the block is
                // still fogged.
                IsFogged = _currentLocations.Any(x => _fogService.PointIsFog(x));
                if (IsFogged)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Unregisters both fog subscriptions made in the constructor, so a disposed block gets no
        /// more fog events.
        /// </summary>
        protected override void Disposed()
        {
            base.Disposed();
            _missionMessenger.LocationUnfoggedEventHandler.Remove(this);
            _missionMessenger.OnLocationFogged -= OnLocationFogged;
        }
    }
}
