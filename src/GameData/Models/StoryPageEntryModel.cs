/*
 * One entry on a story page: its type, position and string settings.
 */
using System;
using System.Collections.Generic;

using Orx.Core.GameData.Enums;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class StoryPageEntryModel
    {
        public StoryPageEntryType Type { get; set; }

        public XYModel Position { get; set; }

        public Dictionary<string, string> Settings { get; set; }
    }
}
