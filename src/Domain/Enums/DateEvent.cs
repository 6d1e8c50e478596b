/*
 * Lists date events: Empty as the zero value, then Halloween and New Year.
 */
namespace Orx.Core.Domain.Enums
{
    public enum DateEvent
    {
        Empty,
        Halloween,
        NewYear
    }
}
