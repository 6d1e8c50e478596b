/*
 * Mission event carrying the CastlePart that was added, letting listeners attach it to its castle
 * or update views.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Core.Domain.EventArguments
{
    public class CastlePartAddedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.CastlePartAdded;

        public CastlePart CastlePart { get; }

        public CastlePartAddedEventArgs(CastlePart castlePart)
        {
            CastlePart = castlePart;
        }
    }
}
