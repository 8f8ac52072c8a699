/*
 * Keeps TAPolicy records in a MongoDB collection through the con collection and database object
 * inherited from MongoConnector. Reads filter on cust_nat_id, and Update and Remove match on
 * pol_id. Two import methods parse a UTF-8 CSV file with TAPolicyMapping and insert one document
 * per row. The update import deletes the document with the same pol_id before each insert. A
 * finally block in each import requests the cust_nat_id index after reading, including when
 * reading fails.
 */
using CsvHelper;
using CsvHelper.Configuration;
using MongoDB.Driver;
using PELVIZO.Connector;
using PELVIZO.GWModels.NonLife;
using PELVIZO.Mapping.NonLife;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace PELVIZO.Repository
{
    public class TAPolicyRepo : MongoConnector<TAPolicy>
    {
        public TAPolicyRepo(string collectionName) : base(collectionName)
        {

        }
        /// <summary>
        /// The always-true filter pulls the entire collection into memory.
        /// </summary>
        public List<TAPolicy> Get() =>
           con.Find(x => true).ToList();

        /// <summary>
        /// id is compared with cust_nat_id; returns the first document found or null.
        /// </summary>
        public TAPolicy Get(string id) =>
            con.Find(x => x.cust_nat_id == id).FirstOrDefault();

        /// <summary>
        /// Matches carLicense against cust_nat_id, which is the same query Get(string) runs.
        /// </summary>
        public TAPolicy GetByCarLicense(string carLicense) =>
            con.Find(x => x.cust_nat_id == carLicense).FirstOrDefault();

        /// <summary>
        /// Becomes a case-sensitive substring match on cust_nat_id; "45" matches a value such as
        /// "1450"; only the first hit is returned.
        /// </summary>
        public TAPolicy GetByPlaceName(string placeName) =>
            con.Find(x => x.cust_nat_id.Contains(placeName)).FirstOrDefault();

        public TAPolicy Create(TAPolicy policy)
        {
            // Single-document insert; the argument itself is returned.
            con.InsertOne(policy);
            return policy;
        }

        public List<TAPolicy> ManyCreate(List<TAPolicy> policy)
        {
            var data = database.GetCollection<TAPolicy>(CollectionName);
            // data is checked for null only; the inserts use con.
            if (data is not null)
            {
                // Sends the whole list in one InsertMany, then asks for an ascending pol_id index;
                // an identical existing index is left as is.
                con.InsertMany(policy);
                var indexModel = new CreateIndexModel<TAPolicy>(Builders<TAPolicy>.IndexKeys.Ascending(x => x.pol_id));
                con.Indexes.CreateOne(indexModel);
            }
            return policy;
        }

        public bool CreateDataFromFile(string filePath, bool isNewIndex, out int count)
        {
            // An out parameter, so a caller that catches the rethrown error can still read the
            // partial count.
            count = 0;
            try
            {
                // Parses with en-US rules; the using on StreamReader closes the file even though
                // CsvReader is asked to leave it open.
                using (StreamReader reader = new(filePath, Encoding.UTF8))
                using (var csv = new CsvReader(reader, new CsvConfiguration(new CultureInfo("en-US")), true))
                {
                    Console.WriteLine("DAL: Begin Read File : " + filePath);
                    // Null disables the missing-field exception, so short rows still load.
                    csv.Configuration.MissingFieldFound = null;
                    // The class map has to be in place before the loop's first GetRecord.
                    csv.Configuration.RegisterClassMap<TAPolicyMapping>();
                    while (csv.Read())
                    {
                        var rec = csv.GetRecord<TAPolicy>();
                        // One insert per row, so earlier rows persist when a later one fails.
                        Create(rec);
                        count++;
                    }
                    Console.WriteLine("DAL: Finish Get Data => Total is " + count + " Row");
                    return true;
                }
            }
            catch (Exception ex) 
            {
                Console.WriteLine("DAL: Error in process Read File : " + filePath + ". Error Is : " + ex.Message);
                // Logs the path and message, then rethrows after the finally block runs.
                throw ex; 
            }
            finally
            {
                Console.WriteLine("DAL: Begin Create Index.");
                // Runs after success or failure; with isNewIndex true it requests an ascending
                // cust_nat_id index.
                if (isNewIndex)
                {
                    var indexModel = new CreateIndexModel<TAPolicy>(Builders<TAPolicy>.IndexKeys.Ascending(x => x.cust_nat_id));
                    con.Indexes.CreateOne(indexModel);
                }
                Console.WriteLine("DAL: Process Insert Data From File is Done.");
            }

        }
        public bool CreateDataFromFileToUpdate(string filePath, bool isNewIndex, out int count)
        {
            // Counts rows that were removed and reinserted, starting from zero.
            count = 0;
            try
            {
                using (StreamReader reader = new(filePath, Encoding.UTF8))
                using (var csv = new CsvReader(reader, new CsvConfiguration(new CultureInfo("en-US")), true))
                {
                    Console.WriteLine("DAL: Begin Read File : " + filePath);
                    csv.Configuration.MissingFieldFound = null;
                    csv.Configuration.RegisterClassMap<TAPolicyMapping>();
                    while (csv.Read())
                    {
                        var rec = csv.GetRecord<TAPolicy>();
                        // Remove then Create: at most one old document with this pol_id is deleted
                        // before the new row is stored. The reverse order could delete the new
                        // copy.
                        Remove(rec);
                        Create(rec);
                        count++;
                    }
                    Console.WriteLine("DAL: Finish Get Data => Total is " + count + " Row");
                    return true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("DAL: Error in process Read File : " + filePath + ". Error Is : " + ex.Message);
                throw ex;
            }
            finally
            {
                Console.WriteLine("DAL: Begin Create Index.");
                // Runs even when an exception is propagating, so the index request is tried after
                // a failed update too.
                if (isNewIndex)
                {
                    var indexModel = new CreateIndexModel<TAPolicy>(Builders<TAPolicy>.IndexKeys.Ascending(x => x.cust_nat_id));
                    con.Indexes.CreateOne(indexModel);
                }
                Console.WriteLine("DAL: Process Insert Data From File is Done.");
            }
        }

        public bool DropCollection()
        {
            try
            {
                // Any failure is reported as false, with no detail.
                database.DropCollection(CollectionName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Replaces the whole document matched by pol_id; no upsert, so no match means no write.
        /// </summary>
        public void Update(string id, TAPolicy polID) =>
            con.ReplaceOne(x => x.pol_id == id, polID);

        public void Remove(TAPolicy polID) =>
            con.DeleteOne(x => x.pol_id == polID.pol_id);

        /// <summary>
        /// Deletes at most one document with this pol_id, and does nothing when none matches.
        /// </summary>
        public void Remove(string id) =>
            con.DeleteOne(x => x.pol_id == id);
    }
}
