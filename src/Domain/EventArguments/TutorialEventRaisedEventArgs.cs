/*
 * Forwards an ITutorialEvent under the single TutorialEventRaised code. All tutorial events
 * therefore share one mission event code and are told apart only by the wrapped object.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.TutorialEvents;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class TutorialEventRaisedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.TutorialEventRaised;
        
        public ITutorialEvent TutorialEvent { get; }

        public TutorialEventRaisedEventArgs(ITutorialEvent tutorialEvent)
        {
            TutorialEvent = tutorialEvent;
        }
    }
}
