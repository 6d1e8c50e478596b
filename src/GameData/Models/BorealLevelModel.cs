/*
 * Boreal level entry that maps an experience threshold to a perk code, validated against the full
 * list of boreal levels in the game data.
 */
using System;
using System.Linq;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class BorealLevelModel : IEntityModel<string>, IModelWithValidate
    {
        private const string BorealLevelsYaml = "BorealLevels.yaml";
        
        public string Code { get; set; }
        public int ExperienceFrom { get; set; }
        public string PerkCode { get; set; }

        /// <summary>
        /// The count includes this level itself, so a value above 1 means a duplicate threshold,
        /// and each duplicated entry logs its own error.
        /// </summary>
        public void Validate(GameDataModel gameDataModel)
        {
            if (string.IsNullOrEmpty(Code))
            {
                Debug.LogError(GetType().Name + $"-{BorealLevelsYaml}: Code=" + Code + ": Code is EMPTY!");
            }

            var experienceFromCount = gameDataModel.BorealLevels.Count(x => x.ExperienceFrom == ExperienceFrom);
            
            if (experienceFromCount > 1)
            {
                Debug.LogError($"{GetType().Name}-{BorealLevelsYaml}: Code={Code}: ExperienceFrom = {ExperienceFrom} is not UNIQUE!");
            }
        }
        
        /// <summary>
        /// Only the GameDataModel overload does any work; calling this one throws
        /// NotSupportedException.
        /// </summary>
        public void Validate(IGameDataManager gameDataManager)
        {
            throw new NotSupportedException();
        }
    }
}
