/*
 * Runs a fortified warrior camp unit through states made by FortifiedWarriorStateFactory. It adds
 * a day-night service to the state context and reports fighting from the current state's code.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units.FortifiedWarriorBehaviour;

namespace Orx.Core.Domain.Blocks
{
    public class FortifiedWarriorStateBlock : BaseUnitStateBlock
    {
        public override bool IsInFightingState
        {
            get
            {
                // The cast throws InvalidCastException if the current state is not an
                // IFortifiedWarriorState.
                var warriorState = (IFortifiedWarriorState) CurrentState;
                return warriorState.Code == FortifiedWarriorStateCode.Fighting;
            }
        }
        
        /// <summary>
        /// Always false, whatever the current state is.
        /// </summary>
        public override bool IsInChasingState => false;
        
        public FortifiedWarriorStateBlock(ICampUnit entity, AttributeBlock attributeBlock,
            MissionMessenger missionMessenger, ITargetObserver targetObserver, IDayNightService dayNightService, 
            PathService pathService) : base(entity)
        {
            // Unlike the default warrior, this context also carries the day-night service.
            var context = new FortifiedWarriorStateContext(entity, this, attributeBlock, missionMessenger, targetObserver, 
                dayNightService, pathService);
            var factory = new FortifiedWarriorStateFactory(context);
            CurrentState = factory.GetInitialState();
        }
    }
}
