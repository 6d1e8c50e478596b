/*
 * Relays mission happenings from game logic to listeners through four channels: ordinary C# events
 * raised with a null sender, typed consumer interfaces picked out of the inherited Consumers
 * collection, the inherited Invoke method taking an event-args object, and five
 * HashSetEventHandler properties. While _isInitialMute is true, announcements of roads, road
 * parts, castle parts, towers, castles, buildings and added tiles are stored in lists instead of
 * delivered. SendInitialMessages clears the flag and replays the stored items in a fixed order.
 * CastleAdded, CastlePartAdded and TileAdded can add their args object to a caller-supplied
 * messagePack list instead of invoking it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Domain.Buildings.TowerBuilding;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.ChainHit;
using Orx.Core.Domain.DamageEffect;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.InGameEventParameters;
using Orx.Core.Domain.Messengers.MissionConsumers;
using Orx.Core.Domain.Pathfinding.FlowFields;
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Core.Domain.Messengers
{
    public class MissionMessenger : BaseBackMessenger<IMissionConsumer>, IMissionMessenger
    {
        /// <summary>
        /// Starts true, so the seven buffering methods only record their input until
        /// SendInitialMessages runs. Only SendInitialMessages sets it, and only to false, so
        /// buffering happens once per instance.
        /// </summary>
        private bool _isInitialMute = true;
        /// <summary>
        /// Holding lists for the initial phase. Each one is filled only while muted and emptied by
        /// SendInitialMessages. Replay order is fixed there, not by the order of these fields.
        /// </summary>
        private readonly List<Road> _initialRoads = new List<Road>();
        private readonly List<RoadPart> _initialRoadParts = new List<RoadPart>();
        private readonly List<Tower> _initialTowers = new List<Tower>();
        private readonly List<Castle> _initialCastles = new List<Castle>();
        private readonly List<ITileBuilding> _initialBuildings = new List<ITileBuilding>();
        private readonly List<CastlePart> _initialCastleParts = new List<CastlePart>();
        private readonly List<TileAddedEventArgs> _initialTileAddedEventArgs = new List<TileAddedEventArgs>();
        /// <summary>
        /// Of these five handlers, only LocationUnfoggedEventHandler is invoked inside this class.
        /// ResetCache resets all five.
        /// </summary>
        public HashSetEventHandler<LocationUnfoggedEventArgs> LocationUnfoggedEventHandler { get; } = new HashSetEventHandler<LocationUnfoggedEventArgs>();
        public HashSetEventHandler<ObstacleCellAddedEventArgs> ObstacleCellAddedEventHandler { get; } = new HashSetEventHandler<ObstacleCellAddedEventArgs>();
        public HashSetEventHandler<ObstacleCellRemovedEventArgs> ObstacleCellRemovedEventHandler { get; } = new HashSetEventHandler<ObstacleCellRemovedEventArgs>();
        public HashSetEventHandler<AntiDecorationAddedEventArgs> AntiDecorationAddedEventHandler { get; } = new HashSetEventHandler<AntiDecorationAddedEventArgs>();
        public HashSetEventHandler<AntiDecorationRemovedEventArgs> AntiDecorationRemovedEventHandler { get; } = new HashSetEventHandler<AntiDecorationRemovedEventArgs>();

        public event EventHandler OnMissionInit;

        public event EventHandler<GoldChangedEventArgs> OnGoldChanged;

        public delegate void GoldTickEventHandler();
        public event GoldTickEventHandler OnGoldTick;

        public event EventHandler<GoldGeneratorDestroyedEventArgs> OnGoldGeneratorDestroyed;
        public event EventHandler<CardAddedEventArgs> OnCardAdded;
        public event EventHandler<CardPlayedEventArgs> OnCardPlayed;
        public event EventHandler OnHandCardCountChanged;
        public event EventHandler OnGoldPerTickChanged;
        /// <summary>
        /// Declared as a public delegate field rather than an event, so code outside the class can
        /// assign or invoke it directly as well as subscribe. DamageTickEnded raises it with a null
        /// sender.
        /// </summary>
        public EventHandler OnDamageTickEnded;

        public delegate void VaultSpawnedEventHandler(Vault vault);
        public event VaultSpawnedEventHandler OnVaultSpawned;

        public delegate void TowerAddedEventHandler(Tower tower);
        public event TowerAddedEventHandler OnTowerAdded;

        public event EventHandler<CampAddedEventArgs> OnCampAdded;
        public event EventHandler<CampMovedEventArgs> OnCampMoved;
        public event EventHandler<CampRemovedEventArgs> OnCampRemoved;
        public event EventHandler<BuildingAddedEventArgs> OnBuildingAdded;
        public event EventHandler<TradingPostAddedEventArgs> OnTradingPostAdded;
        public event EventHandler<TriggerBarracksEventArgs> OnTriggerBarracks;

        public delegate void UnitSpawnedEventHandler(IUnit vault);
        public event UnitSpawnedEventHandler OnUnitSpawned;

        public delegate void BossUnitsSpawnedEventHandler(IOrxUnit[] unit);
        public event BossUnitsSpawnedEventHandler OnBossUnitsSpawned;

        public event EventHandler<ChainHitEventArgs> OnChainHitActivated;

        public delegate void TileSoilAddedEventHandler(TileSoil tileSoil);
        public event TileSoilAddedEventHandler OnTileSoilAdded;

        public event EventHandler<RoadPartAddedEventArgs> OnRoadPartAdded;
        public event EventHandler<RoadCompletedEventArgs> OnRoadCompleted;

        public delegate void LocationFoggedEventHandler(Point location);
        public event LocationFoggedEventHandler OnLocationFogged;
        public event EventHandler OnWavePartUnfogged;

        public delegate void BossAwakenedHandler();
        public event BossAwakenedHandler OnBossAwakened;

        public delegate void BossDefeatedHandler();
        public event BossDefeatedHandler OnBossDefeated;

        public delegate void GoldGeneratorPayGoldEventHandler(IGoldGeneratorWithLocation goldGenerator);
        public event GoldGeneratorPayGoldEventHandler OnGoldGeneratorPayGold;

        public event EventHandler OnWaveSpawning;
        public event EventHandler<StatusRemovedEventArgs> OnStatusRemoved;
        public event EventHandler<WaveSpawnedEventArgs> OnWaveSpawned;
        public event EventHandler<WaveDefeatedEventArgs> OnWaveDefeated;
        public event EventHandler<WavePartSpawnedEventArgs> OnWavePartSpawned;
        public event EventHandler<OrxGroupSpawnedEventArgs> OnOrxGroupSpawned;

        public delegate void WaveAddedEventHandler(Wave wave);
        public event WaveAddedEventHandler OnWaveAdded;

        public delegate void EntityDealingHitEventHandler();
        public event EntityDealingHitEventHandler OnEntityDealingHit;

        public delegate void BossCornerActionEventHandler(Corner corner);
        public event BossCornerActionEventHandler OnBossCornerReserve;

        public event BossCornerActionEventHandler OnBossCornerRelease;

        public delegate void PathNotFoundEventHandler(IFlowField flowField);
        public event PathNotFoundEventHandler OnPathNotFound;

        /// <summary>
        /// Still raised by DayStarted and NightStarted together with the base Invoke call, so
        /// subscribers keep receiving them but get obsolete warnings when compiling.
        /// </summary>
        [Obsolete] public event EventHandler OnDayStarted;
        [Obsolete] public event EventHandler OnNightStarted;
        public event EventHandler OnCorruptionIncrementUpdated;
        public event EventHandler<CardPlayedEventArgs> OnOrxCardPlayed;

        public event EventHandler<InGameEventAppearedEventArgs> OnInGameEventAppeared;
        public event EventHandler<CurrencyStorageAddedEventArgs> OnCurrencyStorageAdded;
        public event EventHandler<InfluenceZoneUpdatedEventArgs> OnInfluenceZoneUpdated;
        public event EventHandler<EntityDamagedEventArgs> OnEntityDamaged;

        public event EventHandler<BuildingActivatedEventArgs> OnBuildingActivated;
        public event EventHandler<BuildingActivatedEventArgs> OnBuildingDeactivated;

        public event EventHandler<UnitKilledEventArgs> OnWarriorKilled;
        public event EventHandler<UnitKilledEventArgs> OnOrxKilled;
        public event EventHandler<CommanderReturnEventArgs> OnCommanderReturn;


        public event EventHandler<EventArgs> OnAdviserChosen;

        public event EventHandler<DamageEffectActivatedEventArgs> OnDamageEffectActivated;


        // PROCESS EVENT MESSAGES WHEN GAME IS INITIALIZING

        public void SendInitialMessages()
        {
            // The flag must be cleared before the loops. Each replay calls the public method
            // again, and while still muted that method would add the item back into the list being
            // enumerated. Changing a List during foreach throws InvalidOperationException.
            _isInitialMute = false;

            // Replay order is roads, castle parts, road parts, towers, castles, buildings, then
            // tiles. Listeners see that order whatever order the items arrived in. For example, a
            // tower stored before a road is still announced after it.
            foreach (Road road in _initialRoads)
            {
                RoadAdded(road);
            }
            // Each list is cleared right after its replay, so a second call to SendInitialMessages
            // sends nothing.
            _initialRoads.Clear();

            foreach (CastlePart castlePart in _initialCastleParts)
            {
                CastlePartAdded(castlePart);
            }
            _initialCastleParts.Clear();

            foreach (RoadPart roadPart in _initialRoadParts)
            {
                RoadPartAdded(roadPart);
            }
            _initialRoadParts.Clear();

            foreach (Tower tower in _initialTowers)
            {
                // Towers go straight to OnTowerAdded instead of through TowerAdded. With the flag
                // already false, the result is the same.
                OnTowerAdded?.Invoke(tower);
            }
            _initialTowers.Clear();

            // CastleAdded, CastlePartAdded and TileAdded are replayed without a messagePack, so
            // stored items go to the base Invoke at once even if a pack was passed while muted.
            foreach (Castle castle in _initialCastles)
            {
                CastleAdded(castle);
            }
            _initialCastles.Clear();

            foreach (ITileBuilding building in _initialBuildings)
            {
                BuildingAdded(building);
            }
            _initialBuildings.Clear();

            foreach (TileAddedEventArgs tileAddedEventArgs in _initialTileAddedEventArgs)
            {
                TileAdded(tileAddedEventArgs);
            }
            _initialTileAddedEventArgs.Clear();
        }

        /// <summary>
        /// The plain event fires first, then each IOnMissionInitConsumer in turn.
        /// </summary>
        public void MissionInitialised()
        {
            OnMissionInit?.Invoke(null, EventArgs.Empty);

            // ToList takes a snapshot of the matching consumers. A consumer that registers or
            // unregisters during a callback therefore does not change the set being looped over.
            // Every consumer loop below follows the same pattern.
            foreach (var consumer in Consumers.OfType<IOnMissionInitConsumer>().ToList())
            {
                consumer.OnMissionInit();
            }
        }
        public void WaveSpawning()
        {
            OnWaveSpawning?.Invoke(null, EventArgs.Empty);
        }

        public void WaveSpawned(Wave wave)
        {
            OnWaveSpawned?.Invoke(null, new WaveSpawnedEventArgs(wave));
        }

        /// <summary>
        /// Both channels are used. Event subscribers are notified before typed consumers.
        /// </summary>
        public void WavePartSpawned(WavePart model)
        {
            OnWavePartSpawned?.Invoke(null, new WavePartSpawnedEventArgs(model));

            foreach (var consumer in Consumers.OfType<IOnMissionWavePartSpawnedConsumer>().ToList())
            {
                consumer.OnMissionWavePartSpawned(model);
            }
        }

        public void WaveDefeated(Wave wave)
        {
            OnWaveDefeated?.Invoke(null, new WaveDefeatedEventArgs(wave));
        }

        /// <summary>
        /// Only typed consumers hear of a defeated wave part. There is no matching event or Invoke
        /// call.
        /// </summary>
        public void WavePartDefeated(WavePart wavePart)
        {
            foreach (var consumer in Consumers.OfType<IOnMissionWavePartDefeatedConsumer>().ToList())
            {
                consumer.OnWavePartDefeated(wavePart);
            }
        }

        public void VaultSpawned(Vault vault)
        {
            OnVaultSpawned?.Invoke(vault);
        }

        /// <summary>
        /// Consumers are notified first. The VaultOpenedEventArgs then goes through the inherited
        /// Invoke, so both paths fire for a single opening.
        /// </summary>
        public void VaultOpened(Vault vault)
        {
            foreach (var consumer in Consumers.OfType<IOnMissionVaultOpenedConsumer>().ToList())
            {
                consumer.OnMissionVaultOpened(vault);
            }

            Invoke(new VaultOpenedEventArgs(vault));
        }
        /// <summary>
        /// location is nullable and passed on as is. toDeck defaults to true when the caller omits
        /// it.
        /// </summary>
        public void CardAdded(Guid missionCardId, Point? location, bool toDeck = true)
        {
            OnCardAdded?.Invoke(null, new CardAddedEventArgs(missionCardId, location, toDeck));
        }
        /// <summary>
        /// Despite its On prefix, this is a sender. It calls OnCardRemove on each
        /// IOnMissionCardRemovedConsumer and carries no card data.
        /// </summary>
        public void OnCardRemoved()
        {
            foreach (var consumer in Consumers.OfType<IOnMissionCardRemovedConsumer>().ToList())
            {
                consumer.OnCardRemove();
            }
        }
        public void Redrawn(List<Guid> staticCardIds)
        {
            foreach (var consumer in Consumers.OfType<IOnMissionRedrawnConsumer>().ToList())
            {
                consumer.OnMissionRedraw(staticCardIds);
            }
        }
        public void BankCapacityChanged()
        {
            foreach (var consumer in Consumers.OfType<IOnMissionBankCapacityChangedConsumer>().ToList())
            {
                consumer.OnBankCapacityChanged();
            }
        }
        /// <summary>
        /// amountAdded is handed over unchanged in GoldChangedEventArgs, with no check on sign or
        /// range.
        /// </summary>
        public void GoldChanged(int amountAdded)
        {
            OnGoldChanged?.Invoke(null, new GoldChangedEventArgs(amountAdded));
        }
        /// <summary>
        /// While muted, the building is only stored and nothing is raised. SendInitialMessages
        /// later calls this method again to deliver it.
        /// </summary>
        public void BuildingAdded(ITileBuilding building)
        {
            if (_isInitialMute)
            {
                _initialBuildings.Add(building);
                return;
            }

            OnBuildingAdded?.Invoke(null, new BuildingAddedEventArgs(building));
        }
        public void TradingPostAdded(ITradingPost tradingPost)
        {
            OnTradingPostAdded?.Invoke(null, new TradingPostAddedEventArgs(tradingPost));
        }
        public void EntityDealingHit()
        {
            OnEntityDealingHit?.Invoke();
        }
        /// <summary>
        /// Raises the obsolete event and then sends DayStartedEventArgs.Empty through the base
        /// Invoke. NightStarted works the same way with its own args.
        /// </summary>
        public void DayStarted()
        {
            OnDayStarted?.Invoke(null, EventArgs.Empty);
            Invoke(DayStartedEventArgs.Empty);
        }
        public void NightStarted()
        {
            OnNightStarted?.Invoke(null, EventArgs.Empty);
            Invoke(NightStartedEventArgs.Empty);
        }
        /// <summary>
        /// Same mute pattern as BuildingAdded, but the stored tower is later delivered by invoking
        /// OnTowerAdded directly.
        /// </summary>
        public void TowerAdded(Tower tower)
        {
            if (_isInitialMute)
            {
                _initialTowers.Add(tower);
                return;
            }

            OnTowerAdded?.Invoke(tower);
        }
        /// <summary>
        /// Road parts stored while muted are replayed after castle parts and before towers.
        /// </summary>
        public void RoadPartAdded(RoadPart roadPart)
        {
            if (_isInitialMute)
            {
                _initialRoadParts.Add(roadPart);
                return;
            }

            OnRoadPartAdded?.Invoke(null, new RoadPartAddedEventArgs(roadPart));
        }
        /// <summary>
        /// Delivered through OnRoadCompleted. Roads are the first group replayed by
        /// SendInitialMessages.
        /// </summary>
        public void RoadAdded(Road road)
        {
            if (_isInitialMute)
            {
                _initialRoads.Add(road);
                return;
            }

            OnRoadCompleted?.Invoke(null, new RoadCompletedEventArgs(road));
        }
        /// <summary>
        /// While muted, the castle is stored and messagePack is ignored. Once unmuted, typed
        /// consumers are always notified immediately. The messagePack choice only decides whether
        /// the CastleAddedEventArgs is invoked now or added to the pack.
        /// </summary>
        public void CastleAdded(Castle castle, List<IMissionEventArgs> messagePack = null)
        {
            if (_isInitialMute)
            {
                _initialCastles.Add(castle);
                return;
            }

            foreach (var consumer in Consumers.OfType<IOnMissionCastleAddedConsumer>().ToList())
            {
                consumer.OnMissionCastleAdded(castle);
            }

            CastleAddedEventArgs castleAddedEventArgs = new CastleAddedEventArgs(castle);
            // With no pack the args are invoked at once. With a pack they are only appended, and
            // this method does not send the pack itself.
            if (messagePack == null)
            {
                Invoke(castleAddedEventArgs);
                return;
            }
            
            messagePack.Add(castleAddedEventArgs);
        }
        /// <summary>
        /// Passes the merged castle and the ids of the castles that were combined into it. Only
        /// typed consumers are told.
        /// </summary>
        public void CastlesUnited(Castle newCastle, Guid[] castleIds)
        {
            foreach (var consumer in Consumers.OfType<IOnMissionCastlesUnitedConsumer>().ToList())
            {
                consumer.OnMissionCastlesUnited(newCastle, castleIds);
            }
        }
        public void HandCardCountChanged()
        {
            OnHandCardCountChanged?.Invoke(null, EventArgs.Empty);
        }
        public void CampAdded(ICamp camp)
        {
            OnCampAdded?.Invoke(null, new CampAddedEventArgs(camp));
        }
        public void CampMoved(IMovableCamp camp)
        {
            OnCampMoved?.Invoke(null, new CampMovedEventArgs(camp));
        }
        public void CampRemoved(ICamp camp)
        {
            OnCampRemoved?.Invoke(null, new CampRemovedEventArgs(camp));
        }
        /// <summary>
        /// Only the camp id is passed, unlike CampAdded, CampMoved and CampRemoved, which pass the
        /// camp object through events.
        /// </summary>
        public void CampStacked(Guid campId)
        {
            foreach (var consumer in Consumers.OfType<IOnMissionCampStackedConsumer>().ToList())
            {
                consumer.OnCampStacked(campId);
            }
        }
        public void CardPlayed(MissionCard missionCard, IEntity spellTarget)
        {
            OnCardPlayed?.Invoke(null, new CardPlayedEventArgs(missionCard, spellTarget));
        }
        /// <summary>
        /// Discards reach typed consumers only. Played cards go through OnCardPlayed instead.
        /// </summary>
        public void CardDiscarded(Guid missionCardId)
        {
            foreach (var consumer in Consumers.OfType<IOnMissionCardDiscardedConsumer>().ToList())
            {
                consumer.OnMissionCardDiscarded(missionCardId);
            }
        }
        public void OnMissionCardModelChanged()
        {
            foreach (var consumer in Consumers.OfType<IOnMissionCardModelChangedConsumer>().ToList())
            {
                consumer.OnMissionCardModelChanged();
            }
        }
        /// <summary>
        /// The main location and the alternativeLocations array go to consumers unchanged. A null
        /// array is not checked here.
        /// </summary>
        public void GoldGeneratorAdded(IGoldGeneratorWithLocation goldGenerator, Point location, Point[] alternativeLocations)
        {
            foreach (var consumer in Consumers.OfType<IOnMissionGoldGeneratorAddedConsumer>().ToList())
            {
                consumer.OnGoldGeneratorAdded(goldGenerator, location, alternativeLocations);
            }
        }

        public void GoldGeneratorPayGold(IGoldGeneratorWithLocation goldGenerator)
        {
            OnGoldGeneratorPayGold?.Invoke(goldGenerator);
        }

        public void GoldGeneratorChanged(IGoldGeneratorWithLocation goldGenerator)
        {
            foreach (var consumer in Consumers.OfType<IOnMissionGoldGeneratorChangedConsumer>().ToList())
            {
                consumer.OnGoldGeneratorChanged(goldGenerator);
            }
        }
        /// <summary>
        /// timeDelta is forwarded as given. Its units and sign meaning are up to the consumers.
        /// </summary>
        public void WaveSpawnTimeChanged(int timeDelta)
        {
            foreach (var consumer in Consumers.OfType<IOnMissionWaveSpawnTimeChangedConsumer>().ToList())
            {
                consumer.OnWaveSpawnTimeChanged(timeDelta);
            }
        }

        /// <summary>
        /// The mute check comes before the messagePack check, so a tile added while muted is stored
        /// and later invoked directly on replay. No typed consumer is notified for tiles, unlike
        /// castles and castle parts.
        /// </summary>
        public void TileAdded(TileAddedEventArgs tileAddedEventArgs, List<IMissionEventArgs> messagePack = null)
        {
            if (_isInitialMute)
            {
                _initialTileAddedEventArgs.Add(tileAddedEventArgs);
                return;
            }

            if (messagePack != null)
            {
                messagePack.Add(tileAddedEventArgs);
                return;
            }

            Invoke(tileAddedEventArgs);
        }
        /// <summary>
        /// Adds and updates of a status go to typed consumers. Removal, in StatusRemoved, goes
        /// through the OnStatusRemoved event instead.
        /// </summary>
        public void StatusAdded(Status status)
        {
            foreach (var consumer in Consumers.OfType<IOnMissionStatusAddedConsumer>().ToList())
            {
                consumer.OnStatusAdded(status);
            }
        }
        public void StatusUpdated(Status status)
        {
            foreach (var consumer in Consumers.OfType<IOnMissionStatusUpdatedConsumer>().ToList())
            {
                consumer.OnStatusUpdated(status);
            }
        }

        public void StatusRemoved(Status status)
        {
            OnStatusRemoved?.Invoke(null, new StatusRemovedEventArgs(status));
        }
        /// <summary>
        /// The item is identified only by its string code. ItemRemoved uses the same form.
        /// </summary>
        public void ItemAdded(string itemCode)
        {
            foreach (var consumer in Consumers.OfType<IOnMissionItemAddedConsumer>().ToList())
            {
                consumer.OnItemAdded(itemCode);
            }
        }
        public void ItemRemoved(string itemCode)
        {
            foreach (var consumer in Consumers.OfType<IOnMissionItemRemovedConsumer>().ToList())
            {
                consumer.OnItemRemoved(itemCode);
            }
        }
        public void GoldTick()
        {
            OnGoldTick?.Invoke();
        }
        public void GoldGeneratorDestroyed(Guid id)
        {
            OnGoldGeneratorDestroyed?.Invoke(null, new GoldGeneratorDestroyedEventArgs(id));
        }
        /// <summary>
        /// difference is a change in the number of redraws, not the new total, and is forwarded
        /// unchanged.
        /// </summary>
        public void RedrawsLeftChanged(int difference)
        {
            foreach (var consumer in Consumers.OfType<IOnMissionRedrawsLeftChangedConsumer>().ToList())
            {
                consumer.OnRedrawsLeftChanged(difference);
            }
        }
        /// <summary>
        /// Consumers hear first, then LocationBlockedEventArgs is sent through the base Invoke.
        /// LocationUnblocked only notifies consumers and sends no args object.
        /// </summary>
        public void LocationBlocked(Point location)
        {
            foreach (var consumer in Consumers.OfType<IOnMissionLocationBlockedConsumer>().ToList())
            {
                consumer.OnLocationBlocked(location);
            }

            Invoke(new LocationBlockedEventArgs(location));
        }
        public void LocationUnblocked(Point location)
        {
            foreach (var consumer in Consumers.OfType<IOnMissionLocationUnblockedConsumer>().ToList())
            {
                consumer.OnLocationUnblocked(location);
            }
        }
        public void TileSoilAdded(TileSoil tileSoil)
        {
            OnTileSoilAdded?.Invoke(tileSoil);
        }
        /// <summary>
        /// Same flow as CastleAdded. While muted, the local function stores the part and returns.
        /// Otherwise typed consumers are notified, and then the args are invoked or added to
        /// messagePack.
        /// </summary>
        public void CastlePartAdded(CastlePart castlePart, List<IMissionEventArgs> messagePack = null)
        {
            if (_isInitialMute)
            {
                _initialCastlePartsAdd();
                return;
            }
            
            // A local function that captures castlePart. Being declared after the early return
            // does not matter, because local functions can be called from anywhere in their
            // enclosing method.
            void _initialCastlePartsAdd()
            {
                _initialCastleParts.Add(castlePart);
            }

            foreach (var consumer in Consumers.OfType<IOnMissionOnCastlePartAddedConsumer>().ToList())
            {
                consumer.OnCastlePartAdded(castlePart);
            }

            CastlePartAddedEventArgs castlePartAddedEventArgs = new CastlePartAddedEventArgs(castlePart);
            if (messagePack == null)
            {
                Invoke(castlePartAddedEventArgs);
                return;
            }
            
            messagePack.Add(castlePartAddedEventArgs);
        }
        public void WavePartUnfogged()
        {
            OnWavePartUnfogged?.Invoke(null, EventArgs.Empty);
        }
        public void LocationUnfogged(Point location)
        {
            // No null-conditional is needed here: the get-only property is created when the object
            // is constructed, so it is never null.
            LocationUnfoggedEventHandler.Invoke(new LocationUnfoggedEventArgs(location));
        }
        public void LocationFogged(Point location)
        {
            OnLocationFogged?.Invoke(location);
        }
        /// <summary>
        /// The zone set, summon count and trigger location are wrapped in TriggerBarracksEventArgs
        /// for OnTriggerBarracks subscribers.
        /// </summary>
        public void TriggerBarracks(HashSet<Point> zone, int summonCount, Point triggerBuildingLocation)
        {
            OnTriggerBarracks?.Invoke(null, new TriggerBarracksEventArgs(zone, summonCount, triggerBuildingLocation));
        }
        public void UnitSpawned(IUnit unit)
        {
            OnUnitSpawned?.Invoke(unit);
        }
        public void BossAwakened()
        {
            OnBossAwakened?.Invoke();
        }
        /// <summary>
        /// The whole spawned array is passed in one call, not one call per unit.
        /// </summary>
        public void BossUnitsSpawned(IOrxUnit[] unit)
        {
            OnBossUnitsSpawned?.Invoke(unit);
        }
        public void BossDefeated()
        {
            OnBossDefeated?.Invoke();
        }
        public void WaveAdded(Wave wave)
        {
            OnWaveAdded?.Invoke(wave);
        }
        /// <summary>
        /// Reserve and release share the BossCornerActionEventHandler delegate type but are
        /// separate events.
        /// </summary>
        public void BossCornerReserved(Corner corner)
        {
            OnBossCornerReserve?.Invoke(corner);
        }
        public void BossCornerReleased(Corner corner)
        {
            OnBossCornerRelease?.Invoke(corner);
        }
        /// <summary>
        /// Hands subscribers the flow field for which no path was found.
        /// </summary>
        public void PathNotFound(IFlowField flowField)
        {
            OnPathNotFound?.Invoke(flowField);
        }
        public void CorruptionIncrementUpdated()
        {
            OnCorruptionIncrementUpdated?.Invoke(null, EventArgs.Empty);
        }
        /// <summary>
        /// location is a UnityEngine Vector2 rather than the grid Point used by the other location
        /// events.
        /// </summary>
        public void OrxGroupSpawned(IOrxUnit[] newUnits, Vector2 location)
        {
            OnOrxGroupSpawned?.Invoke(null, new OrxGroupSpawnedEventArgs(newUnits, location));
        }
        public void OrxCardPlayed(MissionCard card)
        {
            // Reuses CardPlayedEventArgs with a null spell target, on an event separate from
            // OnCardPlayed.
            OnOrxCardPlayed?.Invoke(null, new CardPlayedEventArgs(card, null));
        }
        public void InGameEventAppeared(InGameEventCode inGameEventCode, IInGameEventParameters parameters)
        {
            OnInGameEventAppeared?.Invoke(null, new InGameEventAppearedEventArgs(inGameEventCode, parameters));
        }
        public void ChainHitActivated(IEntity caller, IChainHit chainHit)
        {
            OnChainHitActivated?.Invoke(null, new ChainHitEventArgs(caller, chainHit));
        }
        public void CurrencyStorageAdded(CurrencyStorage currencyStorage, Guid buildingId, Point location)
        {
            OnCurrencyStorageAdded?.Invoke(null, new CurrencyStorageAddedEventArgs(currencyStorage, buildingId, location));
        }
        /// <summary>
        /// The flag tells subscribers whether the number of influence zones changed, not only their
        /// shape.
        /// </summary>
        public void InfluenceZoneUpdated(bool numberOfZonesIsChanged)
        {
            OnInfluenceZoneUpdated?.Invoke(null, new InfluenceZoneUpdatedEventArgs(numberOfZonesIsChanged));
        }
        /// <summary>
        /// Unlike the other events, which send a null sender, this one passes the damaged target as
        /// the sender. The caller builds the args object.
        /// </summary>
        public void EntityDamaged(IAttackTarget target, EntityDamagedEventArgs damage)
        {
            OnEntityDamaged?.Invoke(target, damage);
        }
        public void BuildingPluginActivated(IBuilding building)
        {
            OnBuildingActivated?.Invoke(null, new BuildingActivatedEventArgs(building));
        }
        /// <summary>
        /// Deactivation reuses BuildingActivatedEventArgs, so subscribers tell activation from
        /// deactivation only by which event fired.
        /// </summary>
        public void BuildingPluginDeactivated(IBuilding building)
        {
            OnBuildingDeactivated?.Invoke(null, new BuildingActivatedEventArgs(building));
        }
        /// <summary>
        /// Orx kills and warrior kills share UnitKilledEventArgs and are told apart by event. Both
        /// killer and victim are passed as IDamageSource.
        /// </summary>
        public void OrxUnitDestroyed(IDamageSource murderer, IDamageSource victim)
        {
            OnOrxKilled?.Invoke(null, new UnitKilledEventArgs(murderer, victim));
        }
        public void WarriorDestroyed(IDamageSource murderer, IDamageSource victim)
        {
            OnWarriorKilled?.Invoke(null, new UnitKilledEventArgs(murderer, victim));
        }
        /// <summary>
        /// The commander is identified by its card code string plus the grid location.
        /// </summary>
        public void CommanderReturn(string commanderCardCode, Point location)
        {
            OnCommanderReturn?.Invoke(null, new CommanderReturnEventArgs(commanderCardCode, location));
        }
        public void GoldPerTickChanged()
        {
            OnGoldPerTickChanged?.Invoke(null, EventArgs.Empty);
        }

        public void AdviserChosen()
        {
            OnAdviserChosen?.Invoke(null, EventArgs.Empty);
        }
        public void ActivateDamageEffect(IDamageEffect damageEffect)
        {
            OnDamageEffectActivated?.Invoke(null, new DamageEffectActivatedEventArgs(damageEffect));
        }

        /// <summary>
        /// The base cache is reset first, then each of the five handlers. The initial holding lists
        /// and the mute flag are left as they are.
        /// </summary>
        public override void ResetCache()
        {
            base.ResetCache();
            LocationUnfoggedEventHandler.ResetCache();
            ObstacleCellAddedEventHandler.ResetCache();
            ObstacleCellRemovedEventHandler.ResetCache();
            AntiDecorationAddedEventHandler.ResetCache();
            AntiDecorationRemovedEventHandler.ResetCache();
        }

        /// <summary>
        /// Checks the public field for null and invokes it with a null sender and EventArgs.Empty.
        /// </summary>
        public void DamageTickEnded()
        {
            OnDamageTickEnded?.Invoke(null, EventArgs.Empty);
        }
    }
}
