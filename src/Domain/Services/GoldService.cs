/*
 * Keeps the mission's gold balance, capped by the world's bank capacity, and pays out gold from
 * registered generators once per gold interval. OnTick counts the interval down; on expiry it
 * credits GoldInProduction, calls ProduceGold on each generator and recomputes the next payout.
 * Every later balance change goes through the CurrentGold setter, which clamps to CurrentMaxGold
 * and reports burned gold and net changes to the messenger. Silver generators also sit among the
 * gold generators and are tracked per entity id for top-ups and merges. A fixed gold-per-tick
 * value blocks all registration and is paid instead.
 */
using JetBrains.Annotations;
using Orx.Core.Common;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Messengers.MissionConsumers;
using Orx.Core.Domain.Observers;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Orx.Core.Domain.Services
{
    public class GoldService : BaseEntity,
        IOnMissionBankCapacityChangedConsumer, IOnMissionGoldGeneratorChangedConsumer,
        IMissionEventConsumer<RequestDelayedGoldEventArgs>
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly MissionWorld _world;
        /// <summary>
        /// Started at GoldFrequencySec and reduced by deltaTime times gameSpeed.
        /// </summary>
        private float _actionTimeLeftMs;
        private int _goldInProduction;
        private readonly Dictionary<Guid, IGoldGenerator> _goldGenerators = new Dictionary<Guid, IGoldGenerator>();
        /// <summary>
        /// Keyed by the entity id given to UpdateSilverGenerator, not the generator's Id, so
        /// RemoveGoldGenerator searches it by value.
        /// </summary>
        private readonly Dictionary<Guid, SilverGenerator> _silverGeneratorsByEntityId = new Dictionary<Guid, SilverGenerator>();
        /// <summary>
        /// Non-null only with a GoldStandardCoin artifact.
        /// </summary>
        private readonly int? _fixedGoldPerTick;

        private int _currentGold;
        public int CurrentGold
        {
            get => _currentGold;
            // Excess above the cap is reported as burned first. Example: cap 100, balance 90,
            // adding 25 burns 15 and GoldChanged reports +10; at the cap, any gain is burned with
            // no GoldChanged.
            private set
            {
                var updatedValue = value;
                if (updatedValue > CurrentMaxGold)
                {
                    var difference = updatedValue - CurrentMaxGold;
                    updatedValue = CurrentMaxGold;
                    _missionMessenger.Invoke(new GoldBurnedEventArgs(difference));
                }

                if (updatedValue == _currentGold)
                    return;

                var goldChange = updatedValue - _currentGold;
                _currentGold = updatedValue;
                _missionMessenger.GoldChanged(goldChange);
            }
        }

        public int CurrentMaxGold { get; private set; }

        /// <summary>
        /// Example: interval 10 with 2.5 left gives 0.25.
        /// </summary>
        public float GoldInProductionFillAmount => _actionTimeLeftMs / GameDataManager.Instance.Settings.GoldFrequencySec;

        public int GoldInProduction
        {
            // A fixed value overrides the summed generator output.
            get => _fixedGoldPerTick ?? _goldInProduction;
            private set => _goldInProduction = value;
        }

        private readonly TickGoldGenerator _worldGoldGenerator;

        public GoldService([NotNull] MissionMessenger missionMessenger, MissionWorld world, ArtifactSettings missionArtifactSettings)
        {
            _missionMessenger = missionMessenger;
            _world = world;
            // Set directly, so construction raises no gold events.
            _currentGold = _world.StartingGold;

            if (missionArtifactSettings.GoldStandardCoin != null) _fixedGoldPerTick = missionArtifactSettings.GoldStandardCoin.FixedGoldPerTick;

            CurrentMaxGold = _world.BankCapacity;
            if (_currentGold > CurrentMaxGold)
                _currentGold = CurrentMaxGold;

            _actionTimeLeftMs = GameDataManager.Instance.Settings.GoldFrequencySec;

            _missionMessenger.OnGoldPerTickChanged += OnGoldPerTickChanged;
            _missionMessenger.OnGoldGeneratorDestroyed += OnGoldGeneratorDestroyed;

            _missionMessenger.Register<RequestDelayedGoldEventArgs>(MissionEvent.RequestDelayedGold, this);

            var generator = new TickGoldGenerator(world.GoldPerTick);
            _worldGoldGenerator = generator;
            // No GoldGeneratorAdded message is sent for the world generator.
            TryAddGoldGeneratorInner(generator);
        }

        private void OnGoldGeneratorDestroyed(object sender, GoldGeneratorDestroyedEventArgs e)
        {
            RemoveGoldGenerator(e.GeneratorId);
        }

        public void Start()
        {
            _missionMessenger.Register(this);
        }

        /// <summary>
        /// With a fixed gold-per-tick value the generator is still returned but not registered or
        /// announced.
        /// </summary>
        public GoldGenerator CreateGoldGenerator(int goldCount, Point location, Point[] alternativeLocations = null)
        {
            var generator = new GoldGenerator(goldCount, _missionMessenger, location, alternativeLocations);

            AddGoldGenerator(generator, location, alternativeLocations);

            return generator;
        }

        private SilverGenerator CreateSilverGenerator(int silverCount, Point location, Point[] alternativeLocations = null)
        {
            var generator = new SilverGenerator(silverCount, _missionMessenger, location, alternativeLocations);

            AddGoldGenerator(generator, location, alternativeLocations);

            return generator;
        }

        /// <summary>
        /// An amount equal to the balance is allowed and empties it.
        /// </summary>
        public bool TryPay(int gold)
        {
            if (gold > CurrentGold)
                return false;

            PayInner(gold);
            return true;
        }

        public void Pay(int gold)
        {
            if (gold > CurrentGold)
                throw new Exception("Not enough money!");

            PayInner(gold);
        }

        /// <summary>
        /// Only a real decrease is reported as spent, so paying 0 raises no event.
        /// </summary>
        private void PayInner(int gold)
        {
            var beforeGold = CurrentGold;
            CurrentGold -= gold;
            if (beforeGold > CurrentGold)
                _missionMessenger.Invoke(new GoldSpentEventArgs(beforeGold - CurrentGold));
        }

        /// <summary>
        /// Lowering the balance to the cap raises GoldChanged but no burn, since the value then
        /// equals the cap.
        /// </summary>
        public void OnBankCapacityChanged()
        {
            CurrentMaxGold = _world.BankCapacity;
            if (CurrentGold > CurrentMaxGold)
                CurrentGold = CurrentMaxGold;
        }

        /// <summary>
        /// Re-sums next-tick gold over all generators.
        /// </summary>
        public void OnGoldGeneratorChanged(IGoldGeneratorWithLocation goldGenerator)
        {
            UpdateGoldInProduction();
        }

        public void Consume(RequestDelayedGoldEventArgs eventArgs)
        {
            CreateGoldGenerator(eventArgs.GoldAmount, eventArgs.Location);
        }

        /// <summary>
        /// Later calls for a known id only add silver; the location arguments are then ignored.
        /// </summary>
        public void UpdateSilverGenerator(Guid id, int silver, Point location, Point[] alternativeLocations = null)
        {
            if (!_silverGeneratorsByEntityId.ContainsKey(id))
            {
                _silverGeneratorsByEntityId.Add(id, CreateSilverGenerator(silver, location, alternativeLocations));
                return;
            }

            _silverGeneratorsByEntityId[id].AddSilver(silver);
        }

        /// <summary>
        /// Joins the silver generators of the given entities into one generator kept under newId.
        /// </summary>
        public void UnionGenerator(Guid[] ids, Guid newId)
        {
            // Example: ids a, b, c with generators for a and c only, newId unused: a's generator
            // moves under newId, b is skipped, c's remainder is added to it and c's generator
            // destroyed.
            foreach (var id in ids)
            {
                if (!_silverGeneratorsByEntityId.TryGetValue(id, out var generator))
                    continue;

                _silverGeneratorsByEntityId.Remove(id);
                if (!_silverGeneratorsByEntityId.TryGetValue(newId, out var unitedGenerator))
                {
                    _silverGeneratorsByEntityId.Add(newId, generator);
                    continue;
                }

                generator.GetRemainderAndDestroy(out var silver);
                unitedGenerator.AddSilver(silver);
            }
        }

        private void OnGoldPerTickChanged(object sender, EventArgs e)
        {
            _worldGoldGenerator.SetGoldPerTick(_world.GoldPerTick);
            UpdateGoldInProduction();
        }

        public void OnTick(float gameSpeed, float deltaTime)
        {
            // One payout per call; overshoot is dropped. Example: 0.3 left, deltaTime 0.5,
            // gameSpeed 2 gives -0.7, so gold is paid and the countdown restarts at the full
            // interval.
            if (_actionTimeLeftMs > 0) _actionTimeLeftMs -= deltaTime * gameSpeed;
            if (_actionTimeLeftMs <= 0)
            {
                // Pays the amount shown during the interval, computed before ProduceGold runs; it
                // is then recomputed for the next interval.
                AddGold(GoldInProduction);
                foreach (var goldGenerator in _goldGenerators)
                {
                    goldGenerator.Value.ProduceGold();
                }

                UpdateGoldInProduction();
                _missionMessenger.GoldTick();

                _actionTimeLeftMs = GameDataManager.Instance.Settings.GoldFrequencySec;
            }
        }

        private void AddGold(int gold)
        {
            CurrentGold += gold;
        }

        private void AddGoldGenerator(IGoldGeneratorWithLocation goldGenerator, Point location, Point[] alternativeLocations = null)
        {
            if (TryAddGoldGeneratorInner(goldGenerator))
            {
                _missionMessenger.GoldGeneratorAdded(goldGenerator, location, alternativeLocations);
            }
        }

        private void RemoveGoldGenerator(Guid id)
        {
            // The generator is removed from both maps, because a silver generator is also stored
            // among the gold generators. The silver map is keyed by entity id, so it is matched by value.
            _goldGenerators.Remove(id);
            // ToList snapshots the matches, since removing while enumerating the dictionary would
            // throw.
            foreach (var entry in _silverGeneratorsByEntityId.Where(x => x.Value.Id == id).ToList())
                _silverGeneratorsByEntityId.Remove(entry.Key);
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate Id; the total grows by this generator's next-tick
        /// gold rather than a full re-sum.
        /// </summary>
        private bool TryAddGoldGeneratorInner(IGoldGenerator goldGenerator)
        {
            if (_fixedGoldPerTick != null)
                return false;

            _goldGenerators.Add(goldGenerator.Id, goldGenerator);
            GoldInProduction += goldGenerator.GetGoldInNextTick();
            return true;
        }

        private void UpdateGoldInProduction()
        {
            GoldInProduction = _goldGenerators.Values.Sum(x => x.GetGoldInNextTick());
        }
    }
}
