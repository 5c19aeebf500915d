/*
 * Checks the helper functions that need no database, which is why this class sits outside the
 * Database collection.
 */
using System;
using CloudDAL.Adapter54.EntityClasses;
using Xunit;

namespace CloudDAL.Adapter54.Tools.Tests
{
    public class FunctionsTests
    {
        /// <summary>
        /// The protected setter checks that CopyProperties also writes through setters that aren't
        /// public.
        /// </summary>
        private class Account { public string Name { get; protected set; } }

        [Fact]
        public void GetsDomainOnlyFromAddressWithOneAt()
        {
            Assert.Equal("example.com", Functions.GetDomainFromUser("100@example.com"));
            // An address without '@', or a null address, gives null.
            Assert.Null(Functions.GetDomainFromUser("100"));
            Assert.Null(Functions.GetDomainFromUser(null));
        }

        [Fact]
        public void CloneIsShallowCopy()
        {
            var user = new UserEntity { Extension = "100", Customer = new CustomerEntity() };
            var clone = user.CloneObject();
            Assert.NotSame(user, clone);
            Assert.Equal("100", clone.Extension);
            // Same reference: nested entities are shared, not copied.
            Assert.Same(user.Customer, clone.Customer);
        }

        [Fact]
        public void CopiesOnlyAssignablePropertiesAndRefusesNull()
        {
            var server = new ServerEntity { Ipaddress = "127.0.0.1" };
            // Ipaddress given as an int can't go into a string property, so it is skipped and the
            // old value stays.
            new { Name = "pbx9", Active = true, Ipaddress = 5 }.CopyProperties(server);
            Assert.Equal("pbx9", server.Name);
            Assert.True(server.Active);
            Assert.Equal("127.0.0.1", server.Ipaddress);
            var account = new Account();
            new { Name = "pbx9" }.CopyProperties(account);
            Assert.Equal("pbx9", account.Name);
            // Assert.Throws passes only for exactly Exception, not for a subclass of it.
            Assert.Throws<Exception>(() => ((object)null).CopyProperties(server));
        }
    }
}
