/*
 * Lists campaign modes: default, or a seasonal Halloween or New Year mode.
 */
namespace Orx.Core.Domain.Enums
{
    public enum CampaignMode
    {
        Default,
        Halloween,
        NewYear
    }
}
