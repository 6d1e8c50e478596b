/*
 * Maps a date event or a campaign mode to the code of its seasonal decoration collection.
 */
using Orx.Core.Domain.Enums;

namespace Orx.Core.Domain.Extensions
{
    public static class DecorationExtensions
    {
        public static string GetDecorationCollectionCode(this DateEvent dateEvent)
        {
            // Halloween and NewYear return the same codes as the matching campaign modes below;
            // Empty and any unlisted value return null, meaning no collection.
            switch (dateEvent)
            {
                case DateEvent.Halloween:
                    return "decoration_collection_halloween";
                case DateEvent.NewYear:
                    return "decoration_collection_new_year";
                case DateEvent.Empty:
                default:
                    return null;
            }
        }
        
        public static string GetDecorationCollectionCode(this CampaignMode campaignMode)
        {
            // Default and any unlisted mode return null, just like Empty in the date-event
            // overload.
            switch (campaignMode)
            {
                case CampaignMode.Halloween:
                    return "decoration_collection_halloween";
                case CampaignMode.NewYear:
                    return "decoration_collection_new_year";
                case CampaignMode.Default:
                default:
                    return null;
            }
        }
    }
}
