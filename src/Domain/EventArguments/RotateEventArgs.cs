/*
 * EventArgs carrying a rotation angle as a float, fixed at construction.
 */
using System;

namespace Orx.Core.Domain.EventArguments
{
    
    public class RotateEventArgs : EventArgs
    {
        public float Angle { get; }

        public RotateEventArgs(float angle)
        {
            Angle = angle;
        }
    }
}
