using Orx.Core.Domain.Buildings;
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.Services
{
    public interface IDayNightService
    {
        /// <summary>
        /// True from a wave spawn until the day-start check passes.
        /// </summary>
        bool IsNight { get; }
    }
}
