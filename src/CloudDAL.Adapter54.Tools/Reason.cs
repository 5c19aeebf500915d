/*
 * Loads a Reason by id on a short-lived adapter, returning null when no row matches. The entity
 * stays usable after the adapter is disposed.
 */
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

    public class Reason
    {
        public static ReasonEntity GetEntry(int ReasonId)
        {
            using (DataAccessAdapter adapter = new DataAccessAdapter())
            {
                LinqMetaData metaData = new LinqMetaData(adapter);
                return metaData.Reason.Where(u => u.ReasonId == ReasonId)
                                   .FirstOrDefault();
            }
        }
    }
}
