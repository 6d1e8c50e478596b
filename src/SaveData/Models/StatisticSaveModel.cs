/*
 * Holds a statistic's list of float values for saving; the constructor takes model.StatisticData
 * as returned, so model must be non-null.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain;

namespace Orx.Core.SaveData.Models
{
    [Serializable]
    public class StatisticSaveModel: ISaveModel
    {
        public List<float> StatisticData { get; set; }

        public StatisticSaveModel()
        {

        }

        public StatisticSaveModel(Statistic model)
        {
            StatisticData = model.StatisticData;
        }
    }
}
