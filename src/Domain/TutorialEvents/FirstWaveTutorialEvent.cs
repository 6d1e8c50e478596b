/*
 * Tutorial event that warns before the first wave: on every tick it calls RaiseEvent once the
 * nearest wave is within "TimeBeforeWaveSec", or at once if the first wave has already spawned.
 */
using System.Globalization;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.TutorialEvents
{
  public class FirstWaveTutorialEvent : BaseTutorialEvent, IMissionEventConsumer<TickEventArgs>
  {
    private readonly MissionMessenger _missionMessenger;
    private readonly WaveService _waveService;
    private readonly float _timeBeforeWaveSec;
    private readonly Wave _firstWave;

    public FirstWaveTutorialEvent(TutorialEventModel tutorialEventModel, MissionMessenger missionMessenger,
      WaveService waveService) : base(tutorialEventModel, missionMessenger)
    {
      _missionMessenger = missionMessenger;
      _waveService = waveService;
      // The invariant culture makes a setting such as "2.5" parse the same way on every system
      // locale.
      _timeBeforeWaveSec = float.Parse(tutorialEventModel.Settings["TimeBeforeWaveSec"],
        CultureInfo.InvariantCulture);
      // The first wave is captured once here, and later ticks keep checking this same wave object.
      _firstWave = waveService.WavesToSpawn.Peek();
      _missionMessenger.Register(MissionEvent.Tick, this);
    }

    public void Consume(TickEventArgs eventArgs)
    {
      if (!_firstWave.IsSpawned)
      {
        var timeToSpawnNearWave = _waveService.GetTimeToSpawnNearWave();
        // With a 5-second threshold, 7 seconds left returns early and 4.8 falls through to
        // RaiseEvent.
        if (!(timeToSpawnNearWave <= _timeBeforeWaveSec)) return;
      }

      RaiseEvent();
    }

    protected override void Disposed()
    {
      base.Disposed();
      _missionMessenger.Remove(MissionEvent.Tick, this);
    }
  }
}
