/*
 * Gives create, read, update and delete access to LogError documents in the MongoDB collection
 * named by the constructor argument. Each single-record operation filters on LogID through the
 * inherited con collection, while ManyCreate inserts a whole list in one call and then makes sure
 * LogID is indexed.
 */
#region Using Reference
using PELVIZO.Connector;
using PELVIZO.GWModels.Life;
using PELVIZO.Models;
using CsvHelper;
using MongoDB.Bson;
using MongoDB.Driver;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CsvHelper.Configuration;
#endregion

namespace PELVIZO.Repository
{
    /// <summary>
    /// Repository สำหรับเรียกใช้งาน Collection LogError
    /// </summary>
    public class LogErrorRepo : MongoConnector<LogError>
    {

        public LogErrorRepo(string collectionName) : base(collectionName) { }

        #region [Function Get Data]
        public List<LogError> Get()
        {
            // The filter is always true, so every document in the collection is loaded into memory
            // at once.
            return con.Find(x => true).ToList();
        }
        public LogError Get(string id)
        {
            return con.Find(x => x.LogID == id).FirstOrDefault();
        }
        #endregion

        #region [Function Create Data]
        public LogError Create(LogError log)
        {
            con.InsertOne(log);
            // Returns the caller's own instance, not a copy read back from the database.
            return log;
        }

        public bool DropCollection()
        {
            try
            {
                database.DropCollection(this.CollectionName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public List<LogError> ManyCreate(List<LogError> listLog)
        {
            var colist = database.GetCollection<LogError>(this.CollectionName);
            if (colist != null)
            {
                // The list goes out in one InsertMany request before the index is created, so the
                // index covers the new rows.
                con.InsertMany(listLog);
                var index = new CreateIndexModel<LogError>(Builders<LogError>.IndexKeys.Ascending(x => x.LogID));
                con.Indexes.CreateOne(index);
            }

            return listLog;
        }

        #endregion

        #region [Function Edit/Remove Data]
        /// <summary>
        /// There is no upsert option, so an id that matches nothing leaves the collection
        /// unchanged.
        /// </summary>
        public void Update(string id, LogError log) => con.ReplaceOne(x => x.LogID == id, log);

        public void Remove(LogError log) => con.DeleteOne(x => x.LogID == log.LogID);

        public void Remove(string id) => con.DeleteOne(x => x.LogID == id);

        #endregion

    }
}
