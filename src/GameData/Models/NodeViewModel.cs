/*
 * Describes how a map node is drawn: its normal, selected and passed images and its action button
 * text.
 */
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
  [System.Serializable]
  public class NodeViewModel : IModel, IEntityModel<string>
  {
    public string Code { get; set; }
    public string Image { get; set; }
    public string ImageSelected { get; set; }
    public string ImagePassed { get; set; }
    public string ActionButtonText { get; set; }
    public void Validate(IGameDataManager gameDataManager)
    {
      // The three image checks are independent, so a node with no images logs three errors; Code
      // and ActionButtonText are not checked.
      if (string.IsNullOrEmpty(Image))
        Debug.LogError($"NodeType {Code}: 'Image' field is empty!");
      if (string.IsNullOrEmpty(ImageSelected))
        Debug.LogError($"NodeType {Code}: 'ImageSelected' field is empty!");
      if (string.IsNullOrEmpty(ImagePassed))
        Debug.LogError($"NodeType {Code}: 'ImagePassed' field is empty!");
    }
  }
}
