/*
 * Checks the lookups for users, customers, servers, settings, reasons and call-center entries
 * against the TestDatabase rows. It covers each way a user is found and the cases that find none.
 */
using System.Collections.Generic;
using Xunit;

namespace CloudDAL.Adapter54.Tools.Tests
{
    [Collection("Database")]
    public class LookupTests
    {
        [Fact]
        public void FindsUserByAddressIdUuidMobileAndEmail()
        {
            // FetchServer loads the customer and its server along with the user.
            var user = User.GetUserEntry("100@example.com", FetchServer: true);
            Assert.Equal(1, user.UserId);
            Assert.Equal("example.com", user.Customer.DomainName);
            Assert.Equal("pbx1", user.Customer.Server.Name);

            // Both of user 1's diversions load, not only the one in force.
            Assert.Equal(2, User.GetUserEntry(1, WithDiversions: true).Diversions.Count);
            Assert.Equal("127.0.0.1", User.GetUserEntry(1, WithDiversions: true, FetchServer: true).Customer.Server.Ipaddress);
            Assert.Equal("100", User.GetUserEntry(TestDatabase.AnnaUuid).Extension);
            Assert.Equal(1, User.GetUserByMobileNumber("4512345678").UserId);
            // The stored address differs in case, so the match ignores case.
            Assert.Equal(1, User.GetUserByEMail("anna@EXAMPLE.com").UserId);
            Assert.Equal("example.com", Data.GetUserEntry("100@example.com").Customer.DomainName);
            Assert.Equal(1, Data.GetUserEntry(TestDatabase.AnnaUuid).UserId);
        }

        [Fact]
        public void FindsNoUserForBadAddressUnknownUserOrDisabledUser()
        {
            // No domain, two '@', an unknown extension, and user 2, who is disabled, each give
            // null.
            Assert.Null(User.GetUserEntry("100"));
            Assert.Null(Data.GetUserEntry("100@example.com@x"));
            Assert.Null(User.GetUserEntry("999@example.com"));
            Assert.Null(User.GetUserByMobileNumber("4587654321"));
            Assert.Null(User.GetUserByEMail("bo@example.com"));
        }

        [Fact]
        public void GivesUserAddressOrEmpty()
        {
            // An unknown id gives an empty string rather than null.
            Assert.Equal("100@example.com", Data.GetUserWithDomain(1));
            Assert.Equal("100@example.com", Data.GetUserWithDomain(TestDatabase.AnnaUuid));
            Assert.Equal("", Data.GetUserWithDomain(999));
        }

        [Fact]
        public void FindsCustomerWithServerOrEmptyServer()
        {
            Assert.Equal("pbx1", Customer.GetCustomerEntry(1, true).Server.Name);
            // Without the server flag, Server stays null. Other.com has no server, so asking for
            // it gives an empty ServerEntity with id 0 instead of null.
            Assert.Null(Customer.GetCustomerEntry(1).Server);
            Assert.Equal(2, Customer.GetCustomerEntry("other.com").CustomerId);
            var noServer = Customer.GetCustomerEntry("other.com", true).Server;
            Assert.NotNull(noServer);
            Assert.Equal(0, noServer.ServerId);
        }

        [Fact]
        public void ListsActiveServersAndFindsServerByName()
        {
            // Pbx2 is inactive, so only pbx1's address is listed. The lookup by name still finds
            // pbx2 and ignores case.
            Assert.Equal(new List<string> { "127.0.0.1" }, Server.GetActiveServersIp());
            Assert.Equal(2, Server.Get("PBX2").ServerId);
        }

        [Fact]
        public void ReadsSettingsWithBoolInAnyCaseAndDefault()
        {
            // Settings are found by uuid, user id or customer id. 'TRUE' and 'False' parse as
            // booleans in any case, and a missing key gives the default passed in, or false when
            // none is passed.
            Assert.Equal("da", Settings.GetString(TestDatabase.AnnaUuid, "Language"));
            Assert.True(Settings.GetBool(TestDatabase.AnnaUuid, "Voicemail"));
            Assert.Equal("False", Settings.GetUserString(1, "Dnd"));
            Assert.False(Settings.GetUserBool(1, "Dnd", true));
            Assert.True(Settings.GetUserBool(1, "missing", true));
            Assert.Equal("true", Settings.GetCustomerString(1, "Recording"));
            Assert.True(Settings.GetCustomerBool(1, "Recording"));
            Assert.False(Settings.GetCustomerBool(1, "missing"));
        }

        [Fact]
        public void FindsReasonAndCallCenterEntries()
        {
            Assert.Equal(1, Reason.GetEntry(1).ReasonPhraseId);
            Assert.Equal(1, CallCenterAgent.GetEntry("100@example.com").CallCenterAgentId);
            Assert.Null(CallCenterAgent.GetEntry("101@example.com"));
            Assert.Equal(1, CallCenterQueue.GetEntry(1).CallCenterQueueId);
        }
    }
}
