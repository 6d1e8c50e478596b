/*
 * Manages the buffs on one entity. Buffs are added according to each buff data's stack mode,
 * removed on request or when a buff raises OnEnded, ticked with scaled time, and told when day and
 * night start. Every add, replace and remove keeps the buff list, the status items in ItemService,
 * and the entity and subscriber notifications in step. A non-dependent entity also gets
 * mission-wide buffs: existing ones at construction and later ones through messenger events. A
 * dependent entity only receives day and night events. Disposal disposes the buffs and unregisters
 * from the messenger.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using global::Orx.Core.Domain.Buffs;
using global::Orx.Core.Domain.EventArguments;
using global::Orx.Core.Domain.Factories;
using global::Orx.Core.Domain.Interfaces;
using global::Orx.Core.Domain.Messengers;
using global::Orx.Core.Domain.Services;
using global::Orx.Core.GameData;
using global::Orx.Core.GameData.Enums;

#endregion

namespace Orx.Core.Domain.Blocks
{
    public class BuffBlock : BaseEntity,
                             IMissionEventConsumer<DayStartedEventArgs>,
                             IMissionEventConsumer<NightStartedEventArgs>,
                             IMissionEventConsumer<MissionBuffAddedEventArgs>,
                             IMissionEventConsumer<MissionBuffGroupRemovedEventArgs>
    {
        private readonly IEntityToBuff             _entity;
        private readonly MissionMessenger          _missionMessenger;
        private readonly ItemService               _itemService;
        private readonly IGameDataManager          _gameDataManager;
        private readonly bool                      _isDependentEntity;
        /// <summary>
        /// Every CombineInArea buff data received, including several of one group; the single buff
        /// for that group is recombined from this list. Created on first use.
        /// </summary>
        private          List<IBuffData>           _allAreaBuffs;
        /// <summary>
        /// Created on the first add, so null means no buff was ever added; every reader checks for
        /// null or runs only after an add.
        /// </summary>
        private          List<IBuff>?              _buffs;
        private readonly IBuffFactory              _buffFactory;
        /// <summary>
        /// Null until the first area buff arrives; builds a new array on each access.
        /// </summary>
        public string[]? AreaBuffCodes => _allAreaBuffs?.Select(x => x.Code).ToArray();

        /// <summary>Raised after a buff is added to the entity.</summary>
        public event BuffEventHandler OnBuffAdded;
        /// <summary>Raised after a buff is removed from the entity.</summary>
        public event BuffEventHandler OnBuffRemoved;


        public BuffBlock(IEntityToBuff          entity, MissionMessenger missionMessenger, ItemService itemService, IGameDataManager gameDataManager, IBuffFactory buffFactory,
                         IBuffService           buffService,
                         bool                   isDependentEntity)
        {
            _missionMessenger  = missionMessenger;
            _itemService       = itemService;
            _gameDataManager   = gameDataManager;
            _buffFactory       = buffFactory;
            _isDependentEntity = isDependentEntity;
            _entity            = entity;
            _missionMessenger.Register<DayStartedEventArgs>(MissionEvent.DayStarted, this);
            _missionMessenger.Register<NightStartedEventArgs>(MissionEvent.NightStarted, this);
            if (!isDependentEntity)
            {
                _missionMessenger.Register<MissionBuffAddedEventArgs>(MissionEvent.MissionBuffAdded, this);
                _missionMessenger.Register<MissionBuffGroupRemovedEventArgs>(MissionEvent.MissionBuffGroupRemoved, this);

                // Startup mission buffs use withReplaceByGroup false, so SingleByGroup priority
                // rules apply. Mission buffs arriving later through the event force replacement.
                foreach (var buffData in buffService.MissionBuffs)
                {
                    AddBuff(buffData);
                }
            }
        }

        /// <summary>
        /// For every mode except Stack, a buff with the same BuffGroupCode is looked up first,
        /// taking the first match in list order, so these modes keep one buff object per group.
        /// Stack always creates another buff.
        /// </summary>
        public void AddBuff(IBuffData buffData, bool withReplaceByGroup = false)
        {
            var stackMode = buffData.StackMode;
            switch (stackMode)
            {
                case BuffStackMode.ReplaceByGroup:
                    // ReplaceByGroup always swaps the existing buff for a new one built from this
                    // data.
                    if (_buffs != null && TryGetBuffByType(buffData.BuffGroupCode, out var existingBuffForReplace))
                    {
                        ReplaceBuff(existingBuffForReplace!, buffData);
                    }
                    else
                    {
                        AddBuffInner(buffData);
                    }

                    break;

                case BuffStackMode.SingleByGroup:

                    if (_buffs != null && TryGetBuffByType(buffData.BuffGroupCode, out var existingSameBuff))
                    {
                        // The existing buff stays unless replacement is forced or the new priority
                        // is strictly higher. For example, with existing priority 2, new data of
                        // priority 2 is dropped and new data of priority 3 replaces it. Dropped
                        // data is not stored anywhere.
                        if (withReplaceByGroup
                            || existingSameBuff!.SinglePriority < buffData.SinglePriority)
                        {
                            ReplaceBuff(existingSameBuff, buffData);
                        }
                    }
                    else
                    {
                        AddBuffInner(buffData);
                    }

                    break;

                case BuffStackMode.CombineByGroup:
                    if (_buffs != null && TryGetBuffByType(buffData.BuffGroupCode, out var existingCombineBuff))
                    {
                        // The data is merged into the existing buff object; no add event or status
                        // item change happens.
                        existingCombineBuff!.Combine(buffData);
                    }
                    else
                    {
                        AddBuffInner(buffData);
                    }

                    break;

                case BuffStackMode.Stack:
                    AddBuffInner(buffData);
                    break;

                case BuffStackMode.CombineInArea:
                {
                    if (_allAreaBuffs == null)
                    {
                        _allAreaBuffs = new List<IBuffData>(4);
                    }

                    // The data is recorded before combining, so CombineAreaBuffs sees the full
                    // list including this entry. The first area data of a group creates the buff
                    // from itself alone.
                    _allAreaBuffs.Add(buffData);

                    if (_buffs != null && TryGetBuffByType(buffData.BuffGroupCode, out var buff))
                    {
                        buff!.CombineAreaBuffs(_allAreaBuffs);
                    }
                    else
                    {
                        AddBuffInner(buffData);
                    }

                    break;
                }
                default:
                    // Any stack mode not handled above throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void RemoveBuff(string buffGroupCode)
        {
            // The stack mode comes from game data for the group, not from the live buff.
            var buffGroup            = _gameDataManager.BuffGroups[buffGroupCode];
            var isReplaceStackMode = buffGroup.StackMode == BuffStackMode.SingleByGroup
                                     || buffGroup.StackMode == BuffStackMode.ReplaceByGroup;
            // Groups in Combine, Stack or area modes are ignored here; area buffs leave through
            // RemoveAreaBuff.
            if (!isReplaceStackMode)
            {
                return;
            }

            var buff = _buffs?.FirstOrDefault(x => x.BuffGroupCode == buffGroupCode);
            if (buff != null)
            {
                RemoveBuffInner(buff);
            }
        }

        public void RemoveAreaBuff(string buffCode)
        {
            // Matches on the buff's own Code, not its group, and removes only the first matching
            // entry.
            var areaBuff = _allAreaBuffs?.FirstOrDefault(x => x.Code == buffCode);
            if (areaBuff == null)
            {
                return;
            }

            _allAreaBuffs!.Remove(areaBuff);

            var removedBuffGroupCode = areaBuff.BuffGroupCode;
            // Expects the group's buff to be present; First throws InvalidOperationException when
            // it is not.
            var buff = _buffs!.First(x => x.BuffGroupCode == removedBuffGroupCode);
            // If other area data of the group remains, the buff is recombined from what is left;
            // otherwise it is removed. With sources A and B in one group, removing A recombines
            // from B, and then removing B removes the buff.
            if (AnotherBuffOfTypeInAreaExist(removedBuffGroupCode))
            {
                buff.CombineAreaBuffs(_allAreaBuffs);
            }
            else
            {
                RemoveBuffInner(buff);
            }
        }

        /// <summary>
        /// Called only after an entry was found, so _allAreaBuffs is non-null here.
        /// </summary>
        private bool AnotherBuffOfTypeInAreaExist(string buffType) { return _allAreaBuffs.Any(x => x.BuffGroupCode == buffType); }

        public void OnUpdate(float gameSpeed, float deltaTime)
        {
            if (_buffs == null) return;

            // A snapshot is iterated because a buff that ends during its callback reaches
            // BuffEnded, which removes it from _buffs; changing a List during its own foreach
            // throws.
            foreach (var buff in _buffs.ToArray())
            {
                // Time is scaled by game speed: deltaTime 0.02 at speed 2 ticks 0.04.
                buff.OnTick(deltaTime * gameSpeed);
            }
        }

        public void Consume(DayStartedEventArgs eventArgs)
        {
            if (_buffs == null) return;

            foreach (var buff in _buffs.ToArray())
            {
                buff.OnDawnStarted();
            }
        }

        public void Consume(NightStartedEventArgs eventArgs)
        {
            if (_buffs == null) return;

            foreach (var buff in _buffs.ToArray())
            {
                buff.OnDuskStarted();
            }
        }


        /// <summary>
        /// Linear search returning the first buff of the group.
        /// </summary>
        private bool TryGetBuffByType(string buffType, out IBuff? existingBuff)
        {
            foreach (var buff in _buffs!)
            {
                if (buff.BuffGroupCode == buffType)
                {
                    existingBuff = buff;
                    return true;
                }
            }

            existingBuff = null;
            return false;
        }
        private void AddBuffInner(IBuffData newBuffData)
        {
            if (_buffs == null)
            {
                _buffs = new List<IBuff>(4);
            }

            // CreateBuff also hooks OnEnded, so every stored buff can remove itself.
            var buff = CreateBuff(newBuffData);
            _buffs.Add(buff);

            // A buff with a status item code registers that item in ItemService; RemoveBuffInner
            // and ReplaceBuff give it back through UseItem.
            if (!string.IsNullOrEmpty(buff!.StatusItemCode))
            {
                _itemService.AddItem(buff.StatusItemCode);
            }

            // The entity is notified before event subscribers.
            _entity.BuffAdded(buff);
            OnBuffAdded?.Invoke(buff);
        }
        
        private IBuff CreateBuff(IBuffData newBuffData)
        {
            var newBuff = _buffFactory.Create(_entity, newBuffData);
            newBuff.OnEnded += BuffEnded;
            return newBuff;
        }
        
        private void BuffEnded(object sender, EventArgs e)
        {
            // The sender is expected to be the ending IBuff; any other sender makes the cast
            // throw.
            var buff = (IBuff) sender;
            RemoveBuffInner(buff);
        }
        
        private void RemoveBuffInner(IBuff buff)
        {
            // The buff is disposed first, then its status item is returned, then it leaves the
            // list and removal is announced.
            buff.Dispose();
            if (!string.IsNullOrEmpty(buff.StatusItemCode))
            {
                _itemService.UseItem(buff.StatusItemCode);
            }

            _buffs!.Remove(buff);
            _entity.BuffRemoved(buff);
            OnBuffRemoved?.Invoke(buff);
            _buffs!.Remove(buff);
        }
        
        /// <summary>
        /// The old buff is disposed and dropped before the new one is created, so the list never
        /// holds both.
        /// </summary>
        private void ReplaceBuff(IBuff existingBuff, IBuffData newBuffData)
        {
            existingBuff!.Dispose();
            _buffs!.Remove(existingBuff);

            var newBuff = CreateBuff(newBuffData);
            _buffs.Add(newBuff);
            // Status items change only when the codes differ, so replacing a buff with one
            // carrying the same code leaves the item count unchanged.
            if (existingBuff.StatusItemCode != newBuff.StatusItemCode)
            {
                if (!string.IsNullOrEmpty(existingBuff.StatusItemCode))
                {
                    _itemService.UseItem(existingBuff.StatusItemCode);
                }

                if (!string.IsNullOrEmpty(newBuff.StatusItemCode))
                {
                    _itemService.AddItem(newBuff.StatusItemCode);
                }
            }

            // Removal is announced before the addition, so listeners see the old buff leave first.
            _entity.BuffRemoved(existingBuff);
            OnBuffRemoved?.Invoke(existingBuff);
            _entity.BuffAdded(newBuff);
            OnBuffAdded?.Invoke(newBuff);
        }

        /// <summary>
        /// Mission-wide adds force replacement, so a SingleByGroup mission buff wins regardless of
        /// priority.
        /// </summary>
        public void Consume(MissionBuffAddedEventArgs eventArgs) { AddBuff(eventArgs.BuffData, true); }

        public void Consume(MissionBuffGroupRemovedEventArgs eventArgs) { RemoveBuff(eventArgs.BuffGroupCode); }

        protected override void Disposed()
        {
            base.Disposed();

            // Buffs are disposed without removal events or status item returns, and the list is
            // left as is.
            if (_buffs != null)
            {
                for (var i = 0; i < _buffs.Count; i++)
                {
                    var item = _buffs[i];
                    item.Dispose();
                }
            }

            // Unregistration mirrors the constructor, which registered the mission buff events
            // only for non-dependent entities.
            _missionMessenger.Remove(MissionEvent.DayStarted, this);
            _missionMessenger.Remove(MissionEvent.NightStarted, this);
            if (!_isDependentEntity)
            {
                _missionMessenger.Remove(MissionEvent.MissionBuffAdded, this);
                _missionMessenger.Remove(MissionEvent.MissionBuffGroupRemoved, this);
            }
        }
    }
}
