/*
 * Checks that the repositories reach the server named by the CONF__ environment settings
 * MongoFixture sets, and that response code seeding can be repeated. The fixture is injected so
 * one test can read the server port and compare a repository's write with a direct read through
 * the MongoDB driver.
 */
using MongoDB.Bson;
using MongoDB.Driver;
using PELVIZO.Models;
using PELVIZO.Repository;
using Xunit;

namespace PELVIZO.Tests
{
    [Collection("Mongo")]
    public class SettingsAndResponseCodeTests
    {
        /// <summary>
        /// The shared fixture, handed in by xUnit for the Mongo collection, gives the port the
        /// server listens on.
        /// </summary>
        private readonly MongoFixture mongo;

        public SettingsAndResponseCodeTests(MongoFixture mongo)
        {
            this.mongo = mongo;
        }

        [Fact]
        public void TheSettingFromTheEnvironmentTakesARepositoryToTheServerItNames()
        {
            // The repository is made with no connection details; it finds the server only through
            // the environment settings the fixture wrote.
            var repo = new LogActivityRepo("T_Setting_Check");
            repo.DropCollection();
            repo.Create(new LogActivity { LogID = "setting-1" });

            // A separate client on the fixture's port and the database name set in CONF__MongoDb;
            // finding the document here shows the repository wrote to that server and database.
            var direct = new MongoClient("mongodb://127.0.0.1:" + mongo.Server.Port).GetDatabase("PELVIZO_Tests")
                .GetCollection<BsonDocument>("T_Setting_Check");
            Assert.Equal("setting-1", direct.Find(new BsonDocument()).Single()["LogID"].AsString);
        }

        [Fact]
        public void SeedingTwiceLeavesTheSeventeenCodes()
        {
            var repo = new ResponseCodeRepo("T_ResponseCode");
            // There is no drop before seeding, so running Seeding twice on a collection that
            // already has data must still leave 17 codes and no duplicates.
            repo.Seeding();
            repo.Seeding();

            Assert.Equal(17, repo.Get().Count);
            Assert.Equal("Invalid ThaiID", repo.Get(433).Name);
            // An unknown code gives null, not an exception.
            Assert.Null(repo.Get(999));
        }
    }
}
