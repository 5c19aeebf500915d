/*
 * Connects the data layer to PostgreSQL and maps each entity class onto its table. The connection
 * string is read from the environment each time an adapter is constructed, so setting the variable
 * redirects every adapter made afterwards. The base class builds its model through the BuildModel
 * override below.
 */
using System;
using CloudDAL.Adapter54.EntityClasses;
using Microsoft.EntityFrameworkCore;
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace CloudDAL.Adapter54.DatabaseSpecific
{
    public class DataAccessAdapter : DataAccessAdapterBase
    {
        /// <summary>The environment variable that holds the connection string.</summary>
        public const string ConnectionStringSetting = "CLOUDDAL_CONNECTION_STRING";
        public const string DefaultConnectionString = "Host=localhost;Database=clouddal;Username=postgres;Password=postgres";

        /// <summary>
        /// The default applies only when the variable is unset; an empty value is passed on as it
        /// is.
        /// </summary>
        public DataAccessAdapter()
            : base(Environment.GetEnvironmentVariable(ConnectionStringSetting) ?? DefaultConnectionString)
        {
        }

        /// <summary>Maps each entity onto the table and columns of db/schema.sql: its name, lower case, without "Entity".</summary>
        protected override void BuildModel(ModelBuilder modelBuilder)
        {
            foreach (var type in new[] { typeof(UserEntity), typeof(CustomerEntity), typeof(ServerEntity), typeof(DiversionEntity),
                                         typeof(ReasonEntity), typeof(ReasonPhraseEntity), typeof(SettingEntity),
                                         typeof(CallCenterAgentEntity), typeof(CallCenterQueueEntity), typeof(InboundRuleEntity) })
            {
                var entity = modelBuilder.Entity(type).Metadata;
                // Replace removes every "Entity" in the type name before lower-casing, so
                // CallCenterAgentEntity maps to callcenteragent.
                entity.SetTableName(type.Name.Replace("Entity", "").ToLower());
                foreach (var property in entity.GetProperties())
                {
                    // Columns are the lower-cased property names, so DateTimeFrom becomes
                    // datetimefrom, matching the columns that the test inserts name.
                    property.SetColumnName(property.Name.ToLower());
                }
            }
        }
    }
}
