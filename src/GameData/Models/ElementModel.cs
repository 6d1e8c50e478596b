/*
 * Element entry keyed by ElementCode that holds colors, icons and mission buffs; Precalculate
 * turns those buffs into perk images and needs the game data's buffs and perks to be loaded first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.Helpers;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class ElementModel : IEntityModel<ElementCode>, IModelWithPrecalculate
    {
        public ElementCode Code { get; set; }
        
        public string TitleTranslation { get; set; }
        public string DescriptionTranslation { get; set; }
        
        public Color32DataModel FontColor { get; set; }
        
        public Color32DataModel Color { get; set; }
        public Color32DataModel AltColor { get; set; }
        
        public string Icon { get; set; }
        public string TooltipImage { get; set; }
        
        public Dictionary<int, string> MissionBuffs { get; set; }
        
        // ReSharper disable once MemberCanBePrivate.Global
        public string[] MissionPerkImages { get; private set; }

        public void Validate(IGameDataManager gameDataManager)
        {
        }

        public void Precalculate(GameDataModel gameDataModel)
        {
            // Without MissionBuffs, MissionPerkImages stays null.
            if (MissionBuffs == null)
            {
                return;
            }
            
            // Images follow the order of the dictionary's values, not its keys.
            MissionPerkImages = new string[MissionBuffs.Count];

            var missionBuffs = MissionBuffs.Values.ToArray();

            for (var i = 0; i < missionBuffs.Length; i++)
            {
                // Each mission buff must exist and carry a BuffToUseCode setting that names
                // another buff whose perk exists; otherwise First or the indexer throws. Example:
                // buff X with BuffToUseCode Y, where Y has PerkCode P, stores the image of perk P.
                var buff = gameDataModel.Buffs.First(x => x.Code == missionBuffs[i]);
                var buffToUse = gameDataModel.Buffs.First(x => x.Code == buff.Settings["BuffToUseCode"]);
                
                MissionPerkImages[i] = gameDataModel.Perks.First(x => x.Code == buffToUse.PerkCode).Image;
            }
        }
    }
}
