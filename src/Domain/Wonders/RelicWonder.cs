/*
 * Turns a relic wonder into a relic object backed by a building on the map. The relic code in the
 * settings selects a relic model, and that model's BuildingCode selects the building model.
 * Collecting hides the building, dropping shows it again at a given position, and installing the
 * relic finishes the wonder.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Common;
using Orx.Core.Domain.Relics;
using UnityEngine;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Wonders
{
    public class RelicWonder : BaseReservableWonder, IWonderWithBuilding, ICollectableWonder
    {
        private readonly RelicBuilding _relicBuilding;

        public IBuilding Building => _relicBuilding;

        public IRelic Relic { get; }

        /// <summary>
        /// The building serves as the collect target, and the same object is exposed three ways.
        /// </summary>
        public ICollectableWonderTarget Target => _relicBuilding;
        
        public RelicBuilding RelicBuilding => _relicBuilding;

        public RelicWonder(IWonderModel wonderModel, Point location, IGameDataManager gameDataManager, 
            MissionMessenger missionMessenger, BuildingFactory buildingFactory, IPerkService perkService)
            : base(wonderModel, location, missionMessenger)
        {
            var relicCode = wonderModel.Settings["RelicCode"];
            var relicModel = gameDataManager.Relics.GetItem(relicCode);

            // The building model comes from the relic model, not directly from the wonder
            // settings.
            var buildingModel = gameDataManager.Buildings.GetItem(relicModel.BuildingCode);

            _relicBuilding = buildingFactory.CreateRelicBuilding(this, buildingModel, location);

            // The relic is given the same building, so it can refer to the field object that
            // Collect and DropRelic show and hide.
            Relic = new Relic(relicModel, _relicBuilding, perkService);
        }

        public void Collect()
        {
            // The building is hidden, not disposed, so DropRelic can bring the same object back.
            _relicBuilding.Hide();
        }

        public void DropRelic(Vector2 position)
        {
            _relicBuilding.AppearInField(position);
        }

        public void RelicInstalled()
        {
            // The wonder only finishes on installation, not on collection.
            FinishWonder();
        }
    }
}
