/*
 * Stores and loads LifeRider_MI records in a MongoDB collection through the handle and database
 * inherited from MongoConnector, and every lookup, update and delete filters on pol_id. Records
 * are inserted singly, as a list, or row by row from a CSV file read through LifeRider_MIMapping.
 * The update loader removes each row's pol_id and then inserts the row. An ascending pol_id index
 * is built after bulk inserts, and after file loads when isNewIndex is true. DropCollection
 * removes the whole collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Driver;
using PELVIZO.Connector;
using PELVIZO.GWModels.Life;
using System.IO;
using CsvHelper;
using CsvHelper.Configuration;
using PELVIZO.Mapping.Life;
using System.Text;

namespace PELVIZO.Repository
{
    public class MIRiderRepo : MongoConnector<LifeRider_MI>
    {
        public MIRiderRepo(string collectionName) : base(collectionName)
        {
        }
        /// <summary>
        /// Loads every document into memory; an empty collection yields an empty list.
        /// </summary>
        public List<LifeRider_MI> Get() =>
            con.Find(x => true).ToList();

        /// <summary>
        /// Returns the first document whose pol_id equals id, or null if none does.
        /// </summary>
        public LifeRider_MI Get(string id) =>
            con.Find<LifeRider_MI>(x => x.pol_id == id).FirstOrDefault();
        /// <summary>
        /// The filter compares pol_id, so this returns the same as Get(string).
        /// </summary>
        public LifeRider_MI GetByCarLicense(string carLicense) =>
            con.Find<LifeRider_MI>(x => x.pol_id == carLicense).FirstOrDefault();
        /// <summary>
        /// Matches pol_id by substring and returns only the first match the server gives, or null.
        /// </summary>
        public LifeRider_MI GetByPlaceName(string placeName) =>
            con.Find<LifeRider_MI>(x => x.pol_id.Contains(placeName)).FirstOrDefault();

        public LifeRider_MI Create(LifeRider_MI policy)
        {
            con.InsertOne(policy);
            return policy;
        }

        /// <summary>
        /// One InsertMany call stores the list, then an ascending pol_id index is ensured; MongoDB
        /// treats creating an index that already exists with the same keys as a no-op.
        /// </summary>
        public List<LifeRider_MI> ManyCreate(List<LifeRider_MI> policy)
        {
            if (database.GetCollection<LifeRider_MI>(CollectionName) != null)
            {
                con.InsertMany(policy);
                var indexOptions = new CreateIndexModel<LifeRider_MI>(Builders<LifeRider_MI>.IndexKeys.Ascending(x => x.pol_id));
                con.Indexes.CreateOne(indexOptions);
            }
            return policy;
        }

        public bool CreateDataFromFile(string filePath, bool isNewIndex, out int count)
        {
            // count is written through the out parameter row by row, so after a caught exception
            // the caller still has the number inserted so far.
            count = 0;
            try
            {
                using (var reader = new StreamReader(filePath, System.Text.Encoding.UTF8))
                {
                    // en-US culture controls parsing of numbers and dates; the final true leaves
                    // the StreamReader open so its own using block disposes it.
                    using (var csv = new CsvReader(reader, new CsvHelper.Configuration.CsvConfiguration(new System.Globalization.CultureInfo("en-US")), true))
                    {
                        Console.WriteLine("DAL: Begin Read File : " + filePath);
                        // A null handler lets a mapped column be absent from the file without
                        // throwing; the property stays at its default.
                        csv.Configuration.MissingFieldFound = null;
                        csv.Configuration.RegisterClassMap<LifeRider_MIMapping>();
                        while (csv.Read())
                        {
                            // Each row is inserted as soon as it is read, so a failing row leaves
                            // earlier rows stored.
                            Create(csv.GetRecord<LifeRider_MI>());
                            count += 1;
                        }
                        Console.WriteLine("DAL: Finish Get Data => Total is " + count + " Row");
                        // True is the only return value; every failure exits through the rethrow
                        // below.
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
                // The finally block runs on success and on failure, so the index step is attempted
                // even after a partial load.
                Console.WriteLine("DAL: Begin Create Index.");
                if (isNewIndex)
                {
                    var indexOptions = new CreateIndexModel<LifeRider_MI>(Builders<LifeRider_MI>.IndexKeys.Ascending(x => x.pol_id));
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
                        csv.Configuration.RegisterClassMap<LifeRider_MIMapping>();
                        while (csv.Read())
                        {
                            var temp = csv.GetRecord<LifeRider_MI>();
                            // Deleting then inserting replaces by pol_id: a new pol_id is only
                            // inserted, and DeleteOne removes a single match, so with two stored
                            // "X" documents one row "X" leaves two.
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
                    var indexOptions = new CreateIndexModel<LifeRider_MI>(Builders<LifeRider_MI>.IndexKeys.Ascending(x => x.pol_id));
                    con.Indexes.CreateOne(indexOptions);
                }
                Console.WriteLine("DAL: Process Insert Data From File is Done.");
            }
        }

        public bool DropCollection()
        {
            try
            {
                // Errors from the drop are swallowed and reported only as false.
                database.DropCollection(CollectionName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Replaces the first document whose pol_id equals id; without upsert, nothing changes when
        /// none matches.
        /// </summary>
        public void Update(string id, LifeRider_MI polID) =>
            con.ReplaceOne(x => x.pol_id == id, polID);
        /// <summary>
        /// Deletes at most one document with this record's pol_id.
        /// </summary>
        public void Remove(LifeRider_MI polID) =>
            con.DeleteOne(x => x.pol_id == polID.pol_id);
        public void Remove(string id) =>
            con.DeleteOne(x => x.pol_id == id);
    }
}
