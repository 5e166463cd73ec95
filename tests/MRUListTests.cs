using pelvavio.Base;
using Xunit;

namespace pelvavio.Tests
{
    public class MRUListTests
    {
        [Fact]
        public void Smoke()
        {
            Assert.True(true);
        }
    }
}
