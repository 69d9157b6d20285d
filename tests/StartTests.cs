using Xunit;

namespace Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void FirstGameStartsOnTheFirstOreWithNoMoney()
        {
            Run("wait 1");

            Assert.Equal("Stone", Player.CurrentOre.name);
            Assert.Equal("0", Player.playerMoney.ToString());
            Assert.Equal("0 / 0.000 T", Shown("Canvas/Cash"));
            Assert.DoesNotContain("[exception]", log.ToString());
        }
    }
}
