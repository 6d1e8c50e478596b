/*
 * Picks the story part class from the model's story part type, passing on the current progress
 * points and, for typed parts, the story progress data. Undefined gets a placeholder that ignores
 * progress data. Any other value throws ArgumentOutOfRangeException naming the model code.
 */
using System;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.StoryParts
{
    public static class StoryPartFactory
    {
        public static IStoryPart GetStoryPart(StoryPartModel model, int currentProgressPoints, StoryProgressData storyProgressData)
        {
            switch (model.StoryPartType)
            {
                case StoryPartType.OrxCommander:
                    return new OrxCommanderStoryPart(model, currentProgressPoints, storyProgressData);
                case StoryPartType.OrxClan:
                    return new OrxClanStoryPart(model, currentProgressPoints, storyProgressData);
                case StoryPartType.Ascension:
                    return new AscensionStoryPart(model, currentProgressPoints, storyProgressData);
                case StoryPartType.Undefined:
                    return new PlaceholderStoryPart(model, currentProgressPoints);
                default:
                    throw new ArgumentOutOfRangeException($"StoryPartModel {model.Code} has invalid {nameof(StoryPartModel.StoryPartType)} field!");
            }
        }
    }
}
