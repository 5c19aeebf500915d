/*
 * Checks the fallback order of the caller ID helpers against the rows that TestDatabase inserts.
 */
using Xunit;

namespace CloudDAL.Adapter54.Tools.Tests
{
    [Collection("Database")]
    public class CallerIdTests
    {
        [Fact]
        public void NumberFallsBackFromEffectiveNumberToInboundRuleToMainNumber()
        {
            Assert.Equal("4599999999", CallerId.GetNumber(User.GetUserEntry(2)));
            // User 1 has no effective number, so its inbound rule's incoming number is used. User
            // 5's rule names extension 103 inside a JSON object.
            Assert.Equal("4570000100", CallerId.GetNumber(User.GetUserEntry(1)));
            Assert.Equal("4570000103", CallerId.GetNumber(User.GetUserEntry(5)));
            // User 3's only rule is of queue type, so the customer's main number is used. User 4's
            // customer has no main number, which gives an empty string.
            Assert.Equal("4570000000", CallerId.GetNumber(User.GetUserEntry(3)));
            Assert.Equal("", CallerId.GetNumber(User.GetUserEntry(4)));
        }

        [Fact]
        public void NameFallsBackFromEffectiveNameToDisplayNameToNumber()
        {
            // The stored names carry spaces at both ends; the results come back trimmed.
            Assert.Equal("Bo", CallerId.GetName(User.GetUserEntry(2)));
            Assert.Equal("Anna Andersen", CallerId.GetName(User.GetUserEntry(1)));
            Assert.Equal("4570000000", CallerId.GetName(User.GetUserEntry(3)));
        }

        [Fact]
        public void PublicNumberIsInboundRuleElseEffectiveNumber()
        {
            Assert.Equal("4570000100", CallerId.GetPublicNumber(User.GetUserEntry(1)));
            Assert.Equal("4599999999", CallerId.GetPublicNumber(User.GetUserEntry(2)));
            Assert.Equal("", CallerId.GetPublicNumber(User.GetUserEntry(3)));
        }
    }
}
