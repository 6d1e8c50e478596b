/*
 * A perk dictate that also gives every unit of its camp one buff named by the BuffCode setting.
 * Existing units get the buff at construction, and units added later get it through CampUnitAdded.
 * On disposal, every current unit loses the buff's group. An unknown buff code leaves the buff
 * data and group null, so only the perk applies.
 */
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Camps.Dictates
{
    public class ShadowAmuletDictate : BasePerkDictate
    {
        private readonly IGameDataManager _gameDataManager;
        private readonly ShadowAmuletBuffData _buffData;
        private readonly string _currentDictateBuffGroupCode;
        private readonly IWarriorCamp _camp;
        
        public ShadowAmuletDictate(DictateModel dictateModel, IWarriorCamp camp, IGameDataManager gameDataManager, 
            IMissionDataManager missionDataManager, IPerkService perkService)
            : base (dictateModel, camp, missionDataManager, perkService)
        {
            _camp = camp;
            _gameDataManager = gameDataManager;
            var buffCode = dictateModel.Settings["BuffCode"];

            if (gameDataManager.Buffs.TryGetItem(buffCode, out BuffModel buffModel))
            {
                _buffData = new ShadowAmuletBuffData(buffModel, gameDataManager);

                // One shared buff data instance is added to every current unit.
                foreach (var unit in camp.Units)
                {
                    unit.AddBuff(_buffData);
                }

                _currentDictateBuffGroupCode = buffModel.BuffGroupCode;
            }
        }

        public override void CampUnitAdded(IUnit campUnit)
        {
            // With no buff found, later units get nothing.
            if (_buffData != null)
            {
                campUnit.AddBuff(_buffData);
            }
        }

        protected override void Disposed()
        {
            base.Disposed();

            // A null group means no buff was ever added, so there is nothing to remove.
            if (_currentDictateBuffGroupCode == null)
            {
                return;
            }

            foreach (var unit in _camp.Units)
            {
                // Removes the buff by its group code rather than by instance.
                unit.RemoveBuff(_currentDictateBuffGroupCode);
            }
        }
    }
}
