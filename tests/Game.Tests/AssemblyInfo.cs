// One game at a time: the engine stand-in and the game's singletons are process-wide.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
