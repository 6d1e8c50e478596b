/*
 * Version 1 save shape of an act: its passed flag plus a jagged grid of ActNodeSaveModelv1, built
 * row by row so that each saved row has the length and order of the matching row of act.Nodes.
 */
using Orx.Core.Domain;

namespace Orx.Core.SaveData.Models.ContentVersion1
{
    [System.Serializable]
    public class ActSaveModelv1 : ISaveModel
    {
        public bool IsPassed { get; set; }

        public ActNodeSaveModelv1[][] Nodes { get; set; }

        public ActSaveModelv1()
        {
        }

        public ActSaveModelv1(Act act)
        {
            IsPassed = act.IsPassed;
            // The outer array is sized to the number of node rows, and each row is allocated
            // separately because rows may differ in length; for example, rows of 1, 3 and 2 nodes
            // give arrays of those sizes.
            Nodes = new ActNodeSaveModelv1[act.Nodes.Length][];
            for (var i = 0; i < act.Nodes.Length; i++)
            {
                var nodeLine = act.Nodes[i];
                Nodes[i] = new ActNodeSaveModelv1[nodeLine.Length];

                var nodeCount = nodeLine.Length;
                for (var nodeIndex = 0; nodeIndex < nodeCount; nodeIndex++)
                {
                    var nodeModel = new ActNodeSaveModelv1(nodeLine[nodeIndex]);
                    Nodes[i][nodeIndex] = nodeModel;
                }
            }
        }
    }
}
