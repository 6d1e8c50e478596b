/*
 * Standard EventArgs carrying the activated building, set once by the constructor and read-only
 * afterwards.
 */
using System;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.EventArguments
{
    
    public class BuildingActivatedEventArgs : EventArgs
    {
        public IBuilding Building { get; }

        public BuildingActivatedEventArgs(IBuilding building)
        {
            Building = building;
        }
    }
}
