/*
 * Returns the text after the '@'. It returns null for null or empty input, or unless the input
 * contains exactly one '@'.
 */
using System;
using System.Linq;

namespace CloudDAL.Adapter54.Tools
{
    public static class Functions
    {
        public static string GetDomainFromUser(string UserWithDomain)
        {
            string ret = null;
            if (!String.IsNullOrEmpty(UserWithDomain))
            {
                String[] uparts = UserWithDomain.Split('@');
                if (uparts.Count() == 2)
                {
                    ret = uparts[1];
                }
            }
            return ret;
        }
    }
}
