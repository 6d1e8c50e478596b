/*
 * A product that supplies a weapon, chosen by the "WeaponCode" setting and resolved in game data
 * when the product is built. Title, image and description are read from the weapon model each time
 * they are used. The weapon's target tags are copied into a set that decides which units may
 * receive it.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Orx.Core.Domain.Units;
using Orx.Core.GameData;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.BorealProducts
{
    public class BorealWeaponProduct : BaseBorealProduct, IBorealWeaponProduct
    {
        public string WeaponCode { get; }

        public string WeaponTitle => _weaponModel.TitleTranslation;
        public string WeaponImage => _weaponModel.Image;
        public string WeaponDescription => _weaponModel.DescriptionTranslation;

        private readonly HashSet<string> _targetTags;
        private readonly BorealWeaponModel _weaponModel;

        public BorealWeaponProduct([NotNull] IBorealProductModel productModel, [NotNull] IGameDataManager gameDataManager)
            : base(productModel)
        {
            WeaponCode = productModel.Settings["WeaponCode"];
            _weaponModel = gameDataManager.BorealWeapons.GetItem(WeaponCode);
            // A null tag list is kept as null and means the weapon fits any unit.
            _targetTags = _weaponModel.TargetTags == null
                ? null
                : new HashSet<string>(_weaponModel.TargetTags);
        }

        public bool IsSuitable(IBorealUnit unit)
        {
            // Because && binds tighter than ||, a unit fits when the weapon has no tags, or when
            // the unit has tags and shares at least one with the weapon. For example, weapon tags
            // {a,b} with unit tags {b} fit.
            return _targetTags == null || unit.Tags != null && _targetTags.Overlaps(unit.Tags);
        }
    }
}
