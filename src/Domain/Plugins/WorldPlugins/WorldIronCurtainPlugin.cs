/*
 * Every Nth night, counted across the whole campaign, gives the player's structures a configured
 * buff. The constructor parses N and the buff code and builds one PerkBuffData for all recipients.
 * It also snapshots the campaign's night count and registers for NightStarted. Each NightStarted
 * bumps a mission-local counter. When the snapshot plus the local count is a multiple of N, the
 * buff goes to buildings, castle buildings, boreal camp units, warrior camps and castles. Disposed
 * unregisters.
 */
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Plugins.WorldPlugins
{
    public class WorldIronCurtainPlugin : BaseEntity, IPlugin, IMissionEventConsumer<NightStartedEventArgs>
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly IMissionDataManager _missionDataManager;
        private readonly CastleService _castleService;
        private readonly WarriorService _warriorService;
        private readonly PerkBuffData _buffDataToAdd;
        private readonly int _divisibleNightCountToAddBuff;
        /// <summary>
        /// Read once at construction, so nights in this mission are counted only through the local
        /// counter.
        /// </summary>
        private readonly int _nightsEncounteredInCampaign;

        private int _nightsEncounteredInMission;

        public WorldIronCurtainPlugin(PluginModel pluginModel, MissionMessenger missionMessenger,
            IGameDataManager gameDataManager, IMissionDataManager missionDataManager, ICampaignService campaignService,
            CastleService castleService, WarriorService warriorService)
        {
            _missionMessenger = missionMessenger;
            _missionDataManager = missionDataManager;
            _castleService = castleService;
            _warriorService = warriorService;

            _divisibleNightCountToAddBuff = int.Parse(pluginModel.Settings["DivisibleNightCountToAddBuff"]);
            string buffToAddCode = pluginModel.Settings["BuffCodeToAdd"];
            BuffModel buff = gameDataManager.Buffs.GetItem(buffToAddCode);
            _buffDataToAdd = new PerkBuffData(buff);

            _nightsEncounteredInCampaign = campaignService.Campaign.Statistic.NightsEncountered;

            missionMessenger.Register(MissionEvent.NightStarted, this);
        }
        
        public void Consume(NightStartedEventArgs eventArgs)
        {
            // Incremented before the check, so the night that just started is included in the sum.
            _nightsEncounteredInMission++;

            if (CanAddBuff())
            {
                AddBuffToPlayerEntities();
            }
        }

        /// <summary>
        /// Each recipient type is walked from its own collection, and the same PerkBuffData
        /// instance is passed to every AddBuff call.
        /// </summary>
        private void AddBuffToPlayerEntities()
        {
            foreach (Building building in _missionDataManager.Buildings.Values)
            {
                building.AddBuff(_buffDataToAdd);
            }
            foreach (BuildingCastle buildingCastle in _missionDataManager.BuildingCastles.Values)
            {
                buildingCastle.AddBuff(_buffDataToAdd);
            }
            foreach (IBorealCamp borealCamp in _warriorService.BorealCamps.Values)
            {
                borealCamp.Unit.AddBuff(_buffDataToAdd);
            }
            foreach (IWarriorCamp camp in _missionDataManager.Camps.Values)
            {
                camp.AddBuff(_buffDataToAdd);
            }
            foreach (Castle castle in _castleService.Castles.Values)
            {
                castle.AddBuff(_buffDataToAdd);
            }
        }

        private bool CanAddBuff()
        {
            // E.g. with 4 campaign nights and N = 3, the first mission night gives 5, so no buff,
            // and the second gives 6, so the buff is applied.
            return (_nightsEncounteredInCampaign + _nightsEncounteredInMission) % _divisibleNightCountToAddBuff == 0;
        }

        protected override void Disposed()
        {
            base.Disposed();
            _missionMessenger.Remove(MissionEvent.NightStarted, this);
        }
    }
}
