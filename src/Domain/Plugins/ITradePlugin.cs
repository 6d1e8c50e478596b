using System;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Plugins
{
    /// <summary>
    /// Trading cards for currency, with an optional counter.
    /// </summary>
    public interface ITradePlugin : IPlugin
    {
        /// <summary>
        /// Наличие счетчика у плагина
        /// </summary>
        bool HasCounter { get; }
        
        /// <summary>
        /// Максимум счетчика
        /// </summary>
        int CounterMaxValue { get; }

        /// <summary>
        /// Пропускать/нет подсчета Exhaust эффектов
        /// </summary>
        bool IsSkipExhaust { get; }
        
        /// <summary>
        /// Событие изменения счетчика
        /// </summary>
        event EventHandler<CounterArgs> OnCounterChanged;
        
        /// <summary>
        /// Метод проверки возможности обмена
        /// </summary>
        /// <param name="missionCard">Карта, которую пытаются обменять на валюту</param>
        /// <returns>true - карты можно обменять</returns>
        bool CanTrade(MissionCard missionCard);

        /// <summary>
        /// Обмен карты на валюту
        /// </summary>
        /// <param name="missionCard">Карта, которую пытаются обменять на валюту</param>
        void Trade(MissionCard missionCard);
    }
}
