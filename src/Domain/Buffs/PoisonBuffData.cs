/*
 * Turns a single hit's damage description into a poison effect: how many ticks, how much damage
 * per tick and how long between ticks. The other damage properties are copied through unchanged.
 * Code, type, stack mode and group are fixed, and the effect prefab is looked up in game data by
 * the group code.
 */
using System;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Buffs
{
    public class PoisonBuffData : IBuffData
    {
        public string Code => "buff_poison";
        public BuffType BuffType => BuffType.PoisonBuff;
        public BuffStackMode StackMode => BuffStackMode.Stack;
        public string BuffGroupCode => "Poison";

        public int? SinglePriority => throw new NotSupportedException();

        public int TickCount { get; }
        public int DamagePerTick { get; }
        public float TickTimeSec { get; }
        public int HealthDrain { get; }
        public int DefencePenetration { get; }
        public int DefenceIgnore { get; }
        public string[] AddBuffOnDamage { get; }
        public float InstantKillChance { get; }
        public string EffectPrefabName { get; }

        public IDamageSource DamageSource { get; }

        public PoisonBuffData(IDamageInfo damageInfo, IGameDataManager gameDataManager)
        {
            TickCount = damageInfo.TickCount;

            // The interval is the attack period scaled by a game setting. For example, 30 RPM with
            // a ratio of 2 gives (60 / 30) * 2 = 4 s.
            TickTimeSec = 60f / damageInfo.AttackRpm * gameDataManager.Settings.AttackRpmToPoisonRpmRatio;
            // The total damage is split across the ticks and rounded up, so 10 damage over 3 ticks
            // gives 4 per tick and 12 in all.
            DamagePerTick = (int) Math.Ceiling((double) damageInfo.Damage / damageInfo.TickCount);

            HealthDrain = damageInfo.HealthDrain;
            AddBuffOnDamage = damageInfo.AddBuffOnDamage;
            DefencePenetration = damageInfo.DefencePenetration;
            DefenceIgnore = damageInfo.DefenceIgnore;
            DamageSource = damageInfo.DamageSource;
            InstantKillChance = damageInfo.InstantKillChance;

            // Needs the game data to contain a "Poison" buff group.
            EffectPrefabName = gameDataManager.BuffGroups[BuffGroupCode].EffectPrefabName;
        }
    }
}
