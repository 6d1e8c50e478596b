/*
 * Argument-less handler signature for changes in the remaining use count.
 */
namespace Orx.Core.Domain.Interfaces
{
    public delegate void UseCountLeftChangedEventHandler();
}
