/*
 * Represents a perk built from game data. It copies the texts, image, category, targets and the
 * hidden flag from an IPerkData, and pairs them with a list of attribute upgrades. The template
 * constructor builds that list from a single flat and/or percent change to one attribute. Equality
 * and hashing use the Id inherited from BaseDomainEntity, not Code, so two perks created from the
 * same model compare equal only if their Ids match.
 */
using System;
using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain
{
    public class Perk: BaseDomainEntity, IEquatable<Perk>
    {
        public string Code { get; }
        public string TitleTranslation { get; }
        public string DescriptionTranslation { get; }
        public string Image { get; }
        public PerkCategory PerkCategory { get; }
        public bool CanStack { get; }
        public List<PerkTarget> Targets { get; }
        public string[] TargetTags { get; }
        public IList<AttributeUpgradeModel> Upgrades { get;}
        public bool IsHidden { get; }

        public Perk(PerkModel model) : this(model.Code, model, model.Upgrades)
        {
        }

        public Perk(PerkTemplateModel perkTemplateModel, AttributeEnum attributeCode, float? addFlat,
            float? addPercent)
            : this(perkTemplateModel.Code, perkTemplateModel, new[] {GetUpgradeModel(attributeCode, addFlat, addPercent)})
        {
        }

        public Perk(string perkCode, IPerkData perkData, IList<AttributeUpgradeModel> upgrades) : base(
            EntityType.Perk)
        {
            Code = perkCode;
            TitleTranslation = perkData.TitleTranslation;
            DescriptionTranslation = perkData.DescriptionTranslation;
            Image = perkData.Image;
            PerkCategory = perkData.PerkCategory;
            CanStack = perkData.CanStack;
            Targets = perkData.Targets;
            TargetTags = perkData.TargetTags;
            IsHidden = perkData.IsHidden;
            // Stores the upgrades list passed by the caller.
            Upgrades = upgrades;
        }

        private static AttributeUpgradeModel GetUpgradeModel(AttributeEnum attributeCode, float? addFlat,
            float? addPercent)
        {
            return new AttributeUpgradeModel
            {
                AttributeCode = attributeCode,
                AddFlat = addFlat,
                AddPercent = addPercent
            };
        }

        public static bool operator ==(Perk obj1, Perk obj2)
        {
            // Handles a null left side so that null == null is true and null == perk is false,
            // without calling Equals on null.
            if (ReferenceEquals(obj1, null))
                return ReferenceEquals(obj2, null);

            return obj1.Equals(obj2);
        }

        public static bool operator !=(Perk obj1, Perk obj2)
        {
            return !(obj1 == obj2);
        }

        public bool Equals(Perk other)
        {
            if (ReferenceEquals(other, null))
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Id.Equals(other.Id);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Requires the exact same runtime type, so an instance of a subclass never equals a
            // base Perk, even with the same Id.
            if (obj.GetType() != GetType())
                return false;

            return Equals((Perk) obj);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
