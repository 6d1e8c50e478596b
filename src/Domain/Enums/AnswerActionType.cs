/*
 * Lists what an answer can trigger, such as adding or removing cards, corruption, rewards or a
 * crown, or setting a perk or weather for the next mission.
 */
namespace Orx.Core.Domain.Enums
{
    public enum AnswerActionType
    {
        DoNothing,
        AddSpecificCard,
        AddRandomCard,
        AddRandomCardFromReward,
        AddCorruption,
        RemoveCard,
        AddReward,
        AddPerkToNextMission,
        SetWeatherToNextMission,
        AddCrown
    }
}
