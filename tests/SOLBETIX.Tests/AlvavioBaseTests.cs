using System;
using AlvavioBase;
using Xunit;

namespace SOLBETIX.Tests
{
    public class AlvavioBaseTests
    {
        [Fact]
        public void B32EncodesAndDecodes()
        {
            Assert.Equal("10", B32.FromInt(32));
            Assert.Equal(123456789, B32.ToInt(B32.FromInt(123456789)));
        }

        // As AlvavioReader.ReadHeader does: a false answer or a failure both keep the archive closed.
        private static bool Refused(string serial)
        {
            try
            {
                return !Tools.Check(serial, "SOLBETIX", "1");
            }
            catch (Exception)
            {
                return true;
            }
        }

        [Fact]
        public void AccessCodeCheckRefusesEmptyAndWrongSerials()
        {
            Assert.True(Refused(""));
            Assert.True(Refused("ABCD-EFGH-1"));
        }
    }
}
