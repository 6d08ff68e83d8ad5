using Xunit;

// The engine stand-in is static: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
