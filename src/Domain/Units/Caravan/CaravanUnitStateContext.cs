/*
 * Bundles everything a caravan state needs into one object: the unit, its state block, attribute
 * block, path service, messenger, game data and both trading posts. It implements the alive, dead
 * and waiting-to-resurrect context interfaces. It is filled once in the constructor and exposes
 * only read-only properties. Every state built with the same context therefore shares these
 * references.
 */
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;

namespace Orx.Core.Domain.Units.Caravan
{
    public class CaravanUnitStateContext : IBaseAliveStateContext<CaravanUnit>, IBaseDeadStateContext<CaravanUnit>, IBaseWaitingToResurrectStateContext<CaravanUnit>
    {
        public CaravanUnit Entity { get; }
        public IStateBlock StateBlock { get; }
        public AttributeBlock AttributeBlock { get; }
        public PathService PathService { get; }
        public MissionMessenger MissionMessenger { get; }
        public IGameDataManager GameDataManager { get; }
        public ITradingPost HomeBaseBazaar { get; }
        public ITradingPost TradingPost { get; }


        public CaravanUnitStateContext
        (
            CaravanUnit entity,
            IStateBlock stateBlock,
            ITradingPost homeBaseBazaar,
            ITradingPost tradingPost,
            AttributeBlock attributeBlock,
            IGameDataManager gameDataManager,
            PathService pathService,
            MissionMessenger missionMessenger
        )
        {
            // Each argument is stored exactly as given, and none is checked for null here.
            Entity = entity;
            HomeBaseBazaar = homeBaseBazaar;
            TradingPost = tradingPost;
            AttributeBlock = attributeBlock;
            GameDataManager = gameDataManager;
            PathService = pathService;
            MissionMessenger = missionMessenger;
            StateBlock = stateBlock;
        }
    }
}
