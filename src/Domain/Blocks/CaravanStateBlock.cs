/*
 * Builds a caravan unit's state machine. A context bundles the unit, this block, the bazaar and
 * trading post, attributes, game data, path service and mission messenger. A factory built on that
 * context supplies the initial state.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units.Caravan;
using Orx.Core.GameData;

namespace Orx.Core.Domain.Blocks
{
    public class CaravanStateBlock : BaseUnitStateBlock
    {
        public CaravanStateBlock(CaravanUnit entity,
            ITradingPost bazaar,
            ITradingPost tradingPost,
            AttributeBlock attributeBlock,
            IGameDataManager gameDataManager,
            PathService pathService, 
            MissionMessenger missionMessenger) : base(entity)
        {
            var context = new CaravanUnitStateContext(entity, this, bazaar, tradingPost, attributeBlock, gameDataManager,
                pathService, missionMessenger);
            var factory = new CaravanUnitStateFactory(context);
            // Assigned directly rather than through ChangeState, so no OnStateChanged event fires
            // and no previous state is disposed.
            CurrentState = factory.GetInitialState();
        }
    }
}
