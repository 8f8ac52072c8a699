/*
 * Stores and retrieves LogActivity documents in a MongoDB collection whose name is given at
 * construction, through the inherited con collection and database handle. Lookups, replacements
 * and deletions all match on LogID, and batch inserts also ensure an ascending index on that
 * field.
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
    /// Repository สำหรับเรียกใช้งาน Collection LogActivity
    /// </summary>
    public class LogActivityRepo : MongoConnector<LogActivity>
    {
        public LogActivityRepo(string collectionName) : base(collectionName) { }

        #region [Function Get Data]
        public List<LogActivity> Get()
        {
            return con.Find(x => true).ToList();
        }
        public LogActivity Get(string id)
        {
            // Yields the first document with that LogID, or null when none exists.
            return con.Find(x => x.LogID == id).FirstOrDefault();
        }
        #endregion

        #region [Function Create Data]
        public LogActivity Create(LogActivity log)
        {
            con.InsertOne(log);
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
                // Any failure of the drop is caught and surfaces only as false.
                return false;
            }
        }

        public List<LogActivity> ManyCreate(List<LogActivity> listLog)
        {
            var colist = database.GetCollection<LogActivity>(this.CollectionName);
            if (colist != null)
            {
                con.InsertMany(listLog);
                var index = new CreateIndexModel<LogActivity>(Builders<LogActivity>.IndexKeys.Ascending(x => x.LogID));
                // Requested after every batch; repeating the same ascending key spec leaves the
                // existing index in place rather than adding another.
                con.Indexes.CreateOne(index);
            }

            return listLog;
        }

        #endregion

        #region [Function Edit/Remove Data]
        public void Update(string id, LogActivity log) => con.ReplaceOne(x => x.LogID == id, log);

        /// <summary>
        /// Deletes by the LogID carried on the object, removing at most one document even if
        /// several share it.
        /// </summary>
        public void Remove(LogActivity log) => con.DeleteOne(x => x.LogID == log.LogID);

        public void Remove(string id) => con.DeleteOne(x => x.LogID == id);

        #endregion

    }
}
