/*
 * Keeps the combined attack cells of all AOE towers in a mission, but only when the mission's
 * perks include "perk_orx_mind_split_up". Otherwise Start subscribes nothing and the range stays
 * empty. Towers are watched from the moment they are added. Turning AOE on, or a restore, adds a
 * tower's cells to the shared set. Turning AOE off, or a destroy, rebuilds the set from the
 * remaining towers. Every change to the set raises OnAoeTowerAttackRangeChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Domain.Buildings.TowerBuilding;
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.Services
{
    public class RangeService
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly IPerkService _perkService;

        public event EventHandler OnAoeTowerAttackRangeChanged;

        /// <summary>
        /// Live AOE towers; this list is the source RecalculateAoeTowerSquare rebuilds the range
        /// from.
        /// </summary>
        private readonly List<Tower> _aoeTowers = new List<Tower>();
        /// <summary>
        /// Cells from all listed towers, with no duplicates, so overlapping towers share cells.
        /// </summary>
        private readonly HashSet<Cell> _aoeTowerAttackRange = new HashSet<Cell>();

        /// <summary>
        /// Exposes the live set, not a copy, so readers see later changes.
        /// </summary>
        public HashSet<Cell> AoeTowerAttackRange => _aoeTowerAttackRange;

        public RangeService(MissionMessenger missionMessenger, IPerkService perkService)
        {
            _missionMessenger = missionMessenger;
            _perkService = perkService;
        }

        public void Start()
        {
            if (_perkService.MissionPerks.Any(x => x.Code == "perk_orx_mind_split_up"))
            {
                _missionMessenger.OnTowerAdded += OnTowerAdded;
            }
        }

        private void OnTowerAdded(Tower tower)
        {
            // Every added tower is watched, even a non-AOE one, so it can join the set later if it
            // becomes AOE.
            tower.OnIsAoeChanged += TowerOnIsAoeChanged;

            if (tower.IsAoe)
            {
                AttachAoeTower(tower);
            }
        }

        private void TowerOnIsAoeChanged(object sender, EventArgs e)
        {
            var tower = (Tower) sender;

            if (tower.IsAoe)
            {
                AttachAoeTower(tower);
            }
            else
            {
                DetachAoeTower(tower);
            }
        }

        private void AttachAoeTower(Tower tower)
        {
            tower.OnDestroyed += TowerOnDestroyed;
            tower.OnRestored += TowerOnRestored;

            _aoeTowers.Add(tower);

            AddAoeTowerSquare(tower);
        }

        /// <summary>
        /// Removing cells directly could drop cells still covered by another tower, so the whole
        /// set is rebuilt.
        /// </summary>
        private void DetachAoeTower(Tower tower)
        {
            tower.OnDestroyed -= TowerOnDestroyed;
            tower.OnRestored -= TowerOnRestored;

            _aoeTowers.Remove(tower);

            RecalculateAoeTowerSquare();
        }

        private void TowerOnRestored(object sender, EventArgs e)
        {
            // A restored tower rejoins the list and its cells return to the range.
            var tower = (Tower) sender;
            if (!_aoeTowers.Contains(tower))
            {
                _aoeTowers.Add(tower);
            }
            AddAoeTowerSquare(tower);
        }

        private void TowerOnDestroyed(object sender, EventArgs e)
        {
            _aoeTowers.Remove((Tower) sender);
            RecalculateAoeTowerSquare();
        }

        /// <summary>
        /// Adding only unions new cells, so no rebuild is needed. A tower with no AttackSquare adds
        /// nothing and raises no event.
        /// </summary>
        private void AddAoeTowerSquare(Tower tower)
        {
            if (tower.AttackSquare != null)
            {
                _aoeTowerAttackRange.UnionWith(tower.AttackSquare);
                OnAoeTowerAttackRangeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void RecalculateAoeTowerSquare()
        {
            // A rebuild raises the change event even when no towers remain and the set ends up
            // empty.
            _aoeTowerAttackRange.Clear();

            if (_aoeTowers.Count > 0)
            {
                foreach (var tower in _aoeTowers)
                {
                    if (tower.AttackSquare != null)
                    {
                        _aoeTowerAttackRange.UnionWith(tower.AttackSquare);
                    }
                }
            }

            OnAoeTowerAttackRangeChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
