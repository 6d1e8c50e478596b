/*
 * Wraps a single progress points count for saving, with an empty constructor for deserialization
 * and one that sets the value.
 */
using System;
using Orx.Core.Domain;

namespace Orx.Core.SaveData.Models
{
    [Serializable]
    public class ProgressPointsSaveModel : ISaveModel
    {
        public int ProgressPoints { get; set; }

        public ProgressPointsSaveModel()
        {

        }

        public ProgressPointsSaveModel(int progressPoints)
        {
            ProgressPoints = progressPoints;
        }
    }
}
