/*
 * Resolves the caller ID number and name shown for a user. GetNumber prefers the user's effective
 * caller ID number, then an inbound rule of transfer type "extension" that routes to the user's
 * extension, then the customer's main number, and otherwise yields an empty string. GetName
 * prefers the effective name, then the display name, and then falls back to GetNumber.
 * GetPublicNumber checks the inbound rule before the effective number and returns an empty string
 * when any exception is thrown.
 */
using CloudDAL.Adapter54.DatabaseSpecific;
using CloudDAL.Adapter54.EntityClasses;
using CloudDAL.Adapter54.FactoryClasses;
using CloudDAL.Adapter54.HelperClasses;
using CloudDAL.Adapter54.Linq;
using SD.LLBLGen.Pro.ORMSupportClasses;
using SD.LLBLGen.Pro.LinqSupportClasses;
using System.Linq;
using System;
using CloudDAL.Adapter54;


namespace CloudDAL.Adapter54.Tools
{
    public class CallerId
    {
        public static string GetNumber(UserEntity oData)
        {
            if(!string.IsNullOrEmpty(oData.EffectiveCallerIdNumber))
                return oData.EffectiveCallerIdNumber;

            using (var adapter = new DataAccessAdapter())
            {
                var metaData = new LinqMetaData(adapter);
                // A rule matches when its Number equals the extension or contains the fragment
                // "Number":"<ext>", so for extension 101 a Number holding "Number":"101" also
                // matches. CacheResultset(60) lets repeated calls reuse the query result for 60
                // seconds.
                var Rule = metaData.InboundRule.CacheResultset(60).FirstOrDefault(d => d.CustomerId == oData.CustomerId && d.Transfertype == "extension" && (d.Number == oData.Extension || d.Number.Contains("\"Number\":\"" + oData.Extension + "\"")));

                if (Rule != null)
                    return Rule.IncomingNumber;

                // When the customer is already loaded, the customer query below is skipped, and a
                // missing main number becomes an empty string.
                if (oData.Customer != null)
                {
                    if (string.IsNullOrEmpty(oData.Customer.MainNumber))
                        return "";
                    else
                        return oData.Customer.MainNumber;


                }


                var cust = metaData.Customer.CacheResultset(60).FirstOrDefault(d => d.CustomerId == oData.CustomerId);

                if (cust != null)
                    return cust.MainNumber;
            }

            return "";
        }


        public static string GetName(UserEntity oData)
        {
            if (!string.IsNullOrEmpty(oData.EffectiveCallerIdName))
                return oData.EffectiveCallerIdName.Trim();
            if (!string.IsNullOrEmpty(oData.DisplayFullname))
                return oData.DisplayFullname.Trim();

            return GetNumber(oData).Trim();

        }

        public static string GetPublicNumber(UserEntity oData)
        {
            return GetPublicNumber(oData.CustomerId, oData.Extension, oData.EffectiveCallerIdNumber);
        }

        /// <summary>
        /// Unlike GetNumber, this compares the transfer type lowercased and does not cache the
        /// query, so every call reads the database.
        /// </summary>
        public static string GetPublicNumber(int CustomerId, string Extension, string EffectiveCallerIdNumber)
        {
            try
            {
                using (var adapter = new DataAccessAdapter())
                {
                    var metaData = new LinqMetaData(adapter);
                    var Rule = metaData.InboundRule.FirstOrDefault(d =>
                        d.CustomerId == CustomerId
                        && d.Transfertype.ToLower() == "extension"
                        && (d.Number == Extension || d.Number.Contains("\"Number\":\"" + Extension + "\""))
                        );

                    if (Rule != null)
                        return Rule.IncomingNumber;

                    if (!string.IsNullOrEmpty(EffectiveCallerIdNumber))
                        return EffectiveCallerIdNumber;

                    return "";
                }
            }
            catch (Exception)
            {
                return "";
            }

        }
    }
}
