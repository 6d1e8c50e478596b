/*
 * Describes a map: three optional soil settings, a grid size and the allowed distance range for
 * village spawn locations. Validate checks only the soils.
 */
using Orx.Core.Common;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.Helpers;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
  [System.Serializable]
  public class MapModel : IModel, IEntityModel<string>
  {
    public string Code { get; set; }

    public MapSoilModel ForestSoil { get; set; }
    public MapSoilModel LakeSoil { get; set; }
    public MapSoilModel MountainSoil { get; set; }

    /// <summary>
    /// An 8 by 8 grid is the default unless something assigns a different size after construction.
    /// </summary>
    public int XLength { get; set; } = 8;
    public int YLength { get; set; } = 8;

    public int VillageSpawnLocationsMinDistance { get; set; }
    public int VillageSpawnLocationsMaxDistance { get; set; }


    public void Validate(IGameDataManager gameDataManager)
    {
      // The null-conditional call skips a soil the data left out, so a map without forest, lake or
      // mountain soil still passes this method.
      ForestSoil?.Validate();
      LakeSoil?.Validate();
      MountainSoil?.Validate();
    }
  }
}
