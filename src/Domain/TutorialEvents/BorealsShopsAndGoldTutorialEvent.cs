/*
 * Raises this tutorial event when a building with a boreal shop plugin is added. It subscribes to
 * OnBuildingAdded on construction and passes the injected game data manager to the plugin check.
 */
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Extensions;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.TutorialEvents
{
  public class BorealsShopsAndGoldTutorialEvent : BaseTutorialEvent
  {
    private readonly MissionMessenger _missionMessenger;
    private readonly IGameDataManager _gameDataManager;

    public BorealsShopsAndGoldTutorialEvent(
      TutorialEventModel tutorialEventModel,
      MissionMessenger missionMessenger,
      IGameDataManager gameDataManager
    ) : base(tutorialEventModel, missionMessenger)
    {
      _missionMessenger = missionMessenger;
      _gameDataManager = gameDataManager;

      _missionMessenger.OnBuildingAdded += OnBuildingAdded;
    }

    private void OnBuildingAdded(object sender, BuildingAddedEventArgs eventArgs)
    {
      // HasPluginOfType needs the game data manager to resolve the building's plugin codes into
      // plugin types.
      if (eventArgs.Building.BuildingModel.HasPluginOfType(PluginType.BorealShop, _gameDataManager))
        RaiseEvent();
    }

    protected override void Disposed()
    {
      base.Disposed();

      _missionMessenger.OnBuildingAdded -= OnBuildingAdded;
    }
  }
}
