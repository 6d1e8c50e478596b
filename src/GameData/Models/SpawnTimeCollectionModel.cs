/*
 * Holds a coded array of float spawn delays, in seconds.
 */
using System;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class SpawnTimeCollectionModel : IEntityModel, IEntityModel<string>
    {
        public string Code { get; set; }
        public float[] SpawnDelaySec { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
            // Validate always throws NotSupportedException, so any validation pass that reaches
            // this model ends with that exception.
            throw new NotSupportedException();
        }
    }
}
