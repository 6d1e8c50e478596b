/*
 * Reference-type pair of decimal coordinates with value equality: two corners are equal when both
 * X and Y match, and GetHashCode combines both values so equal corners hash alike.
 */
namespace Orx.Core.Common
{
    using System;

    public class Corner : IEquatable<Corner>
    {
        public decimal X { get; }
        public decimal Y { get; }

        public Corner(decimal x, decimal y)
        {
            X = x;
            Y = y;
        }

        public override string ToString()
        {
            return $"CORNER ({X},{Y})";
        }

        public override bool Equals(object obj)
        {
            if (obj is Corner corner)
            {
                return Equals(corner);
            }

            return false;
        }

        public override int GetHashCode()
        {
            return X.GetHashCode() * 397 ^ Y.GetHashCode();
        }

        /// <summary>
        /// A null argument gives false rather than throwing.
        /// </summary>
        public bool Equals(Corner other)
        {
            return other != null && X == other.X && Y == other.Y;
        }
    }
}
