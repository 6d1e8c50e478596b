/*
 * Describes a string-coded contract with a title, participant limit, bounty multiplier,
 * participant perk code and adaptation element codes.
 */
using Orx.Core.GameData.Enums;

namespace Orx.Core.GameData.Interfaces {
    public interface IContractModel : IEntityModel, IEntityModel<string> {
        string TitleTranslation { get; }
        int MaxNumberOfParticipants { get; }
        float BountyMultiplier { get; }
        string ParticipantPerkCode { get; }
        ElementCode[] AdaptationElementCodes { get; }
    }
}
