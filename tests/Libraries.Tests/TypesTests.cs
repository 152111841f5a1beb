using Soldetix.Raldalor.Types;
using Xunit;

namespace Libraries.Tests
{
    public class TypesTests
    {
        [Fact]
        public void NullIntHasNoNativeValue()
        {
            RaldalorInt value = new RaldalorInt();
            Assert.True(value.IsNull);
        }
    }
}
