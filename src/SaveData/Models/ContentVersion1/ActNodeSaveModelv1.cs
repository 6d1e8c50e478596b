/*
 * Version 1 save shape of a single act node, filled from an ActNode. It keeps the node's seed,
 * code, type, state, links to lower nodes and demo flag, plus the boss code and OrxCommanderCode
 * of its mission and an optional pre-question snapshot.
 */
using System;
using Orx.Core.Domain;
using Orx.Core.Domain.Enums;

namespace Orx.Core.SaveData.Models.ContentVersion1
{
    [Serializable]
    public class ActNodeSaveModelv1 : ISaveModel
    {
        public int Seed { get; set; }
        public string NodeCode { get; set; }
        public ActNodeType Type { get; set; }
        public ActNodeState State { get; set; }
        public int[] BottomNodeIds { get; set; }
        public bool EnabledInDemo { get; set; }
        /// <summary>
        /// The constructor below leaves PreQuestions and PostQuestions null.
        /// </summary>
        public string[] PreQuestions { get; set; }
        public string[] PostQuestions { get; set; }
        public QuestionSaveModel PreQuestionSaveModel { get; set; }

        public string BossCode { get; set; }
        public string OrxCommanderCode { get; set; }

        public ActNodeSaveModelv1()
        {
        }

        public ActNodeSaveModelv1(ActNode actNode)
        {
            Seed = actNode.Seed;
            NodeCode = actNode.NodeCode;
            State = actNode.State;
            BottomNodeIds = actNode.BottomNodeIds;
            Type = actNode.Type;
            EnabledInDemo = actNode.EnabledInDemo;
            // Both codes are null when the node has no mission, and BossCode is also null when the
            // mission has no boss model.
            BossCode = actNode.Mission?.BossModel?.Code;
            OrxCommanderCode = actNode.Mission?.OrxCommanderCode;
            // PreQuestionSaveModel stays null for nodes without a pre-question.
            if (actNode.PreQuestion != null)
            {
                PreQuestionSaveModel = new QuestionSaveModel(actNode.PreQuestion);
            }
        }
    }
    
}
