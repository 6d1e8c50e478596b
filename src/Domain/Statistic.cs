using System.Collections.Generic;
using System.Linq;
using Orx.Core.SaveData.Models;

namespace Orx.Core.Domain
{
    public class Statistic
    {
        public List<float> StatisticData;

        /// <summary>
        /// Представляет статистку в виде одного флоата. Среднее арифмитическое всех флоатов в списке.
        /// </summary>
        public float Weight => StatisticData.Count == 0 ? 0f : StatisticData.Sum() / StatisticData.Count;

        public Statistic()
        {
            StatisticData = new List<float>();
        }

        public Statistic(StatisticSaveModel model)
        {
            // The list from the save model is used as-is, so adding to it also changes that
            // model's list.
            StatisticData = model.StatisticData;
        }
    }
}
