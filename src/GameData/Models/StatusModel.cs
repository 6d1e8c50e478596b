/*
 * Status definition with an image, translation keys and a flag that says whether it can stack. Its
 * Validate checks nothing.
 */
namespace Orx.Core.GameData.Models
{
    using System;

    using Orx.Core.GameData.Interfaces;

    [Serializable]
    public class StatusModel : IEntityModel<string>
    {
        public string Code { get; set; }

        public string Image { get; set; }

        public string TitleTranslation { get; set; }

        public string DescriptionTranslation { get; set; }

        public bool CanStack { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
        }
    }
}
