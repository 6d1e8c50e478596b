/*
 * Groups a coded array of Point positions. Validate does nothing, so a null or empty Points array
 * passes.
 */
using System;
using Orx.Core.Common;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class SpawnPointCollectionModel : IEntityModel, IEntityModel<string>
    {
        public string Code { get; set; }
        public Point[] Points { get; set; }
        public void Validate(IGameDataManager gameDataManager)
        {
        }
    }
}
