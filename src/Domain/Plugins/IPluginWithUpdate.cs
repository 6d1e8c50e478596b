/*
 * Plugin that takes update calls with the game speed and the delta time.
 */
namespace Orx.Core.Domain.Plugins
{
    public interface IPluginWithUpdate : IPlugin
    {
        void OnUpdate(float gameSpeed, float deltaTime);
    }
}
