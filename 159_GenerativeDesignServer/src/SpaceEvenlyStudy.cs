/*
 * Builds a grid of designs: GenerateSolutions takes the cross product of each variable's evenly
 * spaced values, and CalculatedPopulationSize predicts how many result. SimpleSolver runs the grid
 * with a MersenneTwister seeded from Seed.
 */
using GenerativeDesignServer.Solvers;
using GenerativeDesignServer.Util;
using Newtonsoft.Json;

namespace GenerativeDesignServer;

/// <summary>
/// Every combination of Divisions evenly spaced values of each variable, both range ends
/// included; constants keep their value.
/// </summary>
public class SpaceEvenlyStudy : BaseStudy
{
    [JsonProperty("divisions", Required = Required.Always)]
    public int Divisions { get; set; }

    /// <summary>
    /// Constants add no factor: with Divisions 3 and two non-constant variables, the size is 3 to
    /// the power 2, which is 9.
    /// </summary>
    public override int CalculatedPopulationSize => (int)Math.Pow(Divisions, Variables.Count(v => !v.IsConstant));

    public override List<List<StudyVariable>> GenerateSolutions(IRandom random)
    {
        // Starting from one empty design lets each variable extend every design so far; with no
        // variables, one empty design comes back.
        List<List<StudyVariable>> solutions = [[]];
        foreach (var variable in Variables)
        {
            // With MinValue 0, MaxValue 10 and Divisions 3, i = 0, 1, 2 gives 0, 5, 10; Divisions
            // 1 gives MinValue alone, with no division by zero.
            var values = variable.IsConstant
                ? [variable]
                : Enumerable.Range(0, Divisions)
                    .Select(i => variable.WithValue(Divisions == 1 ? variable.MinValue : variable.MinValue + (variable.MaxValue - variable.MinValue) * i / (Divisions - 1)))
                    .ToList();
            solutions = solutions.SelectMany(s => values.Select(v => (List<StudyVariable>)[.. s, v])).ToList();
        }
        return solutions;
    }

    public override ISolver CreateSolver(Guid taskId) => new SimpleSolver<SpaceEvenlyStudy>(taskId, this, new MersenneTwister(Seed));
}
