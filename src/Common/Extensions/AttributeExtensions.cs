/*
 * Maps each AttributeType to the CLR type its value is expected to hold, grouping integer and
 * float variants together and giving the enum or domain type for typed attributes.
 */
using System;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Common.Extensions
{
    public static class AttributeExtensions
    {
        public static Type GetExpectedType(this AttributeType attributeType)
        {
            // Switch sections match regardless of their order, so the Element case written after
            // default still matches. Any value not listed throws ArgumentOutOfRangeException;
            // FloatPercent and FloatOnly both give float.
            switch (attributeType)
            {
                case AttributeType.IntegerFlatPercent:
                case AttributeType.IntegerFlatOnly:
                    return typeof(int);
                case AttributeType.FloatPercent:
                case AttributeType.FloatOnly:
                    return typeof(float);
                case AttributeType.Bit:
                    return typeof(bool);
                case AttributeType.StringList:
                    return typeof(string[]);
                case AttributeType.DamageType:
                    return typeof(DamageType);
                case AttributeType.HealType:
                    return typeof(HealType);
                case AttributeType.BehaviourMode:
                    return typeof(BehaviourMode);
                default:
                    throw new ArgumentOutOfRangeException();
                case AttributeType.Element:
                    return typeof(Domain.Element);
            }
        }
    }
}
