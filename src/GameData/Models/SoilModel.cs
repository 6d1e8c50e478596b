/*
 * Defines a kind of soil tile. It holds translation strings, a sorting layer and order, a
 * companion soil code, a ground type, spawn-avoidance rules, an atlas name, and parts keyed by
 * fill type. Each part carries obstacle data and dark and light image sets keyed by rotation.
 * SoilModel.Validate passes each part its soil code, fill type and obstacle flag, then checks the
 * sorting order allowed on known layers. All errors go to Unity's error log.
 */
using System;
using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using UnityEngine;


namespace Orx.Core.GameData.Models
{
  [Serializable]
  public class SoilModel : IEntityModel<string>
  {
    public string Code { get; set; }
    
    public string TitleTranslation { get; set; }
    
    public string DescriptionTranslation { get; set; }
    
    public string SortingLayerName { get; set; }

    public int SortingOrder { get; set; }
    
    public string CompanionSoilCode { get; set; }
    
    public bool HasObstacles { get; set; }
    
    public GroundType GroundType { get; set; }
    
    /// <summary>
    /// Запрещает хекам появление на тайле
    /// </summary>
    public bool AvoidStructures { get; set; }
    
    /// <summary>
    /// Минимальное расстояние до блока игрока, при котором разрешается стоять
    /// </summary>
    public int? AvoidPlayerTileRange { get; set; }
    /// <summary>
    /// Глобальное расстояние от неприкасаемых линий, в которых мы не можем создавать хеки
    /// </summary>
    public int? AvoidNomadLandsRange { get; set; }
    
    public string AtlasName { get; set; }
    
    public Dictionary<SoilFillType, SoilPartModel> Parts { get; set; }


    public void Validate(IGameDataManager gameDataManager)
    {
      // Parts must be non-null here, because foreach over a null dictionary throws.
      foreach (var part in Parts)
      {
        part.Value.Validate(Code, part.Key, HasObstacles);
      }

      // Only the Units and Season Body layers restrict the order. Any other layer name, including
      // null, passes unchecked.
      switch (SortingLayerName)
      {
        case "Units":
          if (SortingOrder != 0)
          {
            Debug.LogError($"{GetType().Name} '{Code}' - '{nameof(SortingOrder)}': Sorting layer (Units) can be only order 0!");
          }
          break;
        // Accepts orders 0 to 2; for example, order 3 or -1 is logged.
        case "Season Body":
          if (SortingOrder != 0 && SortingOrder != 1 && SortingOrder != 2)
          {
            Debug.LogError($"{GetType().Name} '{Code}' - '{nameof(SortingOrder)}': Sorting layer (Season Body) can be only order 0,1,2! {nameof(SortingOrder)}={SortingOrder}. ");
          }
          break;
      }
    }
  }

  [Serializable]
  public class SoilPartModel
  {
    public ObstacleCode ObstacleCode { get; set; }
    
    /// <summary>
    /// Поворот для препятствий.
    /// </summary>
    public int ObstacleRotationIndex { get; set; }
    
    /// <summary>
    /// Arrays of image names keyed by rotation. Validate expects the dark and light dictionaries to
    /// have the same number of rotations.
    /// </summary>
    public Dictionary<Rotation, string[]> DarkImages { get; set; }
    
    public Dictionary<Rotation, string[]> LightImages { get; set; }
    
    
    public void Validate(string soilCode, SoilFillType soilFillType, bool hasObstacles)
    {
      // The counts are compared only when both dictionaries exist, so a part that has just one of
      // them is not flagged.
      if (LightImages != null && DarkImages != null && LightImages.Count != DarkImages.Count)
      {
        Debug.LogError($"{GetType().Name} - {soilCode}-{soilFillType}: {nameof(LightImages)}.Count != {nameof(DarkImages)}.Count!");
      }
      
      // With obstacles, the part needs a defined obstacle code and a rotation index from 0 to 3;
      // for example, 4 hits the first branch and -1 the second. Without obstacles, both must stay
      // at their defaults, Undefined and 0.
      if (hasObstacles)
      {
        if (ObstacleCode == ObstacleCode.Undefined)
        {
          Debug.LogError($"{GetType().Name} - {soilCode}-{soilFillType}: {nameof(ObstacleCode)} is EMPTY! Fill {nameof(ObstacleCode)} to continue!");
        }
        
        if (ObstacleRotationIndex > 3)
        {
          Debug.LogError($"{GetType().Name} - {soilCode}-{soilFillType} : Invalid {nameof(ObstacleRotationIndex)} = {ObstacleRotationIndex}! Field {nameof(ObstacleRotationIndex)} should be less than 4!");
        }
        else if (ObstacleRotationIndex < 0)
        {
          Debug.LogError($"{GetType().Name} - {soilCode}-{soilFillType} : Invalid {nameof(ObstacleRotationIndex)} = {ObstacleRotationIndex}! Field  {nameof(ObstacleRotationIndex)} should be greater than -1!");
        }
      }
      else
      {
        if (ObstacleCode != ObstacleCode.Undefined)
        {
          Debug.LogError($"{GetType().Name} - {soilCode}-{soilFillType} : {nameof(ObstacleCode)} is set! Meanwhile HasObstacles=FALSE!");
        }
        if (ObstacleRotationIndex != 0)
        {
          Debug.LogError($"{GetType().Name} - {soilCode}-{soilFillType} : {nameof(ObstacleRotationIndex)} is set! Meanwhile HasObstacles=FALSE!");
        }
      }
    }
  }
}
