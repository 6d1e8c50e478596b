/*
 * Builds one projectile's damage record from the shooter's damage-related attributes. The base
 * class receives the damage value, the per-tile bonus and the travel distance, and this class adds
 * element, range, chain, drain, buff, defence and kill-chance values. Values are read once in the
 * constructor, so the record reflects the shooter's attributes at that moment.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain
{
	public class ArrowDamageInfo<T> : BaseDamageInfo, IArrowDamageInfo where T : IDamageSource, IEntityWithAttributes, IDamager
	{
		public Element Element { get; }
		public int TickCount { get; }
		public int HealthDrain { get; }
		public int ChainCount { get; }
		public float AoeRange { get; }
		public bool IsAoe { get; }
		public string BulletCode { get; }
		public float ArrowAccuracy { get; }
		public float ArrowSpeed { get; }
		public float AttackRange { get; }
		public float AttackRpm { get; }
		public string[] AddBuffOnDamage { get; }
		public int DefencePenetration { get; }
		public int DefenceIgnore { get; }
		public DamageType DamageType { get; }
		public float InstantKillChance { get; }
		public IDamageSource DamageSource { get; }
		public string[] DamageEffects { get; }

		/// <summary>
		/// The shooter must provide its attributes, be a damage source and be a damager.
		/// damageDistance goes to the base alongside DamageBonusPerTile.
		/// </summary>
		public ArrowDamageInfo(T entityWithAttributes, string bulletCode, float damageDistance) : base(entityWithAttributes.DamageValue, entityWithAttributes.DamageBonusPerTile, damageDistance)
		{
			Element = entityWithAttributes.Element;
			AttackRange = entityWithAttributes.AttackRange;
			AoeRange = entityWithAttributes.GetAttributeValue<float>(AttributeEnum.AoeRange);
			ArrowAccuracy = entityWithAttributes.GetAttributeValue<float>(AttributeEnum.ArrowAccuracy);
			HealthDrain = entityWithAttributes.GetAttributeValue<int>(AttributeEnum.HealthDrain);
			ChainCount = entityWithAttributes.GetAttributeValue<int>(AttributeEnum.ChainCount);
			ArrowSpeed = entityWithAttributes.GetAttributeValue<float>(AttributeEnum.ArrowSpeed);
			TickCount = entityWithAttributes.GetAttributeValue<int>(AttributeEnum.TickCount);
			AttackRpm = entityWithAttributes.GetAttributeValue<float>(AttributeEnum.AttackRpm);
			AddBuffOnDamage = entityWithAttributes.GetAttributeValue<string[]>(AttributeEnum.AddBuffOnDamage);
			DefencePenetration = entityWithAttributes.GetAttributeValue<int>(AttributeEnum.DefencePenetration);
			DefenceIgnore = entityWithAttributes.GetAttributeValue<int>(AttributeEnum.DefenceIgnore);
			DamageType = entityWithAttributes.DamageType;
			InstantKillChance = entityWithAttributes.GetAttributeValue<float>(AttributeEnum.InstantKillChance);
			// Keeps the shooter itself as the source, so consumers can reach back to the entity
			// that fired.
			DamageSource = entityWithAttributes;
			BulletCode = bulletCode;
			DamageEffects = entityWithAttributes.GetAttributeValue<string[]>(AttributeEnum.DamageEffects);

			// IsAoe is derived rather than read. AoeRange 0 gives a single-target hit, while any
			// positive range such as 1.5 makes it an area hit.
			IsAoe = AoeRange > 0;
		}
	}
}
