/*
 * Exposes one queryable per entity set, each taken from the adapter given to the constructor, so
 * every query runs over that adapter's connection. Each property access calls GetQueryable again,
 * and nothing runs until the query is enumerated.
 */
using System.Linq;
using CloudDAL.Adapter54.EntityClasses;
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace CloudDAL.Adapter54.Linq
{
    public class LinqMetaData
    {
        /// <summary>
        /// Never disposed here; the caller owns the adapter and its lifetime.
        /// </summary>
        private readonly DataAccessAdapterBase _adapter;

        public LinqMetaData(DataAccessAdapterBase adapter)
        {
            _adapter = adapter;
        }

        public IQueryable<UserEntity> User => _adapter.GetQueryable<UserEntity>();
        public IQueryable<CustomerEntity> Customer => _adapter.GetQueryable<CustomerEntity>();
        public IQueryable<ServerEntity> Server => _adapter.GetQueryable<ServerEntity>();
        public IQueryable<SettingEntity> Setting => _adapter.GetQueryable<SettingEntity>();
        public IQueryable<ReasonEntity> Reason => _adapter.GetQueryable<ReasonEntity>();
        public IQueryable<CallCenterAgentEntity> CallCenterAgent => _adapter.GetQueryable<CallCenterAgentEntity>();
        public IQueryable<CallCenterQueueEntity> CallCenterQueue => _adapter.GetQueryable<CallCenterQueueEntity>();
        public IQueryable<InboundRuleEntity> InboundRule => _adapter.GetQueryable<InboundRuleEntity>();
    }
}
