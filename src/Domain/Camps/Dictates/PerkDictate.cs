/*
 * A concrete dictate whose only effect is the perk added and removed by BasePerkDictate; newly
 * added camp units get nothing extra.
 */
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Camps.Dictates
{
    public class PerkDictate : BasePerkDictate
    {
        public PerkDictate(DictateModel dictateModel, IEntityWithPerks entity, IMissionDataManager missionDataManager, IPerkService perkService) : 
            base(dictateModel, entity, missionDataManager, perkService)
        {
        }

        public override void CampUnitAdded(IUnit campUnit)
        {
            
        }
    }
}
