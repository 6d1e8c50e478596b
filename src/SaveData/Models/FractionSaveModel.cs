/*
 * Saves per-fraction progress as a map from fraction code to FractionInfoSaveModel, together with
 * the code of the fraction the player used last.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain;

namespace Orx.Core.SaveData.Models
{
    [Serializable]
    public class FractionSaveModel : ISaveModel
    {
        public Dictionary<string, FractionInfoSaveModel> Infos { get; set; }

        public string LastPlayerFractionCode { get; set; }

        public FractionSaveModel()
        {
        }

        /// <summary>
        /// Stores the given dictionary itself rather than a copy, so later changes to it show up in
        /// this model.
        /// </summary>
        public FractionSaveModel(Dictionary<string, FractionInfoSaveModel> infos, string lastPlayerFractionCode)
        {
            Infos = infos;
            LastPlayerFractionCode = lastPlayerFractionCode;
        }
    }

    [Serializable]
    public class FractionInfoSaveModel
    {
        public bool AlreadyPlayed { get; set; }

        public bool IsUnlocked { get; set; }

        public int Experience { get; set; }

        public int IndexOfNextCardUnlockRareType { get; set; }

        public FractionInfoSaveModel()
        {

        }

        /// <summary>
        /// A fraction created through this constructor is always unlocked; Experience and
        /// IndexOfNextCardUnlockRareType start at 0.
        /// </summary>
        public FractionInfoSaveModel(bool alreadyPlayed)
        {
            IsUnlocked = true;
            AlreadyPlayed = alreadyPlayed;
        }
    }
}
