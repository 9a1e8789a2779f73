using StandIn.Player;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Program.Tests
{
    public class Games003RootTests : HostTest
    {
        [Fact]
        public void Smoke()
        {
            Prefabs.RegisterGames003Root();
            Assert.NotNull(Resources.Load<GameObject>("x") == null);
        }
    }
}
