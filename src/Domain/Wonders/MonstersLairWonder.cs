/*
 * Builds a monster lair: a lair building at a corner plus a camp of monsters placed at fixed
 * positions around that corner. The building model, monster type and count all come from the
 * wonder's settings. The monsters and then the building are registered as wonder targets. When a
 * contract arrives, it goes to the squad and the building becomes the flag carrier.
 */
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Contracts;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Wonders
{
    public class MonstersLairWonder : BaseAttackWonder, IWonderWithBuilding, IWonderWithMonsterCamp
    {
        private readonly MonstersLairBuilding _building;
        
        public IBuilding Building => _building;

        public IMonsterCamp Camp { get; }

        public MonstersLairWonder(IWonderModel wonderModel, Corner corner, UnitFactory unitFactory,
            IGameDataManager gameDataManager, PathService pathService, MissionMessenger missionMessenger,
            BuildingFactory buildingFactory)
            : base(wonderModel, corner, missionMessenger)
        {
            var buildingModel = gameDataManager.Buildings.GetItem(wonderModel.Settings["BuildingModel"]);
            // The building is created first, so it exists before the camp.
            _building = buildingFactory.CreateMonsterLairBuilding(buildingModel, corner, this);

            var monsterCode = wonderModel.Settings["MonsterCode"];
            var monstersAmount = int.Parse(wonderModel.Settings["MonstersAmount"]);

            // Counts above Constants.MaxMonstersCountInLair throw in the constructor, so such a
            // lair is never created.
            if (monstersAmount > Constants.MaxMonstersCountInLair)
                throw new System.NotImplementedException("Maximum 4 monsters in lair supported");

            var monsterModel = gameDataManager.Monsters.GetItem(monsterCode);
            // The positions depend only on the corner, and the camp places its units using them.
            var orderedUnitPositions = SquadHelper.GetMonstersLairOrderedUnitPositions(corner);
            var camp = new MonsterCamp(corner.ToV2(), monsterModel, monstersAmount, this, unitFactory, pathService, orderedUnitPositions);
            Camp = camp;

            foreach (var unit in camp.Units)
                AddWonderTarget(unit);
            
            // Registered after the monsters, so the building is a target alongside every camp
            // unit.
            AddWonderTarget(_building);
        }

        protected override void ContractAdded(IContract contract)
        {
            Camp.UnitSquad.SetContract(contract);

            // The contract goes to the squad before the building is flagged.
            _building.BecomeContractFlagCarrier();
        }
    }
}
