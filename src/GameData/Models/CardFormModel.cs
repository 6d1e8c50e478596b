/*
 * Serializable set of image and icon names that make up a card's visual form, plus a flag for
 * darkening the background.
 */
using System;

namespace Orx.Core.GameData.Models {
    [Serializable]
    public class CardFormModel {
        public string Code { get; set; }
        public bool DarkeningBackGround { get; set; }
        public string OutlineImage { get; set; }
        public string TopImage { get; set; }
        public string BottomImage { get; set; }
        public string BottomImageBackgroundIcon { get; set; }
        public string TypeIcon { get; set; }
        public string CardBackImageCode { get; set; }
    }
}
