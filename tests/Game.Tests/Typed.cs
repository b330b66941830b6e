using Xunit;

namespace Game.Tests
{
    static class Typed
    {
        // Runs typed commands as the program does; each must print nothing (no error, no unknown path).
        public static void Do(params string[] lines)
        {
            foreach (string line in lines)
                Assert.Equal("", Shell.Run(line));
        }
    }
}
