/*
 * Standard EventArgs payload holding the set of grid points for the final boss walk; duplicate
 * points cannot occur.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;

namespace Orx.Core.Domain.EventArguments
{
    public class BossFinalWalkEventArgs: EventArgs
    {
        public HashSet<Point> Path { get; }

        public BossFinalWalkEventArgs(HashSet<Point> path)
        {
            Path = path;
        }
    }
}
