// The graph's document and transaction are process-wide, as in the host: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
