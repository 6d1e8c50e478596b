/*
 * Builds the damage description for a puddle hit by copying the combat properties of an existing
 * damage info, while taking a new damage amount and the puddle's aim position. Effects that act
 * over time are dropped: TickCount is fixed at 0 and DamageEffects is always empty.
 */
using System;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Core.Domain
{
    public class PuddleDamageInfo : BaseDamageInfo, IDamageEffectInfo
    {
        public Vector2 AimPosition { get; }
        public Element Element { get; }
        public int TickCount => 0;
        public int HealthDrain { get; }
        public int ChainCount { get; }
        public float AoeRange { get; }
        public bool IsAoe { get; }
        public float AttackRange { get; }
        public float AttackRpm { get; }
        public string[] AddBuffOnDamage { get; }
        public int DefencePenetration { get; }
        public int DefenceIgnore { get; }
        public DamageType DamageType { get; }
        public IDamageSource DamageSource { get; }

        public string[] DamageEffects => Array.Empty<string>();

        public float InstantKillChance { get; }

        public PuddleDamageInfo(int damage, IGameDataManager gameDataManager, IDamageInfo damageInfo, Vector2 aimPosition)
            : base(damage, 0, 0)
        {
            Element = damageInfo.Element;
            AttackRange = damageInfo.AttackRange;
            AoeRange = damageInfo.AoeRange;
            HealthDrain = damageInfo.HealthDrain;
            ChainCount = damageInfo.ChainCount;
            AttackRpm = damageInfo.AttackRpm;
            AddBuffOnDamage = damageInfo.AddBuffOnDamage;
            DefencePenetration = damageInfo.DefencePenetration;
            DefenceIgnore = damageInfo.DefenceIgnore;
            DamageType = damageInfo.DamageType;
            InstantKillChance = damageInfo.InstantKillChance;
            DamageSource = damageInfo.DamageSource;
            // Derived rather than copied: a copied AoeRange of 0 gives IsAoe false, whatever the
            // source reported for IsAoe.
            IsAoe = AoeRange > 0;
            AimPosition = aimPosition;
        }
    }
}
