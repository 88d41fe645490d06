/*
 * Tests PMGeneral's connection probe against the ADControlAPI stand-in, with and without an
 * instance.
 */
using Library_PM_FAC.Internal;
using Library_PM_FAC.PMill;
using Xunit;

namespace Library_PM_FAC.Tests
{
    public class PMGeneralTests
    {
        [Fact]
        public void TestCommandAnswersReplyWithoutLineBreak()
        {
            TestSession.Start("instance|1|Part|1|");

            Assert.Equal("CmdDummyTest", PMGeneral.PMTestCommand());
        }

        [Fact]
        public void TestCommandWithoutInstanceAnswersEmptyString()
        {
            InternalStatic.ActivePMInstance = null;

            Assert.Equal("", PMGeneral.PMTestCommand());
        }
    }
}
