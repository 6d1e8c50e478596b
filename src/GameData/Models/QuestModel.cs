/*
 * Describes a quest: type, translation keys, icon name and an array of difficulty steps. Validate
 * checks only Code and Type; DifficultySteps is not checked.
 */
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
  [System.Serializable]
  public class QuestModel : IEntityModel<string>
  {
    public string Code { get; set; }
    public QuestType Type { get; set; }
    public string TitleTranslation { get; set; }
    public string DescriptionTranslation { get; set; }
    public string ShortDescriptionTranslation { get; set; }
    public string QuestIconName { get; set; }
    public int[] DifficultySteps { get; set; }

    public void Validate(IGameDataManager gameDataManager)
    {
      // A missing Code returns early, so the Type check below runs only for quests that have a
      // code.
      if (string.IsNullOrEmpty(Code))
      {
        Debug.LogError($"{GetType().Name} - Field 'Code' is EMPTY!");
        return;
      }

      // Undefined counts as an unset type, so it is logged rather than accepted.
      if (Type == QuestType.Undefined)
      {
        Debug.LogError($"{GetType().Name} '{Code}' - 'Type' field is Undefined!");
      }
    }
  }
}
