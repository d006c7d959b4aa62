/*
 * G's direction conventions that no walk of the sample game shows.
 */
using Xunit;

namespace Program.Tests
{
    public class GTests
    {
        [Fact]
        public void AnglesMapToScreenDirections()
        {
            Assert.Equal(-1f, G.Angle(5, 5, 5, 5));
            Assert.Equal(-1, G.AngleToDir(G.Angle(5, 5, 5, 5)));
            Assert.Equal(AnimDir.LEFT, G.AngleToDir(G.Angle(0, 0, -10, 0)));
            Assert.Equal(AnimDir.FRONT, G.AngleToDir(G.Angle(0, 0, 0, 10)));
            Assert.Equal(AnimDir.BR, G.AngleToDir(G.Angle(0, 0, 10, -10)));
        }
    }
}
