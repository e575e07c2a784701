/// <summary>
/// Values run from 0 with no gap: ChunksInstantiator indexes its sorted pools by them.
/// </summary>
public enum ScenarioChunksTypes
{
    Start,
    Plain,
    Stalactites,
    Pillars
}
