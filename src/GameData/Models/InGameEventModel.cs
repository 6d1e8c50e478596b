/*
 * In-game event entry pairing an event code with a log message, its importance and a speech code;
 * Validate only rejects the Undefined code, logging an error rather than throwing.
 */
using System;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class InGameEventModel : IEntityModel<InGameEventCode>
    {
        public InGameEventCode Code { get; set; }
        public string LogMessageCode { get; set; }
        public LogMessageImportance LogMessageImportance { get; set; }
        
        public string SpeechCode { get; set; }
        
        public void Validate(IGameDataManager gameDataManager)
        {
            if (Code == InGameEventCode.Undefined)
            {
                Debug.LogError(GetType().Name + $" '{Code}' - Code is missing!");
            }
        }
    }
}
