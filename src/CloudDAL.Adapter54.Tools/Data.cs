/*
 * Loads a user together with its customer, looked up by an "extension@domain" string, a numeric
 * user id or a Guid, and turns a user back into that "extension@domain" form. Each lookup opens
 * its own adapter, which is disposed after the query. Prefetching the customer keeps
 * Customer.DomainName readable afterwards, and GetUserWithDomain depends on that.
 */
using CloudDAL.Adapter54.DatabaseSpecific;
using CloudDAL.Adapter54.EntityClasses;
using CloudDAL.Adapter54.HelperClasses;
using CloudDAL.Adapter54.Linq;
using SD.LLBLGen.Pro.ORMSupportClasses;
using SD.LLBLGen.Pro.LinqSupportClasses;
using System.Linq;
using System;

namespace CloudDAL.Adapter54.Tools
{
    public static class Data
    {
        public static UserEntity GetUserEntry(string UserWithDomain)
        {
            string[] parts = UserWithDomain.Split('@');
            if (parts.Count() == 2)
            {
                var Extension = parts[0];
                var DomainName = parts[1];

                using (var adapter = new DataAccessAdapter())
                {
                    var metaData = new LinqMetaData(adapter);
                    // FirstOrDefault yields null when no user in that customer domain has the
                    // extension.
                    return metaData.User.WithPath(p => p.Prefetch(c => c.Customer)).Where(u => u.Customer.DomainName == DomainName && u.Extension == Extension).FirstOrDefault();
                }
            }
            else
                return null;
        }

        public static UserEntity GetUserEntry(int UserId)
        {

            using (var adapter = new DataAccessAdapter())
            {
                var metaData = new LinqMetaData(adapter);
                return metaData.User.WithPath(p => p.Prefetch(c => c.Customer)).Where(u => u.UserId == UserId).FirstOrDefault();
            }
        }
        public static UserEntity GetUserEntry(Guid Uuid)
        {

            using (var adapter = new DataAccessAdapter())
            {
                var metaData = new LinqMetaData(adapter);
                return metaData.User.WithPath(p => p.Prefetch(c => c.Customer)).Where(u => u.Uuid == Uuid).FirstOrDefault();
            }

        }

        public static string GetUserWithDomain(int UserID)
        {
            var oUser = GetUserEntry(UserID);
            // An unknown id gives an empty string instead of null.
            if (oUser != null)
                return oUser.Extension + "@" + oUser.Customer.DomainName;

            return "";
        }

        public static string GetUserWithDomain(Guid uuid)
        {
            var oUser = GetUserEntry(uuid);
            if (oUser != null)
                return oUser.Extension + "@" + oUser.Customer.DomainName;

            return "";

        }

    }
}
