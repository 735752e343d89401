using Xunit;

// Mono 6.8 can crash loading types on several threads at once (seen with this assembly's classes run in
// parallel), so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
