using Xunit;

namespace VelvoMex.Tests
{
    public class StartTests : AppTest
    {
        [Fact]
        public void HomeShowsTheServersModulesAndATileOpensItsPage()
        {
            Assert.Contains("Phản ánh", Screen);
            Assert.Contains("Thủ tục", Screen);
            Tap("Thủ tục");
            Assert.StartsWith("=== ← DANH SÁCH THỦ TỤC", Screen.ToUpperInvariant());
        }
    }
}
