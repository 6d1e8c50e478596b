/*
 * Describes a speech: a speaker face code, a set of phrases, an appear percentage and a start
 * delay. Validate logs errors without throwing, so both checks run every time.
 */
using System;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class SpeechModel : IEntityModel, IEntityModel<string>
    {
        public string Code { get; set; }
        public string SpeakerFaceCode { get; set; }
        public string[] Phrases { get; set; }
        public int SpeechAppearPercent { get; set; }
        public float SpeechStartDelay { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
            // Only a null array is reported. An empty array passes this check.
            if (Phrases == null)
            {
                Debug.LogError(GetType().Name + " : Phrases is EMPTY!");
            }

            // The valid range is 1 to 100 inclusive. For example, 0 or 101 logs an error, while 1
            // and 100 pass.
            if (SpeechAppearPercent < 1 || SpeechAppearPercent > 100)
            {
                Debug.LogError($"{GetType().Name} '{Code}' - AppearPercent = {SpeechAppearPercent} is Invalid! 1 - 100");
            }
        }
    }
}
