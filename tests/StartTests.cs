/*
 * Checks a fresh game's starting ore, money and cash label, and checks the compact number format
 * used for cost labels.
 */
using Crusher.Core;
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
            // The run must also log no exception.
            Assert.Equal("0 / 0.000 T", Shown("Canvas/Cash"));
            Assert.DoesNotContain("[exception]", log.ToString());
        }

        [Fact]
        public void CostLabelsAreCompact()
        {
            Assert.Equal("999", new BigInteger(999).Compact());
            Assert.Equal("1.23K", new BigInteger(1234).Compact());
            // 1,999,999 gives "1.99M" rather than "2M", so extra digits are cut off, not rounded.
            Assert.Equal("1.99M", new BigInteger(1999999).Compact());
            Assert.Equal("5M", new BigInteger(5000000).Compact());
            // 12,345,678 × 1000 = 12,345,678,000, shown truncated to two decimals as "12.34B".
            Assert.Equal("12.34B", (new BigInteger(12345678) * 1000).Compact());
        }
    }
}
