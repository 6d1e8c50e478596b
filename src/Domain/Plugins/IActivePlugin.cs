namespace Orx.Core.Domain.Plugins
{
    public interface IActivePlugin : IPlugin
    {
        /// <summary>
        /// Статус активности ивента
        /// </summary>
        bool IsActive { get; }
    }
}
