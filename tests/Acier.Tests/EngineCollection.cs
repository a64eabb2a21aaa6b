using Xunit;

// The engine stand-in's loop, its time and the game's singletons are global to the process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Acier.Tests
{
    /// <summary>The repository's folder, found upward from the tests' binaries (the one that holds 004_Assets).</summary>
    public static class Repo
    {
        public static readonly string Root = Find();

        private static string Find()
        {
            string dir = System.AppContext.BaseDirectory;
            while (!System.IO.Directory.Exists(System.IO.Path.Combine(dir, "004_Assets")))
                dir = System.IO.Path.GetDirectoryName(dir);
            return dir;
        }
    }

    [CollectionDefinition("Engine", DisableParallelization = true)]
    public class EngineCollection
    {
    }
}
