/*
 * Keeps the current level of each element for a mission: a fixed start level from weather and
 * campaign artifacts plus the levels of the element providers registered for that element.
 * Provider added, removed and changed events only update per-element provider sets and mark the
 * element dirty; the recount runs on the next ResetCacheTick, which raises one
 * OverallElementsChanged event if any level moved. Whenever a level changes, TryUpdateBuffs swaps
 * the world buff tied to that element according to the element's MissionBuffs thresholds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.EqualityComparers;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Messengers
{
    public class ElementObserver : BaseEntity, 
        IMissionEventConsumer<ElementProviderAddedEventArgs>,
        IMissionEventConsumer<ElementProviderRemovedEventArgs>,
        IMissionEventConsumer<ElementProviderChangedEventArgs>,
        IMissionEventConsumer<ResetCacheTickEventArgs>
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly MissionDataManager _missionDataManager;
        private readonly IGameDataManager _gameDataManager;

        /// <summary>
        /// Element codes are cast to int and used as indices, so the arrays here have one slot per
        /// ElementCode name.
        /// </summary>
        private static readonly int _elementsCount = Enum.GetNames(typeof(ElementCode)).Length;
        
        private readonly HashSet<IElementProvider>[] _elementProviders;

        /// <summary>
        /// Buff group code currently applied for each element, or null when none, so the buff can
        /// be removed once the level falls below every threshold.
        /// </summary>
        private readonly string[] _elementBuffGroupCodes = new string[_elementsCount];

        /// <summary>
        /// Static, so shared by all instances; an entry of 0 means the value has not been computed.
        /// </summary>
        private static readonly int[] _cachedElementMinBuffLevel = new int[_elementsCount];
        private readonly int[] _startElementLevels;
        private readonly int[] _elementLevels;
        public int[] ElementLevels => _elementLevels;

        /// <summary>
        /// Per-element dirty flags plus one overall flag let the tick handler return at once when
        /// nothing changed since the last tick.
        /// </summary>
        private readonly bool[] _elementsToRecalculateLevelCache;
        private bool _cacheResetRequired;

        public ElementObserver(
            Mission mission, 
            Campaign campaign,
            MissionMessenger missionMessenger, 
            MissionDataManager missionDataManager,
            IGameDataManager gameDataManager)
        {
            _missionMessenger = missionMessenger;
            _missionDataManager = missionDataManager;
            _gameDataManager = gameDataManager;

            missionMessenger.Register<ElementProviderAddedEventArgs>(MissionEvent.ElementProviderAdded, this);
            missionMessenger.Register<ElementProviderRemovedEventArgs>(MissionEvent.ElementProviderRemoved, this);
            missionMessenger.Register<ElementProviderChangedEventArgs>(MissionEvent.ElementProviderChanged, this);
            missionMessenger.Register<ResetCacheTickEventArgs>(MissionEvent.ResetCacheTick, this);

            _elementProviders = new HashSet<IElementProvider>[_elementsCount];
            for (int i = 0; i < _elementsCount; i++)
            {
                _elementProviders[i] = new HashSet<IElementProvider>(new EntityEqualityComparer<IElementProvider>());
            }
            _elementsToRecalculateLevelCache = new bool[_elementsCount];

            _startElementLevels = CalculateStartElementLevels(mission.Weather.Elements, campaign.Artifacts);
            _elementLevels = new int[_elementsCount];
            // Current levels begin equal to the start levels, so buffs are evaluated only later,
            // when a recalculation finds a different value.
            Array.Copy(_startElementLevels, _elementLevels, _elementsCount);
        }

        private int[] CalculateStartElementLevels(Dictionary<ElementCode, int> weatherElements, List<string> campaignArtifacts)
        {
            var startElementLevels = new int[_elementsCount];
            // Slot 0 starts at 1, and the tick loop below begins at index 1, so this value is
            // never recalculated there.
            startElementLevels[0] = 1;
            IncreaseStartElementLevels(weatherElements, startElementLevels);
            
            foreach (var artifactCode in campaignArtifacts)
            {
                var artifact = _gameDataManager.Artifacts.GetItem(artifactCode);
                // Artifacts without ElementsToEmpower contribute nothing.
                if (!artifact.ElementsToEmpower.IsNullOrEmpty())
                {
                    IncreaseStartElementLevels(artifact.ElementsToEmpower, startElementLevels);
                }
            }

            return startElementLevels;
        }

        private static void IncreaseStartElementLevels(Dictionary<ElementCode, int> elementsToEmpower, int[] startElementLevels)
        {
            if (elementsToEmpower is null)
            {
                return;
            }
            
            foreach (KeyValuePair<ElementCode, int> item in elementsToEmpower)
            {
                var code = item.Key;
                if (code != ElementCode.Neutral)
                {
                    // Contributions add up: weather giving an element 2 and an artifact giving it
                    // 1 more yield a start level of 3; Neutral entries are ignored.
                    startElementLevels[(int) code] += item.Value;
                }
            }
        }

        public void Consume(ResetCacheTickEventArgs eventArgs)
        {
            if (!_cacheResetRequired)
            {
                return;
            }

            var isElementLevelChanged = false;

            // Only elements flagged since the last tick are recounted, and each flag is cleared
            // after use.
            for (int i = 1; i < _elementsCount; i++)
            {
                if (_elementsToRecalculateLevelCache[i])
                {
                    if (RecalculateElementLevel(i))
                    {
                        isElementLevelChanged = true;
                    }
                    _elementsToRecalculateLevelCache[i] = false;
                }
            }

            _cacheResetRequired = false;

            if (isElementLevelChanged)
            {
                // One aggregate event per tick, however many elements changed.
                _missionMessenger.Invoke(new OverallElementsChangedEventArgs());
            }
        }
        
        public void Consume(ElementProviderAddedEventArgs eventArgs)
        {
            var provider = eventArgs.Provider;
            var code = eventArgs.Element.Code;
            // Neutral providers are not tracked, so they never affect any level.
            if (code == ElementCode.Neutral)
            {
                return;
            }
            var index = (int) code;
            // HashSet.Add returns false for a provider already tracked, so a duplicate add event
            // does not trigger a recount.
            if (_elementProviders[index].Add(provider))
            {
                RequestCacheReset(index);
            }
        }
        
        public void Consume(ElementProviderRemovedEventArgs eventArgs)
        {
            var provider = eventArgs.Provider;
            if (eventArgs.ElementCode == ElementCode.Neutral)
            {
                return;
            }
            var index = (int) eventArgs.ElementCode;
            if (_elementProviders[index].Remove(provider))
            {
                RequestCacheReset(index);
            }
        }
        
        public void Consume(ElementProviderChangedEventArgs eventArgs)
        {
            var provider = eventArgs.Provider;
            var newCode = (int) eventArgs.NewElementCode;

            // When the code differs the provider moves between sets and both elements are
            // recounted; when it is the same only the provider's level may have changed, so the
            // element is still marked.
            if (eventArgs.NewElementCode != eventArgs.OldElementCode)
            {
                if (_elementProviders[newCode].Add(provider))
                {
                    RequestCacheReset(newCode);
                }
                var oldCode = (int) eventArgs.OldElementCode;
                if (_elementProviders[oldCode].Remove(provider))
                {
                    RequestCacheReset(oldCode);
                }
            }
            else
            {
                RequestCacheReset(newCode);
            }
        }

        private bool RecalculateElementLevel(int elementIndex)
        {
            var currentElementLevel = _elementLevels[elementIndex];
            var newElementLevel = _startElementLevels[elementIndex];
            var elementProviders = _elementProviders[elementIndex];
            foreach (var provider in elementProviders)
            {
                var element = provider.Element;
                // Only providers whose current element still matches this index are counted; for
                // example a start level of 2 and two matching providers at levels 1 and 3 give 6.
                if ((int) element.Code == elementIndex)
                {
                    newElementLevel += element.Level;
                }
            }

            if (currentElementLevel != newElementLevel)
            {
                _elementLevels[elementIndex] = newElementLevel;
                // The old level is passed so TryUpdateBuffs can tell whether the active buff tier
                // changed.
                TryUpdateBuffs(elementIndex, newElementLevel, currentElementLevel);
                return true;
            }

            return false;
        }
        
        private void RequestCacheReset(int elementIndex)
        {
            _cacheResetRequired = true;
            _elementsToRecalculateLevelCache[elementIndex] = true;
        }

        private void TryUpdateBuffs(int elementIndex, int elementLevel, int oldElementLevel)
        {
            var minBuffLevel = GetElementMinBuffLevel(elementIndex);
            
            // Falling below the lowest threshold removes any buff this observer applied and
            // forgets its group code.
            if (elementLevel < minBuffLevel)
            {
                var buffGroupCode = _elementBuffGroupCodes[elementIndex];
                if (buffGroupCode != null)
                {
                    _missionDataManager.World.RemoveBuff(buffGroupCode);
                    _elementBuffGroupCodes[elementIndex] = null;
                }
                return;
            }
            
            var elementModel = _gameDataManager.Elements.GetItem((ElementCode)elementIndex);
            
            var missionBuffsList = elementModel.MissionBuffs;
            if (missionBuffsList is null)
            {
                return;
            }

            var elementLevelCount = missionBuffsList.Count;
            if (elementLevelCount <= 0)
            {
                return;
            }

            int[] buffLevelGroups = new int[elementLevelCount];
            // Thresholds are copied in the order the Keys collection yields them and then scanned
            // from last to first.
            missionBuffsList.Keys.CopyTo(buffLevelGroups, 0);

            bool oldElementLevelProcessed = false;
            
            for (var i = elementLevelCount - 1; i < elementLevelCount; i--)
            {
                var buffLevel = buffLevelGroups[i];
                
                // With thresholds 3 and 6 in that order: going from 7 to 8, the old level already
                // reached tier 6 and the new one is above it, so nothing changes; going from 4 to
                // 7, tier 6 is reached and its buff applied; going from 2 to 4, tier 6 is skipped
                // and tier 3 applied.
                if (!oldElementLevelProcessed && oldElementLevel >= buffLevel)
                {
                    oldElementLevelProcessed = true;
                    if (elementLevel > buffLevel)
                    {
                        return;
                    }
                }

                if (elementLevel >= buffLevel)
                {
                    // The buff model is looked up by the code stored for this threshold, and its
                    // group code is remembered for later removal.
                    var buffModel = _gameDataManager.Buffs.GetItem(missionBuffsList[buffLevel]);
                    _elementBuffGroupCodes[elementIndex] = buffModel.BuffGroupCode;
                    _missionDataManager.World.AddBuff(new BuffingBuffData(buffModel), true);
                    return;
                }
            }
        }

        private int GetElementMinBuffLevel(int elementIndex)
        {
            var cachedValue = _cachedElementMinBuffLevel[elementIndex];
            // When the entry is 0, the smallest MissionBuffs key is computed, or int.MaxValue when
            // there are none, so no level can reach a buff.
            if (cachedValue == 0)
            {
                var elementModel = _gameDataManager.Elements.GetItem((ElementCode) elementIndex);
                var missionBuffsList = elementModel.MissionBuffs;
                if (missionBuffsList != null && missionBuffsList.Count > 0)
                {
                    cachedValue = missionBuffsList.Keys.OrderBy(x => x).First();
                }
                else
                {
                    cachedValue = int.MaxValue;
                }
            }
            return cachedValue;
        }
    }
}
