/*
 * An abstract base for dictates that exposes the code, image and flagpole prefab of its dictate
 * model and leaves CampUnitAdded for each subclass to define how a newly added camp unit is
 * affected.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Camps.Dictates
{
    public abstract class BaseDictate : BaseEntity, IDictate
    {
        private readonly DictateModel _dictateModel;
        public string Code => _dictateModel.Code;
        public string Image => _dictateModel.Image;
        public string FlagpolePrefab => _dictateModel.FlagpolePrefab;

        protected BaseDictate(DictateModel dictateModel)
        {
            _dictateModel = dictateModel;
        }

        public abstract void CampUnitAdded(IUnit campUnit);
    }
}
