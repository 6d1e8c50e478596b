/*
 * Describes an orx clan: images, name and description keys, one orx code per ElementCode, and
 * corruption perk codes keyed by an int. Of its two Validate overloads, only the GameDataModel
 * overload does any checking.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
  [System.Serializable]
  public class OrxClanModel : IModel, IModelWithValidate, IEntityModel<string>
  {
    public string Code { get; set; }
    public string DescriptionTranslation { get; set; }
    public string IconImage { get; set; }
    public string SelectedImage { get; set; }
    public string MiniMapImage { get; set; }

    public string NameKey { get; set; }

    public Dictionary<ElementCode, string> Orx { get; set; }
    public Dictionary<int, string[]> CorruptionPerkCodes { get; set; }

    public void Validate(GameDataModel gameDataModel)
    {
      // A null or empty Orx map logs one error and stops, so no orx lookup is tried.
      if (Orx == null || Orx.Count == 0)
      {
        Debug.LogError($"{GetType().Name}: Orx is EMPTY!");
        return;
      }
            
      foreach (var orxCode in Orx.Values)
      {
        // All returns true on an empty Orxes list, so every orx code is then reported as missing.
        // Example: a clan listing two orx codes, one absent from Orxes, logs one error.
        if (gameDataModel.Orxes.All(x => x.Code != orxCode))
        {
          Debug.LogError($"{GetType().Name}: OrxClan {Code}: Orx {orxCode} is not found in Orxes.yaml!");
        }
      }
    }

    public void Validate(IGameDataManager gameDataManager)
    {
      // The manager overload always throws NotSupportedException, so callers have to pass a
      // GameDataModel instead.
      throw new System.NotSupportedException();
    }
  }
}
