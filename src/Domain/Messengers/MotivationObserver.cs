using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using UnityEngine.Pool;

namespace Orx.Core.Domain.Messengers
{
    /// <summary>
    /// Gives camps inside an influence zone a combined motivation buff from the active providers in
    /// that zone; work is deferred to the next cache reset tick.
    /// </summary>
    public class MotivationObserver : BaseEntity, IMissionEventConsumer<ResetCacheTickEventArgs>
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly IGameDataManager _gameDataManager;
        private readonly MissionDataManager _missionDataManager;
        
        private readonly List<IMotivationProvider> _providers;
        private readonly HashSet<Guid> _providerIds;
        private bool _cacheResetRequired;
        
        public MotivationObserver(MissionMessenger missionMessenger, IGameDataManager gameDataManager,
            MissionDataManager missionDataManager)
        {
            _missionMessenger = missionMessenger;
            _gameDataManager = gameDataManager;
            _missionDataManager = missionDataManager;
            _providers = new List<IMotivationProvider>();
            _providerIds = new HashSet<Guid>();
            
            missionMessenger.Register(MissionEvent.ResetCacheTick, this);
            missionMessenger.OnCampAdded += OnCampAdded;
            missionMessenger.OnInfluenceZoneUpdated += OnInfluenceZoneUpdated;
        }

        public void RegisterProvider(IMotivationProvider provider)
        {
            _providers.Add(provider);
            _providerIds.Add(provider.Entity.Id);
            RequireCacheReset();
        }

        public void RemoveProvider(IMotivationProvider providerToRemove)
        {
            foreach (var provider in _providers)
            {
                if (provider.Entity.Id == providerToRemove.Entity.Id)
                {
                    // Returning right after Remove avoids continuing to enumerate a list that was
                    // just modified.
                    _providers.Remove(provider);
                    _providerIds.Remove(provider.Entity.Id);
                    RequireCacheReset();
                    return;
                }
            }
        }
        public void OnProviderStateChanged()
        {
            RequireCacheReset();
        }

        /// <summary>
        /// Recomputes only when something changed since the last tick, so repeated changes in one
        /// tick cost one pass.
        /// </summary>
        public void Consume(ResetCacheTickEventArgs eventArgs)
        {
            if (!_cacheResetRequired)
            {
                return;
            }
            // With no providers no zone can give a buff, so every camp loses it.
            if (_providers.Count == 0)
            {
                foreach (var camp in _missionDataManager.Camps.Values)
                {
                    RemoveMotivationBuff(camp);
                }
            }
            else
            {
                foreach (var influenceZone in _missionDataManager.InfluenceZones.Items)
                {
                    UpdateMotivationPerkInZone(influenceZone);
                }
                foreach (var camp in _missionDataManager.Camps.Values)
                {
                    if (_missionDataManager.InfluenceZones.GetZoneByLocation(camp.Location) == null)
                    {
                        RemoveMotivationBuff(camp);
                    }
                }
            }
            _cacheResetRequired = false;
        }

        private void UpdateMotivationPerkInZone(HashSet<Point> influenceZone)
        {
            MotivationBuffData motivationBuffData = null;
            // The tuple list is pooled and returned when the using block ends, so it must not be
            // kept past it.
            using (ListPool<Tuple<IEntityToCombine, float>>.Get(out var objectiveTuples))
            {
                for (var i = 0; i < _providers.Count; i++)
                {
                    var provider = _providers[i];
                    if (!provider.IsActive || !influenceZone.Contains(provider.Location))
                    {
                        continue;
                    }
                    var tuple = new Tuple<IEntityToCombine, float>(provider.Entity, provider.PercentOfSharedMotivationStats);
                    objectiveTuples.Add(tuple);
                }

                // An empty zone leaves the buff data null, which removes the buff from camps in
                // that zone.
                if (objectiveTuples.Count > 0)
                {
                    var motivationPerk = PerkHelper.GetCombinedAttributesPerk(objectiveTuples,
                        "perk_template_motivation", _gameDataManager);
                    motivationBuffData = new MotivationBuffData("buff_motivation", motivationPerk, _gameDataManager);
                }
            }

            foreach (var camp in _missionDataManager.Camps.Values)
            {
                // Camps outside this zone are skipped in the recipient check, so each zone only
                // updates its own camps.
                UpdateRecipientMotivationBuff(camp, motivationBuffData, influenceZone);
            }
        }
        
        private void UpdateRecipientMotivationBuff(IMotivationRecipient recipient,
            MotivationBuffData motivationBuffData, HashSet<Point> influenceZone)
        {
            if (!influenceZone.Contains(recipient.Location))
            {
                return;
            }

            // A camp that is itself a provider never receives the buff.
            if (motivationBuffData == null || IsProvider(recipient))
            {
                RemoveMotivationBuff(recipient);
                return;
            }
            recipient.AddBuff(motivationBuffData);
        }

        private static void RemoveMotivationBuff(IMotivationRecipient recipient)
        {
            // Removal is by the buff group name, not the individual buff name.
            recipient.RemoveBuff("buff_group_motivation");
        }

        private bool IsProvider(IEntity recipient)
        {
            return _providerIds.Contains(recipient.Id);
        }

        private void RequireCacheReset()
        {
            _cacheResetRequired = true;
        }
        
        private void OnCampAdded(object sender, CampAddedEventArgs e)
        {
            RequireCacheReset();
        }
        
        private void OnInfluenceZoneUpdated(object sender, InfluenceZoneUpdatedEventArgs e)
        {
            // Only a change in the number of zones triggers a recompute; other zone updates do
            // not.
            if (!e.NumberOfZonesIsChanged) return;
            RequireCacheReset();
        }

        /// <summary>
        /// Unsubscribing matches the registrations in the constructor so this observer stops
        /// receiving events after disposal.
        /// </summary>
        protected override void Disposed()
        {
            base.Disposed();
            _missionMessenger.Remove(MissionEvent.ResetCacheTick, this);
            _missionMessenger.OnCampAdded -= OnCampAdded;
            _missionMessenger.OnInfluenceZoneUpdated -= OnInfluenceZoneUpdated;
        }
    }
}
