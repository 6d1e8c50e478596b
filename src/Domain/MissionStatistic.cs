/*
 * Holds the results of one mission as read-only values and derives a rank and a score from its
 * timing and from the orx killed. The planned and actual times and the killed health and damage
 * are used only for that and are not kept.
 */
namespace Orx.Core.Domain
{
    public class MissionStatistic
    {
        public float PlayerPreparingDefenceOnNearWaveDirection { get; }
        public float PlayerBuildingDefenceEvenlyOnAllDirection { get; }
        public int AoEDamageDealt { get; }
        public int OrxKilled { get; }
        public int CardsPlayedByPlayer { get; }
        public int VaultsOpened { get; }
        public int NightsEncountered { get; }
        public int Rank { get; }
        public int Score { get; }

        public MissionStatistic(
            float playerPreparingDefenceOnNearWaveDirection,
            float playerBuildingDefenceEvenlyOnAllDirection,
            int aoEDamageDealt,
            int orxKilled,
            int cardsPlayedByPlayer,
            int vaultsOpened,
            int plannedTime,
            int actualTime,
            int totalOrxKilledHealth,
            int totalOrxKilledDamage,
            int nightsEncountered)
        {
            PlayerPreparingDefenceOnNearWaveDirection = playerPreparingDefenceOnNearWaveDirection;
            PlayerBuildingDefenceEvenlyOnAllDirection = playerBuildingDefenceEvenlyOnAllDirection;
            AoEDamageDealt = aoEDamageDealt;
            OrxKilled = orxKilled;
            CardsPlayedByPlayer = cardsPlayedByPlayer;
            VaultsOpened = vaultsOpened;
            NightsEncountered = nightsEncountered;

            // Uses integer division: planned 100 and actual 150 give 300/150 = 2. Finishing faster
            // than planned raises the rank above 3, with no cap, and an actual time of 0 gives 3.
            var rank = actualTime > 0 ? 3 * plannedTime / actualTime : 3;
            Rank = rank;
            // Multiplies before dividing, so rank 2 with 400 health and 100 damage gives 2*500/100
            // = 10. Any remainder is dropped.
            Score =  rank * (totalOrxKilledHealth + totalOrxKilledDamage) / 100;
        }
    }
}
