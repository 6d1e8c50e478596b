/*
 * Raises this tutorial event when a card added to the hand is a tile carrying at least one
 * building with a barracks plugin. The constructor subscribes to HandCardAdded on the mission
 * messenger, and Disposed unsubscribes. For each added card the lookup runs from card id to
 * mission card, then to the tile keyed by the card code, then through each building's plugins to
 * their types.
 */
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData;
using Orx.Core.GameData.Models;
using Orx.Core.Domain.Environments;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.TutorialEvents
{
  public class BarracksTutorialEvent : BaseTutorialEvent,
                                       IMissionEventConsumer<HandCardAddedEventArgs>
  {
    private readonly MissionMessenger _missionMessenger;
    private readonly IMissionDataManager _missionDataManager;
    private readonly IGameDataManager _gameDataManager;

    public BarracksTutorialEvent(TutorialEventModel tutorialEventModel,
                                 MissionMessenger missionMessenger,
                                 IMissionDataManager missionDataManager,
                                 IGameDataManager gameDataManager)
      : base(tutorialEventModel, missionMessenger)
    {
      _missionMessenger = missionMessenger;
      _missionDataManager = missionDataManager;
      _gameDataManager = gameDataManager;

      _missionMessenger.Register(MissionEvent.HandCardAdded, this);
    }

    public void Consume(HandCardAddedEventArgs eventArgs)
    {
      var card = _missionDataManager.MissionCards[eventArgs.CardId];
      if (HasBarracks(card))
        RaiseEvent();
    }

    private bool HasBarracks(MissionCard missionCard)
    {
      // Cards whose code has no matching tile, such as non-tile cards, cannot hold a barracks.
      if (!_gameDataManager.Tiles.TryGetItem(missionCard.CardData.Code, out TileModel tileModel))
        return false;

      if (tileModel.Buildings != null)
      {
        foreach (TileBuildingModel buildingModel in tileModel.Buildings)
        {
          // Building and plugin lookups go through GameDataManager.Instance, not the injected
          // _gameDataManager.
          GameData.Interfaces.IBuildingModel<string> building = GameData.GameDataManager.Instance.Buildings.GetItem(buildingModel.BuildingCode);
          if (building.Plugins != null)
          {
            foreach (string pluginCode in building.Plugins)
            {
              PluginType pluginType = GameData.GameDataManager.Instance.Plugins.GetItem(pluginCode).Type;
              // The first barracks plugin found ends the search; buildings or plugin lists that
              // are null are skipped.
              if (pluginType == PluginType.Barracks)
                return true;
            }
          }
        }
      }
      return false;
    }

    protected override void Disposed()
    {
      base.Disposed();

      // Without this removal the messenger would keep calling Consume on a disposed event.
      _missionMessenger.Remove(MissionEvent.HandCardAdded, this);
    }
  }
}
