/*
 * Combines attribute, obstacle, anti-decoration, static anti-fog and mediator contracts into a
 * building with a model, a build state, tags and plugin activation notifications.
 */
using Orx.Core.Domain.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Domain.Interfaces
{
    public interface IBuilding : IEntityWithAttributes, ITileEntityWithObstacle, IEntityAntiDecor, IStaticAntiFog, IBaseEntityWithMediator
    {
        IBuildingModel BuildingModel { get; }
        BuildingState CurrentBuildingState { get; }
        string[] Tags { get; }
        void PluginActivated();
        void PluginDeactivated();
    }
}
