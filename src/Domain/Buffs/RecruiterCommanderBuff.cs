/*
 * Strengthens a camp with a share of the attributes of warrior camps placed within reach of it, by
 * rebuilding the camp's recruiter perk. When the messenger reports a new camp whose influence zone
 * contains this camp, a warrior camp's combinable attribute totals are added to running sums and a
 * rebuild is flagged. The rebuild runs on the next cache-reset tick, so several camps added
 * between ticks cost only one rebuild. On disposal, the camp gets back the perk it had at
 * construction, or loses the rebuilt one if it had none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Extensions;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Buffs
{
    public class RecruiterCommanderBuff : BaseEntity, IBuff, IMissionEventConsumer<ResetCacheTickEventArgs>
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly IMissionDataManager _missionDataManager;
        private readonly IGameDataManager _gameDataManager;

        private readonly Perk _initialRecruiterPerk;
        /// <summary>
        /// Running sum per attribute over every warrior camp taken in; values are read when each
        /// camp is added and are only ever increased.
        /// </summary>
        private readonly Dictionary<AttributeEnum, float> _currentAccumulatedAttributes;
        private readonly Camp _camp;
        /// <summary>
        /// The percent setting as a fraction; for example, 25 becomes 0.25.
        /// </summary>
        private readonly float _combineRatio;

        /// <summary>
        /// Static, so the template is fetched from game data by the first instance and shared by
        /// all later ones.
        /// </summary>
        private static PerkTemplateModel _templatePerkModel;

        private bool _cacheResetRequired;
        private Perk _currentPerk;

        public string BuffGroupCode { get; }
        public int? SinglePriority => throw new NotSupportedException();
        public event EventHandler<EventArgs> OnEnded;

        public string StatusItemCode => null;
        public string EffectPrefabName => null;

        public RecruiterCommanderBuff(
            RecruiterCommanderBuffData buffData,
            MissionMessenger missionMessenger,  
            IMissionDataManager missionDataManager,
            IGameDataManager gameDataManager)
        {
            BuffGroupCode = buffData.BuffGroupCode;
            _missionMessenger = missionMessenger;
            _missionDataManager = missionDataManager;
            _gameDataManager = gameDataManager;
            _combineRatio = buffData.CombinerPercent / 100f;
            _templatePerkModel = _templatePerkModel ?? gameDataManager.PerkTemplates.GetItem("perk_template_recruiter");
            _camp = buffData.Camp;

            _missionMessenger.OnCampAdded += CampAdded;
            _missionMessenger.Register(MissionEvent.ResetCacheTick, this);

            // The camp's existing perk built from the recruiter template, or null if it has none;
            // its upgrades are merged into every rebuild.
            _initialRecruiterPerk = _camp.Perks.FirstOrDefault(x => x.Code == _templatePerkModel.Code);
            _currentPerk = _initialRecruiterPerk;

            _currentAccumulatedAttributes = new Dictionary<AttributeEnum, float>();
        }

        private void CampAdded(object sender, CampAddedEventArgs e)
        {
            // Skips camps whose influence zone, taken at their own location, does not contain this
            // camp.
            if (!_missionDataManager.InfluenceZones.GetZoneByLocation(e.Camp.Location).Contains(_camp.Location))
                return;

            if (e.Camp is IWarriorCamp warriorCamp)
                AddEntityToCombine(warriorCamp);

            // Set even for non-warrior camps in range, which leads to a rebuild with unchanged
            // sums.
            _cacheResetRequired = true;
        }

        public void OnDawnStarted()
        {
        }

        public void OnDuskStarted()
        {
        }

        public void OnTick(float deltaTime)
        {
        }

        public void Combine(IBuffData buff)
        {
        }

        public void CombineAreaBuffs(List<IBuffData> allAreaBuffs)
        {
        }

        private void ResetCache()
        {
            var modifiedUpgrades = new Dictionary<AttributeEnum, AttributeUpgradeModel>();

            // Scales each sum by the ratio: an attack sum of 40 at 0.25 gives a flat +10.
            foreach (var attribute in _currentAccumulatedAttributes)
            {
                var upgrade = new AttributeUpgradeModel
                {
                    AttributeCode = attribute.Key,
                    AddFlat = attribute.Value * _combineRatio
                };

                modifiedUpgrades.Add(attribute.Key, upgrade);
            }

            if (_initialRecruiterPerk != null)
            {
                foreach (var upgrade in _initialRecruiterPerk.Upgrades)
                {
                    // The initial perk's flat bonus is added on top, so an initial +5 attack makes
                    // that +15; attributes found only in the initial perk keep its upgrade as is.
                    if (modifiedUpgrades.TryGetValue(upgrade.AttributeCode, out var combinedUpgrade))
                    {
                        combinedUpgrade.AddFlat += upgrade.AddFlat;
                    }
                    else
                    {
                        modifiedUpgrades.Add(upgrade.AttributeCode, upgrade);
                    }
                }
            }

            var newPerk = new Perk(_templatePerkModel.Code, _templatePerkModel, modifiedUpgrades.Values.ToArray());

            if (_currentPerk != null)
            {
                // Swaps the old perk for the new one in place when there is one.
                _camp.ReplacePerk(_currentPerk, newPerk);
            }
            else
            {
                _camp.AddPerk(newPerk);
            }

            _currentPerk = newPerk;
            _cacheResetRequired = false;
        }

        private void AddEntityToCombine(IEntityToCombine entity)
        {
            foreach(var attribute in _gameDataManager.Attributes.Values)
            {
                if (attribute.CanCombine)
                {
                    // Seeds new attributes at 0 so that the += below has a key.
                    if (!_currentAccumulatedAttributes.ContainsKey(attribute.Code))
                    {
                        _currentAccumulatedAttributes.Add(attribute.Code, 0);
                    }

                    // Integer attributes are read as int and float attributes as float before
                    // summing; any other attribute type throws.
                    switch (attribute.Type) 
                    {
                        case AttributeType.IntegerFlatOnly:
                        case AttributeType.IntegerFlatPercent:
                            _currentAccumulatedAttributes[attribute.Code] += entity.GetTotalAttributeValue<int>(attribute.Code);
                            break;
                        case AttributeType.FloatOnly:
                        case AttributeType.FloatPercent:
                            _currentAccumulatedAttributes[attribute.Code] += entity.GetTotalAttributeValue<float>(attribute.Code);
                            break;
                        default:
                            throw new NotSupportedException();
                    }
                }
            }
        }

        public void Consume(ResetCacheTickEventArgs eventArgs)
        {
            // Rebuilds at most once per tick, and only after a camp change.
            if(!_cacheResetRequired)
            {
                return;
            }

            ResetCache();
        }

        protected override void Disposed()
        {
            _missionMessenger.OnCampAdded -= CampAdded;
            _missionMessenger.Remove(MissionEvent.ResetCacheTick, this);

            // Nothing to undo when the camp still holds the perk it started with.
            if (_currentPerk != null && _currentPerk != _initialRecruiterPerk)
            {
                if (_initialRecruiterPerk != null)
                {
                    _camp.ReplacePerk(_currentPerk, _initialRecruiterPerk);
                }
                else
                {
                    _camp.RemovePerk(_currentPerk);
                }

                _currentPerk = _initialRecruiterPerk;
            }
        }
    }
}
