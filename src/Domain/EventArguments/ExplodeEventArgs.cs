/*
 * Mission event describing an explosion: one damage description applied to a set of Vector2
 * locations. Because the set is a HashSet, each location appears once.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using System.Collections.Generic;
using UnityEngine;

namespace Orx.Core.Domain.EventArguments
{
    public class ExplodeEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.Explode;

        public ExplodeDamageInfo DamageInfo { get; }

        public HashSet<Vector2>
            Locations { get; }

        public ExplodeEventArgs(ExplodeDamageInfo damageInfo, HashSet<Vector2> locations)
        {
            DamageInfo = damageInfo;
            Locations = locations;
        }
    }
}
