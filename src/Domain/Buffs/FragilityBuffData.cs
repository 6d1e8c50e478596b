/*
 * Reads a fragility buff's stacking and day-cycle settings from a buff model and tags them with
 * the id of the damage source. FragilityBuff uses that id to count each source at most once per
 * tick.
 */
namespace Orx.Core.Domain.Buffs
{
    using System;
    using System.Globalization;
    using Orx.Core.Domain.Enums;
    using Orx.Core.GameData.Enums;
    using Orx.Core.GameData.Models;

    public class FragilityBuffData : IBuffData
    {
        /// <inheritdoc />
        public string Code { get; }

        /// <inheritdoc />
        public BuffType BuffType => BuffType.Fragility;

        /// <inheritdoc />
        public BuffStackMode StackMode { get; }

        /// <inheritdoc />
        public string BuffGroupCode { get; }

        /// <inheritdoc />
        public int? SinglePriority { get; }

        /// <inheritdoc />
        public bool DeactivateOnDawn { get; }

        /// <inheritdoc />
        public bool DeactivateOnDusk { get; }

        public float ReduceHealthPercent { get; }

        public Guid DamageSourceId { get; }

        public FragilityBuffData(BuffModel buffModel, Guid damageSourceId)
        {
            DamageSourceId = damageSourceId;
            Code = buffModel.Code;
            StackMode = buffModel.BuffGroupModel.StackMode;
            BuffGroupCode = buffModel.BuffGroupCode;
            SinglePriority = buffModel.SinglePriority;
            DeactivateOnDawn = buffModel.DeactivateOnDawn;
            DeactivateOnDusk = buffModel.DeactivateOnDusk;

            // The settings key is the property's own name. Parsing with the invariant culture
            // expects a dot as the decimal separator, and text that isn't a number throws a
            // FormatException here.
            ReduceHealthPercent = Single.Parse(buffModel.Settings[nameof(this.ReduceHealthPercent)], CultureInfo.InvariantCulture);
        }
    }
}
