/*
 * Groups a coded array of vault spawn points. Validate is empty, so nothing checks the points.
 */
using System;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class VaultSpawnPointCollectionModel : IEntityModel, IEntityModel<string>
    {
        public string Code { get; set; }
        public VaultSpawnPointModel[] SpawnPoints { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
        }
    }
}
