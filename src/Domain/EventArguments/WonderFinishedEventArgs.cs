/*
 * Carries an IWonder under the WonderFinished code, mirroring WonderAddedEventArgs. The wonder
 * reference is fixed once assigned.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Wonders;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class WonderFinishedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.WonderFinished;
        public IWonder Wonder { get; }

        public WonderFinishedEventArgs(IWonder wonder)
        {
            Wonder = wonder;
        }
    }
}
