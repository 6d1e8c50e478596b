/*
 * Defines the mission transaction model. IContext bundles the mission services, observers and
 * factories a transaction can reach. ITransactionContext carries the mission card that was played.
 * ITransaction processes itself against both contexts: it appends result events to a shared
 * message pack and can enqueue new transactions on a shared queue, so one processing pass can lead
 * to further transactions. IsFinished tells the caller whether the transaction has completed.
 */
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
    /// <summary>
    /// Mission's transaction context interface
    /// </summary>
    public interface IContext
    {
        /// <summary>
        /// Members mix interfaces with concrete classes such as BuildingService, GoldService and
        /// UnitFactory. An IContext test double therefore has to build those concrete types,
        /// because only the interface-typed members can be swapped for fakes.
        /// </summary>
        IGameDataManager GameDataManager { get; }
        MissionMessenger MissionMessenger { get; }
        IMissionDataManager MissionDataManager { get; }
        BuildingService BuildingService { get; }
        IObstacleObserver ObstacleObserver { get; }
        MissionStatisticService MissionStatisticService { get; }
        IPerkService PerkService { get; }
        IDamageForwardService DamageForwardService { get; }
        ChainHitService ChainHitService { get; }
        IAntiDecorationObserver AntiDecorationObserver { get; }
        ITargetObserver TargetObserver { get; }
        AreaEffectObserver AreaEffectObserver { get; }
        GoldService GoldService { get; }
        ReserveLocationService ReserveLocationService { get; }
        IVillageService VillageService { get; }
        CastleService CastleService { get; }
        TileService TileService { get; }
        BlockedLocationService BlockedLocationService { get; }
        IPlayerDeckService PlayerDeckService { get; }
        SoilService SoilService { get; }
        WaveService WaveService { get; }
        ItemService ItemService { get; }
        StatusObserver StatusObserver { get; }
        MissionInGameEventService MissionInGameEventService { get; }
        ArtifactService ArtifactService { get; }
        IWonderService WonderService { get; }
        /// <summary>
        /// Typed as the concrete CampaignService rather than ICampaignService, so any IContext
        /// implementation must supply that exact class.
        /// </summary>
        CampaignService CampaignService { get; }
        IPluginService PluginService { get; }
        FortificationService FortificationService { get; }
        OrxDeckService OrxDeckService { get; }
        RedrawService RedrawService { get; }
        IQuestObserver QuestObserver { get; }
        TowerPlaceholderService TowerPlaceholderService { get; }
        ITickObserver TickObserver { get; }
        IBuffFactory BuffFactory { get; }
        IBuffService BuffService { get; }
        RevealObserver RevealObserver { get; }
        INeuroObserver NeuroObserver { get; }
        CastleNameService CastleNameService { get; }
        BorealNameService BorealNameService { get; }
        WarriorService WarriorService { get; }
        PathService PathService { get; }
        UnitFactory UnitFactory { get; }
        TrainingCampObserver TrainingCampObserver { get; }
        MotivationObserver MotivationObserver { get; }
        FightClubService FightClubService { get; }
        MissionService MissionService { get; }
        IDeathObserver DeathObserver { get; }
        OrxService OrxService { get; }
        ISilverAbacusService SilverAbacusService { get; }
        DamageService DamageService { get; }
        ICircleService CircleService { get; }
        PluginFactory PluginFactory { get; }
        IRelicSlotObserver RelicSlotObserver { get; }
        IContractService ContractService { get; }
        INomadLandService NomadLandService { get; }
    }
    
    /// <summary>
    /// Mission's transaction context interface
    /// </summary>
    public interface ITransactionContext
    {
        /// <summary>
        /// ITransactionService.Process takes the transaction context as optional with a null
        /// default. Code that handles transactions should therefore expect this context, and so the
        /// played card, to be absent.
        /// </summary>
        MissionCard MissionCardPlayed { get; }
    }

    /// <summary>
    /// Transaction interface
    /// </summary>
    public interface ITransaction
    {
        /// <summary>
        /// IsFinished flag
        /// </summary>
        bool IsFinished { get; }
        
        /// <summary>
        /// Try process transaction
        /// </summary>
        /// <param name="context">Transaction context</param>
        /// <param name="transactionContext">Transaction context</param>
        /// <param name="messagePack">Transactions result message pack</param>
        /// <param name="transactionsQueue">New processing transactions queue</param>
        /// <returns>True if transaction was processed</returns>
        bool TryProcess(IContext context, ITransactionContext transactionContext, List<IMissionEventArgs> messagePack, Queue<ITransaction> transactionsQueue);
    }
}
