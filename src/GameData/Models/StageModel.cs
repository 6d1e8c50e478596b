/*
 * Value-type description of a stage: its type, node codes, flags, commander weights and guaranteed
 * questions. As a struct it is copied on assignment or when passed, but the arrays and dictionary
 * inside remain shared references.
 */
using System;
using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public struct StageModel
    {
        public StageType Type { get; set; }
        public string[] Nodes { get; set; }
        public bool HasOnlyOneNode { get; set; }
        public bool EnabledInDemo { get; set; }
        public Dictionary<string, int> StageCommanders { get; set; }
        public string[] GuaranteedPreMissionQuestions { get; set; }
    }
}
