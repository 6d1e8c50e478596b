/*
 * Describes a tower building: image and animation names, obstacle and bullet codes, a sound event
 * id and a flag color. During Precalculate it links the card whose SpawnObjectCode matches this
 * tower's Code.
 */
using System;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class TowerModel : BaseBuildingModel<String>
    {
        public string TowerImageName { get; set; }
        public string TowerElementalImageName { get; set; }
        public string NeutralAnimation { get; set; }
        public string ElementalAnimation { get; set; }

        public string ObstacleCode { get; set; }

        public String BulletCode { get; set; }

        public Guid ShotSoundEventId { get; set; }

        public Color32DataModel FlagColor { get; set; }

        public CardModel RelatedCardModel { get; set; }

        public override void Precalculate(GameDataModel gameData)
        {
            // The base step runs first, so anything it sets up exists before the card scan below.
            base.Precalculate(gameData);

            // When Code is null the scan is skipped, and RelatedCardModel keeps its current value.
            if (Code != null)
            {
                foreach (var card in gameData.Cards)
                {
                    // Every card is checked without breaking out of the loop, so if several cards
                    // match, the last one in gameData.Cards wins. If none match, the previous
                    // value stays.
                    if (card.SpawnObjectCode == this.Code)
                    {
                        RelatedCardModel = card;
                    }
                }
            }
        }
    }
}
