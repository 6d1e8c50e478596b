/*
 * Turns a wonder model into the concrete wonder object and hands each kind only the collaborators
 * it takes. All collaborators arrive through the constructor, and the factory keeps no other
 * state. The Point overload picks the class from the model's Type. The Corner overload always
 * builds a MonstersLairWonder. WonderService chooses between the two overloads according to the
 * model's type.
 */
using System;
using Orx.Core.Common;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Wonders;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Domain.Services
{
    public class WonderFactory
    {
        private readonly IGameDataManager _gameDataManager;
        private readonly AntiDecorationObserver _antiDecorationObserver;
        private readonly UnitFactory _unitFactory;
        private readonly PathService _pathService;
        private readonly MissionMessenger _missionMessenger;
        private readonly BuildingFactory _buildingFactory;
        private readonly IPerkService _perkService;

        public WonderFactory(IGameDataManager gameDataManager, MissionMessenger missionMessenger, 
            AntiDecorationObserver antiDecorationObserver, UnitFactory unitFactory, PathService pathService, 
            BuildingFactory buildingFactory, IPerkService perkService)
        {
            _gameDataManager = gameDataManager;
            _antiDecorationObserver = antiDecorationObserver;
            _unitFactory = unitFactory;
            _pathService = pathService;
            _missionMessenger = missionMessenger;
            _buildingFactory = buildingFactory;
            _perkService = perkService;
        }

        /// <summary>
        /// Handles only Treasure, Monster and Relic. Any other Type, including MonstersLair,
        /// throws, so lairs must go through the Corner overload.
        /// </summary>
        public IWonder CreateWonder(IWonderModel wonderModel, Point location)
        {
            IWonder wonder;

            switch (wonderModel.Type)
            {
                case WonderType.Treasure:
                    wonder = new TreasureWonder(wonderModel, location, _gameDataManager, _missionMessenger, _buildingFactory);
                    break;

                case WonderType.Monster:
                    wonder = new MonsterWonder(wonderModel, location, _antiDecorationObserver, _unitFactory, _gameDataManager, _pathService, _missionMessenger);
                    break;

                case WonderType.Relic:
                    wonder = new RelicWonder(wonderModel, location, _gameDataManager, _missionMessenger, _buildingFactory, _perkService);
                    break;

                default:
                    // The message uses the model's Code because the unsupported Type alone would
                    // not identify which data entry is at fault.
                    throw new Exception($"Type of Wonder {wonderModel.Code} is empty or not supported!");
            }

            return wonder;
        }

        /// <summary>
        /// No Type check is made here, so a model of any type passed with a corner is built as a
        /// lair.
        /// </summary>
        public IWonder CreateWonder(IWonderModel wonderModel, Corner corner)
        {
            return new MonstersLairWonder(wonderModel, corner, _unitFactory, _gameDataManager, _pathService, _missionMessenger, _buildingFactory);
        }
    }
}
