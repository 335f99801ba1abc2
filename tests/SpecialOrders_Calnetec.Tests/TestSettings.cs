using Xunit;

// Many tests set the program's static settings, the registry or the thread culture: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
