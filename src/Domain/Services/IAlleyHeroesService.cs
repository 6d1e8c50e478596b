/*
 * Service that adds and removes initiative amounts for alley heroes.
 */
namespace Orx.Core.Domain.Services
{
    public interface IAlleyHeroesService
    {
        void Add(int initiativeAmount);
        void Remove(int initiativeAmount);
    }
}
