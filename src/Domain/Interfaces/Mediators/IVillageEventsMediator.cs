/*
 * Village mediator with reveal and alive callbacks, plus conversion to an Orx spawn point or to a
 * player village.
 */
namespace Orx.Core.Domain.Interfaces.Mediators
{
    public interface IVillageEventsMediator:
        IInvisibleEntityEventsMediator,
        IAliveEntityEventsMediator
    {
        void OnConvertToOrxSpawnPoint();
        void OnConvertToPlayerVillage();
    }
}
