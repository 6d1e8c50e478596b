/*
 * Extends the base unit with cast timing and a cast card code, and after base precalculation links
 * the orx to its clan. The link is looked up by this unit's Code among the values of each clan's
 * Orx map.
 */
using System.Linq;

namespace Orx.Core.GameData.Models
{
  [System.Serializable]
  public class OrxModel : BaseUnitModel
  {
    private OrxClanModel _orxClan;

    public float CastTimeSec { get; set; }
    public string CastCardCode { get; set; }
    public OrxClanModel OrxClan => _orxClan;

    public override void Precalculate(GameDataModel gameDataModel)
    {
      base.Precalculate(gameDataModel);

      // Clans are searched in list order and the first one whose Orx values contain this Code
      // wins. If no clan lists it, OrxClan stays null.
      foreach (var orxClan in gameDataModel.OrxClans)
      {
        if (orxClan.Orx.Values.Contains(Code))
        {
          _orxClan = orxClan;
          break;
        }
      }
    }
  }
}
