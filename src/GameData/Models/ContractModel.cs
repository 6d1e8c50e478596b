/*
 * Contract entry with a participant cap, a bounty multiplier, an optional participant perk and
 * adaptation elements; Validate logs every broken rule instead of stopping at the first.
 */
using System;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class ContractModel : IContractModel
    {
        public string Code { get; set; }
        public string TitleTranslation { get; set; }
        public int MaxNumberOfParticipants { get; set; }
        public float BountyMultiplier { get; set; }
        public string ParticipantPerkCode { get; set; }
        public ElementCode[] AdaptationElementCodes { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
            // Zero or negative caps are rejected; 1 is the smallest accepted value.
            if (MaxNumberOfParticipants <= 0)
            {
                Debug.LogError($"{GetType().Name} {Code}: {nameof(MaxNumberOfParticipants)} is {MaxNumberOfParticipants}. Must be positive number!");
            }
            
            // A multiplier of 0 or below is rejected; any positive value, such as 0.5, passes.
            if (BountyMultiplier <= 0)
            {
                Debug.LogError($"{GetType().Name} {Code}: {nameof(BountyMultiplier)} is {BountyMultiplier}. Must be positive number!");
            }

            // The perk is optional: an empty code skips the lookup, while a non-empty one must
            // resolve in the perk factory.
            if (!string.IsNullOrEmpty(ParticipantPerkCode)
                && !gameDataManager.Perks.TryGetItem(ParticipantPerkCode, out _))
                
            {
                Debug.LogError(GetType().Name + " " + Code + ": Cant find perk with code " + ParticipantPerkCode + " in GDM");
            }
        }
    }
}
