/*
 * Commander game data tying a commander type to a buff, an element-play perk, a card, a skin, and
 * display text and image; Validate performs no checks, so unresolved codes are not reported here.
 */
using System;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class CommanderModel : IEntityModel
    {
        public string Code { get; set; }
        
        public CommanderType Type { get; set; }
        
        public string BuffCode { get; set; }
        
        public string PlayElementPerkCode { get; set; }
        
        public string CardCode { get; set; }
        
        public string SkinName { get; set; }
        
        public string TitleTranslation { get; set; }
        
        public string DescriptionTranslation { get; set; }
        
        public string Image { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
        }
    }
}
