/*
 * A value-type element tag made of an ElementCode and a level, with AddElement to stack or switch
 * codes, GetStrongest to pick one dominant element from a set, and equality and hashing on code
 * plus visible level. Because Element is a struct, AddElement and Empower change only the variable
 * they are called on, not copies held elsewhere.
 */
using Orx.Core.GameData.Enums;
using System;

namespace Orx.Core.Domain
{
    public struct Element : IEquatable<Element>
    {
        public static Element Neutral = new Element(ElementCode.Neutral);
        public const int MinLevel = 1;
        public const int MaxLevel = 1;
        private int _level;
        /// <summary>
        /// Uncapped count of how often the same code was stacked; Empower starts from this value,
        /// not from the capped _level.
        /// </summary>
        private int _fixedLevel;

        public ElementCode Code
        {
            get;
            private set;
        }

        public int Level
        {
            get => _level;
            private set => _level = value;
        }

        public Element(ElementCode code, int level = 1)
        {
            _level = level;
            _fixedLevel = level;
            Code = code;
        }

        public override string ToString()
        {
            return $"Element {Code}, lvl={_level}";
        }

        public void AddElement(ElementCode newCode)
        {
            // Adding Neutral leaves the element untouched.
            if (newCode == ElementCode.Neutral)
            {
                return;
            }
            else
            {
                // Same code stacks: the hidden count always grows, the visible level only while
                // below MaxLevel. A different code replaces the element and resets both counts to
                // 1.
                if (Code == newCode)
                {
                    _fixedLevel++;
                    if (Level < MaxLevel)
                    {
                        Level = Level + 1;
                    }
                }
                else
                {
                    Code = newCode;
                    _fixedLevel = 1;
                    Level = 1;
                }
            }
        }

        public static Element GetStrongest(Element[] elements)
        {
            // A single element is returned as is, even when it is Neutral; an empty array skips
            // the loop and yields Neutral.
            if (elements.Length == 1)
            {
                return elements[0];
            }

            // Neutral entries are skipped. The first two other entries fill the two slots; each
            // later one replaces the first slot if its level beats it, otherwise the second slot
            // if it beats that.
            Element? strongestElement = null;
            Element? secondStrongestElement = null;
            for (int i = 0; i < elements.Length; i++)
            {
                Element element = elements[i];
                if (element.Code == ElementCode.Neutral)
                {
                    continue;
                }

                if (!strongestElement.HasValue)
                {
                    strongestElement = element;
                    continue;
                }
                if (!secondStrongestElement.HasValue)
                {
                    secondStrongestElement = element;
                    continue;
                }   

                if (strongestElement.Value.Level < element.Level)
                {
                    strongestElement = element;
                    continue;
                }
                if (secondStrongestElement.Value.Level < element.Level)
                {
                    secondStrongestElement = element;
                    continue;
                }
            }

            // The second slot is filled only after the first, so an empty first slot means no
            // non-neutral entry and Neutral is returned; a lone entry wins outright.
            if (!strongestElement.HasValue)
            {
                return secondStrongestElement ?? Neutral;
            }
            if (!secondStrongestElement.HasValue)
            {
                return strongestElement.Value;
            }

            // With the same code in both slots the higher level wins, and a tie returns the second
            // slot.
            if (strongestElement.Value.Code == secondStrongestElement.Value.Code)
            {
                if (strongestElement.Value.Level > secondStrongestElement.Value.Level)
                {
                    return strongestElement.Value;
                }
                else
                {
                    return secondStrongestElement.Value;
                }
            }

            // Different codes at equal level cancel out, e.g. two distinct codes both at level 1
            // give Neutral; otherwise the higher level wins.
            if (strongestElement.Value.Level == secondStrongestElement.Value.Level)
            {
                return Neutral;
            }
            else
            {
                if (strongestElement.Value.Level > secondStrongestElement.Value.Level)
                {
                    return strongestElement.Value;
                }
                else
                {
                    return secondStrongestElement.Value;
                }
            }
        }

        [Obsolete]
        public void Empower(int empowerAmount)
        {
            // The visible level is recomputed from the stacked count plus the bonus and clamped to
            // MaxLevel, so repeated calls do not add up.
            int level = _fixedLevel + empowerAmount;
            Level = level > MaxLevel ? MaxLevel : level;
        }

        public static bool operator ==(Element element1, Element element2)
        {
            return element1.Equals(element2);
        }

        public static bool operator !=(Element element1, Element element2)
        {
            return !element1.Equals(element2);
        }

        /// <summary>
        /// _fixedLevel is not compared, so elements with the same code and visible level are equal
        /// even if stacked a different number of times.
        /// </summary>
        public bool Equals(Element other)
        {
            return Code == other.Code && _level == other._level;
        }

        public override bool Equals(object obj)
        {
            if (obj is Element element)
            {
                return Equals(element);
            }

            return false;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // unchecked lets the multiplication wrap on overflow instead of throwing in a
                // checked context.
                return ((int)Code * 397) ^ _level;
            }
        }
    }
}
