/*
 * Finds a single UserEntity by extension@domain, by numeric id, by Uuid, by mobile number or by
 * e-mail address. Every lookup prefetches the user's Customer. The id lookup can also prefetch
 * Diversions, which the diversion expansion relies on. Each query runs on its own
 * DataAccessAdapter. Where FetchServer is set, the customer's Server is fetched on that same
 * adapter before it is disposed. When several rows match, FirstOrDefault returns the first one.
 */
using System;
using System.Linq;

namespace CloudDAL.Adapter54.Tools
{
    using CloudDAL.Adapter54.DatabaseSpecific;
    using CloudDAL.Adapter54.EntityClasses;
    using CloudDAL.Adapter54.FactoryClasses;
    using CloudDAL.Adapter54.HelperClasses;
    using CloudDAL.Adapter54.Linq;
    using SD.LLBLGen.Pro.LinqSupportClasses;
    using SD.LLBLGen.Pro.ORMSupportClasses;

    public class User
    {
        public static UserEntity GetUserEntry(String UserWithDomain, bool FetchServer = false)
        {
            // Input such as extension@domain splits into two parts. Any other number of '@'
            // characters gives null without a query.
            String[] uparts = UserWithDomain.Split('@');
            if (uparts.Count() == 2)
            {
                String extension = uparts[0];
                String DomainName = uparts[1];
                using (DataAccessAdapter adapter = new DataAccessAdapter())
                {
                    LinqMetaData metaData = new LinqMetaData(adapter);
                    // Matches the extension against User.Extension and the domain against the
                    // prefetched Customer's DomainName.
                    var ret = metaData.User
                                   .WithPath(p => p.Prefetch(c => c.Customer))
                                   .Where(u => u.Customer.DomainName == DomainName && u.Extension == extension)
                                   .FirstOrDefault();
                    // The Server is loaded only for a found user and only on request, using the
                    // adapter that is still open.
                    if (FetchServer && ret != null)
                    {
                        ret.Customer.Server = adapter.FetchNewEntity<ServerEntity>(ret.Customer.GetRelationInfoServer());
                    }
                    return ret;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// WithDiversions adds a Diversions prefetch to the Customer prefetch.
        /// Diversion.ActiveDiversionWithRecurrence reads that collection and returns an empty list
        /// without it.
        /// </summary>
        public static UserEntity GetUserEntry(int UserId, bool WithDiversions = false, bool FetchServer = false)
        {
            using (DataAccessAdapter adapter = new DataAccessAdapter())
            {
                LinqMetaData metaData = new LinqMetaData(adapter);
                if (WithDiversions)
                {
                    var ret = metaData.User
                                       .WithPath(p => p.Prefetch(c => c.Customer).Prefetch(c => c.Diversions))
                                       .Where(u => u.UserId == UserId)
                                       .FirstOrDefault();
                    if (FetchServer && ret != null)
                    {
                        ret.Customer.Server = adapter.FetchNewEntity<ServerEntity>(ret.Customer.GetRelationInfoServer());
                    }
                    return ret;
                }
                else
                {
                    var ret = metaData.User
                                       .WithPath(p => p.Prefetch(c => c.Customer))
                                       .Where(u => u.UserId == UserId)
                                       .FirstOrDefault();
                    if (FetchServer && ret != null)
                    {
                        ret.Customer.Server = adapter.FetchNewEntity<ServerEntity>(ret.Customer.GetRelationInfoServer());
                    }
                    return ret;
                }

            }
        }

        /// <summary>
        /// Looks the user up by Uuid rather than by id, with the same Customer prefetch and
        /// optional Server fetch.
        /// </summary>
        public static UserEntity GetUserEntry(Guid Uuid, bool FetchServer = false)
        {
            using (DataAccessAdapter adapter = new DataAccessAdapter())
            {
                LinqMetaData metaData = new LinqMetaData(adapter);
                var ret = metaData.User
                                    .WithPath(p => p.Prefetch(c => c.Customer))
                                    .Where(u => u.Uuid == Uuid)
                                    .FirstOrDefault();
                if (FetchServer && ret != null)
                {
                    ret.Customer.Server = adapter.FetchNewEntity<ServerEntity>(ret.Customer.GetRelationInfoServer());
                }
                return ret;
            }
        }

        /// <summary>
        /// Only enabled users match, and the number must equal the stored MobileNumber exactly.
        /// </summary>
        public static UserEntity GetUserByMobileNumber(string MobileNumber)
        {
            using (DataAccessAdapter adapter = new DataAccessAdapter())
            {
                LinqMetaData metaData = new LinqMetaData(adapter);
                return metaData.User.WithPath(p => p.Prefetch(c => c.Customer))
                                   .Where(u => u.MobileNumber == MobileNumber
                                            && u.Enabled == true
                                          ).FirstOrDefault();
            }
        }

        /// <summary>
        /// Both sides go through ToLower, so the e-mail match ignores case. Only enabled users are
        /// returned.
        /// </summary>
        public static UserEntity GetUserByEMail(string Email)
        {
            using (DataAccessAdapter adapter = new DataAccessAdapter())
            {
                LinqMetaData metaData = new LinqMetaData(adapter);
                return metaData.User.WithPath(p => p.Prefetch(c => c.Customer))
                                    .Where(u => u.Email.ToLower() == Email.ToLower() && 
                                                u.Enabled == true
                                          )
                                    .FirstOrDefault();
            }
        }
    }
}
