/*
 * Tutorial event shown after a delay in game time. Outside the game's first mission it registers
 * for ticks, counts "TimeToShowSec" down scaled by game speed, and calls RaiseEvent once the
 * countdown drops below zero.
 */
using System.Globalization;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.TutorialEvents
{
  public class WeatherTutorialEvent : BaseTutorialEvent, IMissionEventConsumer<TickEventArgs>
  {
    private readonly MissionMessenger _missionMessenger;
    private readonly IGameDataManager _gameDataManager;
    
    private float _timeToShowLeftSec;

    public WeatherTutorialEvent(TutorialEventModel tutorialEventModel, MissionMessenger missionMessenger,
      IGameDataManager gameDataManager, CampaignService campaignService) :
      base(tutorialEventModel, missionMessenger)
    {
      _missionMessenger = missionMessenger;
      _gameDataManager = gameDataManager;

      // The first mission is an active node that has a mission and whose Id matches node [0][0] of
      // the first act; the null check runs first.
      var isFirstMissionInGame = campaignService.Campaign.ActiveNode.Mission != null &&
                                 campaignService.Campaign.ActiveNode.Id ==
                                 campaignService.Campaign.Acts[0].Nodes[0][0].Id;

      if (isFirstMissionInGame) return;
      
      _timeToShowLeftSec = float.Parse(tutorialEventModel.Settings["TimeToShowSec"],
        CultureInfo.InvariantCulture);
      _missionMessenger.Register(MissionEvent.Tick, this);
    }

    public void Consume(TickEventArgs eventArgs)
    {
      // Ticks at or below the UI pause speed neither count down nor raise.
      if (eventArgs.GameSpeed <= _gameDataManager.Settings.GameSpeedUiPause) return;

      // With TimeToShowSec 3, each tick at delta 0.5 and speed 2 subtracts 1, giving 2, 1, 0, -1,
      // so the fifth tick raises; the value then stays negative and every later tick raises again.
      if (_timeToShowLeftSec < 0) RaiseEvent();
      else _timeToShowLeftSec -= eventArgs.DeltaTime * eventArgs.GameSpeed;
    }

    protected override void Disposed()
    {
      base.Disposed();
      _missionMessenger.Remove(MissionEvent.Tick, this);
    }
  }
}
