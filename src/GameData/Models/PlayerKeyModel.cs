/*
 * Named key binding that maps Unity KeyCode values to the press type expected for each.
 */
using System;
using System.Collections.Generic;

using Orx.Core.GameData.Enums;

using UnityEngine;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class PlayerKeyModel
    {
        public string Code { get; set; }

        public Dictionary<KeyCode, PlayerKeyPressType> Keys { get; set; }
    }
}
