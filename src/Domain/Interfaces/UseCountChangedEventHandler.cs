/*
 * Handler signature that receives the previous use count, which may be null.
 */
namespace Orx.Core.Domain.Interfaces
{
    public delegate void UseCountChangedEventHandler(int? oldUseCount);
}
