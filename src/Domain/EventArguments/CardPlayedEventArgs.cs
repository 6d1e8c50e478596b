/*
 * Pairs the played mission card with the entity it targets as a spell; the constructor checks
 * neither for null.
 */
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.EventArguments
{
    public class CardPlayedEventArgs
    {
        public MissionCard MissionCard { get; }

        public IEntity SpellTarget { get; }

        public CardPlayedEventArgs(MissionCard missionCard, IEntity spellTarget)
        {
            MissionCard = missionCard;
            SpellTarget = spellTarget;
        }
    }
}
