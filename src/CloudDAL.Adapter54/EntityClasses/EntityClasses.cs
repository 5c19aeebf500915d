/*
 * Plain entity classes that stand for database rows; DataAccessAdapter maps each one onto a
 * lower-case table and lower-case columns. Related rows are reached in two ways. Navigation
 * properties are loaded when a query asks for them. GetRelationInfo methods wrap a filter on the
 * related key in a RelationPredicateBucket. DataAccessAdapterBase.FetchNewEntity casts that filter
 * back and returns the first matching row, or a new empty entity when no row matches.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using CloudDAL.Adapter54.HelperClasses;
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace CloudDAL.Adapter54.EntityClasses
{
    public class UserEntity
    {
        [Key]
        public int UserId { get; set; }
        public Guid Uuid { get; set; }
        public string Extension { get; set; }
        public int CustomerId { get; set; }
        public CustomerEntity Customer { get; set; }
        /// <summary>
        /// Names DiversionEntity.UserId as the key that ties each diversion to this user. The list
        /// starts empty, so an unloaded collection has Count 0 rather than null.
        /// </summary>
        [ForeignKey(nameof(DiversionEntity.UserId))]
        public EntityCollection<DiversionEntity> Diversions { get; set; } = new EntityCollection<DiversionEntity>();
        public string MobileNumber { get; set; }
        public string Email { get; set; }
        public bool Enabled { get; set; }
        public string EffectiveCallerIdNumber { get; set; }
        public string EffectiveCallerIdName { get; set; }
        public string DisplayFullname { get; set; }
    }

    public class CustomerEntity
    {
        [Key]
        public int CustomerId { get; set; }
        public string DomainName { get; set; }
        public string MainNumber { get; set; }
        public int? ServerId { get; set; }
        public ServerEntity Server { get; set; }

        /// <summary>
        /// When ServerId is null, no server key equals it. Passed to FetchNewEntity, the filter
        /// then yields a new ServerEntity with ServerId 0 rather than null.
        /// </summary>
        public IRelationPredicateBucket GetRelationInfoServer()
        {
            // Copying into a local fixes the value read now, so later changes to ServerId don't
            // alter a bucket that was already built.
            int? serverId = ServerId;
            Expression<Func<ServerEntity, bool>> filter = s => s.ServerId == serverId;
            return new RelationPredicateBucket(filter);
        }
    }

    public class ServerEntity
    {
        [Key]
        public int ServerId { get; set; }
        public string Name { get; set; }
        public string Ipaddress { get; set; }
        public bool Active { get; set; }
    }

    public class DiversionEntity
    {
        [Key]
        public int DiversionId { get; set; }
        public int UserId { get; set; }
        /// <summary>
        /// Stored as a timestamp without time zone, so the values keep the local wall-clock time in
        /// which the rows were written.
        /// </summary>
        [Column(TypeName = "timestamp")]
        public DateTime DateTimeFrom { get; set; }
        [Column(TypeName = "timestamp")]
        public DateTime DateTimeTo { get; set; }
        public bool AllDay { get; set; }
        public bool Recurrence { get; set; }
        public int? RecurrenceId { get; set; }
        /// <summary>
        /// In the test rows the rule is text such as a daily frequency, and RecurrenceExDate is a
        /// comma-separated list of UTC start times in yyyyMMddTHHmmssZ form.
        /// </summary>
        public string RecurrenceRule { get; set; }
        public string RecurrenceExDate { get; set; }
        public int? ReasonId { get; set; }
        public ReasonEntity Reason { get; set; }

        public IRelationPredicateBucket GetRelationInfoReason()
        {
            int? reasonId = ReasonId;
            Expression<Func<ReasonEntity, bool>> filter = r => r.ReasonId == reasonId;
            return new RelationPredicateBucket(filter);
        }
    }

    public class ReasonEntity
    {
        [Key]
        public int ReasonId { get; set; }
        public int? ReasonPhraseId { get; set; }
        public ReasonPhraseEntity ReasonPhrase { get; set; }

        public IRelationPredicateBucket GetRelationInfoReasonPhrase()
        {
            int? reasonPhraseId = ReasonPhraseId;
            Expression<Func<ReasonPhraseEntity, bool>> filter = p => p.ReasonPhraseId == reasonPhraseId;
            return new RelationPredicateBucket(filter);
        }
    }

    public class ReasonPhraseEntity
    {
        [Key]
        public int ReasonPhraseId { get; set; }
    }

    public class SettingEntity
    {
        [Key]
        public int SettingId { get; set; }
        /// <summary>
        /// A setting row is tied to a user uuid, a user id or a customer id; each test row fills
        /// exactly one of them.
        /// </summary>
        public Guid? Uuid { get; set; }
        public int? UserId { get; set; }
        public int? CustomerId { get; set; }
        public string DataKey { get; set; }
        public string Data { get; set; }
    }

    public class CallCenterAgentEntity
    {
        [Key]
        public int CallCenterAgentId { get; set; }
        public string Contact { get; set; }
    }

    public class CallCenterQueueEntity
    {
        [Key]
        public int CallCenterQueueId { get; set; }
    }

    public class InboundRuleEntity
    {
        [Key]
        public int InboundRuleId { get; set; }
        public int CustomerId { get; set; }
        public string Transfertype { get; set; }
        public string Number { get; set; }
        public string IncomingNumber { get; set; }
    }
}
