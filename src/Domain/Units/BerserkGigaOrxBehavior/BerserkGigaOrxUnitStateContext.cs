/*
 * Carries everything a default orx state needs plus an IPerkService. This is the context the
 * berserk giga orx factory hands to each state it creates.
 */
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units.DefaultOrx;

namespace Orx.Core.Domain.Units.BerserkGigaOrxBehavior
{
    public class BerserkGigaOrxUnitStateContext : DefaultOrxUnitStateContext
    {
        /// <summary>
        /// Set once in the constructor and read-only afterwards.
        /// </summary>
        public IPerkService PerkService { get; }

        public BerserkGigaOrxUnitStateContext(IBaseOrxUnit entity, IStateBlock stateBlock, AttributeBlock attributeBlock,
            PathService pathService, MissionMessenger missionMessenger, ITargetObserver targetObserver,
            IPerkService perkService) : base(entity, stateBlock, attributeBlock, pathService, missionMessenger,
            targetObserver)
        {
            PerkService = perkService;
        }
    }
}
