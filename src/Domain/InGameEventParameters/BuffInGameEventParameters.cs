/*
 * Event payload carrying the buff model that a buff event refers to, fixed at construction.
 */
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.InGameEventParameters
{
    public class BuffInGameEventParameters : IInGameEventParameters
    {
        public BuffModel BuffModel { get; }

        public BuffInGameEventParameters(BuffModel buffModel)
        {
            BuffModel = buffModel;
        }
    }
}
