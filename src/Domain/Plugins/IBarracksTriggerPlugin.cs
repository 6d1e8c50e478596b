using Orx.Core.Common;

namespace Orx.Core.Domain.Plugins
{
    public interface IBarracksTriggerPlugin : IActivePlugin
    {
        /// <summary>
        /// Location of the trigger.
        /// </summary>
        Point Location { get; }
        
        /// <summary>
        /// Попытка использовать триггер, при возможности меняем состояние.
        /// </summary>
        /// <returns> True - если удалось вызвать триггер, False - в противном случае </returns>
        bool TryTrigger();
    }
}
