/*
 * Creates every vault listed in the mission's spawn points during construction and keeps no state
 * of its own; all injected services are only passed through to each Vault. It replaces the mission
 * data's Vault map, builds each vault on a tile building with rotation 0, the spawn point's quest
 * code and settings, and announces it through VaultSpawned.
 */
using JetBrains.Annotations;
using Orx.Core.Common;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Observers;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Services
{
    public class VaultService
    {
        public VaultService([NotNull] MissionMessenger missionMessenger, IGameDataManager gameDataManager,
                            ObstacleObserver obstacleObserver, MissionStatisticService missionStatisticService,
                            IPlayerDeckService playerDeckService, IMissionDataManager missionDataManager,
                            CampaignService campaignService, IPerkService perkService,
                            IDamageForwardService damageForwardService, ChainHitService chainHitService,
                            IAntiDecorationObserver antiDecorationObserver, IQuestObserver questObserver,
                            ReserveLocationService reserveLocationService, IDeathObserver deathObserver)
        {
            // Keyed by spawn location, so two spawn points at one location make Add throw.
            missionDataManager.Vaults = new System.Collections.Generic.Dictionary<Point, Vault>();

            var vaultSpawnPoints = missionDataManager.Mission.VaultSpawnPoints;
            foreach (var vaultSpawnPoint in vaultSpawnPoints)
            {
                var tileBuilding = new TileBuilding(vaultSpawnPoint.BuildingCode, vaultSpawnPoint.BuildingPrefabCode, Rotation.Rotation0, null);
                var vault = new Vault(vaultSpawnPoint.Location, tileBuilding, vaultSpawnPoint.QuestCode, vaultSpawnPoint.VaultSettings,
                                      gameDataManager, obstacleObserver, missionStatisticService, playerDeckService, missionDataManager,
                                      missionMessenger, campaignService, perkService, damageForwardService, chainHitService, antiDecorationObserver,
                                      questObserver, reserveLocationService, deathObserver);
                missionDataManager.Vaults.Add(vaultSpawnPoint.Location, vault);
                // The vault is in the map before VaultSpawned is sent, so listeners can already
                // look it up by location.
                missionMessenger.VaultSpawned(vault);
            }
        }
    }
}
