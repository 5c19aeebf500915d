/*
 * Checks which diversion is in force at TestDatabase.Now, for one-off, daily, excluded and all-day
 * rows.
 */
using System;
using System.Linq;
using Xunit;

namespace CloudDAL.Adapter54.Tools.Tests
{
    [Collection("Database")]
    public class DiversionTests
    {
        private static readonly DateTime Now = TestDatabase.Now;

        [Fact]
        public void OneOffDiversionInForceNow()
        {
            // User 1 has two one-off diversions, and only the one running from an hour ago to an
            // hour ahead spans now. User 3's diversion ended two hours ago.
            var active = Diversion.GetActivDiversion(1);
            Assert.Equal(Now.AddHours(-1), active.DateTimeFrom);
            Assert.True(Diversion.HasActivDiversion(1));
            Assert.False(Diversion.HasActivDiversion(3));
        }

        [Fact]
        public void DailyDiversionGivesTodaysOccurrenceAndItsExceptionInstance()
        {
            // The daily rule began three days back at the same clock time, so today's occurrence
            // runs from an hour ago to an hour ahead. The row with RecurrenceId 4 is returned as
            // well.
            var active = Diversion.GetActivDiversion(5);
            Assert.Equal(Now.AddHours(-1), active.DateTimeFrom);
            Assert.Equal(Now.AddHours(1), active.DateTimeTo);
            Assert.Contains(Diversion.ActiveDiversionWithRecurrence(5), d => d.RecurrenceId == 4 && d.DateTimeFrom == Now.AddHours(2));
        }

        [Fact]
        public void ExcludedDateIsNotInForce()
        {
            // User 6's exclusion list holds the UTC start of today's occurrence.
            Assert.False(Diversion.HasActivDiversion(6));
        }

        [Fact]
        public void AllDayOccurrenceCoversTheWholeDay()
        {
            // The row starts and ends at midnight three days back, yet today's occurrence spans
            // the whole day.
            var active = Diversion.GetActivDiversion(7);
            Assert.Equal(DateTime.Today, active.DateTimeFrom);
            Assert.Equal(DateTime.Today.AddDays(1), active.DateTimeTo);
        }

        [Fact]
        public void PrefetchesReasonAndItsPhrase()
        {
            var diversion = Diversion.ActiveDiversionWithRecurrence(1, PrefetchReason: true, PrefetchReasonFras: true).Single();
            Assert.Equal(1, diversion.Reason.ReasonId);
            Assert.Equal(1, diversion.Reason.ReasonPhrase.ReasonPhraseId);
            // Without the prefetch flags, Reason stays unloaded.
            Assert.Null(Diversion.ActiveDiversionWithRecurrence(1).Single().Reason);
        }
    }
}
