/*
 * Holds a set of border items and a set of centre points. Two instances are compared by set
 * contents through the == and != operators; Equals and GetHashCode are not used for this.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;

namespace Orx.Core.Domain.Services
{
    internal class GeneratedSoil
    {
        public HashSet<Border> Borders { get; }
        public HashSet<Point> Centers { get; }

        #region constructors

        public GeneratedSoil()
        {
            Borders = new HashSet<Border>();
            Centers = new HashSet<Point>();
        }

        public GeneratedSoil(HashSet<Border> borders, HashSet<Point> centers)
        {
            Borders = borders;
            Centers = centers;
        }

        #endregion

        #region equality

        /// <summary>
        /// Both throw NotSupportedException, so instances cannot be used as keys in hash-based
        /// collections.
        /// </summary>
        public override bool Equals(object obj) => throw new NotSupportedException();
        public override int GetHashCode() => throw new NotSupportedException();

        /// <summary>
        /// Element order is ignored, and both operands must be non-null.
        /// </summary>
        public static bool operator ==(GeneratedSoil obj1, GeneratedSoil obj2)
        {
            return obj1.Borders.SetEquals(obj2.Borders) && obj1.Centers.SetEquals(obj2.Centers);
        }

        public static bool operator !=(GeneratedSoil obj1, GeneratedSoil obj2)
        {
            return !(obj1 == obj2);
        }

        #endregion
    }
}
