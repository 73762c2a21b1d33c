/*
 * Describes which profiles a selection may be sized to, either unrestricted or a list of profiles
 * with their warnings, and combines two such constraints by intersecting them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Models;

public abstract record SizeConstraint
{
    protected SizeConstraint() { }

    public sealed record All : SizeConstraint;

    public sealed record Restricted(List<(Profile Profile, List<Warning> Warnings)> Sizes) : SizeConstraint
    {
        /// <summary>
        /// Only the set of profiles counts here, so order, duplicates and warnings are ignored:
        /// [(P1,[w1])] equals [(P1,[])].
        /// </summary>
        public bool Equals(Restricted? other)
        {
            return other is not null &&
                   Sizes.Select(s => s.Profile).ToHashSet()
                       .SetEquals(other.Sizes.Select(s => s.Profile));
        }

        public override int GetHashCode()
        {
            // XOR over distinct profile hashes agrees with Equals, because neither order nor
            // duplicates change the result.
            return Sizes.Select(s => s.Profile).Distinct().Aggregate(0, (h, p) => h ^ p.GetHashCode());
        }
    }

    public SizeConstraint Intersect(SizeConstraint other)
    {
        // All acts as the identity, so intersecting with it returns the other side unchanged.
        return (this, other) switch
        {
            (All, _) => other,
            (_, All) => this,

            (Restricted a, Restricted b) => new Restricted(
                a.Sizes
                    .Where(sa => b.Sizes.Any(sb => sb.Profile.Equals(sa.Profile)))
                    .Select(sa =>
                    {
                        // Only the first matching entry of b adds warnings, and a's order is kept:
                        // a=[(P1,[w1]),(P2,[])] and b=[(P2,[w2])] give [(P2,[w2])].
                        var bWarnings = b.Sizes.First(sb => sb.Profile.Equals(sa.Profile)).Warnings;
                        var mergedWarnings = sa.Warnings.Concat(bWarnings).Distinct().ToList();
                        return (sa.Profile, mergedWarnings);
                    })
                    .ToList()),

            _ => throw new InvalidOperationException($"Unexpected SizeConstraint pair: {(this, other)}")
        };
    }
}
