/*
 * Carries a NomadLand reference under the NomadLandAdded code. The reference is set once and
 * cannot be reassigned afterward.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class NomadLandAddedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.NomadLandAdded;
        public NomadLand NomadLand { get; }

        public NomadLandAddedEventArgs(NomadLand nomadLand)
        {
            NomadLand = nomadLand;
        }
    }
}
