/*
 * Loads one customer by id or by domain name, each through its own adapter, and can also load the
 * related server onto the entity before that adapter is disposed.
 */
using System.Linq;
using CloudDAL.Adapter54.DatabaseSpecific;
using CloudDAL.Adapter54.EntityClasses;
using CloudDAL.Adapter54.Linq;

namespace CloudDAL.Adapter54.Tools
{
    public class Customer
    {
        public static CustomerEntity GetCustomerEntry(int customerId, bool FetchServer = false)
        {
            using (var adapter = new DataAccessAdapter())
            {
                // FirstOrDefault gives null when no customer has this id; otherwise it gives the
                // first match.
                CustomerEntity customerEntry = (from u in new LinqMetaData(adapter).Customer
                              where u.CustomerId == customerId
                              select u)
                        .FirstOrDefault();

                // The server fetch reuses the still-open adapter; when FetchServer is false or no
                // customer was found, no second query runs.
                if (customerEntry != null && FetchServer)
                {
                    customerEntry.Server = adapter.FetchNewEntity<ServerEntity>(customerEntry.GetRelationInfoServer());
                }
                return customerEntry;
            }
        } 

        public static CustomerEntity GetCustomerEntry(string DomainName, bool FetchServer = false)
        {
            using (var adapter = new DataAccessAdapter())
            {
                {
                    // Follows the same flow as the id overload but matches on domain name, so the
                    // first match wins if several rows share it.
                    CustomerEntity customerEntry = (from c in new LinqMetaData(adapter).Customer
                                                    where c.DomainName == DomainName
                                                    select c)
                            .FirstOrDefault();

                    if (customerEntry != null && FetchServer)
                    {
                        customerEntry.Server = adapter.FetchNewEntity<ServerEntity>(customerEntry.GetRelationInfoServer());
                    }

                    return customerEntry;

                }
            }
        }


    }
}
