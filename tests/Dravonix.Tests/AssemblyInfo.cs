// Tests share the stand-in engine's one loop and the config's static tables: they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
