/*
 * Mission event carrying the destroyed Castle instance, so listeners can clean up anything that
 * refers to it.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Core.Domain.EventArguments
{
    public class CastleDestroyedEventArgs : IMissionEventArgs 
    {
        public MissionEvent EventCode => MissionEvent.CastleDestroyed;

        public Castle Castle { get; }

        public CastleDestroyedEventArgs(Castle castle)
        {
            Castle = castle;
        }
    }
}
