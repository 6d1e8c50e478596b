/*
 * Gathers perk, buff, fog, contract, invisibility, life, mediator, squad, heal and restore
 * contracts into a unit with a title, data, a collider flag, position updates, model changes and a
 * contract head role.
 */
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.Domain.Interfaces
{
    public interface IUnit : IEntityWithPerks, IEntityWithBuffs, IDynamicAntiFog, IAttackContractTarget, IInvisibleEntity, IAliveEntity, IBaseEntityWithMediator, IEntityWithSquad, IContractTarget, IHealTarget, IRestorable
    {
        string Title { get;  }
        IUnitData Data { get; }
        bool ObstacleColliderIsActive { get;  }
        void UpdatePosition(Vector3 position);
        void ChangeModel(IUnitData newData, Perk perkToAdd = null);

        void SetAsContractHeadTarget();
        void StopBeingContractHeadTarget();
    }
}
