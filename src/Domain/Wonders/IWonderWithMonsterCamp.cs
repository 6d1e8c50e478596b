/*
 * A wonder tied to a monster camp, reached through Camp.
 */
using Orx.Core.Domain.Camps;

namespace Orx.Core.Domain.Wonders
{
    public interface IWonderWithMonsterCamp : IWonder
    {
        IMonsterCamp Camp { get; }
    }
}
