/*
 * Controls hand redraws in a mission. A count of free redraws starts from the world data and is
 * refilled per defeated wave or through AddInitiative, capped by the settings maximum.
 * CanResetHand decides whether a redraw is allowed, and Redraw consumes a free redraw or, when
 * none applies, takes a wave-spawn penalty. That penalty grows by a set increment with each paid
 * redraw. Count changes are reported to the messenger as deltas.
 */
using UnityEngine;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData;

namespace Orx.Core.Domain.Services
{
    public class RedrawService
    {
        private readonly IPlayerDeckService _playerDeckService;
        private readonly IMissionDataManager _missionDataManager;
        private readonly MissionMessenger _missionMessenger;
        private readonly WaveService _waveService;

        private int _redrawsLeft;
        private readonly int _maxRedrawCount;
        /// <summary>
        /// Penalty charged on the next paid redraw; it starts from settings and only grows.
        /// </summary>
        private int _redrawWaveSpawnPenalty;

        public int RedrawsLeft
        {
            get => _redrawsLeft;

            // Clamps only the upper bound. With a max of 3 and 2 left, adding 5 stores 3 and
            // reports a delta of +1. An unchanged value sends no message.
            private set
            {
                if (value > _maxRedrawCount)
                {
                    value = _maxRedrawCount;
                }

				if (_redrawsLeft != value) {
					var delta = value - _redrawsLeft;
					_redrawsLeft = value;
					_missionMessenger.RedrawsLeftChanged(delta);
				}
            }
        }

        /// <summary>
        /// Reports the penalty only when no free redraws remain; otherwise it is 0.
        /// </summary>
        public int CurrentRedrawWaveSpawnPenalty
        {
            get
            {
                if (_redrawsLeft <= 0)
                {
                    return _redrawWaveSpawnPenalty;
                }

                return 0;
            }
        }

        public int NextRedrawWaveSpawnPenalty => _redrawWaveSpawnPenalty;

        public RedrawService(
            IPlayerDeckService playerDeckService,
            IMissionDataManager missionDataManager,
            MissionMessenger missionMessenger,
            WaveService waveService)
        {
            _playerDeckService = playerDeckService;
            _missionDataManager = missionDataManager;
            _missionMessenger = missionMessenger;
            _waveService = waveService;

            _redrawsLeft = _missionDataManager.World.StartingRedrawCount;
            _redrawWaveSpawnPenalty = GameDataManager.Instance.Settings.RedrawWaveSpawnPenaltyStartValue;
            _maxRedrawCount = GameDataManager.Instance.Settings.MaxRedrawCount;
        }

        public void Start()
        {
            _missionMessenger.OnWaveDefeated += OnWaveDefeated;
        }

        private void OnWaveDefeated(object sender, WaveDefeatedEventArgs eventArgs)
        {
            // Goes through the setter, so the refill is capped and announced.
            RedrawsLeft += _missionDataManager.World.RedrawCountPerWaveDefeat;
        }

        public bool CanResetHand()
        {
            // A pending adviser choice always allows a redraw, skipping all other checks.
            if (_playerDeckService.WaitingForAdviserChoice)
            {
                return true;
            }

            // The hand needs cards left in the deck or discard pile to be redrawn.
            var cardsCount = _missionDataManager.DeckCards.Count + _missionDataManager.DiscardedCards.Count;

            if (cardsCount < 1)
            {
                return false;
            }

            // Despite its name, this stays true only when the hand is empty or every hand card is
            // static. In both cases there is nothing to redraw.
            var hasNonStaticCards = true;

            foreach (var cardId in _missionDataManager.HandCards)
            {
                if (_missionDataManager.MissionCards[cardId].IsStatic)
                {
                    continue;
                }

                hasNonStaticCards = false;
                break;
            }

            if (hasNonStaticCards)
            {
                return false;
            }

            // Before every wave has spawned, a redraw is always allowed, because it can be paid
            // with a penalty. Afterwards it needs the redraw check enabled and at least one free
            // redraw.
            if (_waveService.AllSpawned())
            {
                if (!GameDataManager.Instance.Settings.CheckRedrawCount || RedrawsLeft < 1)
                {
                    return false;
                }
            }

            return true;
        }

        public void Redraw(out int currentPenalty)
        {
            currentPenalty = 0;

            if (!CanResetHand())
            {
                return;
            }

            if (_playerDeckService.WaitingForAdviserChoice)
            {
                // Settles the adviser choice instead of resetting the hand, and charges nothing.
                _playerDeckService.UpdateCardsAfterAdviserChoice();
                return;
            }

            if (GameDataManager.Instance.Settings.CheckRedrawCount && RedrawsLeft > 0)
            {
                RedrawsLeft--;
            }
            else
            {
                // Reads the penalty before it grows, so the first paid redraw costs the start
                // value. This is 0 if free redraws remain while the redraw check is disabled.
                currentPenalty = CurrentRedrawWaveSpawnPenalty;

                _redrawWaveSpawnPenalty += GameDataManager.Instance.Settings.RedrawWaveSpawnPenaltyIncrement;

                // The cap is tested through CurrentRedrawWaveSpawnPenalty, so it applies only
                // while no free redraws remain.
                if (GameDataManager.Instance.Settings.RedrawWaveSpawnPenaltyMaxValue.HasValue &&
                    CurrentRedrawWaveSpawnPenalty >
                    GameDataManager.Instance.Settings.RedrawWaveSpawnPenaltyMaxValue.Value)
                {
                    _redrawWaveSpawnPenalty =
                        GameDataManager.Instance.Settings.RedrawWaveSpawnPenaltyMaxValue.Value;
                }
            }

            _playerDeckService.ResetHand();
        }

        public void AddInitiative(int initiative)
        {
            // Uses the setter, so initiative is capped at the max and reported as a delta.
            RedrawsLeft += initiative;
        }
    }
}
