using Xunit;

// The parts under test keep process-wide singletons (configuration, service clients), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
