/*
 * Checks how each study kind assigns variable values, using a seeded MersenneTwister. The shared
 * variables are a continuous width from 0 to 10, an integer height from 1 to 5 in steps of 1, and
 * a constant color. Randomize, LikeThis and SpaceEvenly each return whole solution lists. Optimize
 * builds a solver that is fed back outputs for each generation until it completes.
 */
using System.Globalization;
using GenerativeDesignServer.Util;

namespace GenerativeDesignServer.Tests;

/// <summary>How each study kind gives its variables values.</summary>
public class StudyKindsTests
{
    /// <summary>
    /// These ids are static so that each fresh variable list and the Value lookup refer to the same
    /// nodes.
    /// </summary>
    private static readonly Guid WidthId = Guid.NewGuid(), HeightId = Guid.NewGuid(), ColorId = Guid.NewGuid();

    /// <summary>
    /// A new list on each call means that one test's edits, such as the height change in the
    /// LikeThis test, do not reach another test.
    /// </summary>
    private static List<StudyVariable> Variables() =>
    [
        new() { NodeId = WidthId, Value = "5", MinValue = 0, MaxValue = 10, ValueType = StudyVariableValueType.Number },
        new() { NodeId = HeightId, Value = "3", MinValue = 1, MaxValue = 5, Step = 1, ValueType = StudyVariableValueType.Integer },
        new() { NodeId = ColorId, Value = "red", IsConstant = true }
    ];

    /// <summary>
    /// Parses with the invariant culture. Single throws if the variable is missing or appears twice
    /// in a solution.
    /// </summary>
    private static double Value(List<StudyVariable> solution, Guid id) =>
        double.Parse(solution.Single(v => v.NodeId == id).Value, CultureInfo.InvariantCulture);

    [Fact]
    public void RandomizeDrawsEachValueFromItsRange()
    {
        var solutions = new RandomizeStudy { Solutions = 50, Variables = Variables() }.GenerateSolutions(new MersenneTwister(1));

        Assert.Equal(50, solutions.Count);
        Assert.All(solutions, s => Assert.InRange(Value(s, WidthId), 0, 10));
        Assert.All(solutions, s => Assert.Contains(Value(s, HeightId), new[] { 1d, 2, 3, 4, 5 }));
        Assert.All(solutions, s => Assert.Equal("red", s.Single(v => v.NodeId == ColorId).Value));
        // More than 40 distinct widths among 50 solutions shows the width is drawn continuously
        // rather than picked from a few values.
        Assert.True(solutions.Select(s => Value(s, WidthId)).Distinct().Count() > 40);
    }

    [Fact]
    public void LikeThisJittersAroundTheGivenValuesWithinTheRange()
    {
        var variables = Variables();
        // Height is set to its upper bound of 5. The assertions then allow width only within 1 of
        // 5 and height only 4 or 5, so jitter stays near the given value and never passes the
        // maximum.
        variables[1].Value = "5";
        var solutions = new LikeThisStudy { Solutions = 50, JitterPercentage = 10, Variables = variables }.GenerateSolutions(new MersenneTwister(2));

        Assert.All(solutions, s => Assert.InRange(Value(s, WidthId), 4, 6));
        Assert.All(solutions, s => Assert.InRange(Value(s, HeightId), 4, 5));
        Assert.Contains(solutions, s => Value(s, WidthId) != 5);
    }

    [Fact]
    public void SpaceEvenlyTakesEveryCombinationOfEvenlySpacedValues()
    {
        // Three divisions give widths 0, 5 and 10 and heights 1, 3 and 5. That is 3 × 3 = 9
        // combinations, and the constant color adds none. The expected order has width in the
        // outer loop.
        var study = new SpaceEvenlyStudy { Divisions = 3, Variables = Variables() };

        var solutions = study.GenerateSolutions(new MersenneTwister(3));

        Assert.Equal(9, study.CalculatedPopulationSize);
        Assert.Equal(
            ["0,1", "0,3", "0,5", "5,1", "5,3", "5,5", "10,1", "10,3", "10,5"],
            solutions.Select(s => $"{Value(s, WidthId)},{Value(s, HeightId)}"));
    }

    [Fact]
    public void OptimizeStartsFromARandomPopulationAndStopsAfterItsGenerations()
    {
        var study = new OptimizeStudy
        {
            PopulationSize = 6, Generations = 2, Seed = 4, Variables = Variables(),
            GoalsAndConstraints = [new StudyGoal { NodeId = Guid.NewGuid(), Objective = Objective.Maximize }]
        };
        var solver = study.CreateSolver(Guid.NewGuid());

        for (var generation = 1; generation <= 2; generation++)
        {
            Assert.False(solver.HasCompleted);
            var packages = solver.GetNextSolutionInputs();
            Assert.Equal(6, packages.Count);
            Assert.All(packages, p => Assert.Equal("red", p.Values.Single(v => v.NodeId == ColorId).Value));
            Assert.All(packages, p => Assert.InRange(double.Parse(p.Values.Single(v => v.NodeId == WidthId).Value, CultureInfo.InvariantCulture), 0, 10));
            var output = study.GoalsAndConstraints[0].NodeId;
            // Each package's goal output is set to its own width, so the maximized goal rewards
            // wider solutions.
            solver.Advance(packages.Select(p => new SolutionGraphInfo(p.Info, new GraphInfo
            {
                Outputs = [new Node { Id = output, Value = p.Values.Single(v => v.NodeId == WidthId).Value }]
            })).ToList());
            // Each call to Advance moves the solver on by one generation. With Generations = 2 it
            // reports completed after the second call.
            Assert.Equal(generation, solver.Info.Generation);
        }
        Assert.True(solver.HasCompleted);
    }
}
