/*
 * Extension methods that compute which diversions of a user apply now. A user is loaded with its
 * diversions prefetched. Single diversions and recurrence exceptions that have not ended are
 * copied as they are. Each recurring series master is expanded with Ical.Net into one copy per
 * occurrence, from now until the start of tomorrow. GetActivDiversion and HasActivDiversion then
 * pick the diversion whose From..To range contains the current time. Reason and ReasonPhrase can
 * be loaded onto the returned copies on request.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace CloudDAL.Adapter54.Tools
{
    using CloudDAL.Adapter54.DatabaseSpecific;
    using CloudDAL.Adapter54.EntityClasses;
    using CloudDAL.Adapter54.FactoryClasses;
    using CloudDAL.Adapter54.HelperClasses;
    using CloudDAL.Adapter54.Linq;
    using Ical.Net;
    using Ical.Net.CalendarComponents;
    using Ical.Net.DataTypes;
    using Ical.Net.Evaluation;
    using Ical.Net.Serialization;
    using Ical.Net.Utility;
    using SD.LLBLGen.Pro.ORMSupportClasses;

    public static class Diversion
    {
        /// <summary>
        /// Loads the user with Diversions prefetched, which the expansion below needs, then hands
        /// off to the entity overload. A user id that matches no row reaches the entity overload as
        /// null, so the result is null.
        /// </summary>
        public static DiversionEntity GetActivDiversion(int UserId, bool PrefetchReason = false, bool PrefetchReasonFras = false)
        {
            UserEntity User = Tools.User.GetUserEntry(UserId, WithDiversions: true);
            return GetActivDiversion(User, PrefetchReason, PrefetchReasonFras);
        }

        public static DiversionEntity GetActivDiversion(this UserEntity User, bool PrefetchReason = false, bool PrefetchReasonFras = false)
        {
            // When several expanded diversions contain now, the first in list order wins: single
            // and exception entries come before expanded series occurrences.
            return User.ActiveDiversionWithRecurrence(PrefetchReason, PrefetchReasonFras).FirstOrDefault(d => d.DateTimeFrom <= DateTime.Now && d.DateTimeTo >= DateTime.Now);
        }

        public static bool HasActivDiversion(int UserId)
        {
            UserEntity User = Tools.User.GetUserEntry(UserId, WithDiversions: true);
            return HasActivDiversion(User);
        }

        public static bool HasActivDiversion(this UserEntity User)
        {
            // Runs the same expansion as GetActivDiversion without the prefetch options, so no
            // Reason rows are loaded just to answer yes or no.
            if (User.ActiveDiversionWithRecurrence().FirstOrDefault(d => d.DateTimeFrom <= DateTime.Now && d.DateTimeTo >= DateTime.Now) != null)
            {
                return true;
            }
            return false;
        }

        public static List<DiversionEntity> ActiveDiversionWithRecurrence(int UserId, bool PrefetchReason = false, bool PrefetchReasonFras = false)
        {
            UserEntity User = Tools.User.GetUserEntry(UserId, WithDiversions: true);
            return User.ActiveDiversionWithRecurrence(PrefetchReason, PrefetchReasonFras);
        }

        /// <summary>
        /// Returns an empty list when the user or its Diversions collection is null. Every entry is
        /// a CloneObject copy, so DateTimeFrom and DateTimeTo can be overwritten per occurrence
        /// without assigning to the loaded entity itself.
        /// </summary>
        public static List<DiversionEntity> ActiveDiversionWithRecurrence(this UserEntity User, bool PrefetchReason = false, bool PrefetchReasonFras = false)
        {
            List<DiversionEntity> diversions = new List<DiversionEntity>();
            if (User?.Diversions != null)
            {
                // Keeps non-recurring diversions, and recurring ones that carry a RecurrenceId,
                // provided they end now or later. Series masters (Recurrence true, RecurrenceId
                // null) are handled by the next loop.
                foreach (var diversion in User.Diversions.Where(d => (d.DateTimeTo >= DateTime.Now) &&
                                                                  ((d.Recurrence == false) ||
                                                                   ((d.Recurrence == true) &&
                                                                     (d.RecurrenceId != null)))
                                                      ).ToList()
                        )
                {
                    DiversionEntity next = diversion.CloneObject();
                    diversions.Add(next);
                }

                // Series masters are not filtered by DateTimeTo, because a series can still
                // produce occurrences after its first instance has ended.
                foreach (var diversion in User.Diversions.Where(d => (d.Recurrence == true) &&
                                                                  (d.RecurrenceId == null)
                                                      ).ToList()
                        )
                {
                    // Trailing semicolons are trimmed from the stored rule before it is parsed
                    // into a RecurrencePattern.
                    RecurrencePattern recPattern = new RecurrencePattern(diversion.RecurrenceRule.TrimEnd(new char[] { ';' }));
                    // For an all-day diversion whose To has the same date as its From, the end
                    // becomes From plus one day, so each occurrence spans a day instead of having
                    // zero length.
                    CalendarEvent calevent = new CalendarEvent()
                    {
                        DtStart = new CalDateTime(diversion.DateTimeFrom, !diversion.AllDay),
                        DtEnd = new CalDateTime(diversion.AllDay && diversion.DateTimeTo.Date == diversion.DateTimeFrom.Date ? diversion.DateTimeFrom.AddDays(1) : diversion.DateTimeTo, !diversion.AllDay),
                        RecurrenceRules = new List<RecurrencePattern>() { recPattern }
                    };
                    if (diversion.RecurrenceExDate != null)
                    {
                        // RecurrenceExDate holds comma-separated compact UTC stamps. Each stamp is
                        // added to the event's exception dates, so that occurrence is skipped.
                        string[] dateTexts = diversion.RecurrenceExDate.Split(new char[] { ',' });
                        foreach (string dateText in dateTexts)
                        {
                            // Reshapes the basic format yyyyMMddTHHmmssZ into
                            // yyyy-MM-ddTHH:mm:ssZ. Inserting at 4 and 7 adds the date dashes, and
                            // inserting at 13 and 16 adds the time colons. Each index counts the
                            // characters inserted before it.
                            StringBuilder sb = new StringBuilder(dateText);
                            sb.Insert(4, '-');
                            sb.Insert(7, '-');
                            sb.Insert(13, ':');
                            sb.Insert(16, ':');

                            // The parsed clock time is treated as UTC, converted to local time and
                            // marked Unspecified, in the same local terms as DateTimeFrom.
                            var date = DateTimeOffset.ParseExact(sb.ToString(), "yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
                            calevent.ExceptionDates.Add(
                                new CalDateTime(
                                    DateTime.SpecifyKind(TimeZoneInfo.ConvertTimeFromUtc(date.DateTime, TimeZoneInfo.Local), DateTimeKind.Unspecified)
                                )
                            );
                        }
                    }
                    Ical.Net.Calendar calendar = new Ical.Net.Calendar();
                    calendar.Events.Add(calevent);
                    // The window runs from the current moment up to midnight at the start of
                    // tomorrow.
                    CalDateTime start = CalDateTime.Now;
                    CalDateTime end = CalDateTime.Today.AddDays(1);

                    // Each occurrence becomes a copy of the master that carries the occurrence's
                    // start and its effective end.
                    foreach (Occurrence occurrence in calendar.GetOccurrences(start).TakeWhileBefore(end))
                    {
                        DiversionEntity next = diversion.CloneObject();
                        next.DateTimeFrom = occurrence.Period.StartTime.Value;
                        next.DateTimeTo = occurrence.Period.EffectiveEndTime.Value;
                        diversions.Add(next);
                    }
                }
            }
            // Each diversion gets its own DataAccessAdapter and its own fetch, so prefetching
            // costs at least one query per returned entry. ReasonPhrase is loaded only when Reason
            // is also requested.
            if (PrefetchReason == true)
            {
                foreach (var diversion in diversions)
                {
                    using (DataAccessAdapter adapter = new DataAccessAdapter())
                    {
                        diversion.Reason = adapter.FetchNewEntity<ReasonEntity>(diversion.GetRelationInfoReason());
                        if (PrefetchReasonFras == true)
                        {
                            diversion.Reason.ReasonPhrase = adapter.FetchNewEntity<ReasonPhraseEntity>(diversion.Reason.GetRelationInfoReasonPhrase());
                        }
                    }
                }
            }
            return diversions;
        }
    }
}
