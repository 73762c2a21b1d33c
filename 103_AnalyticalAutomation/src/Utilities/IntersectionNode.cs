/*
 * Identifies one end of an element by its ElementId and an end index, with value equality so that
 * nodes can act as set or dictionary keys; a parent node also carries a list of child nodes.
 */
using System;
using System.Collections.Generic;
using System.Runtime;

using Autodesk.Revit.DB;

using Autodesk.DesignScript.Geometry;
using Autodesk.DesignScript.Runtime;

using Color = Autodesk.Revit.DB.Color;

using ProtoGeometry = Autodesk.DesignScript.Geometry;
using Revit.GeometryConversion;

namespace AnalyticalAutomation.Utilities
{
    internal class IntersectionNode: IEqualityComparer<IntersectionNode>, IEquatable<IntersectionNode>
    {
        public IntersectionNode(ElementId id, int end)
        {
            Id = id;
            End = end;
        }

        public ElementId Id { get; set; }
        public int End { get; set; }
        public bool Equals(IntersectionNode? x, IntersectionNode? y)
        {
            // Two nodes are equal only when both the element Id and the end index match.
            return (x.Id == y.Id) && (x.End == y.End);
        }

        public int GetHashCode(IntersectionNode obj)
        {
            // Equal nodes give equal hashes because the hash XORs the same two parts that Equals
            // compares.
            return obj.Id.GetHashCode() ^ obj.End.GetHashCode();
        }

        public bool Equals(IntersectionNode? other)
        {
            return this.Equals(this, other);
        }

        public override bool Equals(object? obj)
        {
            // A ParentIntersectionNode compares through this same method, so its Children never
            // affect equality or hashing.
            return obj is IntersectionNode other && this.Equals(this, other);
        }

        public override int GetHashCode()
        {
            return GetHashCode(this);
        }
    }

    internal class ParentIntersectionNode : IntersectionNode
    {
        public ParentIntersectionNode(ElementId id, int end, List<IntersectionNode> children) : base(id, end)
        {
            // The caller's list replaces the empty default and is held by reference.
            Children = children;
        }
        public List<IntersectionNode> Children { get; set; } = new List<IntersectionNode>();
    }
}
