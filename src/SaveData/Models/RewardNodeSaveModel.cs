/*
 * Saves a reward node as its id, the code of its RewardNodeModel and the card codes offered for
 * selection.
 */
using System;
using Orx.Core.Domain;

namespace Orx.Core.SaveData.Models
{
    [Serializable]
    public class RewardNodeSaveModel: ISaveModel
    {
        public int Id { get; set; }
        public string NodeCode { get; set; }
        public string[] CardsToSelect { get; set; }

        public RewardNodeSaveModel()
        {

        }

        public RewardNodeSaveModel(RewardNode rewardNode)
        {
            Id = rewardNode.Id;
            NodeCode = rewardNode.RewardNodeModel.Code;
            // Only each option's CardCode is stored, in the same order, and a node with no options
            // gives an empty array. rewardNode.CardsToSelect must be non-null.
            var cardsCount = rewardNode.CardsToSelect.Length;
            CardsToSelect = new string[cardsCount];
            for (var i = 0; i < cardsCount; i++)
            {
                CardsToSelect[i] = rewardNode.CardsToSelect[i].CardCode;
            }
        }
    }
}
