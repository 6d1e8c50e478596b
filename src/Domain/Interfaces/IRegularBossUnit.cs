/*
 * Adds staged boss behaviour: hiding and unhiding with events, a minimum health for the next stage
 * and a call that advances it, a preparing corner with updates for the next jump, and direct state
 * changes.
 */
using Orx.Core.Common;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Units.BaseBoss;
using Orx.Core.Domain.Units.BaseBoss.States;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.Domain.Interfaces
{
    public interface IRegularBossUnit : IOrxBossUnit, IEntityWithSummons, IHealSource
    {
        event BossHidedEventHandler OnHided;
        event BossHidedEventHandler OnUnHided;

        int MinHealthToNextStage { get; }

        Corner PreparingCorner { get; }
        void ChangePreparingCorner(Corner point);
        void UpdateCornerToNextJump();
        void Hide();
        void UnHide();
        void SetNextMinHealthStage();
        void ChangeState(IRegularBossState state);
    }
}
