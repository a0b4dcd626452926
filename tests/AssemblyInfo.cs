// The stand-in engine is static: the tests play one game at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
