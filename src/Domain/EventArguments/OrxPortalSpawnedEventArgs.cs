/*
 * Carries an OrxPortal under the OrxPortalSpawned code. The portal reference is assigned once in
 * the constructor.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class OrxPortalSpawnedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.OrxPortalSpawned;
        public OrxPortal OrxPortal { get; }

        public OrxPortalSpawnedEventArgs(OrxPortal orxPortal)
        {
            OrxPortal = orxPortal;
        }
    }
}
