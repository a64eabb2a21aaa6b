using Xunit;

// The engine stand-in's loop, its time and the game's singletons are global to the process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Acier.Tests
{
    [CollectionDefinition("Engine", DisableParallelization = true)]
    public class EngineCollection
    {
    }
}
