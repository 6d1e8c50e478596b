/*
 * Plain data for one tutorial step, keyed by an integer Code, with title and description
 * translation keys and an image name.
 */
using System;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class TutorialStepModel
    {
        public int Code { get; set; }
        public string TitleTranslation { get; set; }
        public string DescriptionTranslation { get; set; }
        public string Image { get; set; }
    }
}
