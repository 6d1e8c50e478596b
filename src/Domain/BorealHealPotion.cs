/*
 * Copies a potion model's code, title translation and image, and parses its HealthToRestore
 * setting as an int. Text that is not an integer makes int.Parse throw during construction.
 */
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain
{
    public class BorealHealPotion
    {
        public string Code { get; }
        public string TitleTranslation { get; }
        public string Image { get; }
        public int HealthToRestore { get; }

        public BorealHealPotion(BorealPotionModel potionModel)
        {
            Code = potionModel.Code;
            TitleTranslation = potionModel.TitleTranslation;
            Image = potionModel.Image;
            HealthToRestore = int.Parse(potionModel.Settings["HealthToRestore"]);
        }
    }
}
