using MongoStandIn;
using System;
using Xunit;

namespace PELVIZO.Tests
{
    // Starts the MongoDB stand-in in-process on a free port and points the library's setting at it,
    // before any repository is made. Every test that reaches the database is in this collection.
    public class MongoFixture : IDisposable
    {
        public MongoFixture()
        {
            // Port 0 lets the OS pick a free port; Server.Port then gives the one bound.
            Server = new StandInServer(0);
            Server.Start();
            // In .NET configuration a double underscore in a variable name stands for the section
            // separator.
            Environment.SetEnvironmentVariable("CONF__MongoServer", "mongodb://127.0.0.1:" + Server.Port);
            Environment.SetEnvironmentVariable("CONF__MongoDb", "PELVIZO_Tests");
        }

        public StandInServer Server { get; }

        public void Dispose()
        {
            Server.Dispose();
        }
    }

    /// <summary>
    /// All classes in this collection share one server, and xUnit runs them one after another.
    /// </summary>
    [CollectionDefinition("Mongo")]
    public class MongoCollection : ICollectionFixture<MongoFixture>
    {
    }
}
