/*
 * Checks that every module name in the store appears on the home screen and that the Thủ tục tile
 * opens the procedure list.
 */
using VelvoMex.Server;
using Xunit;

namespace VelvoMex.Tests
{
    public class StartTests : AppTest
    {
        [Fact]
        public void HomeShowsTheServersModulesAndATileOpensItsPage()
        {
            lock (Store) foreach (var m in Store.T("modules")) Assert.Contains(m.S("TenModule"), Screen);
            Tap("Thủ tục");
            Assert.StartsWith("=== ← DANH SÁCH THỦ TỤC", Screen.ToUpperInvariant());
        }
    }
}
