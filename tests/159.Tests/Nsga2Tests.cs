using GenerativeDesignServer.NSGA2;
using GenerativeDesignServer.Util;

namespace GenerativeDesignServer.Tests;

public class Nsga2Tests
{
    /// <summary>Hands out the given numbers in turn.</summary>
    private sealed class Numbers(params double[] values) : IRandom
    {
        private int _next;
        public double NextDouble() => values[_next++ % values.Length];
        public int Next(int minValue, int maxValue) => minValue + (int)(NextDouble() * (maxValue - minValue + 1));
        public byte[] Serialize() => [];
    }

    private static Solution S(double a, double b) => new(new SolveGeneration(0), [], [a, b]);

    private static Goals Minimize(double maxFirst = double.PositiveInfinity) =>
        new([new Goal(Objective.Minimize, double.NegativeInfinity, maxFirst), new Goal(Objective.Minimize, double.NegativeInfinity, double.PositiveInfinity)]);

    [Fact]
    public void SelectionKeepsTheNonDominatedFrontThenTheLeastCrowded()
    {
        Solution a = S(1, 5), b = S(2, 2), c = S(5, 1), d = S(3, 3), e = S(6, 6);

        Assert.Equal([a, b, c], new Population([a, b, c, d, e]).GetParetoOptimalFront(Minimize()).OrderBy(s => s.Results[0]));
        Assert.Equal([a, b, c], new Population([a, b, c]).FindBestPopulation(new Population([d, e]), Minimize()).Solutions.OrderBy(s => s.Results[0]));
        // Two places for a front of three: its ends, with infinite crowding distance, win.
        Assert.Equal([a, c], new Population([a, b]).FindBestPopulation(new Population([c]), Minimize()).Solutions.OrderBy(s => s.Results[0]));
        // A design outside a constraint loses to every design inside (fresh solutions: each keeps its first bounds check).
        Solution a2 = S(1, 5), b2 = S(2, 2), c2 = S(5, 1);
        Assert.Equal([a2, b2], new Population([a2, b2, c2]).GetParetoOptimalFront(Minimize(maxFirst: 4)).OrderBy(s => s.Results[0]));
    }

    [Fact]
    public void AGoalTheWholeFrontSharesAddsNothingToTheCrowdingDistance()
    {
        List<Solution> front = [S(1, 1), S(1, 2), S(1, 3)];

        Population.AssignCrowdingDistance(Minimize(), front);

        Assert.Equal([double.PositiveInfinity, 1, double.PositiveInfinity], front.OrderBy(s => s.Results[1]).Select(s => s.Distance));
    }

    [Fact]
    public async Task APopulationOfOneBreedsFromItsOnlySolution()
    {
        var population = new Population([new Solution(new SolveGeneration(0), [4], [1, 1])]);

        var offspring = await Task.Run(() => population.CreateOffspring(new Genes([new Gene(0, 10)]), new Numbers(0.5), new SimulatedBinaryCrossover(20, 0), new PolynomialMutation(10, 0)).ToList())
            .WaitAsync(TimeSpan.FromSeconds(10));

        Assert.Equal([4d], Assert.Single(offspring));
    }

    [Fact]
    public void SampleStaysOnTheStepGridWithinTheGene()
    {
        // 0.95 of [1, 3] rounds up to 3.25 on the 0.75 grid: the last grid value inside is 2.5.
        Assert.Equal(2.5, new Gene(1, 3, 0.75).Sample(new Numbers(0.95)));
        // A step that divides the range still reaches its top.
        Assert.Equal(0.3, new Gene(0, 0.3, 0.1).Sample(new Numbers(0.99)), 9);
    }

    [Fact]
    public void CrossoverSpreadsTwoChildrenEvenlyAroundTheParentsWithinTheGene()
    {
        var genes = new Genes([new Gene(0, 10)]);
        double[] o1 = [4], o2 = [6];

        Assert.False(new SimulatedBinaryCrossover(20, 0).Crossover(new Numbers(0.5), genes, o1, o2));
        Assert.Equal((4d, 6d), (o1[0], o2[0]));

        // Pair and gene are crossed (0.5 and 0.9), then u is 0.2 for the first child and 0.6 for the second.
        Assert.True(new SimulatedBinaryCrossover(20, 1).Crossover(new Numbers(0.5, 0.9, 0.2, 0.6), genes, o1, o2));
        var c = 2 - Math.Pow(1 + 2 * 4 / 2.0, -21);
        Assert.Equal(5 - Math.Pow(0.2 * c, 1 / 21.0), o1[0], 9);
        Assert.Equal(5 + Math.Pow(1 / (2 - 0.6 * c), 1 / 21.0), o2[0], 9);
    }
}
