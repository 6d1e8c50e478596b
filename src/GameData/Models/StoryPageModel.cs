/*
 * Story page made of its entries and a sketch image.
 */
using System;
using System.Collections.Generic;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class StoryPageModel
    {
        public List<StoryPageEntryModel> StoryPageEntries { get; set; }

        public string SketchImage { get; set; }
    }
}
