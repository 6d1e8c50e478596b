/*
 * Creates a warrior or illusionary camp at a location, stores it in mission data under its id,
 * announces it, and advances build-camps quests. The two public constructors choose between a
 * summon at a specific cell (count fixed at 1) and a counted spawn with no cell; both feed the
 * private constructor. The location is expected to be reserved already, as PlayCampCardTransaction
 * does, and the reservation is released just before the camp is built. Camp exposes the created
 * camp once processing succeeds and stays null before that or when the release fails.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Camps.Data;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Plugins.BuildingPlugins;
using Orx.Core.Domain.Quests;
using Orx.Core.Domain.Transactions.Villages;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.Utils;

namespace Orx.Core.Domain.Transactions.Camps
{
    internal class CreateCampTransaction : BaseTransaction
    {
        private readonly Point _location;
        private readonly ICampData _campData;
        private readonly int _count;
        /// <summary>
        /// A null value means a counted spawn, and a value means a summon at that cell.
        /// </summary>
        private readonly Cell? _summonCell;

        private IWarriorCamp _camp;
        public IWarriorCamp Camp => _camp;

        /// <summary>
        /// A summon always creates a single warrior.
        /// </summary>
        public CreateCampTransaction(Point location, ICampData campData, Cell summonCell)
            : this(location, campData, 1, summonCell)
        {
        }
        
        public CreateCampTransaction(Point location, ICampData campData, int count)
            : this(location, campData, count, null)
        {
        }
        
        private CreateCampTransaction(Point location, ICampData campData, int count, Cell? summonCell)
        {
            _location = location;
            _campData = campData;
            _count = count;
            _summonCell = summonCell;
        }
        
        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext,
            Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            // If the reservation cannot be released, the error is logged and true is still
            // returned, so no camp is created, no quest advances, and Camp stays null.
            if (!context.WarriorService.TryReleaseLocationForCamp(_location))
            {
                UnityConsole.LogError($"CreateCampTransactionInner - TryProcessInner: Reserve location {_location} for camp spawn!");
                return true;
            }

            _camp = CreateCamp(context);
            context.MissionDataManager.Camps.Add(_camp.Id, _camp);
            // The camp is stored in mission data before the messenger announces it, so listeners
            // can already find it by id.
            context.MissionMessenger.CampAdded(_camp);

            ProcessQuests(transactionsQueue, context.QuestObserver.BuildCampsQuests);

            return true;
        }

        private IWarriorCamp CreateCamp(IContext context)
        {
            IWarriorCamp camp;
            
            switch (_campData.CampType)
            {
                case CampType.Warrior:
                    // Warrior camps use the cell overload of the Camp constructor when a summon
                    // cell is set and the count overload otherwise.
                    if (_summonCell.HasValue)
                    {
                        camp = new Camp(_location, _campData, _summonCell.Value, context.MissionMessenger, context.GameDataManager, context.PathService,
                            context.AreaEffectObserver, context.GoldService, context.PerkService, context.MissionDataManager, context.SoilService,
                            context.ReserveLocationService, context.UnitFactory, context.ItemService, context.TickObserver, context.BuffFactory, context.AntiDecorationObserver, context.BuffService, context.TrainingCampObserver, context.MotivationObserver, context.NeuroObserver, context.FightClubService);
                    }
                    else
                    {
                        camp = new Camp(_location, _campData, _count, context.MissionMessenger, context.GameDataManager, context.PathService, 
                            context.AreaEffectObserver, context.GoldService, context.PerkService, context.MissionDataManager, context.SoilService, 
                            context.ReserveLocationService, context.UnitFactory, context.ItemService, context.TickObserver, context.BuffFactory, context.AntiDecorationObserver, context.BuffService, context.TrainingCampObserver, context.NeuroObserver, context.MotivationObserver, context.FightClubService);
                    }

                    break;
                // Both illusionary types build an IllusionaryCamp from the count, and any summon
                // cell is ignored for them.
                case CampType.Illusionary:
                case CampType.IllusionaryBoreal:
                    camp = new IllusionaryCamp(_location, _campData, _count, context.MissionMessenger, context.GameDataManager, context.PathService, context.GoldService, 
                        context.MissionDataManager, context.SoilService, context.ReserveLocationService, context.UnitFactory);
                    
                    break;
                // Boreal and any unlisted type throw; boreal camps are built by
                // CreateBorealCampTransaction instead.
                case CampType.Boreal:
                default:
                    throw new ArgumentOutOfRangeException($"Only camps of type {CampType.Warrior}, {CampType.Illusionary}, {CampType.IllusionaryBoreal} can be created by spawn camp card!");
            }

            return camp;
        }

        /// <summary>
        /// The quest count is read once, and each finished quest line owned by a village queues one
        /// conversion.
        /// </summary>
        private static void ProcessQuests(Queue<ITransaction> transactionsQueue, List<BuildCampsQuest> quests)
        {
            for (int i = quests.Count, j = 0; j < i; j++)
            {
                var quest = quests[j];
                quest.OnMissionCampAdded();
                
                if (quest.QuestLine.State == QuestKeeperState.KeeperIsFinished)
                {
                    if (quest.QuestLine.EntityWithQuests is Village village)
                    {
                        transactionsQueue.Enqueue(new ConvertVillageToMainBuildingTransaction(village));
                    }
                }
            }
        }
    }
}
