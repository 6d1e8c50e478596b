/*
 * Describes a vault building: reward code, area perks, icon names, window title, header image,
 * open-view code and a byte array of color data. Validate adds a HeaderImage check on top of the
 * base building validation.
 */
using System;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class VaultModel : BaseBuildingModel<String>, IVaultModel
    {
        public string RewardCode { get; set; }
        public string[] AreaEffectPerkCodes { get; set; }
        public string IndicatorIconName { get; set; }
        public string MiniMapIconName { get; set; }
        public string WindowTitleTranslation { get; set; }
        public String HeaderImage { get; set; }
        public String VaultOpenViewCode { get; set; }

        public byte[] ColorRgba32 { get; set; }

        public override void Validate(IGameDataManager gameDataManager)
        {
            // The base checks run first, so their errors are logged before the header check.
            base.Validate(gameDataManager);

            // Logs instead of throwing when HeaderImage is null or empty.
            if (string.IsNullOrEmpty(HeaderImage))
            {
                Debug.LogError($"{GetType().Name} '{Code}' - HeaderImage is EMPTY!");
            }
        }
    }
}
