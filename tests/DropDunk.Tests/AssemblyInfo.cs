using Xunit;

// The host is one world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
