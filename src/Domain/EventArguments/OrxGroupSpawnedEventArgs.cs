/*
 * Reports a group of newly spawned units and the Vector2 location where they appeared; the unit
 * array is held by reference, not copied.
 */
using UnityEngine;

using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.EventArguments
{
    public class OrxGroupSpawnedEventArgs
    {
        public IOrxUnit[] NewUnits { get; }

        public Vector2 Location { get; }

        public OrxGroupSpawnedEventArgs(IOrxUnit[] newUnits, Vector2 location)
        {
            NewUnits = newUnits;
            Location = location;
        }
    }
}
