/*
 * Builds a campaign's acts from game data and gathers the card codes a campaign may use.
 * GenerateActs walks the act models in order, and each act's stages become rows of ActNode
 * objects: it draws mission or event codes, Orx commander rewards and bosses from the shared rnd,
 * then links each node to nodes in the previous live row. One boss-code set is shared by every act
 * in a call, so a boss picked in one place is excluded later. GetCampaignAvailableCards separately
 * combines artifacts, cards with no fraction, Orx cards and the cards of each playable fraction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common.Extensions;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Extensions;
using Orx.Core.GameData.Models;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Helpers;

namespace Orx.Core.Domain.Helpers {
    static class CampaignHelper {
        /// <summary>
        /// Exclusive upper bound for per-node seeds: rnd.Next(NodeMaxSeed) yields 0 to 999999998.
        /// </summary>
        private const int NodeMaxSeed = 999999999;
        public static Act[] GenerateActs( CampaignModel campaignModel, string fractionCode, string subFractionCode, IGameDataManager gameDataManager, System.Random rnd, IStoryProgressService storyProgressService, ICampaignService campaignService, CampaignMessenger campaignMessenger ) {
            // Created once and passed to every act, so bosses chosen in earlier acts are excluded
            // in later ones; the order of acts affects which bosses appear.
            var bossCodesToExclude = new HashSet<string>();
            var result = new Act[campaignModel.Acts.Length];
            for ( int i = 0; i < campaignModel.Acts.Length; i++ ) {
                CampaignActModel campaignActModel = campaignModel.Acts[i];
                // The array index i is used as the act code given to the Act and to each of its
                // nodes.
                Act act = GenerateAct( campaignActModel, fractionCode, subFractionCode, bossCodesToExclude, rnd, gameDataManager, i, storyProgressService, campaignService, campaignMessenger );
                result[i] = act;
            }
            return result;
        }

        private static Act GenerateAct( CampaignActModel campaignActModel, string fractionCode, string subFractionCode, HashSet<string> bossCodesToExclude, System.Random rnd, IGameDataManager gameDataManager, int actCode, IStoryProgressService storyProgressService, ICampaignService campaignService, CampaignMessenger campaignMessenger ) {
            ActNode[][] stages = GenerateStages( campaignActModel, fractionCode, subFractionCode, bossCodesToExclude, rnd, gameDataManager, storyProgressService, campaignService, campaignMessenger, actCode );
            var act = new Act( campaignActModel, stages, actCode, fractionCode, gameDataManager, false );
            return act;
        }

        private static ActNode[][] GenerateStages( CampaignActModel campaignActModel, string fractionCode, string subFractionCode, HashSet<string> bossCodesToExclude, System.Random rnd, IGameDataManager gameDataManager, IStoryProgressService storyProgressService, ICampaignService campaignService, CampaignMessenger campaignMessenger, int currentActCode ) {
            // Shuffled once per act. EventNode stages without their own nodes take codes from the
            // front of this list, so two such stages never get the same event. It is null when the
            // act has no events.
            List<string> actEventCodes = campaignActModel.Events?.OrderByRandom(rnd).ToList();

            //This stages are live (nodes or events) stages which current stage code is store in current ActNode;
            //Cross stages not must be generated here.
            //To slide int correctly we must exclude Cross stages and then we need to add them.
            int liveStagesCount = campaignActModel.Stages.Count(x => x.Type != StageType.Cross);
            // One row per non-cross stage; rows are filled in stage order, and each new row reads
            // the row before it to build links.
            var result = new ActNode[liveStagesCount][];

            int crossStagesCountPassed = 0;
            // Every shuffle and seed draws from the same rnd in this loop's order, so a given rnd
            // state gives a fixed result, and reordering the steps changes it.
            for ( int stageIndex = 0; stageIndex < campaignActModel.Stages.Length; stageIndex++ ) {
                StageModel stageModel = campaignActModel.Stages[stageIndex];

                //If this is cross stage just pass it.
                if ( stageModel.Type == StageType.Cross ) {
                    crossStagesCountPassed++;
                    continue;
                }

                // Example: with stages [MissionNode, Cross, EventNode], the EventNode at
                // stageIndex 2 has passed one cross stage and fills row 1 of a two-row result.
                int correctStageIndex = stageIndex - crossStagesCountPassed;
                
                //If read data has one node, make nodeCount 1. If not use LineCount
                int nodeCount = stageModel.HasOnlyOneNode ? 1 : campaignActModel.LineCount;

                string[] stageCodes;
                string[] stageUniqueRewards = null;
                string[] stageBossCodes = null;
                switch ( stageModel.Type ) {
                    case StageType.MissionNode:
                        // Precondition: Nodes holds at least nodeCount codes, because stageCodes
                        // is indexed up to nodeCount - 1 below.
                        stageCodes = stageModel.Nodes.OrderByRandom( rnd ).Take( nodeCount ).ToArray();
                        // Null when neither the act nor the stage defines commanders, which leaves
                        // every node without a reward.
                        stageUniqueRewards = GenerateOrxCommandersForNodes( rnd, campaignActModel.ActOrxCommanders, stageModel.StageCommanders, nodeCount, storyProgressService.LockedOrxCommanders );
                        // Non-empty only for single-node mission stages, so only its first entry
                        // is ever read below.
                        stageBossCodes = GenerateOrxBossesForStage( rnd, stageModel, bossCodesToExclude, gameDataManager );
                        break;
                    case StageType.EventNode:
                        if ( stageModel.Nodes != null ) {
                            stageCodes = stageModel.Nodes.OrderByRandom( rnd ).Take( nodeCount ).ToArray();
                        }
                        else {
                            // A stage without its own nodes must draw from the act's events; if
                            // the act has none, generation throws.
                            if ( actEventCodes == null ) {
                                throw new ArgumentOutOfRangeException( $"Add some event codes {stageModel.Type} is not supported!" );
                            }

                            stageCodes = actEventCodes.Take( nodeCount ).ToArray();
                            // Removing the codes just taken keeps later stages of this act from
                            // reusing them; if fewer than nodeCount remain, RemoveRange throws
                            // ArgumentException.
                            actEventCodes.RemoveRange( 0, nodeCount );
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException( "Act Events is Empty!" );
                }


                result[correctStageIndex] = new ActNode[nodeCount];
                
                // True when the model's previous stage is a cross stage; then each node here links
                // to every node of the previous live row.
                bool afterCross = stageIndex > 0 && campaignActModel.Stages[stageIndex - 1].Type == StageType.Cross;

                //Add nodes to newNodes array
                for ( int nodeIndex = 0; nodeIndex < nodeCount; nodeIndex++ ) {
                    //Create base ActNode
                    int seed = rnd.Next( NodeMaxSeed );
                    // Reads row correctStageIndex - 1, which the previous pass of the stage loop
                    // has already filled; row 0 gets null.
                    int[] bottomNodeIds = GetBottomNodeIds( correctStageIndex, result, nodeIndex, nodeCount, afterCross );
                    string reward = stageUniqueRewards?[nodeIndex];
                    // Each chosen boss goes into the shared exclusion set, so later stages and
                    // acts skip it.
                    string bossCode = stageBossCodes?.Length > 0 ? stageBossCodes[nodeIndex] : null;
                    if ( bossCode != null ) {
                        bossCodesToExclude.Add( bossCode );
                    }
                    result[correctStageIndex][nodeIndex] = new ActNode(
                        seed: seed,
                        nodeCode: stageCodes[nodeIndex],
                        bottomNodeIds: bottomNodeIds,
                        fractionCode: fractionCode,
                        subFractionCode: subFractionCode,
                        stageIndex: correctStageIndex,
                        enabledInDemo: stageModel.EnabledInDemo,
                        orxCommanderCode: reward,
                        orxBossCode: bossCode,
                        gameDataManager: gameDataManager,
                        campaignService: campaignService,
                        storyProgressService: storyProgressService,
                        campaignMessenger: campaignMessenger,
                        actCode: currentActCode
                    );
                }
            }
            return result;
        }

        /// <summary>
        /// Returns candidate bosses for a single-node mission stage in random order: the mission's
        /// BossCodes minus those already used. Other stages, missions without BossCodes, or a fully
        /// used list give an empty array. Example: BossCodes {A, B, C} with {B} excluded gives A
        /// and C shuffled, and the caller takes the first.
        /// </summary>
        private static string[] GenerateOrxBossesForStage( System.Random rnd, StageModel stageModel, HashSet<string> bossCodesToExclude, IGameDataManager gameDataManager ) {
            if ( stageModel.Type != StageType.MissionNode || !stageModel.HasOnlyOneNode ) {
                return Array.Empty<string>();
            }

            //In Act 1, 2 and 3 front liner and middle liner missions should never have the same boss.
            string missionCode = stageModel.Nodes[0];
            // The stage's first node code is its only node for the stages that reach this point.
            MissionModel missionModel = gameDataManager.Missions.GetItem( missionCode );

            //Exclude bosses that are used in mission nodes or Every line (other commander) in same act.
            HashSet<string> availableBosses = null;
            if ( missionModel.BossCodes != null ) {
                availableBosses = new HashSet<string>( missionModel.BossCodes );
                availableBosses.ExceptWith( bossCodesToExclude );
            }

            return availableBosses != null ? availableBosses.OrderByRandom( rnd ).ToArray() : Array.Empty<string>();
        }

        /// <summary>
        /// Returns one commander code or null per node, or null overall when neither table exists.
        /// </summary>
        private static string[] GenerateOrxCommandersForNodes( System.Random rnd, Dictionary<string, int> actModelOrxCommanders, Dictionary<string, int> stageModelOrxCommanders, int nodeCount, HashSet<string> lockedOrxCommanders ) {
            if ( actModelOrxCommanders == null && stageModelOrxCommanders == null ) {
                return null;
            }

            string[] result = new string[nodeCount];

            // A non-null stage table always takes priority over the act table.
            Dictionary<string, int> settedCommanders = stageModelOrxCommanders ?? actModelOrxCommanders;

            // The locked set is passed along with the table; the loop below handles getting back
            // fewer than nodeCount codes.
            string[] selectedFactionCommanders = RandomHelper.GetEntities( rnd, settedCommanders, nodeCount, lockedOrxCommanders );

            for ( int nodeIndex = 0; nodeIndex < nodeCount; nodeIndex++ ) {
                // Pads with null when fewer commanders come back. Example: nodeCount 3 with two
                // picks gives [a, b, null], and the shuffle then puts the empty slot on a random
                // node.
                result[nodeIndex] = nodeIndex < selectedFactionCommanders.Length ? selectedFactionCommanders[nodeIndex] : null;
            }

            //Randomize Orx Commanders on nodes
            return result.OrderByRandom( rnd ).ToArray();
        }

        /// <summary>
        /// Returns the ids of previous-row nodes this node links to, or null for row 0. The checks
        /// run in order: after a cross, all previous nodes; equal counts, the node at the same
        /// index; one previous node, that node; one current node, all previous nodes. Other shapes,
        /// such as 4 previous and 2 current, give null.
        /// </summary>
        private static int[] GetBottomNodeIds( int stageIndex, ActNode[][] nodes, int nodeIndex, int nodeCount, bool isAfterCross ) {
            int[] bottomNodeIds = null;
            if ( stageIndex > 0 ) {
                ActNode[] bottomNodes = nodes[stageIndex - 1];

                //If next stage is cross type, all to connect all to all bottomNodes.
                if ( isAfterCross ) {
                    bottomNodeIds = bottomNodes.Select( x => x.Id ).ToArray();
                }
                else if ( bottomNodes.Length == nodeCount ) {
                    //1-4 =? 1-4
                    bottomNodeIds = new [] { bottomNodes[nodeIndex].Id };
                }
                else if ( bottomNodes.Length == 1 ) {
                    //1-1 =? 1-4
                    bottomNodeIds = new [] { bottomNodes[0].Id };
                }
                else if ( nodeCount == 1 ) {
                    //1-4 =? 1-1
                    bottomNodeIds = bottomNodes.Select( x => x.Id ).ToArray();
                }
            }

            return bottomNodeIds;
        }

        /// <summary>
        /// Lists are concatenated, and the final HashSet collapses a card that matches more than
        /// one group into a single code.
        /// </summary>
        public static HashSet<string> GetCampaignAvailableCards( IGameDataManager gameDataManager, IFractionService fractionService, IFractionCardsProgressService fractionCardsProgressService, string campaignFractionCode ) {
            var availableCards = new List<CardModel>();

            // If campaignFractionCode has card, campaign mode can use them
            var artifactCards = GetArtifacts( gameDataManager, campaignFractionCode );
            availableCards.AddRange( artifactCards );

            // Add campaignFractionCode cards
            IEnumerable<CardModel> player1FractionCards = GetCards( gameDataManager, fractionCardsProgressService, null, campaignFractionCode );
            availableCards.AddRange( player1FractionCards );

            //Orx cards
            IEnumerable<CardModel> orxCards = GetOrxCards( gameDataManager );
            availableCards.AddRange( orxCards );

            //Add more fraction cards
            foreach ( FractionModel fractionModel in gameDataManager.Fractions.Values ) {
                // Each fraction allowed by CanPlayFraction adds its matching cards, which can
                // include the campaign's own fraction.
                if ( fractionService.CanPlayFraction( fractionModel ) ) {
                    //Add player2FractionCode cards
                    IEnumerable<CardModel> player2FractionCards = GetCards( gameDataManager, fractionCardsProgressService, fractionModel.Code, campaignFractionCode );
                    availableCards.AddRange( player2FractionCards );
                }
            }

            return new HashSet<string>( availableCards.Select( x => x.Code ) );
        }


        private static IEnumerable<CardModel> GetArtifacts( IGameDataManager gameDataManager, string campaignFractionCode ) {
            // A null ExcludeFromFractions does not compare as true, so such artifacts are kept.
            return gameDataManager.Cards.Values.Where( x => !string.IsNullOrEmpty( x.ArtifactCode ) )
                .Where( x => x.ExcludeFromFractions?.Contains( campaignFractionCode ) != true );
        }

        private static IEnumerable<CardModel> GetOrxCards( IGameDataManager gameDataManager ) {
            // Keeps Orx cards that are neither curses nor hidden from the encyclopedia.
            return gameDataManager.Cards.Values.Where( x => x.CardRareType != CardRareType.Curse )
                .Where( x => x.IsOrxCard )
                .Where( x => !x.ExcludeFromEncyclopedia );
        }


        /// <summary>
        /// Needs an exact FractionCode match and no exclusion for the campaign fraction; the
        /// filters run lazily when the caller enumerates.
        /// </summary>
        private static IEnumerable<CardModel> GetCards( IGameDataManager gameDataManager, IFractionCardsProgressService fractionCardsProgressService, string fractionCode, string campaignFractionCode ) {
            return gameDataManager.Cards.Values
                .Where( x => x.IsFactionOrNeutral() )
                .Where( x => x.ExcludeFromFractions?.Contains( campaignFractionCode ) != true )
                .Where( x => x.FractionCode == fractionCode )
                //Adviser can be used even it is sealed. It can be leveled up only.
                .Where( x => x.CardType == CardType.Adviser || !fractionCardsProgressService.IsSealed( x.Code ) );
        }
    }
}
