/*
 * Mission event carrying the living entity that was destroyed by force, typed as IAliveEntity so
 * any alive entity kind fits.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Core.Domain.EventArguments
{
    public class ForceDestroyedEventArgs : IMissionEventArgs 
    {
        public MissionEvent EventCode => MissionEvent.ForceDestroyed;
        
        public IAliveEntity Entity { get; }

        public ForceDestroyedEventArgs(IAliveEntity entity)
        {
            Entity = entity;
        }
    }
}
