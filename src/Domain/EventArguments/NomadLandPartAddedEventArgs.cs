/*
 * Has the same shape as NomadLandAddedEventArgs but carries a single NomadLandPart under the
 * NomadLandPartAdded code, fixed at construction.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class NomadLandPartAddedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.NomadLandPartAdded;
        public NomadLandPart NomadLandPart { get; }

        public NomadLandPartAddedEventArgs(NomadLandPart nomadLandPart)
        {
            NomadLandPart = nomadLandPart;
        }
    }
}
