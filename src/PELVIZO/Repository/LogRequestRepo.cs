/*
 * Persists LogRequestResponse records in MongoDB and reads them back all at once, by LogID, or by
 * a RequestTime window. Unlike the other operations, a single insert never fails to the caller:
 * Create swallows insert errors and returns its argument regardless.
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
    /// Repository สำหรับเรียกใช้งาน Collection LogRequestResponse
    /// </summary>
    public class LogRequestRepo : MongoConnector<LogRequestResponse>
    {

        public LogRequestRepo(string collectionName) : base(collectionName) { }

        #region [Function Get Data]
        public List<LogRequestResponse> Get()
        {
            return con.Find(x => true).ToList();
        }
        public LogRequestResponse Get(string id)
        {
            return con.Find(x => x.LogID == id).FirstOrDefault();
        }

        public List<LogRequestResponse> Get(DateTime startDate, DateTime endDate)
        {
            // Both bounds are exclusive: for a window of 09:00 to 10:00, a record stamped exactly
            // 09:00 or 10:00 is not returned, while one at 09:30 is.
            return con.Find(x => x.RequestTime > startDate && x.RequestTime < endDate).ToList();
        }


        #endregion

        #region [Function Create Data]
        public LogRequestResponse Create(LogRequestResponse log)
        {
            // Any insert failure, such as a duplicate key, is caught and dropped, so the caller
            // gets the same object back whether or not it was stored.
            try
            {
                con.InsertOne(log);
            }
            catch (Exception)
            {
            }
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
                // Errors from the drop are reported only as false and never rethrown.
                return false;
            }
        }

        public List<LogRequestResponse> ManyCreate(List<LogRequestResponse> listLog)
        {
            var colist = database.GetCollection<LogRequestResponse>(this.CollectionName);
            if (colist != null)
            {
                con.InsertMany(listLog);
                var index = new CreateIndexModel<LogRequestResponse>(Builders<LogRequestResponse>.IndexKeys.Ascending(x => x.LogID));
                // Ensures the LogID index after each batch; repeated calls with the same key spec
                // keep a single index.
                con.Indexes.CreateOne(index);
            }

            return listLog;
        }

        #endregion

        #region [Function Edit/Remove Data]
        public void Update(string id, LogRequestResponse log) => con.ReplaceOne(x => x.LogID == id, log);

        /// <summary>
        /// Only the LogID of the passed record is used for matching; its other fields are ignored.
        /// </summary>
        public void Remove(LogRequestResponse log) => con.DeleteOne(x => x.LogID == log.LogID);

        public void Remove(string id) => con.DeleteOne(x => x.LogID == id);

        #endregion

    }
}
