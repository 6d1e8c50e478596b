/*
 * Describes an entity that offers a quest line, with a title, a description translation and an
 * icon for display.
 */
using Orx.Core.Domain.Contracts;
using Orx.Core.Domain.Pathfinding.TargetSets;

namespace Orx.Core.Domain.Interfaces
{
    public interface IEntityWithQuests
    {
        string Title { get; }
        string DescriptionTranslation { get; }
        string Icon { get; }
        IQuestLine QuestLine { get; }
    }
}
