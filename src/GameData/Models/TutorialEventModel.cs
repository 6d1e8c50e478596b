/*
 * Tutorial event definition tied to a scene and a faction code. It carries translation keys, an
 * image, a video and settings. Its Validate checks nothing.
 */
using System;
using System.Collections.Generic;

using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class TutorialEventModel : IEntityModel
    {
        public string Code { get; set; }

        public string TitleTranslation { get; set; }

        public string DescriptionTranslation { get; set; }

        public TutorialEventScene Scene { get; set; }

        public string FactionCode { get; set; }

        public string Image { get; set; }

        public string Video { get; set; }

        public Dictionary<string, string> Settings { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
        }
    }
}
