/*
 * Tests the trial end-date check: expired against the shipped cutoff, valid while the cutoff lies
 * ahead, and an invalid cutoff date. Each test puts the cutoff fields back as they were.
 */
using Library_PM_FAC.Internal;
using System;
using Xunit;

namespace Library_PM_FAC.Tests
{
    public class AppLicenseHandlerTests : IDisposable
    {
        private readonly int year = AppLicenseHandler.CutOffYear;
        private readonly int month = AppLicenseHandler.CutOffMonth;
        private readonly int day = AppLicenseHandler.CutOffDay;

        public void Dispose()
        {
            AppLicenseHandler.CutOffYear = year;
            AppLicenseHandler.CutOffMonth = month;
            AppLicenseHandler.CutOffDay = day;
        }

        [Fact]
        public void ShippedCutoffHasPassed()
        {
            Assert.False(AppLicenseHandler.VerifyValidateEndDate());
        }

        [Fact]
        public void ValidWhileCutoffLiesAhead()
        {
            AppLicenseHandler.CutOffYear = DateTime.Now.Year + 1;

            Assert.True(AppLicenseHandler.VerifyValidateEndDate());
        }

        [Fact]
        public void InvalidCutoffMonthThrows()
        {
            AppLicenseHandler.CutOffMonth = 13;

            Assert.Throws<ArgumentOutOfRangeException>(() => AppLicenseHandler.VerifyValidateEndDate());
        }
    }
}
