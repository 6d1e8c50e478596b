using System;

namespace Orx.Core.GameData.Models
{
    /// <summary>
    /// Defines animation sprite atlas and parameters.
    /// Specified within a AnimationPresetModel.
    /// </summary>
    [Serializable]
    public class AnimationDataModel
    {
        /// <summary>
        /// Array of numbers. Specify [1, BaseDeath] --> Animation will rollback values after it reaches last frame (Death = 5 frames).
        /// Specify [1, 5, BaseDeath] --> Animation will rollback values after it reaches 5th frame.
        /// </summary>
        public int[] Frames { get; set; }
        
        /// <summary>
        /// Frames per second.
        /// </summary>
        public int Fps { get; set; }
        
        /// <summary>
        /// By default, the name of the animation will be used to find the atlas, if not specified.
        /// </summary>
        public string CustomAtlas { get; set; }
        
        /// <summary>
        /// Transition animations (optional).
        /// </summary>
        public string[] TransitionAnimations { get; set; }

        /// <summary>
        /// Previous animations (optional).
        /// </summary>
        public string[] PrevAnimations { get; set; }
    }
}
