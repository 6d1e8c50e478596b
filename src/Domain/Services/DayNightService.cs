/*
 * Tracks whether a mission is in night or day. Start subscribes to the messenger's wave-spawned,
 * Orx-killed and force-destroyed events, and Disposed removes those subscriptions. A spawned wave
 * turns day into night. Each kill, or each destroyed force that is not on the player's side,
 * checks whether day can return. Changes to IsNight happen only on a real transition, and each one
 * is announced through the messenger.
 */
using System.Linq;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Environments;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Services
{
    public class DayNightService : BaseEntity, IDayNightService, IConsumer<ForceDestroyedEventArgs, MissionEvent>
    {
        /// <summary>
        /// Not readonly because Disposed sets it to null after unsubscribing.
        /// </summary>
        private MissionMessenger _missionMessenger;
        private readonly IMissionDataManager _missionDataManager;

        public bool IsNight { get; private set; }

        public DayNightService(MissionMessenger missionMessenger, IMissionDataManager missionDataManager)
        {
            _missionMessenger = missionMessenger;
            _missionDataManager = missionDataManager;
        }

        public void Start()
        {
            _missionMessenger.OnWaveSpawned += OnWaveSpawned;
            _missionMessenger.OnOrxKilled += OnOrxKilled;
            _missionMessenger.Register<ForceDestroyedEventArgs>(MissionEvent.ForceDestroyed, this);
        }

        private void OnOrxKilled(object sender, UnitKilledEventArgs e)
        {
            TryStartDay();
        }

        /// <summary>
        /// Forces on the player's side are ignored, so only the loss of an enemy force can end the
        /// night.
        /// </summary>
        public void Consume(ForceDestroyedEventArgs eventArgs)
        {
            if (!eventArgs.Entity.IsOnPlayerSide)
            {
                TryStartDay();
            }
        }

        /// <summary>
        /// Day returns only when every Orx in the mission data reports CanStartDay. An empty Orx
        /// collection makes All true, so the next kill or enemy force loss ends the night at once.
        /// </summary>
        private void TryStartDay()
        {
            if (!IsNight)
            {
                return;
            }

            var canStartDay = _missionDataManager.Orx.Values.All(x => x.CanStartDay());

            if (canStartDay)
            {
                IsNight = false;
                
                _missionMessenger.DayStarted();
            }
        }

        /// <summary>
        /// A second wave spawned during night is ignored, so NightStarted fires once per night.
        /// </summary>
        private void OnWaveSpawned(object sender, WaveSpawnedEventArgs waveSpawnedEventArgs)
        {
            if (IsNight)
            {
                return;
            }

            IsNight = true;

            _missionMessenger.NightStarted();
        }

        protected override void Disposed()
        {
            base.Disposed();

            _missionMessenger.OnWaveSpawned -= OnWaveSpawned;
            _missionMessenger.OnOrxKilled -= OnOrxKilled;
            // Removal uses the same event key and consumer instance that Start registered.
            _missionMessenger.Remove(MissionEvent.ForceDestroyed, this);

            _missionMessenger = null;
        }
    }
}
