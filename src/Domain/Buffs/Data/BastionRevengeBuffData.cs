/*
 * Holds the data for a bastion buff that strikes back: identity and stacking fields from the buff
 * model, an attack range and a strike interval parsed from its settings, and the castle, bastion,
 * damage percentage and location set supplied by the caller. The object is immutable after
 * construction, and reading SinglePriority always throws.
 */
using System.Collections.Generic;
using System.Globalization;
using JetBrains.Annotations;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using UnityEngine;

namespace Orx.Core.Domain.Buffs.Data
{
    public class BastionRevengeBuffData : IBuffData
    {
        public string Code { get; }
        public BuffType BuffType { get; }
        public BuffStackMode StackMode { get; }
        public string BuffGroupCode { get; }

        public int? SinglePriority => throw new System.NotSupportedException();

        public float PercentOfDamage { get; }
        public float AttackRange { get; }
        public float TimeToNextStrike { get; }

        public Castle Entity { get; }
        public HashSet<Vector2> Locations { get; }
        public ITileBuilding Bastion { get; }

        public BastionRevengeBuffData([NotNull] BuffModel buffModel, [NotNull] ITileBuilding bastion,
                                      [NotNull] Castle castle, float percentOfDamage, [NotNull] HashSet<Vector2> locations)
        {
            Code = buffModel.Code;
            BuffType = buffModel.BuffType;
            BuffGroupCode = buffModel.BuffGroupCode;
            StackMode = buffModel.BuffGroupModel.StackMode;

            // The damage share comes from the caller, not from the buff model's settings.
            PercentOfDamage = percentOfDamage;

            AttackRange = float.Parse(buffModel.Settings["AttackRange"], CultureInfo.InvariantCulture);
            // The "FrequencySec" setting is the time between strikes in seconds, parsed with
            // invariant culture like the attack range.
            TimeToNextStrike = float.Parse(buffModel.Settings["FrequencySec"], CultureInfo.InvariantCulture);
            // The location set is stored as given, so later changes made by the caller show
            // through here.
            Locations = locations;
            Entity = castle;
            Bastion = bastion;
        }
    }
}
