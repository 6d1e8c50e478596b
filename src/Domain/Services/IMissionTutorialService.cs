/*
 * Exposes one parameterless Start call for the mission tutorial.
 */
namespace Orx.Core.Domain.Services
{
    public interface IMissionTutorialService
    {
        void Start();
    }
}
