/*
 * Serializable requirement made of a requirement type plus free-form string settings; it defines
 * no validation.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Enums;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class RequirementModel
    {
        public RequirementType Type { get; set; }
        
        /// <summary>
        /// Keys and values
        /// </summary>
        public Dictionary<string, string> Settings { get; set; }
    }
}
