/*
 * Fixed damage record for spikes, where only the damage amount varies. It is neutral,
 * single-target and of undefined damage type, with no source and no effects.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain
{
	public class SpikesDamageInfo : BaseDamageInfo, IDamageInfo
	{
		public Element Element => Element.Neutral;

		public int TickCount => 0;
		public int HealthDrain => 0;
		public int ChainCount => 0;
		public float AoeRange => 0;
		public bool IsAoe => false;
		public float AttackRange => 0;
		public float AttackRpm => 0;
		public string[] AddBuffOnDamage => null;
		public int DefencePenetration => 0;
		public int DefenceIgnore => 0;
		public float InstantKillChance => 0;
		public DamageType DamageType => DamageType.Undefined;
		public string[] DamageEffects => null;
		/// <summary>
		/// Consumers must accept a null source here.
		/// </summary>
		public IDamageSource DamageSource => null;

		public SpikesDamageInfo(int damage) : base(damage, 0, 0)
		{
		}		
	}
}
