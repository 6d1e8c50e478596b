/*
 * Announces an in-game event by its code together with a parameters object; both are stored
 * exactly as the constructor receives them and are read-only.
 */
using Orx.Core.Domain.InGameEventParameters;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class InGameEventAppearedEventArgs
    {
        public InGameEventCode InGameEventCode { get; }

        public IInGameEventParameters Parameters { get; }

        public InGameEventAppearedEventArgs(InGameEventCode inGameEventCode, IInGameEventParameters parameters)
        {
            InGameEventCode = inGameEventCode;
            Parameters = parameters;
        }
    }
}
