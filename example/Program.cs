/*
 * Runs the sign-in path once from the command line. The regex config must be current; then the
 * machine fingerprint is stored locally through SqliteBusiness, and the email is registered
 * remotely through MysqlBusiness when absent. Last, the register date, the module validity and the
 * current time are printed. Exit code 2 means wrong arguments, 1 a stale config or any exception,
 * whose message is printed, and 0 success.
 */
using System;
using System.Collections.Generic;
using Aliexpress.bll;

namespace Example
{
    /// <summary>
    /// Goes through the business layer as the desktop program does at start-up and sign-in:
    /// Example.exe email module
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("usage: Example.exe email module");
                return 2;
            }
            string email = args[0], module = args[1];
            try
            {
                var config = new Dictionary<string, string>();
                bool current = ReadXmlConfig.LoadRegexConfig(config);
                Console.WriteLine("LoadRegexConfig: " + current + " (" + config.Count + " entries)");
                // A false result means the config is not current, and the run stops before
                // touching either database.
                if (!current)
                    return 1;
                string sysinfo = Until.getSysinfo();
                Console.WriteLine("getSysinfo: " + sysinfo);
                SqliteBusiness.instance().SaveSystemInfo(email, sysinfo);
                Console.WriteLine("getKeyValues(email): " + SqliteBusiness.instance().getKeyValues("email"));
                MysqlBusiness mysql = MysqlBusiness.instance();
                bool exists = mysql.checkUserExists(email);
                Console.WriteLine("checkUserExists: " + exists);
                // Registering only when the email is absent lets a second run with the same email
                // skip the insert.
                if (!exists)
                {
                    mysql.SaveToRemoteDataBase(email, sysinfo);
                    Console.WriteLine("SaveToRemoteDataBase: registered");
                }
                Console.WriteLine("getRegisterDate: " + mysql.getRegisterDate(email));
                DateTime? validity = mysql.getUserModelPriv(email, module);
                Console.WriteLine("getUserModelPriv(" + module + "): " + (validity == null ? "null, no right to this module" : validity.ToString()));
                Console.WriteLine("getCurrentDateTime: " + Until.getCurrentDateTime());
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return 1;
            }
        }
    }
}
