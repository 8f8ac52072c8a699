/*
 * Stores and loads LifeRider_CI records in a MongoDB collection, using the collection handle and
 * database that MongoConnector supplies, with pol_id as the field every lookup, update and delete
 * filters on. Records come in one at a time, as a list, or row by row from a CSV file read through
 * LifeRider_CIMapping. The update loader deletes each row's pol_id before inserting the row again.
 * Bulk inserts build an ascending pol_id index, and the file loads build it when isNewIndex is
 * true. DropCollection empties the whole store.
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
    public class CIRiderRepo : MongoConnector<LifeRider_CI>
    {
        public CIRiderRepo(string collectionName) : base(collectionName)
        {
        }
        /// <summary>
        /// Loads every document into memory; an empty collection yields an empty list.
        /// </summary>
        public List<LifeRider_CI> Get() =>
            con.Find(x => true).ToList();

        /// <summary>
        /// Returns the first document whose pol_id equals id, or null when none matches.
        /// </summary>
        public LifeRider_CI Get(string id) =>
            con.Find<LifeRider_CI>(x => x.pol_id == id).FirstOrDefault();
        /// <summary>
        /// The filter compares pol_id, not a separate field, so this returns the same as
        /// Get(string).
        /// </summary>
        public LifeRider_CI GetByCarLicense(string carLicense) =>
            con.Find<LifeRider_CI>(x => x.pol_id == carLicense).FirstOrDefault();
        /// <summary>
        /// Matches pol_id by substring; with several matches only the first the server returns is
        /// given, and null when none match.
        /// </summary>
        public LifeRider_CI GetByPlaceName(string placeName) =>
            con.Find<LifeRider_CI>(x => x.pol_id.Contains(placeName)).FirstOrDefault();

        public LifeRider_CI Create(LifeRider_CI policy)
        {
            con.InsertOne(policy);
            return policy;
        }

        /// <summary>
        /// Inserts the list in one call, then creates an ascending pol_id index; MongoDB treats
        /// creating an index that already exists with the same keys as a no-op, so repeat calls add
        /// no second index.
        /// </summary>
        public List<LifeRider_CI> ManyCreate(List<LifeRider_CI> policy)
        {
            if (database.GetCollection<LifeRider_CI>(CollectionName) != null)
            {
                con.InsertMany(policy);
                var indexOptions = new CreateIndexModel<LifeRider_CI>(Builders<LifeRider_CI>.IndexKeys.Ascending(x => x.pol_id));
                con.Indexes.CreateOne(indexOptions);
            }
            return policy;
        }

        public bool CreateDataFromFile(string filePath, bool isNewIndex, out int count)
        {
            // count is an out parameter written as rows go, so a caller that catches the exception
            // still sees how many rows were inserted before it.
            count = 0;
            try
            {
                using (var reader = new StreamReader(filePath, System.Text.Encoding.UTF8))
                {
                    // en-US culture fixes how numbers and dates in the file are parsed; the
                    // trailing true leaves the StreamReader open for its own using block to
                    // dispose.
                    using (var csv = new CsvReader(reader, new CsvHelper.Configuration.CsvConfiguration(new System.Globalization.CultureInfo("en-US")), true))
                    {
                        Console.WriteLine("DAL: Begin Read File : " + filePath);
                        // A null handler means a mapped column absent from the file does not
                        // throw; the property keeps its default value.
                        csv.Configuration.MissingFieldFound = null;
                        csv.Configuration.RegisterClassMap<LifeRider_CIMapping>();
                        while (csv.Read())
                        {
                            // Each row is inserted as soon as it is read, so a failing row leaves
                            // all earlier rows stored.
                            Create(csv.GetRecord<LifeRider_CI>());
                            count += 1;
                        }
                        Console.WriteLine("DAL: Finish Get Data => Total is " + count + " Row");
                        // True is the only value returned; every failure leaves through the
                        // rethrow below.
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
                // The finally block runs after success and failure alike, so the index step is
                // attempted even when reading stopped part way.
                Console.WriteLine("DAL: Begin Create Index.");
                if (isNewIndex)
                {
                    var indexOptions = new CreateIndexModel<LifeRider_CI>(Builders<LifeRider_CI>.IndexKeys.Ascending(x => x.pol_id));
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
                        csv.Configuration.RegisterClassMap<LifeRider_CIMapping>();
                        while (csv.Read())
                        {
                            var temp = csv.GetRecord<LifeRider_CI>();
                            // Delete-then-insert replaces by pol_id: a new pol_id is just
                            // inserted, and because DeleteOne removes one match, two stored "X"
                            // documents plus one row "X" still leave two.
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
                    var indexOptions = new CreateIndexModel<LifeRider_CI>(Builders<LifeRider_CI>.IndexKeys.Ascending(x => x.pol_id));
                    con.Indexes.CreateOne(indexOptions);
                }
                Console.WriteLine("DAL: Process Insert Data From File is Done.");
            }
        }

        public bool DropCollection()
        {
            try
            {
                // Any error from the drop is swallowed and reported only as false.
                database.DropCollection(CollectionName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Replaces the first document whose pol_id equals id; with no upsert, nothing is written
        /// when none matches.
        /// </summary>
        public void Update(string id, LifeRider_CI polID) =>
            con.ReplaceOne(x => x.pol_id == id, polID);
        /// <summary>
        /// Deletes at most one document carrying this record's pol_id.
        /// </summary>
        public void Remove(LifeRider_CI polID) =>
            con.DeleteOne(x => x.pol_id == polID.pol_id);
        public void Remove(string id) =>
            con.DeleteOne(x => x.pol_id == id);
    }
}
