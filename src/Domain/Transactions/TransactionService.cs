/*
 * Runs a transaction and everything it queues until the queue is empty, then publishes the
 * collected mission messages in one batch. It builds one Context from its constructor arguments
 * and passes it, along with the caller's transaction context, the shared outbox and the queue, to
 * each TryProcess call. A transaction that returns false is retried after the transactions queued
 * ahead of it. This lets a transaction enqueue its dependencies and wait for them.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Observers;
using Orx.Core.Domain.Plugins;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Services.Plugins;
using Orx.Core.GameData;

namespace Orx.Core.Domain.Transactions
{
  public class TransactionService : ITransactionService
  {
    private readonly MissionMessenger _missionMessenger;
    private readonly IContext _context;

    /// <summary>
    /// Static, so the queue and outbox are shared by every TransactionService instance rather than
    /// kept per service.
    /// </summary>
    private static readonly Queue<ITransaction> _transactionsQueue = new Queue<ITransaction>();
    private static readonly List<IMissionEventArgs> _messageOutbox = new List<IMissionEventArgs>();

    public TransactionService(MissionMessenger missionMessenger,
      IGameDataManager gameDataManager,
      BuildingService buildingService,
      IMissionDataManager missionDataManager,
      ObstacleObserver obstacleObserver,
      MissionStatisticService missionStatisticService,
      IPerkService perkService,
      IDamageForwardService damageForwardService,
      ChainHitService chainHitService,
      IAntiDecorationObserver antiDecorationObserver,
      ITargetObserver targetObserver,
      AreaEffectObserver areaEffectObserver,
      GoldService goldService,
      ReserveLocationService reserveLocationService,
      IVillageService villageService,
      CastleService castleService,
      TileService tileService,
      BlockedLocationService blockedLocationService,
      IPlayerDeckService playerDeckService,
      SoilService soilService,
      WaveService waveService,
      ItemService itemService,
      StatusObserver statusObserver,
      MissionInGameEventService missionInGameEventService,
      ArtifactService artifactService,
      IWonderService wonderService,
      CampaignService campaignService,
      IPluginService pluginService,
      FortificationService fortificationService,
      OrxDeckService orxDeckService,
      RedrawService redrawService,
      IQuestObserver questObserver,
      TowerPlaceholderService towerPlaceholderService,
      ITickObserver tickObserver,
      IBuffFactory buffFactory,
      IBuffService buffService,
      RevealObserver revealObserver,
      INeuroObserver neuroObserver,
      CastleNameService castleNameService,
      WarriorService warriorService,
      PathService pathService,
      UnitFactory unitFactory,
      TrainingCampObserver trainingCampObserver,
      MotivationObserver motivationObserver,
      FightClubService fightClubService,
      MissionService missionService,
      IDeathObserver deathObserver,
      OrxService orxService,
      ISilverAbacusService silverAbacusService,
      DamageService damageService,
      PluginFactory pluginFactory,
      ICircleService circleService,
      IRelicSlotObserver relicSlotObserver,
      IContractService contractService,
      INomadLandService nomadLandService,
      BorealNameService borealNameService)
    {
      _missionMessenger = missionMessenger;
      _context = new Context(gameDataManager, missionMessenger, missionDataManager, buildingService,
        obstacleObserver, missionStatisticService, perkService, damageForwardService, chainHitService,
        antiDecorationObserver, targetObserver, areaEffectObserver, goldService, reserveLocationService,
        villageService, castleService, tileService, blockedLocationService, playerDeckService, soilService,
        waveService, itemService, statusObserver, missionInGameEventService, artifactService, wonderService,
        campaignService, pluginService, fortificationService, orxDeckService, redrawService, questObserver,
        towerPlaceholderService, tickObserver, buffFactory, buffService, revealObserver, neuroObserver,
        castleNameService, warriorService, pathService, unitFactory, trainingCampObserver, motivationObserver,
        fightClubService, missionService, deathObserver, orxService, silverAbacusService, damageService,
        pluginFactory, circleService, relicSlotObserver, contractService, nomadLandService, borealNameService);
    }

    /// <summary>
    /// The same transactionContext is passed to the first transaction and to every transaction it
    /// queues.
    /// </summary>
    public void Process(ITransaction transaction, ITransactionContext transactionContext = null)
    {
      // An initial failure is queued without the empty-queue check, so the transaction gets one
      // retry in the loop before any exception.
      if (!transaction.TryProcess(_context, transactionContext, _messageOutbox, _transactionsQueue))
        _transactionsQueue.Enqueue(transaction);

      while (_transactionsQueue.Count > 0)
      {
        var transactionInQueue = _transactionsQueue.Dequeue();
        // Example: A enqueues B and returns false, so A goes behind B. B runs, and then A is
        // retried.
        if (!transactionInQueue.TryProcess(_context, transactionContext, _messageOutbox, _transactionsQueue))
        {
          // If a transaction fails and nothing else is queued, no other transaction can change its
          // outcome, so processing stops with an exception instead of retrying forever.
          if (_transactionsQueue.Count == 0)
            throw new ApplicationException("TransactionService - Process: Unable to process transaction " + transactionInQueue.GetType().Name + ". No dependent transactions!");
          _transactionsQueue.Enqueue(transactionInQueue);
        }
      }

      // Messages are published only after the whole queue has drained, then cleared so the next
      // Process call starts with an empty outbox.
      _missionMessenger.Invoke(_messageOutbox);
      _messageOutbox.Clear();
    }
  }
}
