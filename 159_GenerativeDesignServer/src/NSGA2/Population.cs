/*
 * Implements NSGA-II selection and breeding over a list of solutions. FindBestPopulation merges
 * current and offspring solutions, peels them into non-dominated fronts with NonDominatedSort,
 * scores each front with AssignCrowdingDistance and fills up to the current size. CreateOffspring
 * pairs random parents and applies crossover and mutation to copies of their genes. Rank and
 * Distance are written onto the solutions themselves.
 */
using GenerativeDesignServer.Util;

namespace GenerativeDesignServer.NSGA2;

public class Population
{
    public List<Solution> Solutions { get; }

    public int Size => Solutions.Count;

    public Population(IEnumerable<Solution> solutions) : this(solutions.ToList())
    {
    }

    private Population(List<Solution> solutions)
    {
        Solutions = solutions;
    }

    /// <summary>
    /// Survivors are capped at this population's Size; fronts arrive lazily, so a front's ranks are
    /// assigned only when the loop reaches it.
    /// </summary>
    public Population FindBestPopulation(Population offspringPopulation, Goals goals)
    {
        var newPopulation = new List<Solution>(Solutions.Count);
        IEnumerable<Solution> combinedSolutions = [.. Solutions, .. offspringPopulation.Solutions];
        foreach (var front in NonDominatedSort(combinedSolutions, goals))
        {
            AssignCrowdingDistance(goals, front);

            int slotsLeft = Size - newPopulation.Count;
            if (front.Count <= slotsLeft)
            {
                newPopulation.AddRange(front);
                if (newPopulation.Count == Size)
                    break;

                continue;
            }

            // Only a front that does not fully fit is trimmed; rank is equal within a front, so
            // the most isolated solutions by crowding distance are kept.
            var sortedFront = front.OrderBy(it => it, CrowdednessComparer.Default).Take(slotsLeft);
            newPopulation.AddRange(sortedFront);
        }

        return new Population(newPopulation);
    }

    /// <summary>
    /// Returns only the rank-0 front, or null when there are no solutions.
    /// </summary>
    public List<Solution> GetParetoOptimalFront(Goals goals) =>
        NonDominatedSort(Solutions, goals).FirstOrDefault()!;

    /// <summary>
    /// Each unordered pair is compared once: dominatedItems[i] lists the solutions i dominates and
    /// dominatedCount counts i's dominators, and fronts are then peeled by decrementing those
    /// counts.
    /// </summary>
    private static IEnumerable<List<Solution>> NonDominatedSort(IEnumerable<Solution> combinedSolutions, Goals goals)
    {
        var solutions = new List<Solution>(combinedSolutions);
        int count = solutions.Count;

        int[] dominatedCount = new int[count];
        var dominatedItems = new HashSet<int>[count];
        for (int i = 0; i < count; i++)
        {
            dominatedItems[i] = [];
            dominatedCount[i] = 0; // how many solutions dominate me?
        }

        for (int i = 0; i < count; i++)
        {
            var p = solutions[i];
            for (int j = i + 1; j < count; j++)
            {
                var q = solutions[j];
                int compareResult = p.Dominates(q, goals);
                if (compareResult < 0)
                {
                    dominatedItems[i].Add(j);
                    dominatedCount[j]++;
                }
                else if (compareResult > 0)
                {
                    dominatedItems[j].Add(i);
                    dominatedCount[i]++;
                }
            }
        }

        int frontIdx = 0;
        var currentFront = new Front(solutions);
        for (int i = 0; i < count; i++)
        {
            if (dominatedCount[i] == 0)
            {
                solutions[i].Rank = frontIdx;
                currentFront.AddIndex(i);
            }
        }

        while (currentFront.Indices.Count > 0)
        {
            // The front is yielded before the next one is built, so the caller may sort Items in
            // place; peeling reads only Indices, so that reordering does no harm.
            yield return currentFront.Items;

            var nextFront = new Front(solutions);
            foreach (int k in currentFront.Indices)
            {
                foreach (int j in dominatedItems[k])
                {
                    // A solution joins the next front once every solution that dominates it has
                    // been placed in an earlier front.
                    if (--dominatedCount[j] == 0)
                    {
                        solutions[j].Rank = frontIdx + 1;
                        nextFront.AddIndex(j);
                    }
                }
            }

            frontIdx++;
            currentFront = nextFront;
        }
    }

    /// <summary>
    /// Keeps the indices used for peeling alongside the matching solutions handed to callers.
    /// </summary>
    private class Front(List<Solution> solutions)
    {
        public List<Solution> Items { get; } = [];
        public List<int> Indices { get; } = [];

        public void AddIndex(int index)
        {
            Indices.Add(index);
            Items.Add(solutions[index]);
        }
    }

    /// <summary>
    /// Random draws happen only as the result is enumerated. Each pass yields up to two children,
    /// so exactly Size arrays come out; when Size is odd, the last pass still crosses over a second
    /// child but drops it.
    /// </summary>
    public IEnumerable<double[]> CreateOffspring(Genes genes,
        IRandom random,
        ICrossover crossover,
        IMutation mutation)
    {
        int maxIdx = Size - 1;

        for (int i = 0; i < Size; i += 2)
        {
            // Next includes both bounds, so any solution can be picked as a parent; a population of
            // one pairs its only solution with itself.
            int p1 = random.Next(0, maxIdx);
            int p2;
            do
            {
                p2 = random.Next(0, maxIdx);
            } while (p1 == p2 && maxIdx > 0);

            // These are copies, so crossover and mutation never touch the parents' gene arrays.
            var o1 = Solutions[p1].GeneValues.ToArray();
            var o2 = Solutions[p2].GeneValues.ToArray();

            crossover.Crossover(random, genes, o1.AsSpan(), o2.AsSpan());
            mutation.Mutate(random, genes, o1);
            yield return o1;

            if (i + 1 < Size)
            {
                mutation.Mutate(random, genes, o2);
                yield return o2;
            }
        }
    }

    /// <summary>
    /// Sorts the list in place for each goal, best first; both ends of each sort get infinite
    /// distance, and inner solutions add the normalized gap between their neighbours. Example with
    /// sorted values 1, 4, 6, 10: the range is 9, so the second solution gets 5/9 and the third
    /// 6/9.
    /// </summary>
    public static void AssignCrowdingDistance(Goals goals, List<Solution> population)
    {
        int populationSize = population.Count;
        foreach (var solution in population)
        {
            solution.Distance = 0;
        }

        foreach ((var goal, int index) in goals.Enumerate())
        {
            population.Sort((a, b) => goal.Compare(a.Results[index], b.Results[index]));
            // With one or two solutions the loop below never runs, so every solution ends with
            // infinite distance.
            var min = population[0];
            var max = population[^1];
            // When all values of a goal are equal the range is zero, and the goal adds nothing to
            // the inner distances.
            double range = max.Results[index] - min.Results[index];

            min.Distance = double.PositiveInfinity;
            max.Distance = double.PositiveInfinity;
            for (int i = 1; range != 0 && i < populationSize - 1; i++)
            {
                population[i].Distance +=
                    (population[i + 1].Results[index] - population[i - 1].Results[index]) / range;
            }
        }
    }
}
