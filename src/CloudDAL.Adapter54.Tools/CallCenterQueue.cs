/*
 * Fetches one call center queue by its numeric id through a short-lived adapter that is disposed
 * after the query.
 */
using System.Linq;
using CloudDAL.Adapter54.DatabaseSpecific;
using CloudDAL.Adapter54.EntityClasses;
using CloudDAL.Adapter54.Linq;

namespace CloudDAL.Adapter54.Tools
{
    public class CallCenterQueue
    {
        public static CallCenterQueueEntity GetEntry(int CallCenterQueueId) 
        {
            using (var adapter = new DataAccessAdapter())
            {
                // FirstOrDefault runs the query inside the using block and yields null for an
                // unknown id.
                return (from u in new LinqMetaData(adapter).CallCenterQueue
                        where u.CallCenterQueueId == CallCenterQueueId
                        select u)
                        .FirstOrDefault();
            }
        }
    }
}
