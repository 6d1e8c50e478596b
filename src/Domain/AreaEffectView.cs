using Orx.Core.Common;
using Orx.Core.Domain.Camps;
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Enums;

namespace Orx.Core.Domain
{
    /// <summary>
    /// Представление области, в рамках которой одна или несколько функций расширяют определённое действие
    /// </summary>
    public class AreaEffectView
    {
        /// <summary>
        /// Тип области
        /// </summary>
        public AreaType AreaType { get; }

        /// <summary>
        /// Коллекция координат клеток области
        /// </summary>
        public HashSet<Point> Locations { get; set; }

        /// <summary>
        /// Коллекция ID замков, входящих в область (задаётся при совпадении координат хотя бы одной клетки каждого замка с какой-либо точкой из Locations)
        /// </summary>
        public List<Guid> Castles { get; }

        /// <summary>
        /// Коллекция ID зданий, входящих в область (задаётся при совпадении координат хотя бы одной клетки каждого здания с какой-либо точкой из Locations)
        /// </summary>
        public List<Guid> Buildings { get; }

        /// <summary>
        /// Коллекция лагерей воинов, входящих в область (задаётся при совпадении координат хотя бы одной клетки каждого лагеря с какой-либо точкой из Locations) 
        /// </summary>
        public List<IWarriorCamp> Camps { get; }

        /// <summary>
        /// Коллекция лагерей поддержки, входящих в область (задаётся при совпадении координат хотя бы одной клетки каждого лагеря с какой-либо точкой из Locations) 
        /// </summary>
        public List<IBorealCamp> BorealCamps { get; }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="areaType">Тип области</param>
        public AreaEffectView(AreaType areaType, HashSet<Point> locations = null)
        {
            // Locations is left null when no set is passed, so readers must handle a null set
            // until one is assigned through the public setter.
            AreaType = areaType;
            Locations = locations;
            // The member lists always start empty, never null; filling them from Locations is left
            // to the caller, and nothing here checks duplicates.
            Castles = new List<Guid>();
            Buildings = new List<Guid>();
            Camps = new List<IWarriorCamp>();
            BorealCamps = new List<IBorealCamp>();
        }
    }
}
