/*
 * Reads setting values from the Setting table, keyed by DataKey and one scope: a Uuid, a user id
 * or a customer id. Each read opens its own DataAccessAdapter and returns the first matching Data
 * value. The string readers return null when nothing matches. The bool readers fall back to a
 * caller default.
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

    public static class Settings
    {
        /// <summary>
        /// Matches on both Uuid and DataKey. If several rows match, the first row returned wins.
        /// </summary>
        public static string GetString(Guid uuid, string key)
        {
            using (DataAccessAdapter adapter = new DataAccessAdapter())
            {
                LinqMetaData metaData = new LinqMetaData(adapter);
                return metaData.Setting.Where(s => s.Uuid == uuid && s.DataKey == key).Select(s => s.Data).FirstOrDefault();
            }
        }

        /// <summary>
        /// The stored text is compared case-insensitively with "true" through ToLower. A missing,
        /// null or empty value returns Default. Any other text returns false, so "yes" or "1" reads
        /// as false.
        /// </summary>
        public static bool GetBool(Guid uuid, string key, Boolean Default = false)
        {
            using (DataAccessAdapter adapter = new DataAccessAdapter())
            {
                LinqMetaData metaData = new LinqMetaData(adapter);
                string test = metaData.Setting.Where(s => s.Uuid == uuid && s.DataKey == key).Select(s => s.Data).FirstOrDefault();
                if (!String.IsNullOrEmpty(test))
                {
                    return (test.ToLower() == "true");
                }
                else
                {
                    return Default;
                }
            }
        }

        /// <summary>
        /// Same lookup as GetString, but scoped by the UserId column instead of Uuid.
        /// </summary>
        public static string GetUserString(int UserId, string key)
        {
            using (DataAccessAdapter adapter = new DataAccessAdapter())
            {
                LinqMetaData metaData = new LinqMetaData(adapter);
                return metaData.Setting.Where(s => s.UserId == UserId && s.DataKey == key).Select(s => s.Data).FirstOrDefault();
            }
        }


        /// <summary>
        /// User-scoped counterpart of GetBool, with the same rule: only the text "true", in any
        /// case, gives true, and missing or empty gives Default.
        /// </summary>
        public static bool GetUserBool(int UserId, string key, Boolean Default = false)
        {
            using (DataAccessAdapter adapter = new DataAccessAdapter())
            {
                LinqMetaData metaData = new LinqMetaData(adapter);
                string test = metaData.Setting.Where(s => s.UserId == UserId && s.DataKey == key).Select(s => s.Data).FirstOrDefault();
                if (!String.IsNullOrEmpty(test))
                {
                    return (test.ToLower() == "true");
                }
                else
                {
                    return Default;
                }
            }
        }

        /// <summary>
        /// Customer-scoped string lookup. It returns null when no row has this CustomerId and
        /// DataKey.
        /// </summary>
        public static string GetCustomerString(int CustomerId, string key)
        {
            using (DataAccessAdapter adapter = new DataAccessAdapter())
            {
                LinqMetaData metaData = new LinqMetaData(adapter);
                return metaData.Setting.Where(s => s.CustomerId == CustomerId && s.DataKey == key).Select(s => s.Data).FirstOrDefault();
            }
        }


        /// <summary>
        /// Customer-scoped counterpart of GetBool, with the same parsing and default rules.
        /// </summary>
        public static bool GetCustomerBool(int CustomerId, string key, Boolean Default = false)
        {
            using (DataAccessAdapter adapter = new DataAccessAdapter())
            {
                LinqMetaData metaData = new LinqMetaData(adapter);
                string test = metaData.Setting.Where(s => s.CustomerId == CustomerId && s.DataKey == key).Select(s => s.Data).FirstOrDefault();
                if (!String.IsNullOrEmpty(test))
                {
                    return (test.ToLower() == "true");
                }
                else
                {
                    return Default;
                }
            }
        }
    }
}
