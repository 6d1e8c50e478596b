/*
 * Mission event carrying the destroyed Building instance, so listeners can read its state after
 * destruction is reported.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Core.Domain.EventArguments
{
    public class BuildingDestroyedEventArgs : IMissionEventArgs 
    {
        public MissionEvent EventCode => MissionEvent.BuildingDestroyed;

        public Building Building { get; }

        public BuildingDestroyedEventArgs(Building building)
        {
            Building = building;
        }
    }
}
