using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.EventArguments;
using UnityEngine;

namespace Orx.Core.Domain.Interfaces
{
    /// <summary>
    /// Target that can be attacked; taunt and objective flags steer target choice.
    /// </summary>
    public interface IAttackTarget : ITarget
    {
        string[] Tags { get; }
        bool IsTaunt { get; }
        bool IsMissionObjective { get; }
        /// <summary>
        /// The last source that dealt damage to this target.
        /// </summary>
        IDamageSource LastDamageSender { get; }
        /// <summary>
        /// Souls given by this target.
        /// </summary>
        int Souls { get; }
        void Damage(IDamageInfo damageInfo);
    }
}
