/*
 * Perk template read from game data that serves as IPerkData. It holds targets, tags, stacking and
 * hidden flags, and attribute upgrades. Its entity type targets are derived from Targets on every
 * read rather than stored. Validate checks nothing.
 */
using System;
using System.Collections.Generic;

using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

using UnityEngine;

namespace Orx.Core.GameData.Models
{
    /// <summary>
    /// This is Model file to Read all PerkTemplate data from Json file
    /// </summary>
    [Serializable]
    public class PerkTemplateModel : IPerkData
    {
        public string Code { get; set; }

        public string PerkCode { get; set; }

        public string TitleTranslation { get; set; }

        public string DescriptionTranslation { get; set; }

        public string Image { get; set; }

        public PerkCategory PerkCategory { get; set; }

        public bool CanStack { get; set; }

        public List<PerkTarget> Targets { get; set; }

        /// <summary>
        /// Computed on every access, so each read allocates a new array.
        /// </summary>
        public EntityType[] TargetEntityTypes => GetTargetEntityTypes();

        public string[] TargetTags { get; set; }

        public bool IsHidden { get; set; }

        public AttributeUpgradeModel[] Upgrades { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
        }

        /// <summary>
        /// Maps each Targets entry to the same index: Castle becomes EntityType.Castle and Unit
        /// becomes EntityType.Camp. For example, [Unit, Castle] gives [Camp, Castle]. Any other
        /// target throws NotSupportedException. Targets must not be null.
        /// </summary>
        private EntityType[] GetTargetEntityTypes()
        {
            int count = Targets.Count;

            EntityType[] result = new EntityType[count];
            for (var i = 0; i < count; i++)
            {
                switch (Targets[i])
                {
                    case PerkTarget.Castle: 
                        result[i] = EntityType.Castle; 
                        break;

                    case PerkTarget.Unit: 
                        result[i] = EntityType.Camp; 
                        break;

                    default:
                        throw new NotSupportedException();
                }
            }

            return result;
        }
    }
}
