using System;
using System.Linq;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    /// <summary>
    /// Defines ring around the tower ability to hold relics,
    ///  when supplied with relics it gives buff to all ring buildings.
    /// </summary>
    [Serializable]
    public class CircleModel : ICircleModel
    {
        /// <summary>
        /// Uniqie code.
        /// </summary>
        public string Code { get; set; }
        
        /// <summary>
        /// Translation key.
        /// </summary>
        public string TitleTranslation { get; set; }
        
        /// <summary>
        /// Number of relics. Num of sockets to char Relics(in UI)
        /// </summary>
        public int RelicSlots { get; set; }
        
        /// <summary>
        /// {0} - Replaced during initialization with fancy colored settings from Relics plugin 
        /// </summary>
        public string PerkTemplateCode { get; set; }
        
        /// <summary>
        /// Image of the circle when it is inactive (no relics or not enough)
        /// </summary>
        public string CircleInactiveImage { get; set; }
        
        /// <summary>
        /// Image of the circle when all the relics are inserted
        /// </summary>
        public string CircleActiveImage { get; set; }

        /// <summary>
        /// Empty, so relic slot count and images are not checked.
        /// </summary>
        public void Validate(IGameDataManager gameDataManager)
        {
        }
    }
}
