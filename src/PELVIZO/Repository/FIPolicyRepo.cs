/*
 * Persists FIPolicy documents in a MongoDB collection named at construction, working through the
 * inherited con collection. Callers can insert one record, a list, or a whole CSV file mapped by
 * FIPolicyMapping. Exact lookups use cust_nat_id, and place lookups search pol_asst_fulladdress.
 * The update import deletes each row's stored document by pol_id before inserting the row, and
 * Update and Remove also match on pol_id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using CsvHelper;
using CsvHelper.Configuration;
using MongoDB.Driver;
using PELVIZO.Connector;
using PELVIZO.GWModels.NonLife;
using PELVIZO.Mapping.NonLife;

namespace PELVIZO.Repository
{
    public class FIPolicyRepo : MongoConnector<FIPolicy>
    {
        /// <summary>
        /// Hands the collection name to the base constructor; CollectionName is used again by
        /// ManyCreate and DropCollection.
        /// </summary>
        public FIPolicyRepo(string collectionName) : base(collectionName) { }

        /// <summary>
        /// Materializes all documents into one in-memory list; an empty collection yields an empty
        /// list.
        /// </summary>
        public List<FIPolicy> Get()
        {
            return con.Find(x => true).ToList();
        }
        /// <summary>
        /// Exact match on cust_nat_id, first hit or null.
        /// </summary>
        public FIPolicy Get(string id)
        {
            return con.Find(x => x.cust_nat_id == id).FirstOrDefault();
        }
        public FIPolicy GetByCarLicense(string carLicense)
        {
            return con.Find(x => x.cust_nat_id == carLicense).FirstOrDefault();
        }
        /// <summary>
        /// Substring search inside pol_asst_fulladdress, returning the first document whose address
        /// contains placeName, or null. For example "Main" matches an address "12 Main Road".
        /// </summary>
        public FIPolicy GetByPlaceName(string placeName)
        {
            return con.Find(x => x.pol_asst_fulladdress.Contains(placeName)).FirstOrDefault();
        }

        /// <summary>
        /// Inserts one document and returns the instance the caller supplied.
        /// </summary>
        public FIPolicy Create(FIPolicy policy)
        {
            con.InsertOne(policy);
            return policy;
        }

        /// <summary>
        /// Inserts the list in a single call, then requests an ascending pol_id index, which leaves
        /// an existing identical index unchanged.
        /// </summary>
        public List<FIPolicy> ManyCreate(List<FIPolicy> policy)
        {
            IMongoCollection<FIPolicy> col = database.GetCollection<FIPolicy>(CollectionName);
            if (col != null)
            {
                con.InsertMany(policy);
                var indexModel = new CreateIndexModel<FIPolicy>(Builders<FIPolicy>.IndexKeys.Ascending(x => x.pol_id));
                con.Indexes.CreateOne(indexModel);
            }
            return policy;
        }

        /// <summary>
        /// Loads a CSV file into the collection one insert per data row, with count tracking rows
        /// stored. If the file is missing, the StreamReader constructor throws, count stays 0, and
        /// the finally block still runs.
        /// </summary>
        public bool CreateDataFromFile(string filePath, bool isNewIndex, out int count)
        {
            count = 0;
            try
            {
                // The first row supplies headers and en-US culture governs parsing. The
                // StreamReader is disposed by its own using block, since the CsvReader is told to
                // leave it open.
                using (StreamReader input = new StreamReader(filePath, Encoding.UTF8))
                using (CsvReader csv = new CsvReader(input, new CsvConfiguration(new CultureInfo("en-US")), true))
                {
                    Console.WriteLine("DAL: Begin Read File : " + filePath);
                    // Missing columns do not raise an error; the affected properties keep their
                    // defaults.
                    csv.Configuration.MissingFieldFound = null;
                    // FIPolicyMapping must be registered before GetRecord so that columns land on
                    // the right properties.
                    csv.Configuration.RegisterClassMap<FIPolicyMapping>();
                    while (csv.Read())
                    {
                        FIPolicy one = csv.GetRecord<FIPolicy>();
                        // Separate inserts per row mean earlier rows persist if a later row fails.
                        Create(one);
                        count += 1;
                    }
                    Console.WriteLine("DAL: Finish Get Data => Total is " + count + " Row");
                    return true;
                }
            }
            catch (Exception e)
            {
                // After logging, the exception propagates, so success is the only case that
                // returns.
                Console.WriteLine("DAL: Error in process Read File : " + filePath + ". Error Is : " + e.Message);
                throw e;
            }
            finally
            {
                // The finally block always executes, building the cust_nat_id index on request
                // after both completed and aborted imports.
                Console.WriteLine("DAL: Begin Create Index.");
                if (isNewIndex)
                {
                    var indexModel = new CreateIndexModel<FIPolicy>(Builders<FIPolicy>.IndexKeys.Ascending(x => x.cust_nat_id));
                    con.Indexes.CreateOne(indexModel);
                }
                Console.WriteLine("DAL: Process Insert Data From File is Done.");
            }
        }
        /// <summary>
        /// Re-imports a file by deleting one stored document with each row's pol_id and then
        /// inserting the row. New pol_ids are just inserted, and existing ones are replaced.
        /// </summary>
        public bool CreateDataFromFileToUpdate(string filePath, bool isNewIndex, out int count)
        {
            count = 0;
            try
            {
                using (StreamReader input = new StreamReader(filePath, Encoding.UTF8))
                using (CsvReader csv = new CsvReader(input, new CsvConfiguration(new CultureInfo("en-US")), true))
                {
                    Console.WriteLine("DAL: Begin Read File : " + filePath);
                    csv.Configuration.MissingFieldFound = null;
                    csv.Configuration.RegisterClassMap<FIPolicyMapping>();
                    while (csv.Read())
                    {
                        FIPolicy one = csv.GetRecord<FIPolicy>();
                        // DeleteOne removes a single match only; a pol_id stored twice keeps one
                        // copy. The delete and the insert happen as two independent writes.
                        Remove(one);
                        Create(one);
                        count += 1;
                    }
                    Console.WriteLine("DAL: Finish Get Data => Total is " + count + " Row");
                    return true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("DAL: Error in process Read File : " + filePath + ". Error Is : " + e.Message);
                throw e;
            }
            finally
            {
                Console.WriteLine("DAL: Begin Create Index.");
                if (isNewIndex)
                {
                    var indexModel = new CreateIndexModel<FIPolicy>(Builders<FIPolicy>.IndexKeys.Ascending(x => x.cust_nat_id));
                    con.Indexes.CreateOne(indexModel);
                }
                Console.WriteLine("DAL: Process Insert Data From File is Done.");
            }
        }

        /// <summary>
        /// Swallows any exception from the drop and signals it with false.
        /// </summary>
        public bool DropCollection()
        {
            try
            {
                database.DropCollection(CollectionName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Replaces the first document whose pol_id equals id; without an upsert option, a missing
        /// id writes nothing.
        /// </summary>
        public void Update(string id, FIPolicy polID) => con.ReplaceOne(x => x.pol_id == id, polID);
        public void Remove(FIPolicy polID) => con.DeleteOne(x => x.pol_id == polID.pol_id);
        /// <summary>
        /// Deletes at most one document with the given pol_id.
        /// </summary>
        public void Remove(string id) => con.DeleteOne(x => x.pol_id == id);
    }
}
