using System;
using System.Collections.Generic;
using System.Linq;
using UUnit;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The game's own UUnit cases (every UUnitTestCase in its assembly), each run by the UUnit runner.
    /// </summary>
    public class UUnitTests
    {
        public static IEnumerable<object[]> Cases()
        {
            return typeof(ClientModule).Assembly.GetTypes()
                .Where(t => t.IsSubclassOf(typeof(UUnitTestCase)))
                .Select(t => new object[] { t.FullName });
        }

        [Theory]
        [MemberData(nameof(Cases))]
        public void TheGamesUUnitCasePasses(string name)
        {
            Harness.Start();
            UUnitTestCase test = (UUnitTestCase)Activator.CreateInstance(typeof(ClientModule).Assembly.GetType(name));
            test.Run();
        }
    }
}
