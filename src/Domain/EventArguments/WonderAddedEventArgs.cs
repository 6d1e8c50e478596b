/*
 * Carries an IWonder under the WonderAdded code. WonderFinishedEventArgs has the same shape, with
 * only the code differing.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Wonders;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class WonderAddedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.WonderAdded;
        public IWonder Wonder { get; }

        public WonderAddedEventArgs(IWonder wonder)
        {
            Wonder = wonder;
        }
        
    }
}
