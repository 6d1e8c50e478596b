/*
 * A fixed entity that clears fog around one map point within a set range, plus optional extra
 * points. Its range is set once in the constructor.
 */
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Interfaces;
using UnityEngine;
using System;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain
{
    /// <summary>
    /// Object that provides additional light.
    /// </summary>
    public class LightSource : BaseEntity, IDynamicAntiFog
    {
        public Point Location { get; }

        /// <summary>World position of the location.</summary>
        public Vector2 Position => Location.ToV2();

        /// <summary>Centre cell of the location.</summary>
        public Cell CenterCell => Location.ToCell();

        public int AntiFogRange { get; }

        public Point[] AdditionalAntiFogPoints { get; }

        /// <summary>
        /// The add and remove accessors ignore handlers, because the range never changes and no
        /// change can be raised.
        /// </summary>
        public event AntiFogRangeChangedEventHandler OnAntiFogRangeChanged { add { } remove { } }

        public LightSource(int range, Point location, Point[] additionalPoints = null)
        {
            Location = location;
            AntiFogRange = range;
            // This stays null when no extra points are given.
            AdditionalAntiFogPoints = additionalPoints;
        }
    }
}
