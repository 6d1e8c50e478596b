/*
 * A static camp of monsters tied to an attack wonder that spawns around a fixed location and
 * always reports itself fogged. The constructor fixes the position, then either uses the caller's
 * queue of cells or computes an ordered set of cells around the center. It spawns the requested
 * number of monsters, each taking the next cell and all sharing one squad built from the model's
 * Tags. Each monster's disposal removes it from Units and reports it to the wonder, and the last
 * one disposes the camp, which then disposes the squad.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Observers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units;
using Orx.Core.Domain.Units.Monster;
using Orx.Core.Domain.Wonders;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using UnityEngine;

namespace Orx.Core.Domain.Camps
{
	public class MonsterCamp : BaseDomainEntity, IMonsterCamp, IStaticAntiFog
	{
		private readonly UnitFactory _unitFactory;
		private readonly IAttackWonder _wonder;
		private readonly StaticPositionBlock _positionBlock;
        private readonly Queue<Cell> _unitOrderedPositions;

        private CampUnitSquad _unitSquad;

        public Point Location => _positionBlock.Location;

        public Vector2 Position => _positionBlock.Position;

        public Cell CenterCell => _positionBlock.Cell;

        /// <summary>
        /// Zero range with no extra points and IsFogged always true; Unfog does nothing.
        /// </summary>
        public int AntiFogRange => 0;
        public Point[] AdditionalAntiFogPoints => null;
        public bool IsFogged => true;
        public event AntiFogRangeChangedEventHandler OnAntiFogRangeChanged;

        public List<MonsterUnit> Units { get; }
        public IUnitSquad UnitSquad => _unitSquad;

        public MonsterCamp(Vector2 location, BaseUnitModel monsterModel, int monstersAmount,
            IAttackWonder wonder, UnitFactory unitFactory, PathService pathService, Queue<Cell> unitOrderedPositions = null)
            : base(EntityType.Camp)
        {
            _unitFactory = unitFactory;
            _wonder = wonder;

            _positionBlock = new StaticPositionBlock(location);

            var centerCell = location.ToCell();

            // A caller's queue is consumed by spawning, so it must hold at least monstersAmount
            // cells.
            _unitOrderedPositions = unitOrderedPositions ?? SquadHelper.GetOrderedUnitPositions(centerCell, monstersAmount, pathService.CostField, true);
            
            Units = new List<MonsterUnit>(monstersAmount);

            SpawnMonsters(monsterModel, monstersAmount, wonder);
		}

		public void Unfog()
		{
		}

		private void SpawnMonsters(BaseUnitModel monsterModel, int monstersAmount, IAttackWonder wonder)
        {
			// First throws when the monster model has no Tags attribute.
			var monsterTags = monsterModel.Attributes.First(x => x.AttributeCode == AttributeEnum.Tags).BasicList;
            _unitSquad = new CampUnitSquad(monsterTags);
            
            for (int i = 0; i < monstersAmount; i++)
            {
                // Cells are taken in queue order, so 3 monsters take the first three cells;
                // Dequeue throws when the queue runs out.
                var positionCell = _unitOrderedPositions.Dequeue();
                var monster = _unitFactory.CreateMonsterUnit(monsterModel, positionCell, positionCell, _unitSquad, this, wonder);

				Units.Add(monster);

				monster.OnDisposed += OnMonsterDisposed;
			}
        }

    	private void OnMonsterDisposed(object sender, EventArgs e)
		{
			// Every handler is attached to a MonsterUnit in SpawnMonsters, so the sender is cast
			// directly.
			var monster = (MonsterUnit)sender;
			Units.Remove(monster);

			_wonder.WonderTargetDestroyed(monster);

			// Only the removal of the last monster disposes the camp.
			if (Units.Count == 0)
			{
				Destroy();
			}
		}

		protected override void Disposed()
		{
			base.Disposed();

			// The shared squad is disposed only after the base disposal.
			_unitSquad.Dispose();
		}

		private void Destroy()
		{
			Dispose();
		}
	}
}
