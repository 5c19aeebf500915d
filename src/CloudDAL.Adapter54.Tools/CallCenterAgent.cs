/*
 * Fetches one call center agent by its contact field through a short-lived adapter that is
 * disposed once the query has run.
 */
using System.Linq;
using CloudDAL.Adapter54.DatabaseSpecific;
using CloudDAL.Adapter54.EntityClasses;
using CloudDAL.Adapter54.Linq;

namespace CloudDAL.Adapter54.Tools
{
    public class CallCenterAgent
    {
        public static CallCenterAgentEntity GetEntry(string UserWithDomain)
        {
            using (var adapter = new DataAccessAdapter())
            {
                // Contact is matched against "user/" followed by the argument; null comes back
                // when no row matches.
                return (from u in new LinqMetaData(adapter).CallCenterAgent
                        where u.Contact == "user/"+ UserWithDomain
                        select u)
                        .FirstOrDefault();
            }
        }
    }
}
