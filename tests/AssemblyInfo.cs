using Xunit;

// The engine stand-in keeps one scene and one set of prefs per process, as Unity does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
