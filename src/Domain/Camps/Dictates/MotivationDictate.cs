/*
 * A perk dictate that also makes its camp a motivation provider. It registers with the motivation
 * observer on construction and exposes the camp's location, position, center cell and liveness. It
 * tells the observer to re-evaluate whenever the camp is destroyed, restored, changes model or
 * changes perks. Disposal unregisters the provider and unhooks all four handlers, so the camp no
 * longer calls into a dead dictate.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using UnityEngine;

namespace Orx.Core.Domain.Camps.Dictates
{
    public class MotivationDictate : PerkDictate, IMotivationProvider
    {
        private readonly MotivationObserver _motivationObserver;
        private readonly Camp _camp;

        public Point Location => _camp.Location;
        public Vector2 Position => _camp.Position;
        public Cell CenterCell => _camp.CenterCell;
        /// <summary>
        /// The provider counts as active only while all of the camp's units are alive.
        /// </summary>
        public bool IsActive => _camp.AllUnitsIsAlive;
        public IEntityToCombine Entity => _camp;

        private readonly float _percentOfSharedStats;
        public float PercentOfSharedMotivationStats => _percentOfSharedStats;

        public MotivationDictate(DictateModel dictateModel, Camp entity, 
            IMissionDataManager missionDataManager, IPerkService perkService, MotivationObserver motivationObserver) 
            : base(dictateModel, entity, missionDataManager, perkService)
        {
            _camp = entity;
            _motivationObserver = motivationObserver;

            // The setting is a whole percentage, so "25" becomes 0.25. int.Parse throws when the
            // value is not an integer.
            _percentOfSharedStats = int.Parse(dictateModel.Settings["PercentOfSharedStats"])/100f;

            // Registration comes after every field is set, so the observer can read the provider's
            // properties right away.
            _motivationObserver.RegisterProvider(this);

            _camp.OnDestroyed += OnCampDestroyed;
            _camp.OnRestored += OnCampRestored;
            _camp.OnModelChanged += OnCampModelChanged;
            _camp.OnPerksChanged += OnCampPerksChanged;
        }

        /// <summary>
        /// All four camp handlers only forward to the observer, which re-reads the provider's
        /// state.
        /// </summary>
        private void OnCampRestored(object sender, System.EventArgs e)
        {
            _motivationObserver.OnProviderStateChanged();
        }

        private void OnCampDestroyed(object sender, System.EventArgs e)
        {
            _motivationObserver.OnProviderStateChanged();
        }

        private void OnCampPerksChanged(object sender, System.EventArgs e)
        {
            _motivationObserver.OnProviderStateChanged();
        }

        private void OnCampModelChanged(object sender, System.EventArgs e)
        {
            _motivationObserver.OnProviderStateChanged();
        }

        protected override void Disposed()
        {
            base.Disposed();

            // Removes the provider after base disposal has already taken away the dictate's perk.
            _motivationObserver.RemoveProvider(this);

            _camp.OnDestroyed -= OnCampDestroyed;
            _camp.OnRestored -= OnCampRestored;
            _camp.OnModelChanged -= OnCampModelChanged;
            _camp.OnPerksChanged -= OnCampPerksChanged;
        }
    }
}
