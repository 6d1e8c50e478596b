/*
 * Decides which invisible entities are currently revealed. It runs on RevealTick events, throttled
 * by a countdown read from settings. Reveal and invisible entities are each kept in an id set that
 * rejects duplicates and a list that allows indexed iteration. On each update, an invisible entity
 * is revealed if any reveal entity on the opposite side is in range. An entity that is already
 * revealed keeps its reveal only while such an entity remains in range. With no reveal entities at
 * all, every reveal is cancelled.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Common.Helpers;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Messengers
{
    public class RevealObserver : BaseEntity, IMissionEventConsumer<RevealTickEventArgs>
    {
        private readonly HashSet<Guid> _revealEntityIds;
        private readonly List<IRevealEntity> _revealEntities;
        
        private readonly HashSet<Guid> _invisibleEntityIds;
        private readonly List<IInvisibleEntity> _invisibleEntities;
        
        /// <summary>
        /// Interval between updates, counted in game-speed-scaled seconds.
        /// </summary>
        private readonly float _updateFrequency;
        private float _secondsTillUpdate;
        
        public RevealObserver(MissionMessenger missionMessenger, IGameDataManager gameDataManager)
        {
            _updateFrequency = gameDataManager.Settings.RevealObserverUpdateRateSec;
            _revealEntityIds = new HashSet<Guid>();
            _revealEntities = new List<IRevealEntity>();
            _invisibleEntityIds = new HashSet<Guid>();
            _invisibleEntities = new List<IInvisibleEntity>();
            ResetSecondsTillUpdate();
            
            missionMessenger.Register(MissionEvent.RevealTick, this);
        }

        public void RegisterRevealEntity(IRevealEntity revealEntity)
        {
            // Add returns false for an id already present, so registering twice leaves one list
            // entry.
            if (!_revealEntityIds.Add(revealEntity.Id))
            {
                return;
            }
            _revealEntities.Add(revealEntity);
        }

        public void DeleteRevealEntity(IRevealEntity revealEntity)
        {
            if (!_revealEntityIds.Remove(revealEntity.Id))
            {
                return;
            }
            // The id check guards the call, but the list removal itself uses the list's default
            // equality on the instance passed in.
            _revealEntities.Remove(revealEntity);
        }

        public void RegisterInvisibleEntity(IInvisibleEntity invisibleEntity)
        {
            if (!_invisibleEntityIds.Add(invisibleEntity.Id))
            {
                return;
            }
            _invisibleEntities.Add(invisibleEntity);
        }

        public void DeleteInvisibleEntity(IInvisibleEntity invisibleEntity)
        {
            if (!_invisibleEntityIds.Remove(invisibleEntity.Id))
            {
                return;
            }
            
            // A departing entity has its reveal cancelled first, because later updates no longer
            // visit it and would never clear it.
            invisibleEntity.CancelReveal();
            
            _invisibleEntities.Remove(invisibleEntity);
        }

        /// <summary>
        /// With an interval of 0.5, GameSpeed 2 and DeltaTime 0.1, each tick subtracts 0.2: 0.5,
        /// 0.3, 0.1, then -0.1. The fourth tick sees a negative value and updates without
        /// subtracting. A GameSpeed of 0 stops the countdown.
        /// </summary>
        public void Consume(RevealTickEventArgs eventArgs)
        {
            if (_secondsTillUpdate < 0f)
            {
                UpdateIsRevealedStatus();
                ResetSecondsTillUpdate();
            }
            else
            {
                _secondsTillUpdate -= eventArgs.GameSpeed * eventArgs.DeltaTime;
            }
        }

        private void UpdateIsRevealedStatus()
        {
            var revealEntityCount = _revealEntities.Count;
            var invisibleEntityCount = _invisibleEntities.Count;
            // Without reveal entities no invisible entity can stay revealed, so all reveals are
            // cancelled and the pair checks are skipped.
            if (revealEntityCount == 0)
            {
                for (var i = 0; i < invisibleEntityCount; i++)
                {
                    var invisibleEntity = _invisibleEntities[i];
                    invisibleEntity.CancelReveal();
                }
                return;
            }
            for (var i = 0; i < invisibleEntityCount; i++)
            {
                var invisibleEntity = _invisibleEntities[i];
                // The location and side are read once per invisible entity rather than once per
                // reveal entity in the inner loop.
                var invisibleEntityLocation = invisibleEntity.Location;
                var invisibleEntityLocationX = invisibleEntityLocation.X;
                var invisibleEntityLocationY = invisibleEntityLocation.Y;
                var invisibleEntityPlayerSide = invisibleEntity.IsOnPlayerSide;
                if (invisibleEntity.IsRevealed)
                {
                    var shouldBeReset = false;
                    for (var j = 0; j < revealEntityCount; j++)
                    {
                        var revealEntity = _revealEntities[j];
                        // A reveal entity on the same side never reveals; only an opposite-side
                        // entity within range counts.
                        if (invisibleEntityPlayerSide == revealEntity.IsOnPlayerSide
                            || !InRevealRange(invisibleEntityLocationX, invisibleEntityLocationY, revealEntity))
                        {
                            continue;
                        }
                        shouldBeReset = true;
                        break;
                    }

                    if (!shouldBeReset)
                    {
                        invisibleEntity.CancelReveal();
                    }
                }
                else
                {
                    // The first qualifying reveal entity triggers Reveal and ends the search, so
                    // Reveal is called at most once per update.
                    for (var j = 0; j < revealEntityCount; j++)
                    {
                        var revealEntity = _revealEntities[j];
                        if (invisibleEntityPlayerSide == revealEntity.IsOnPlayerSide
                            || !InRevealRange(invisibleEntityLocationX, invisibleEntityLocationY, revealEntity))
                        {
                            continue;
                        }
                        invisibleEntity.Reveal();
                        break;
                    }
                }
            }
        }

        private static bool InRevealRange(int invisibleEntityLocationX, int invisibleEntityLocationY,
            IRevealEntity revealEntity)
        {
            var revealEntityLocation = revealEntity.Location;
            var distance = MathHelper.Distance(invisibleEntityLocationX, invisibleEntityLocationY, revealEntityLocation.X, revealEntityLocation.Y);
            // The comparison is strict, so an entity exactly at RevealRange distance is not in
            // range.
            return distance < revealEntity.RevealRange;
        }

        private void ResetSecondsTillUpdate()
        {
            _secondsTillUpdate = _updateFrequency;
        }
    }
}
