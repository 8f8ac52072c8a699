/*
 * Gives settings by key from one configuration built on first use. The JSON file may be absent, a
 * key found nowhere gives null, and sections join with colons, as in CONF:MongoServer.
 */
using Microsoft.Extensions.Configuration;
using System;

namespace OICGW_CONF
{
    public static class ConfigReader
    {
        //appsettings.json beside the running program, environment variables (CONF__MongoServer) over it
        private static readonly IConfiguration config = new ConfigurationBuilder()
            .SetBasePath(AppContext.BaseDirectory)
            .AddJsonFile("appsettings.json", true)
            .AddEnvironmentVariables()
            .Build();

        public static string Get(string key)
        {
            return config[key];
        }
    }
}
