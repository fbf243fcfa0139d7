using Xunit;

// The engine stand-in, like the engine, runs on one main thread and keeps its objects in statics,
// and the command line parser caches without locks: the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
