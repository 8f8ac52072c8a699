/*
 * Opens a MongoDB client and database from the CONF:MongoServer and CONF:MongoDb settings. It can
 * also bind a typed collection, which derived classes reach through the protected fields.
 */
using OICGW_CONF;
using MongoDB.Bson;
using MongoDB.Driver;

namespace PELVIZO.Connector
{
    public class MongoConnector<T>
    {
        protected readonly IMongoCollection<T> con;
        protected readonly IMongoDatabase database;
        protected string CollectionName;
        public MongoConnector(string collectionName)
        {
            CollectionName = collectionName;
            var client = new MongoClient(ConfigReader.Get("CONF:MongoServer"));
            database = client.GetDatabase(ConfigReader.Get("CONF:MongoDb"));
            con = database.GetCollection<T>(collectionName);
        }
        /// <summary>
        /// no instance collection
        /// </summary>
        public MongoConnector()
        {
            // Here con stays null, so derived code must go through database directly.
            var client = new MongoClient(ConfigReader.Get("CONF:MongoServer"));
            database = client.GetDatabase(ConfigReader.Get("CONF:MongoDb"));
        }
    }
}
