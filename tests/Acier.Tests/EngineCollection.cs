using Xunit;

namespace Acier.Tests
{
    /// <summary>
    /// Tests that run the engine stand-in's loop and the game's singletons on it (asset bundles, cache,
    /// providers): one at a time, after the others, since those are global to the process.
    /// </summary>
    [CollectionDefinition("Engine", DisableParallelization = true)]
    public class EngineCollection
    {
    }
}
