/*
 * Reads server rows, either listing the addresses of active servers or finding one server by
 * hostname, with each call opening and disposing its own adapter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CloudDAL.Adapter54.DatabaseSpecific;
using CloudDAL.Adapter54.EntityClasses;
using CloudDAL.Adapter54.Linq;

namespace CloudDAL.Adapter54.Tools
{
    public class Server
    {
        public static List<string> GetActiveServersIp()
        {
            using (var adapter = new DataAccessAdapter())
            {
                // Only Ipaddress is selected, so the list holds one string per active server and
                // is empty when none are active.
                return (from u in new LinqMetaData(adapter).Server
                        where u.Active == true
                        select u.Ipaddress).ToList();
            }
        }
        public static ServerEntity Get(string Hostname) 
        {
            using (var adapter = new DataAccessAdapter())
            {
                // Both sides are lowercased, so hostname matching ignores case.
                return (from u in new LinqMetaData(adapter).Server
                        where u.Name.ToLower() == Hostname.ToLower()
                        select u).FirstOrDefault();
            }
        }
    }
}
