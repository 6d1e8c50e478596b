/*
 * Version 6 save shape of an act: the passed flag plus a jagged array of ActNodeSaveModelv6 that
 * mirrors act.Nodes row by row and index by index.
 */
using Orx.Core.Domain;

namespace Orx.Core.SaveData.Models.ContentVersion6
{
    [System.Serializable]
    public class ActSaveModelv6 : ISaveModel
    {
        public bool IsPassed { get; set; }

        public ActNodeSaveModelv6[][] Nodes { get; set; }

        public ActSaveModelv6()
        {
        }

        public ActSaveModelv6(Act act)
        {
            IsPassed = act.IsPassed;
            // Each row is allocated with its own length, since node rows can differ: rows of 2, 4
            // and 1 nodes produce three arrays of those sizes. An act with no rows gives an empty
            // outer array.
            Nodes = new ActNodeSaveModelv6[act.Nodes.Length][];
            for (var i = 0; i < act.Nodes.Length; i++)
            {
                var nodeLine = act.Nodes[i];
                Nodes[i] = new ActNodeSaveModelv6[nodeLine.Length];

                var nodeCount = nodeLine.Length;
                for (var nodeIndex = 0; nodeIndex < nodeCount; nodeIndex++)
                {
                    var nodeModel = new ActNodeSaveModelv6(nodeLine[nodeIndex]);
                    Nodes[i][nodeIndex] = nodeModel;
                }
            }
        }
    }
}
