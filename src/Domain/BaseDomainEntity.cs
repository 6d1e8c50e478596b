/*
 * Adds a fixed entity type, set once at construction, to the Guid-identified base entity.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain
{
	public abstract class BaseDomainEntity : BaseEntity, IDomainEntity
	{
		public EntityType EntityType { get; }
		protected BaseDomainEntity(EntityType entityType)
		{
			EntityType = entityType;
		}
	}
}
