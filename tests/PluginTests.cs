using System.Linq;
using Xunit;

namespace TheFisher.Tests
{
    public class PluginTests
    {
        [Fact]
        public void PluginLoads()
        {
            Assert.NotNull(Host.Plugin);
            Assert.Contains("[General]", Host.ConfigTextAfterLoad);
            Assert.Contains("Force Server Config = true", Host.ConfigTextAfterLoad);
            Assert.Equal(45, Host.Db.m_items.Count(item => item.name.StartsWith("TF")));
        }
    }
}
