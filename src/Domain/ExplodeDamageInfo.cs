/*
 * Damage record for an explosion. It always hits an area, using attackRange as the radius, and
 * takes its element and source from the damage source. It has no per-tile bonus or distance, and
 * its other effects are zero or null.
 */
using System;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain
{
	public class ExplodeDamageInfo : BaseDamageInfo, IDamageInfo
	{
		public Element Element { get; }

		public int TickCount => 0;
		public int HealthDrain => 0;
		public int ChainCount => 0;
		public float AoeRange { get; }
		public bool IsAoe => true;

		/// <summary>
		/// Reading AttackRange or AttackRpm throws, so code that handles IDamageInfo must not read
		/// them for explosions.
		/// </summary>
		public float AttackRange => throw new NotSupportedException();
		public float AttackRpm => throw new NotSupportedException();
		public string[] AddBuffOnDamage => null;
		public int DefencePenetration => 0;
		public int DefenceIgnore => 0;
		public float InstantKillChance => 0;
		public DamageType DamageType => DamageType.Explode;
		public string[] DamageEffects => null;
		public IDamageSource DamageSource { get; }
		
		public ExplodeDamageInfo(int damage, float attackRange, IDamageSource damageSource) : base(damage, 0,0)
		{
			Element = damageSource.Element;
			AoeRange = attackRange;
			DamageSource = damageSource;
		}		
	}
}
