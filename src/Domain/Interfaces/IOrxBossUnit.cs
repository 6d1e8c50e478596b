/*
 * Extends an orx unit with boss behaviour: events for teleporting, casting progress and state
 * changes, a call that updates casting progress with a percentage, and an Awake call.
 */
using System;
using Orx.Core.Common;
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.Contracts;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Units;
using Orx.Core.Domain.Units.BaseBoss;
using Orx.Core.Domain.Units.BaseBoss.States;
using UnityEngine;

namespace Orx.Core.Domain.Interfaces
{
    public interface IOrxBossUnit: IOrxUnit
    {
        event BossTeleportingEventHandler OnTeleported;
        event BossCastingProcessingEventHandler OnCastingProgressChanged;
        event EventHandler<StateChangedEventArgs> OnStateChanged;

        void UpdateCastingProgress(float percent);

        void Awake();
    }
}
