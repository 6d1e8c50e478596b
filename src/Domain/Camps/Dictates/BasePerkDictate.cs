/*
 * A dictate that applies one perk for as long as it lives. The constructor reads the PerkCode
 * setting and puts a non-empty perk on the mission world when the perk targets World, and on the
 * given entity otherwise. Disposed removes the perk from the same holder and forgets it, so a
 * second disposal removes nothing.
 */
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Camps.Dictates
{
    public abstract class BasePerkDictate : BaseDictate
    {
        private readonly IMissionDataManager _missionDataManager;
        private Perk _currentDictatePerk;
        private readonly IEntityWithPerks _entity;

        protected BasePerkDictate(DictateModel dictateModel, IEntityWithPerks entity, IMissionDataManager missionDataManager, IPerkService perkService) 
            : base(dictateModel)
        {
            _missionDataManager = missionDataManager;
            _entity = entity;

            var perkCode = dictateModel.Settings["PerkCode"];

            // A null or empty PerkCode leaves the dictate without a perk, and Disposed then has
            // nothing to remove here.
            if (!string.IsNullOrEmpty(perkCode))
            {
                var perk = perkService.GetPerk(perkCode);

                if (perk.Targets.Contains(PerkTarget.World))
                {
                    _missionDataManager.World.AddPerk(perk);
                }
                else
                {
                    entity.AddPerk(perk);
                }

                _currentDictatePerk = perk;
            }
        }

        protected override void Disposed()
        {
            base.Disposed();

            if (_currentDictatePerk != null)
            {
                // The same World-target check picks the holder again, so the perk is removed from
                // the place it was added to.
                if (_currentDictatePerk.Targets.Contains(PerkTarget.World))
                {
                    _missionDataManager.World.RemovePerk(_currentDictatePerk);
                }
                else
                {
                    _entity.RemovePerk(_currentDictatePerk);
                }

                _currentDictatePerk = null;
            }
        }
    }
}   
