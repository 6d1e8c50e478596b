/*
 * Screen size with value equality. Two models are equal when their Width and Hight match, and
 * ToString formats them as 1920x1080.
 */
using System;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class ResolutionModel
    {
        public int Width;
        public int Hight;

        public ResolutionModel(int width, int hight)
        {
            Width = width;
            Hight = hight;
        }

        public ResolutionModel() { }

        public override string ToString()
        {
            return $"{Width}x{Hight}";
        }

        /// <summary>
        /// Checks null by reference first so a null left side never calls Equals. Two nulls are
        /// equal, and null versus non-null is not.
        /// </summary>
        public static bool operator ==(ResolutionModel modelA, ResolutionModel modelB)
        {
            if (ReferenceEquals(modelA, null))
            {
                return ReferenceEquals(modelB, null);
            }

            return modelA.Equals(modelB);
        }

        public static bool operator !=(ResolutionModel modelA, ResolutionModel modelB)
        {
            return !(modelA == modelB);
        }

        /// <summary>
        /// Null, or any object that is not a ResolutionModel, compares as unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var model = obj as ResolutionModel;
            return !ReferenceEquals(model, null) &&
                   Width == model.Width &&
                   Hight == model.Hight;
        }

        /// <summary>
        /// Folds Width and then Hight into the hash so equal models hash alike, which dictionaries
        /// and sets rely on.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = -1439475742;
            hashCode = hashCode * -1521134295 + Width.GetHashCode();
            hashCode = hashCode * -1521134295 + Hight.GetHashCode();
            return hashCode;
        }
    }
}
