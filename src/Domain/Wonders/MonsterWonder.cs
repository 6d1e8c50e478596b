/*
 * Places a monster camp at a single-cell wonder whose monster type and count come from the wonder
 * model's settings. Each spawned monster is registered as a wonder target. A contract attached to
 * the wonder is passed on to the camp's squad.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Contracts;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Wonders
{
    public class MonsterWonder : BaseAttackWonder, IEntityAntiDecor, IWonderWithMonsterCamp
    {
        public Cell[] AntiDecorationCells { get; }

        public IMonsterCamp Camp { get; }

        public MonsterWonder(IWonderModel wonderModel, Point location, IAntiDecorationObserver antiDecorationObserver,
            UnitFactory unitFactory, IGameDataManager gameDataManager, PathService pathService,
            MissionMessenger missionMessenger)
            : base(wonderModel, location, missionMessenger)
        {
            // Assigned before registration so the observer sees the cell list when it receives
            // this wonder.
            AntiDecorationCells = new Cell[] {CenterCell};
            antiDecorationObserver.RegisterTarget(this);
            
            var monsterCode = wonderModel.Settings["MonsterCode"];
            // int.Parse throws if the setting is not a valid integer.
            var monstersAmount = int.Parse(wonderModel.Settings["MonstersAmount"]);

            var monsterModel = gameDataManager.Monsters.GetItem(monsterCode);
            // Passes null for the unit positions, while the lair wonder passes an ordered list
            // here.
            var camp = new MonsterCamp(Position, monsterModel, monstersAmount, this, unitFactory, pathService, null);
            Camp = camp;

            foreach (var unit in camp.Units)
                AddWonderTarget(unit);
        }

        protected override void ContractAdded(IContract contract)
        {
            // Every contract goes to the camp's squad. The wonder itself keeps nothing from it.
            Camp.UnitSquad.SetContract(contract);
        }
    }
}
