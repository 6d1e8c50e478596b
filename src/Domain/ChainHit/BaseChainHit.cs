/*
 * Drives an effect that jumps from target to target on game ticks, applying a hit at each stop.
 * The constructor registers with the tick observer. Each OnTick counts down the flight time,
 * scaled by game speed. Once that time is used up and a target is set, Hit applies the subclass
 * effect, blacklists the target and moves to its aim position. NextChain then asks the subclass
 * for a new target within leap range, or disposes. Disposal unregisters from ticks and raises
 * OnChainHitDestroyed.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions;
using Orx.Core.GameData;
using UnityEngine;

namespace Orx.Core.Domain.ChainHit
{
    public abstract class BaseChainHit<T> : BaseEntity, IChainHit, ITickConsumer where T : class, ITarget
    {
        private readonly IGameDataManager _gameDataManager;
        private readonly ITickObserver _tickObserver;
        /// <summary>
        /// Ids of targets already hit; the set comes from the caller and is added to here, so
        /// anything else holding the same set sees the growing list.
        /// </summary>
        private readonly HashSet<Guid> _blackList;
        private readonly float _hitRpm;

        private ITarget _currentTarget;

        private Vector2 _currentPosition;
        private int _chainCount;
        private float _flyDuration;

        protected abstract void HitInner(float chainMultiplier);
        protected abstract bool GetTarget(float range, Vector2 position, HashSet<Guid> blackList, out T target);

        public event EventHandler<EventArgs> OnChainHitDestroyed;

        public ITarget CurrentTarget => _currentTarget;
        public Vector2 Position => _currentPosition;
        public Element Element { get; }

        /// <summary>
        /// Setting this also resets CurrentFlyTime, so each new leap starts a full countdown.
        /// </summary>
        public float FlyDuration
        {
            get => _flyDuration;
            private set
            {
                _flyDuration = value;
                CurrentFlyTime = _flyDuration;
            }
        }

        public float CurrentFlyTime { get; private set; }

        protected BaseChainHit(HashSet<Guid> blackList, Vector2 startPosition, int chainCount, Element element, float hitRpm, T firstTarget, IGameDataManager gameDataManager, ITickObserver tickObserver)
        {
            _gameDataManager = gameDataManager;
            _tickObserver = tickObserver;
            tickObserver.RegisterTickConsumer(this);

            Element = element;
            _hitRpm = hitRpm;
            _currentTarget = firstTarget;
            _chainCount = chainCount;
            _blackList = blackList;
            _currentPosition = startPosition;
        }

        public void OnTick(float gameSpeed, float deltaTime, IContext context, Queue<ITransaction> transactionsQueue)
        {
            // No countdown precedes the first strike: CurrentFlyTime starts at 0, so the first
            // tick after construction hits the first target at once.
            if (CurrentFlyTime <= 0 && _currentTarget != null)
            {
                Hit();
                NextChain();
                return;
            }

            // Scaled time is subtracted; e.g. gameSpeed 2 and deltaTime 0.05 remove 0.1 per tick.
            CurrentFlyTime -= deltaTime * gameSpeed;
        }

        private void NextChain()
        {
            // Each hit uses up one chain; with chainCount 3 the effect lands on at most three
            // targets before disposal.
            _chainCount--;

            if (_chainCount > 0)
            {
                StartChainProcessing();
                return;
            }

            Dispose();
        }

        private void StartChainProcessing()
        {
            if (_currentTarget == null)
            {
                // Reached after Hit cleared the target; the search centres on the last hit's aim
                // position and excludes blacklisted ids, disposing if nothing qualifies.
                float leapRange = _gameDataManager.Settings.ChainHitLeapRange;
                if (GetTarget(leapRange, _currentPosition, _blackList, out T target))
                {
                    _currentTarget = target;
                }
                else
                {
                    Dispose();
                    return;
                }
            }

            // Flight time is distance over speed; e.g. rpm 60 with a multiplier of 0.1 gives speed
            // 6, so a leap of 12 takes 2.
            float rpmToSpeed = _hitRpm * _gameDataManager.Settings.ChainHitConvertAttackRmpToSpeedMultiplier;
            var effectMovementTarget = _currentTarget.AimPosition;
            FlyDuration = Vector3.Distance(_currentPosition, effectMovementTarget) / rpmToSpeed;
        }

        private void Hit()
        {
            // Runs while CurrentTarget is still set, since subclasses read its aim position inside
            // HitInner.
            HitInner(GameDataManager.Instance.Settings.ChainHitNextStrikeMultiplier);
            // The id and aim position must be read before the target is cleared to null.
            _blackList.Add(_currentTarget.Id);
            _currentPosition = _currentTarget.AimPosition;
            _currentTarget = null;
        }

        protected override void Disposed()
        {
            // After unregistering no further OnTick runs; the event is raised with a null sender.
            base.Disposed();
            _tickObserver.RemoveTickConsumer(this);
            OnChainHitDestroyed?.Invoke(null, EventArgs.Empty);
        }
    }
}
