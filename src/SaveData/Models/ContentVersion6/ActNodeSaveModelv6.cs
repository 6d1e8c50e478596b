/*
 * Version 6 save shape of one act node, built from an ActNode. It copies the seed, code, type,
 * state, links to lower nodes and demo flag, takes the boss code and OrxCommanderCode of the
 * node's mission, and snapshots the pre-question if there is one. Unlike ActNodeSaveModelv1, it
 * has no PreQuestions or PostQuestions arrays.
 */
using System;
using Orx.Core.Domain;
using Orx.Core.Domain.Enums;

namespace Orx.Core.SaveData.Models.ContentVersion6
{
    [Serializable]
    public class ActNodeSaveModelv6 : ISaveModel
    {
        public int Seed { get; set; }
        public string NodeCode { get; set; }
        public ActNodeType Type { get; set; }
        public ActNodeState State { get; set; }
        public int[] BottomNodeIds { get; set; }
        public bool EnabledInDemo { get; set; }
        public QuestionSaveModel PreQuestionSaveModel { get; set; }

        public string BossCode { get; set; }
        public string OrxCommanderCode { get; set; }

        public ActNodeSaveModelv6()
        {
        }

        public ActNodeSaveModelv6(ActNode actNode)
        {
            Seed = actNode.Seed;
            NodeCode = actNode.NodeCode;
            State = actNode.State;
            BottomNodeIds = actNode.BottomNodeIds;
            Type = actNode.Type;
            EnabledInDemo = actNode.EnabledInDemo;
            // If there is no mission, both codes are null; a mission without a boss model leaves
            // BossCode null.
            BossCode = actNode.Mission?.BossModel?.Code;
            OrxCommanderCode = actNode.Mission?.OrxCommanderCode;
            if (actNode.PreQuestion != null)
            {
                PreQuestionSaveModel = new QuestionSaveModel(actNode.PreQuestion);
            }
        }
    }
}
