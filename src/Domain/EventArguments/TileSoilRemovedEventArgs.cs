/*
 * Carries a TileSoil under the TileSoilRemoved code. The soil reference is assigned in the
 * constructor and is read-only afterward.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class TileSoilRemovedEventArgs : IMissionEventArgs
    {
        public TileSoil TileSoil { get; }

        public MissionEvent EventCode => MissionEvent.TileSoilRemoved;

        public TileSoilRemovedEventArgs(TileSoil tileSoil)
        {
            TileSoil = tileSoil;
        }
    }
}
