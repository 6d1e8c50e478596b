/*
 * Joins a list of road parts into one structure that takes part in area effects. The constructor
 * marks each part's group as finished and collects the parts' locations. It builds one shared perk
 * block from the first part's tags, then registers with the area-effect observer. Perks from area
 * effects enter that shared block. Range attributes are folded across all parts, and other
 * attributes come from the first part. Element and direct perk editing are fixed or not supported.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain
{
    public class Road : BaseDomainEntity, IStructure, IAreaEffectRecipient
    {
        /// <summary>
        /// A single perk container for the whole road, built over all its parts, so one perk
        /// affects the road as a whole.
        /// </summary>
        private readonly UnitedPerkBlock<RoadPart> _perkContainerBlock;

        public List<Perk> Perks => _perkContainerBlock.Perks;

        public HashSet<Point> Locations { get; }
        public IList<RoadPart> RoadParts { get; }

        public Element Element => Element.Neutral;

        public event EventHandler<LocationsChangedEventArgs> OnLocationsChanged;
        /// <summary>
        /// The element is always Neutral and never changes, so subscribing or unsubscribing throws.
        /// </summary>
        public event Action OnElementChanged
        {
            add => throw new NotSupportedException();
            remove => throw new NotSupportedException();
        }

        /// <summary>
        /// Needs at least one part, since tags and non-range attributes are read from index 0. The
        /// part list is kept as given, not copied.
        /// </summary>
        public Road(IList<RoadPart> parts,
            AreaEffectObserver areaEffectObserver,
            IPerkService perkService) : base(EntityType.Road)
        {
            RoadParts = parts;

            // Each part is linked back to this road and finishes construction before the perk
            // block is built, and none is a mission objective.
            foreach (var roadPart in RoadParts)
            {
                roadPart.OnGroupFinished(this, false);
            }

            // A set, so parts sharing a point give one location.
            Locations = new HashSet<Point>();
            foreach (var roadPart in RoadParts)
            {
                Locations.Add(roadPart.Location);
            }

            // The first part's tags decide the road's perk categories, on the assumption that all
            // parts share them.
            var categoryCodes = RoadParts[0].GetAttributeValue<string[]>(AttributeEnum.Tags);

            // The perk block gets no initial perks (null) and the road's Neutral element.
            this._perkContainerBlock = new UnitedPerkBlock<RoadPart>(
                PerkTarget.Road,
                categoryCodes,
                RoadParts,
                perkService,
                null,
                Element);

            // Observers
            areaEffectObserver.RegisterRecipient(this);
        }

        #region Area Effect
        /// <summary>
        /// Only area effects that carry a perk matter; others are ignored on both add and remove.
        /// </summary>
        public void AreaEffectAdded(AreaEffect areaEffect)
        {
            if(areaEffect.Perk != null)
                this._perkContainerBlock.AddPerk(areaEffect.Perk);
        }

        public void AreaEffectRemoved(AreaEffect areaEffect)
        {
            if(areaEffect.Perk != null)
                this._perkContainerBlock.RemovePerk(areaEffect.Perk);
        }

        #endregion

        #region IEntityWithPerks Impementation

        /// <summary>
        /// Perks change only through area effects, so the generic perk and element entry points
        /// below all throw.
        /// </summary>
        public void ResetPerks(List<Perk> initialPerks, HashSet<string> blockedPerks, Element initialElement) => throw new NotSupportedException();
        public bool CanAddNewPerk(Perk perk) => throw new NotSupportedException();
        public void AddPerk(Perk perk) => throw new NotSupportedException();

        public void AddPerks(List<Perk> perks) => throw new NotSupportedException();

        public void RemovePerk(Perk perk) => throw new NotSupportedException();

        public void RemovePerks(List<Perk> perks) => throw new NotSupportedException();

        public void ReplacePerk(Perk currentPerk, Perk nextPerk) => throw new NotSupportedException();

        public void BlockPerk(string perkCode) => throw new NotSupportedException();

        #endregion

        #region IEntityWithElement Implementation
        public void SetElement(Element element) => throw new NotSupportedException();
        #endregion

        #region IEntityWithAttributes Implementation
        /// <summary>
        /// Castle and zone ranges are summed over the road: the value starts from part 0, and parts
        /// 1 to Count-1 each receive the running value and return the updated one. With three
        /// parts, part 0 gives the start, then part 1 and part 2 update it in order.
        /// </summary>
        public T GetAttributeBasicValue<T>(AttributeEnum attributeEnum)
        {
            switch (attributeEnum)
            {
                case AttributeEnum.CastleRange:
                case AttributeEnum.ZoneRange:
                    {
                        // 0. Set calculatorNumber type:
                        T calculatorNumber = RoadParts[0].GetAttributeBasicValue<T>(attributeEnum);
                        var roadPartsCount = RoadParts.Count;

                        // 1.  Iterate over the remaining roadParts, index 0 is already counted.
                        for (var i = 1; i < roadPartsCount; i++)
                        {
                            var roadPart = RoadParts[i];

                            // 2.   Add every other basicValue to calculatorNumber.
                            calculatorNumber = roadPart.AddToAttributeBasicValue(attributeEnum, calculatorNumber);
                        }

                        return calculatorNumber;
                        // 3. Return
                    }

                default:
                    // Any other attribute is taken from the first part alone.
                    return RoadParts[0].GetAttributeBasicValue<T>(attributeEnum);
            }
        }

        /// <summary>
        /// Same fold as the basic value, but over each part's effective value through
        /// AddToAttributeValue.
        /// </summary>
        public T GetAttributeValue<T>(AttributeEnum attributeEnum)
        {
            switch (attributeEnum)
            {
                case AttributeEnum.CastleRange:
                case AttributeEnum.ZoneRange:
                    {
                        // 0. Set calculatorNumber type:
                        T calculatorNumber = RoadParts[0].GetAttributeValue<T>(attributeEnum);
                        var roadPartsCount = RoadParts.Count;

                        // 1.  Iterate over the remaining roadParts, index 0 is already counted.
                        for (var i = 1; i < roadPartsCount; i++)
                        {
                            var roadPart = RoadParts[i];

                            // 2.   Add every other basicValue to calculatorNumber.
                            calculatorNumber = roadPart.AddToAttributeValue(attributeEnum, calculatorNumber);
                        }

                        return calculatorNumber;
                        // 3. Return
                    }

                default:
                    return RoadParts[0].GetAttributeValue<T>(attributeEnum);
            }
        }

        /// <summary>
        /// Same fold again, over each part's current value.
        /// </summary>
        public T GetAttributeCurrentValue<T>(AttributeEnum attributeEnum)
        {
            switch (attributeEnum)
            {
                case AttributeEnum.CastleRange:
                case AttributeEnum.ZoneRange:
                    {
                        // 0. Set calculatorNumber type:
                        T calculatorNumber = RoadParts[0].GetAttributeCurrentValue<T>(attributeEnum);
                        var roadPartsCount = RoadParts.Count;

                        // 1.  Iterate over the remaining roadParts, index 0 is already counted.
                        for (var i = 1; i < roadPartsCount; i++)
                        {
                            var roadPart = RoadParts[i];

                            // 2.   Add every other basicValue to calculatorNumber.
                            calculatorNumber = roadPart.AddToAttributeCurrentValue(attributeEnum, calculatorNumber);
                        }

                        return calculatorNumber;
                        // 3. Return
                    }

                default:
                    return RoadParts[0].GetAttributeCurrentValue<T>(attributeEnum);
            }
        }

        /// <summary>
        /// A road cannot be an addend in another entity's fold, so this throws.
        /// </summary>
        public T AddToAttributeValue<T>(AttributeEnum attributeEnum, T value) => throw new NotSupportedException();
        #endregion

        /// <summary>
        /// True only when every part reports the attribute as default; the first non-default part
        /// ends the loop, and an empty list gives true.
        /// </summary>
        public bool IsValueDefault(AttributeEnum attributeCode)
        {
            var roadPartCount = this.RoadParts.Count;
            for (int i = 0; i < roadPartCount; i++)
            {
                var roadPart = RoadParts[i];
                if (!roadPart.IsValueDefault(attributeCode))
                    return false;
            }

            return true;
        }
    }
}
