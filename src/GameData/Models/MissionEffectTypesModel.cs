/*
 * Plain data for a mission effect type: its code, image, and name and description keys.
 */
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
  [System.Serializable]
  public class MissionEffectTypesModel : IModel
  {
    public string Code { get; set; }
    public string Image { get; set; }
    public string NameKey { get; set; }
    public string DescriptionKey { get; set; }
  }
}
