/*
 * Tests the toolpath queries and tool control edits of PMMethods against the ADControlAPI
 * stand-in: name parsing, the azimuth query by name or through the active toolpath, and the
 * multi-axis check with the swap option that follows it.
 */
using Library_PM_FAC.PMill;
using System;
using Xunit;

namespace Library_PM_FAC.Tests
{
    public class PMMethodsTests
    {
        [Fact]
        public void GetAllToolPathsKeepsInnerQuotesAndOneCharacterNames()
        {
            TestSession.Start("instance|1|Part|1|", "toolpath|Rough 1|free|0|0|0", "toolpath|Finish'2|free|0|0|0", "toolpath|A|free|0|0|0");

            Assert.Equal(new[] { "Rough 1", "Finish'2", "A" }, PMMethods.PMGetAllToolPaths());
        }

        [Fact]
        public void AzimuthOfPlainNameIsQueriedByNameAndLeavesActiveToolpath()
        {
            // Toolpath fields run name, type, ApplySimOVs, azimuth, multi-axis flag; Other is
            // active, so a query of Rough 1 must not change that.
            TestSession.Start("instance|1|Part|1|Other", "toolpath|Rough 1|fixed_direction|0|90|0", "toolpath|Other|free|0|0|0");

            Assert.Equal("90", PMMethods.TPGetAzimuthAngle("Rough 1"));
            Assert.Equal("Other", TestSession.ActiveToolpath());
        }

        [Theory]
        [InlineData(false, "")]
        [InlineData(true, "Finish'2")]
        public void AzimuthOfNameWithQuoteIsQueriedThroughActiveToolpath(bool leaveActive, string activeAfter)
        {
            // No toolpath is active at the start; leaveActive true keeps Finish'2 active
            // afterwards, false leaves none active again.
            TestSession.Start("instance|1|Part|1|", "toolpath|Finish'2|fixed_direction|0|270|0");

            Assert.Equal("270", PMMethods.TPGetAzimuthAngle("Finish'2", leaveActive));
            Assert.Equal(activeAfter, TestSession.ActiveToolpath());
        }

        [Theory]
        [InlineData(true, "270")]
        [InlineData(false, "90")]
        public void SwapOptionFlipsAzimuthOnlyWhenAsked(bool doSwap, string azimuthAfter)
        {
            TestSession.Start("instance|1|Part|1|Rough 1", "toolpath|Rough 1|fixed_direction|0|90|0");

            int isMultiAxis = PMMethods.CheckMultiAxisMode();
            // Send applies the returned option to the session, so the flip is stored before the
            // azimuth is read back.
            TestSession.Send(PMMethods.TPEditSwapOption(doSwap, isMultiAxis));

            Assert.Equal(0, isMultiAxis);
            Assert.Equal(azimuthAfter, PMMethods.TPGetAzimuthAngle("Rough 1"));
        }

        [Fact]
        public void MultiAxisToolpathIsSentOnlyANewline()
        {
            TestSession.Start("instance|1|Part|1|Swarf 1", "toolpath|Swarf 1|fixed_direction|0|90|1");

            int isMultiAxis = PMMethods.CheckMultiAxisMode();
            string option = PMMethods.TPEditSwapOption(true, isMultiAxis);
            TestSession.Send(option);

            Assert.Equal(1, isMultiAxis);
            Assert.Equal("\n", option);
            Assert.Equal("90", PMMethods.TPGetAzimuthAngle("Swarf 1"));
        }

        [Fact]
        public void MultiAxisCheckWithoutActiveToolpathThrowsFormatException()
        {
            // Rough 1 exists but nothing is active, so the check has no active toolpath to read
            // from.
            TestSession.Start("instance|1|Part|1|", "toolpath|Rough 1|free|0|0|0");

            Assert.Throws<FormatException>(() => PMMethods.CheckMultiAxisMode());
        }
    }
}
