/*
 * Stores and loads LifePolicy records in a MongoDB collection through the collection handle and
 * database inherited from MongoConnector. The Get, GetByCarLicense and GetByPlaceName lookups
 * filter on cust_nat_id, while Update and both Remove overloads filter on pol_id. Records arrive
 * singly, as a list, or row by row from a CSV file read through LifePolicyMapping. The update
 * loader deletes by pol_id and then reinserts each row. Bulk inserts index pol_id, whereas the
 * file loads index cust_nat_id when isNewIndex is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using CsvHelper;
using CsvHelper.Configuration;
using MongoDB.Driver;
using PELVIZO.Connector;
using PELVIZO.GWModels.Life;
using PELVIZO.Mapping.Life;
using System.Text;

namespace PELVIZO.Repository
{
    public class LifePolicyRepo : MongoConnector<LifePolicy>
    {
        public LifePolicyRepo(string collectionName) : base(collectionName)
        {
        }
        /// <summary>
        /// Reads all documents into memory; an empty collection gives an empty list.
        /// </summary>
        public List<LifePolicy> Get() =>
            con.Find(x => true).ToList();

        /// <summary>
        /// Returns the first document whose cust_nat_id equals id, or null when none matches.
        /// </summary>
        public LifePolicy Get(string id) =>
            con.Find<LifePolicy>(x => x.cust_nat_id == id).FirstOrDefault();
        /// <summary>
        /// The filter compares cust_nat_id, so the result is the same as Get(string).
        /// </summary>
        public LifePolicy GetByCarLicense(string carLicense) =>
            con.Find<LifePolicy>(x => x.cust_nat_id == carLicense).FirstOrDefault();
        /// <summary>
        /// Substring match on cust_nat_id; only the first match the server returns is given, or
        /// null.
        /// </summary>
        public LifePolicy GetByPlaceName(string placeName) =>
            con.Find<LifePolicy>(x => x.cust_nat_id.Contains(placeName)).FirstOrDefault();

        public LifePolicy Create(LifePolicy policy)
        {
            con.InsertOne(policy);
            return policy;
        }

        /// <summary>
        /// Inserts the list in one call and then ensures an ascending index on pol_id; MongoDB does
        /// not add a duplicate when the same index already exists. The list passed in is returned
        /// as is.
        /// </summary>
        public List<LifePolicy> ManyCreate(List<LifePolicy> policy)
        {
            if (database.GetCollection<LifePolicy>(CollectionName) != null)
            {
                con.InsertMany(policy);
                var indexOptions = new CreateIndexModel<LifePolicy>(Builders<LifePolicy>.IndexKeys.Ascending(x => x.pol_id));
                con.Indexes.CreateOne(indexOptions);
            }
            return policy;
        }

        public bool CreateDataFromFile(string filePath, bool isNewIndex, out int count)
        {
            // As an out parameter, count is written through while rows load, so a caller catching
            // the exception still sees the number inserted before it.
            count = 0;
            try
            {
                using (var reader = new StreamReader(filePath, System.Text.Encoding.UTF8))
                {
                    // en-US culture decides how numbers and dates are parsed; the final true
                    // leaves the StreamReader open for its own using block.
                    using (var csv = new CsvReader(reader, new CsvHelper.Configuration.CsvConfiguration(new System.Globalization.CultureInfo("en-US")), true))
                    {
                        Console.WriteLine("DAL: Begin Read File : " + filePath);
                        // With no handler, a mapped column missing from the file does not throw
                        // and the property keeps its default.
                        csv.Configuration.MissingFieldFound = null;
                        csv.Configuration.RegisterClassMap<LifePolicyMapping>();
                        while (csv.Read())
                        {
                            // Rows are inserted one by one as read, so a failure leaves the
                            // earlier rows in place.
                            Create(csv.GetRecord<LifePolicy>());
                            count += 1;
                        }
                        Console.WriteLine("DAL: Finish Get Data => Total is " + count + " Row");
                        // Only true is ever returned; failures leave through the rethrow below.
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("DAL: Error in process Read File : " + filePath + ". Error Is : " + e.Message);
                throw e;
            }
            finally
            {
                // Runs on success and on failure, so the cust_nat_id index is attempted even after
                // a partial load.
                Console.WriteLine("DAL: Begin Create Index.");
                if (isNewIndex)
                {
                    var indexOptions = new CreateIndexModel<LifePolicy>(Builders<LifePolicy>.IndexKeys.Ascending(x => x.cust_nat_id));
                    con.Indexes.CreateOne(indexOptions);
                }
                Console.WriteLine("DAL: Process Insert Data From File is Done.");
            }
        }

        public bool CreateDataFromFileToUpdate(string filePath, bool isNewIndex, out int count)
        {
            count = 0;
            try
            {
                using (var reader = new StreamReader(filePath, System.Text.Encoding.UTF8))
                {
                    using (var csv = new CsvReader(reader, new CsvHelper.Configuration.CsvConfiguration(new System.Globalization.CultureInfo("en-US")), true))
                    {
                        Console.WriteLine("DAL: Begin Read File : " + filePath);
                        csv.Configuration.MissingFieldFound = null;
                        csv.Configuration.RegisterClassMap<LifePolicyMapping>();
                        while (csv.Read())
                        {
                            var temp = csv.GetRecord<LifePolicy>();
                            // Remove matches on pol_id, not cust_nat_id, so each row replaces at
                            // most one stored policy with the same pol_id; an unseen pol_id is
                            // simply inserted.
                            Remove(temp);
                            Create(temp);
                            count += 1;
                        }
                        Console.WriteLine("DAL: Finish Get Data => Total is " + count + " Row");
                        return true;
                    }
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
                    var indexOptions = new CreateIndexModel<LifePolicy>(Builders<LifePolicy>.IndexKeys.Ascending(x => x.cust_nat_id));
                    con.Indexes.CreateOne(indexOptions);
                }
                Console.WriteLine("DAL: Process Insert Data From File is Done.");
            }
        }

        public bool DropCollection()
        {
            try
            {
                // Errors from the drop are swallowed and surface only as false.
                database.DropCollection(CollectionName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Replaces the first document whose pol_id equals id; nothing is written when none
        /// matches, since no upsert is requested.
        /// </summary>
        public void Update(string id, LifePolicy polID) =>
            con.ReplaceOne(x => x.pol_id == id, polID);
        /// <summary>
        /// Deletes at most one document with this record's pol_id.
        /// </summary>
        public void Remove(LifePolicy polID) =>
            con.DeleteOne(x => x.pol_id == polID.pol_id);
        public void Remove(string id) =>
            con.DeleteOne(x => x.pol_id == id);
    }
}
