/*
 * Tracks one group of orx within a wave: the planned count per unit code, the living units, and a
 * head unit chosen from them. Units added through AddOrx are watched for fog changes, strikes and
 * destruction. The first strike tells the wave it has entered battle, and the first unfog (or a
 * batch that is already fully visible) reports the part as unfogged. Losing the last living unit
 * marks the part defeated. The part also listens to mission events: it drops its strike handlers
 * once its own wave is in battle, and it removes units disposed on error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Domain.EqualityComparers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models.Data;

namespace Orx.Core.Domain
{
    public class WavePart : BaseDomainEntity, IMissionEventConsumer<WaveEnteredBattleEventArgs>, IMissionEventConsumer<RequestDisposeOnErrorEventArgs>
    {
        private readonly MissionMessenger _missionMessenger;
        /// <summary>
        /// Compared with the entity equality comparer, so adding a unit that is already present
        /// leaves the set unchanged.
        /// </summary>
        private readonly HashSet<IUnit> _aliveOrx = new HashSet<IUnit>(new EntityEqualityComparer());
        private IUnit _headOrx;

        public IUnit HeadOrx => _headOrx;

        public Dictionary<string, int> OrxCount { get; }
        public Point Location { get; }
        public bool IsDefeated { get; private set; }
        public Wave Wave { get; }
        public OrxSpawnPoint OrxSpawnPoint { get; }

        public WavePart(WavePartData wavePart, Wave wave, MissionMessenger missionMessenger) : this(wave, wavePart.Location, wavePart.OrxCount,
            missionMessenger, wavePart.OrxSpawnPoint)
        {
        }

        /// <summary>
        /// Copies another part's location, counts and spawn point into a new part for the given
        /// wave. Living units and the head are not carried over.
        /// </summary>
        public WavePart(WavePart wavePart, Wave wave, MissionMessenger missionMessenger) : this(
            wave, wavePart.Location, wavePart.OrxCount, missionMessenger, wavePart.OrxSpawnPoint)
        {
        }

        public WavePart(Wave wave, Point location, Dictionary<string, int> orxCount, MissionMessenger missionMessenger, OrxSpawnPoint orxSpawnPoint) : base(EntityType.WavePart)
        {
            _missionMessenger = missionMessenger;
            // The counts are copied, so AddToOrxCount changes only this part's dictionary and not
            // the caller's.
            OrxCount = new Dictionary<string, int>(orxCount);
            OrxSpawnPoint = orxSpawnPoint;
            Wave = wave;
            Location = location;
            // Registered for both events at construction. Every part hears every wave's battle
            // event and filters by wave code in Consume.
            missionMessenger.Register<WaveEnteredBattleEventArgs>(MissionEvent.WaveEnteredBattle, this);
            _missionMessenger.Register<RequestDisposeOnErrorEventArgs>(MissionEvent.DisposeOnError, this);
        }

        public void Spawn()
        {
            _missionMessenger.WavePartSpawned(this);
        }

        public void AddOrx(IOrxUnit[] units)
        {
            // Stays true only if no unit in the batch is fogged. An empty batch also counts as
            // unfogged.
            bool allUnitsUnfogged = true;
            
            foreach (IOrxUnit orx in units)
            {
                _aliveOrx.Add(orx);
                orx.OnDestroyed += OnOrxDestroyed;
                if (orx is IBaseOrxUnit baseOrxUnit)
                {
                    baseOrxUnit.OnIsFoggedChanged += UnitOnIsFoggedChanged; 
                    if (baseOrxUnit.IsFogged)
                    {
                        allUnitsUnfogged = false;
                    }
                }

                if (orx is IDamageSource damageSource)
                {
                    damageSource.OnStrike += OnOrxUnitStrike;
                }

                // Called for each unit, so a head is set as soon as the first unit is in the set.
                TryUpdateHeadOrx();
            }

            if (allUnitsUnfogged)
            {
                WaveUnfogged();
            }
        }

        public void AddToOrxCount(Dictionary<string, int> orxCountToAdd)
        {
            // Merges counts per unit code. For example, with {a:3} present and {a:2, b:1} added,
            // the result is {a:5, b:1}.
            foreach (string unitCode in orxCountToAdd.Keys)
            {
                bool orxWasAlreadyInPart = OrxCount.TryGetValue(unitCode, out _);
                if (orxWasAlreadyInPart)
                {
                    OrxCount[unitCode] += orxCountToAdd[unitCode];
                    continue;    
                }
                OrxCount.Add(unitCode, orxCountToAdd[unitCode]);
            }
        }

        public void Consume(WaveEnteredBattleEventArgs eventArgs)
        {
            // Only the battle event for this part's own wave detaches the strike handlers. After
            // that, strikes from these units no longer call Wave.EnteredBattle.
            if (eventArgs.Wave.Code != Wave.Code) return;
            foreach (IUnit unit in _aliveOrx)
            {
                if(unit is IDamageSource damageSource)
                    damageSource.OnStrike -= OnOrxUnitStrike;
            }
        }
        
        private void UnitOnIsFoggedChanged(bool isFogged)
        {
            // Any single unit becoming visible counts as the whole part being unfogged.
            if (!isFogged)
            {
                WaveUnfogged();
            }
        }
        private void OnOrxUnitStrike(object sender, StrikeEventArgs e)
        {
            Wave.EnteredBattle();
        }

        private void WaveUnfogged()
        {
            // Fog handlers are detached from all living units, so later fog changes of these units
            // send no further unfogged message.
            foreach (IUnit unit in _aliveOrx)
            {
                if(unit is IBaseOrxUnit baseOrxUnit) baseOrxUnit.OnIsFoggedChanged -= UnitOnIsFoggedChanged;
            }

            _missionMessenger.WavePartUnfogged();
        }

        private void OnOrxDestroyed(object sender, EventArgs e)
        {
            IUnit orx = (IUnit)sender;
            // Acts only when the unit is dead, so a unit that is waiting to resurrect stays in the
            // part.
            if (orx.AliveState == AliveState.Dead)
                RemoveOrx(orx);
        }

        public void Consume(RequestDisposeOnErrorEventArgs eventArgs)
        {
            // Once the part is empty, dispose requests are ignored early. Otherwise only orx units
            // are passed on for removal.
            if (_aliveOrx.Count == 0) return;
            if (eventArgs.Unit is IOrxUnit orx)
            {
                RemoveOrx(orx);
            }
        }

        private void RemoveOrx(IUnit orx)
        {
            // Defeat is raised only when this call actually removed a unit and left the set empty,
            // so removing a unit the part does not hold never raises it.
            if (_aliveOrx.Remove(orx))
            {
                if(_aliveOrx.Count == 0){
                    IsDefeated = true;
                    _missionMessenger.WavePartDefeated(this);
                }
            }
            
            if (orx is IBaseOrxUnit baseOrxUnit)
            {
                baseOrxUnit.OnIsFoggedChanged -= UnitOnIsFoggedChanged;
            }
            
            if (orx is IDamageSource damageSource)
            {
                damageSource.OnStrike -= OnOrxUnitStrike;
            }

            orx.OnDisposed -= OnOrxDestroyed;
            TryUpdateHeadOrx();
        }

        private void TryUpdateHeadOrx()
        {
            if (_aliveOrx.Count == 0)
            {
                _headOrx = null;
                return;
            }
            // A new head is picked when there is none, or when the current one is dead or waiting
            // to resurrect. A living head is kept even while other units join or leave.
            bool headOrxIsNotSelectedOrDead = _headOrx == null || 
                                              _headOrx.AliveState == AliveState.Dead ||
                                              _headOrx.AliveState == AliveState.WaitingToResurrect;
            if (headOrxIsNotSelectedOrDead)
            {
                // A hash set has no defined order, so which living unit becomes head is not fixed.
                _headOrx = _aliveOrx.First();
            }
        }
    }
}
