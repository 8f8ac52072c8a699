/*
 * Keeps PAPolicy records in a MongoDB collection through the inherited con collection and database
 * object. The lookups all filter on cust_nat_id, and Update and Remove match on pol_id. CsvHelper
 * imports read a UTF-8 file through PAPolicyMapping and insert rows one by one with Create. The
 * update import removes the document with the same pol_id before each insert. In both imports a
 * finally block requests the cust_nat_id index, whether or not reading succeeded.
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
    public class PAPolicyRepo : MongoConnector<PAPolicy>
    {
        public PAPolicyRepo(string collectionName) : base(collectionName)
        {

        }
        /// <summary>
        /// Loads every document in the collection into one in-memory list.
        /// </summary>
        public List<PAPolicy> Get() =>
           con.Find(x => true).ToList();

        /// <summary>
        /// Filters on cust_nat_id equal to id and returns the first match, or null if none.
        /// </summary>
        public PAPolicy Get(string id) =>
            con.Find(x => x.cust_nat_id == id).FirstOrDefault();

        /// <summary>
        /// Compares carLicense with cust_nat_id, so this gives the same result as Get(string) for
        /// the same argument.
        /// </summary>
        public PAPolicy GetByCarLicense(string carLicense) =>
            con.Find(x => x.cust_nat_id == carLicense).FirstOrDefault();

        /// <summary>
        /// Contains becomes a case-sensitive substring match on cust_nat_id. For example, "123"
        /// matches "99123450"; only the first document found is returned.
        /// </summary>
        public PAPolicy GetByPlaceName(string placeName) =>
            con.Find(x => x.cust_nat_id.Contains(placeName)).FirstOrDefault();

        public PAPolicy Create(PAPolicy policy)
        {
            con.InsertOne(policy);
            // Hands back the caller's own instance after the InsertOne.
            return policy;
        }

        public List<PAPolicy> ManyCreate(List<PAPolicy> policy)
        {
            var data = database.GetCollection<PAPolicy>(CollectionName);
            // data is only null-checked; all writes below go through con.
            if (data is not null)
            {
                // Inserts the list in one call, then requests an ascending pol_id index; a repeat
                // request with the same key changes nothing.
                con.InsertMany(policy);
                var indexModel = new CreateIndexModel<PAPolicy>(Builders<PAPolicy>.IndexKeys.Ascending(x => x.pol_id));
                con.Indexes.CreateOne(indexModel);
            }
            return policy;
        }

        public bool CreateDataFromFile(string filePath, bool isNewIndex, out int count)
        {
            // Set to zero first because an out parameter must be assigned. A caller that catches
            // the rethrown error still reads the number of rows stored so far.
            count = 0;
            try
            {
                // The en-US culture fixes number and date parsing. The using on StreamReader
                // closes the file even though CsvReader is told to leave it open.
                using (StreamReader reader = new(filePath, Encoding.UTF8))
                using (var csv = new CsvReader(reader, new CsvConfiguration(new CultureInfo("en-US")), true))
                {
                    Console.WriteLine("DAL: Begin Read File : " + filePath);
                    // With this handler null, a row missing a mapped column does not throw.
                    csv.Configuration.MissingFieldFound = null;
                    // Registered before reading starts, so each GetRecord binds columns through
                    // PAPolicyMapping.
                    csv.Configuration.RegisterClassMap<PAPolicyMapping>();
                    while (csv.Read())
                    {
                        var rec = csv.GetRecord<PAPolicy>();
                        // Each row is its own InsertOne; if a later row fails, the rows already
                        // stored remain.
                        Create(rec);
                        count++;
                    }
                    Console.WriteLine("DAL: Finish Get Data => Total is " + count + " Row");
                    return true;
                }
            }
            catch (CsvHelperException ex)
            {
                Console.WriteLine("DAL: Error in process Read File : " + filePath + ". Error Is : " + ex.Message);
                // Only CsvHelperException is caught here. I/O or MongoDB errors skip this log line
                // but still pass through the finally block.
                throw ex;
            }
            finally
            {
                Console.WriteLine("DAL: Begin Create Index.");
                // Runs whether or not the import succeeded. With isNewIndex true it requests an
                // ascending cust_nat_id index.
                if (isNewIndex)
                {
                    var indexModel = new CreateIndexModel<PAPolicy>(Builders<PAPolicy>.IndexKeys.Ascending(x => x.cust_nat_id));
                    con.Indexes.CreateOne(indexModel);
                }
                Console.WriteLine("DAL: Process Insert Data From File is Done.");
            }
        }

        public bool CreateDataFromFileToUpdate(string filePath, bool isNewIndex, out int count)
        {
            count = 0;
            try
            {
                using (StreamReader reader = new(filePath, Encoding.UTF8))
                using (var csv = new CsvReader(reader, new CsvConfiguration(new CultureInfo("en-US")), true))
                {
                    Console.WriteLine("DAL: Begin Read File : " + filePath);
                    csv.Configuration.MissingFieldFound = null;
                    csv.Configuration.RegisterClassMap<PAPolicyMapping>();
                    while (csv.Read())
                    {
                        var rec = csv.GetRecord<PAPolicy>();
                        // DeleteOne drops at most one existing document with this pol_id before
                        // Create stores the row. Doing it after the insert could remove the new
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
                // Unlike CreateDataFromFile, this catch logs every exception type before
                // rethrowing.
                Console.WriteLine("DAL: Error in process Read File : " + filePath + ". Error Is : " + ex.Message);
                throw ex;
            }
            finally
            {
                Console.WriteLine("DAL: Begin Create Index.");
                if (isNewIndex)
                {
                    var indexModel = new CreateIndexModel<PAPolicy>(Builders<PAPolicy>.IndexKeys.Ascending(x => x.cust_nat_id));
                    con.Indexes.CreateOne(indexModel);
                }
                Console.WriteLine("DAL: Process Insert Data From File is Done.");
            }
        }

        public bool DropCollection()
        {
            try
            {
                // A failure here yields false rather than an exception.
                database.DropCollection(CollectionName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Swaps in polID as the whole document for the pol_id equal to id. Without upsert, a
        /// missing match writes nothing.
        /// </summary>
        public void Update(string id, PAPolicy polID) =>
        con.ReplaceOne(x => x.pol_id == id, polID);

        public void Remove(PAPolicy polID) =>
            con.DeleteOne(x => x.pol_id == polID.pol_id);

        /// <summary>
        /// Deletes the first document whose pol_id equals id, and does nothing if none matches.
        /// </summary>
        public void Remove(string id) =>
            con.DeleteOne(x => x.pol_id == id);
    }
}
