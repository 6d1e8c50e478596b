/*
 * Serializable upgrade node entry: its code, its title and description translation strings, and
 * the code of its node view.
 */
using System;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
  [Serializable]
  public class UpgradeNodeModel : IEntityModel
  {
    public string Code { get; set; }

    public string TitleTranslation { get; set; }

    public string DescriptionTranslation { get; set; }
    
    public string NodeViewCode { get; set; }
    
    public void Validate(IGameDataManager gameDataManager)
    {

    }
  }
}
