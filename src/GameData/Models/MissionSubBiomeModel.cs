/*
 * Sub-biome entry for a mission, with translation keys and a node view code.
 */
using System;

using UnityEngine;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class MissionSubBiomeModel
    {
        public string SubBiomeCode { get; set; }

        public string TitleTranslation { get; set; }

        public string DescriptionTranslation { get; set; }

        public string NodeViewCode { get; set; }

        /// <summary>
        /// Logs an error, without throwing, for each of SubBiomeCode, DescriptionTranslation and
        /// NodeViewCode that is null or empty. TitleTranslation is not checked.
        /// </summary>
        public void Validate()
        {
            if (string.IsNullOrEmpty(SubBiomeCode))
            {
                Debug.LogError($"{GetType().Name} - Field 'SubBiomeCode' is EMPTY!");
            }

            if (string.IsNullOrEmpty(DescriptionTranslation))
            {
                Debug.LogError($"{GetType().Name} {SubBiomeCode} - Field 'DescriptionTranslation' is EMPTY!");
            }

            if (string.IsNullOrEmpty(NodeViewCode))
            {
                Debug.LogError($"{GetType().Name} {SubBiomeCode} - Field 'NodeViewCode' is EMPTY!");
            }
        }
    }
}
