/*
 * Gathers building, obstacle, fog, life, side, restore-provider and perk contracts into one tile
 * building type that exposes its TileBuilding.
 */
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

// ReSharper disable once CheckNamespace
namespace Orx.Core.Domain.Interfaces
{
    public interface ITileBuilding : IBuilding, IEntityWithLocation, IEntityWithObstacle, IEntityAntiDecor, IStaticAntiFog, IBaseEntityWithMediator, IAliveEntity, IEntityWithSide, IRestoreProvider, IEntityWithPerks
    {
        TileBuilding TileBuilding { get; }
    }
}
