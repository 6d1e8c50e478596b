/*
 * Serializable crown shop state: the offered card codes, the bought card codes and the flag
 * described below. The lists keep their order and may hold duplicates. The full constructor stores
 * the given lists by reference, without copying them.
 */
using System;
using System.Collections.Generic;

namespace Orx.Core.SaveData.Models
{
    [Serializable]
    public class CrownShopSaveModel : ISaveModel
    {
        public List<string> OfferedCardCodes { get; set; }
        public List<string> BoughtCardCodes { get; set; }

        /// <summary>
        /// Было ли бесплатное обновление корон в магазине
        /// </summary>
        public bool ChangeCorruptionIsFree { get; set; }

        public CrownShopSaveModel()
        {
        }

        public CrownShopSaveModel(List<string> offeredCardCodes, List<string> boughtCardCodes, bool changeCorruptionIsFree)
        {
            OfferedCardCodes = offeredCardCodes;
            BoughtCardCodes = boughtCardCodes;
            ChangeCorruptionIsFree = changeCorruptionIsFree;
        }
    }
}
