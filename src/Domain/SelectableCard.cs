using System;

namespace Orx.Core.Domain
{
    /// <summary>
    /// A card offered for selection, with an optional link to a campaign card and a recommendation
    /// mark.
    /// </summary>
    public class SelectableCard
    {
        /// <summary>
        /// Reference to the LibraryCard
        /// </summary>
        public string CardCode { get; }

        /// <summary>
        /// Reference to the campaign card
        /// </summary>
        public Guid? CampaignCardId { get; }

        /// <summary>
        /// Recommendation state: Recommended or not.
        /// </summary>
        public RecommendationState Recommendation { get; }

        /// <summary>
        /// Show the draft of the upgrade.
        /// </summary>
        public bool ShowUpgradeDraft { get; }

        public SelectableCard(string cardCode, Guid? campaignCardId, 
            RecommendationState recommendationState = RecommendationState.Undefined, 
            bool showUpgradeDraft = false)
        {
            CardCode = cardCode;
            CampaignCardId = campaignCardId;
            Recommendation = recommendationState;
            ShowUpgradeDraft = showUpgradeDraft;
        }

        /// <summary>
        /// Used for cards with no campaign copy. CampaignCardId stays null.
        /// </summary>
        public SelectableCard(string cardCode,
            RecommendationState recommendationState = RecommendationState.Undefined,
            bool showUpgradeDraft = false)
        {
            CardCode = cardCode;
            Recommendation = recommendationState;
            ShowUpgradeDraft = showUpgradeDraft;
        }

        public enum RecommendationState
        {
            /// <summary>
            /// Undefined is the default when no recommendation is given.
            /// </summary>
            Undefined = 0,
            Recommended = 1,
            NotRecommended = 2
        }
    }
}
