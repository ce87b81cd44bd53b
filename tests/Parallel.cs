// The library keeps static state (DefinedUnits, ByteArray.RawDataError that every SceneryFile subscribes to):
// the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
