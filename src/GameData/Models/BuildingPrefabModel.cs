/*
 * Describes a building's prefab data: its code, an obstacle code with a rotation index, summon
 * positions, and a prefab name for each rotation. Validate writes any problems to Unity's error
 * log instead of throwing.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Extensions;
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
  [Serializable]
  public class BuildingPrefabModel
  {
    public string Code { get; set; }

    public ObstacleCode ObstacleCode { get; set; }

    public int ObstacleRotationIndex { get; set; }

    public List<SummonPosition> SummonPositions { get; set; }

    public Dictionary<Rotation, string> Prefabs { get; set; }

    /// <summary>
    /// Both collections start empty rather than null, so callers can add to them as soon as the
    /// model is constructed.
    /// </summary>
    public BuildingPrefabModel()
    {
      SummonPositions = new List<SummonPosition>();
      Prefabs = new Dictionary<Rotation, string>();
    }

    public void Validate(BuildingType type)
    {
      if (string.IsNullOrEmpty(Code))
      {
        Debug.LogError($"{GetType().Name} 'XXX' - Field 'Code' is REQUIRED!");
      }

      if (type.HasObstacle() && ObstacleCode == ObstacleCode.Undefined)
      {
        Debug.LogError($"{GetType().Name}  '{Code}' - Field 'ObstacleCode' is EMPTY!");
      }
    }
  }
}
