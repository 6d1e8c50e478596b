/*
 * Holds the data for a castle buff: identity and stacking fields copied from the buff model, an
 * attack range parsed from its settings, and a health-based damage percentage supplied by the
 * caller. The object is immutable after construction. Reading SinglePriority always throws, so
 * this data must not be used where a single priority is required.
 */
using System.Globalization;
using JetBrains.Annotations;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Buffs.Data
{
    public class BastionBranderBuffData : IBuffData
    {
        public string Code { get; }
        public BuffType BuffType { get; }
        public BuffStackMode StackMode { get; }
        public string BuffGroupCode { get; }

        public int? SinglePriority => throw new System.NotSupportedException();

        public float AttackRange { get; }
        public float HealthBasedDamagePercentage { get; }
        public Castle Castle { get; }

        public BastionBranderBuffData([NotNull] BuffModel buffModel, [NotNull] Castle castle,
                                      float healthBasedDamagePercentage)
        {
            Code = buffModel.Code;
            BuffType = buffModel.BuffType;
            BuffGroupCode = buffModel.BuffGroupCode;
            // The stack mode is read from the buff's group model, not from the buff itself, so
            // buffs in one group share it.
            StackMode = buffModel.BuffGroupModel.StackMode;

            // Invariant culture makes "1.5" parse as 1.5 whatever the device locale is. A missing
            // key or text that is not a number throws here.
            AttackRange = float.Parse(buffModel.Settings["AttackRange"], CultureInfo.InvariantCulture);
            HealthBasedDamagePercentage = healthBasedDamagePercentage;
            this.Castle = castle;
        }
    }
}
