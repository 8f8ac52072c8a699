/*
 * Loads LifeRider_PA policy rows into MongoDB one by one, as a list, or straight from a UTF-8 CSV
 * file parsed by CsvHelper with the LifeRider_PAMapping class map. Every lookup, replacement and
 * deletion matches on pol_id. The file loaders insert each parsed row through Create, or through
 * Remove then Create when refreshing, and count rows as they go. In their finally block they
 * optionally build an ascending pol_id index whether or not the read succeeded. Progress and
 * errors are written to the console.
 */
#region Using Reference

using PELVIZO.Connector;
using PELVIZO.GWModels.Life;
using PELVIZO.Mapping.Life;
using CsvHelper;
using MongoDB.Bson;
using MongoDB.Driver;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using CsvHelper.Configuration;
#endregion

namespace PELVIZO.Repository
{
    /// <summary>
    /// Repository สำหรับเรียกใช้งาน Collection LifeRider_PA
    /// </summary>
    public class PARiderRepo : MongoConnector<LifeRider_PA>
    {

        public PARiderRepo(string collectionName) : base(collectionName)
        {

        }

        #region [Function Get Data]
        public List<LifeRider_PA> Get()
        {
            return con.Find(x => true).ToList();
        }

        public LifeRider_PA Get(string id)
        {
            return con.Find(x => x.pol_id == id).FirstOrDefault();
        }

        public LifeRider_PA GetByCarLicense(string carLicense)
        {
            // The value is compared with pol_id for equality, giving the same result as
            // Get(string).
            return con.Find(x => x.pol_id == carLicense).FirstOrDefault();
        }

        public LifeRider_PA GetByPlaceName(string placeName)
        {
            // This is a substring match on pol_id: placeName "123" finds the first policy whose
            // pol_id contains "123", such as "A1234".
            return con.Find(x => x.pol_id.Contains(placeName)).FirstOrDefault();
        }



        #endregion

        #region [Function Create Data]
        public LifeRider_PA Create(LifeRider_PA policy)
        {
            con.InsertOne(policy);
            return policy;
        }

        public List<LifeRider_PA> ManyCreate(List<LifeRider_PA> policy)
        {
            var colist = database.GetCollection<LifeRider_PA>(this.CollectionName);
            if (colist != null)
            {
                con.InsertMany(policy);
                var index = new CreateIndexModel<LifeRider_PA>(Builders<LifeRider_PA>.IndexKeys.Ascending(x => x.pol_id));
                con.Indexes.CreateOne(index);
            }

            return policy;
        }

        public bool CreateDataFromFile(string filePath, bool isNewIndex, out int count)
        {
            // Starts at zero and rises by one per inserted row, so a file whose reader yields 250
            // records reports 250.
            count = 0;
            try
            {
                using (StreamReader rd = new StreamReader(filePath, Encoding.UTF8))
                {
                    // The en-US culture fixes how numbers and dates are parsed, and the final true
                    // leaves rd open so that the outer using closes it.
                    using (var reader = new CsvHelper.CsvReader(rd, new CsvHelper.Configuration.CsvConfiguration(CultureInfo.CreateSpecificCulture("en-US")), true))
                    {
                        Console.WriteLine($"DAL: Begin Read File : {filePath}");
                        // With the handler set to null, a row lacking a mapped column no longer
                        // throws; that property just gets its default.
                        reader.Configuration.MissingFieldFound = null;
                        reader.Configuration.RegisterClassMap<LifeRider_PAMapping>();
                        while (reader.Read())
                        {
                            // Each row is a separate InsertOne, so a failure midway leaves earlier
                            // rows stored and count at the number already inserted.
                            this.Create(reader.GetRecord<LifeRider_PA>());
                            count++;
                        }
                        Console.WriteLine("DAL: Finish Get Data => Total is " + count + " Row");
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"DAL: Error in process Read File : {filePath}. Error Is : {ex.Message}");
                // The error is logged and rethrown, so the method never returns false; true is its
                // only return value.
                throw ex;
            }
            finally
            {
                Console.WriteLine($"DAL: Begin Create Index.");
                // This finally block runs after success and after an exception alike, so the
                // pol_id index is requested even when reading failed partway.
                if (isNewIndex)
                {
                    var index = new CreateIndexModel<LifeRider_PA>(Builders<LifeRider_PA>.IndexKeys.Ascending(x => x.pol_id));
                    con.Indexes.CreateOne(index);
                }

                Console.WriteLine("DAL: Process Insert Data From File is Done.");
            }
        }

        public bool CreateDataFromFileToUpdate(string filePath, bool isNewIndex, out int count)
        {
            count = 0;
            try
            {
                using (StreamReader rd = new StreamReader(filePath, Encoding.UTF8))
                {
                    using (var reader = new CsvHelper.CsvReader(rd, new CsvHelper.Configuration.CsvConfiguration(CultureInfo.CreateSpecificCulture("en-US")), true))
                    {
                        Console.WriteLine($"DAL: Begin Read File : {filePath}");
                        reader.Configuration.MissingFieldFound = null;
                        reader.Configuration.RegisterClassMap<LifeRider_PAMapping>();
                        while (reader.Read())
                        {
                            var item = reader.GetRecord<LifeRider_PA>();
                            // Remove deletes one document with this pol_id before the fresh
                            // insert, which turns each row into a replace; a pol_id absent from
                            // the collection is simply inserted.
                            this.Remove(item);
                            this.Create(item);
                            count++;
                        }
                        Console.WriteLine("DAL: Finish Get Data => Total is " + count + " Row");
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"DAL: Error in process Read File : {filePath}. Error Is : {ex.Message}");
                throw ex;
            }
            finally
            {
                Console.WriteLine($"DAL: Begin Create Index.");
                if (isNewIndex)
                {
                    var index = new CreateIndexModel<LifeRider_PA>(Builders<LifeRider_PA>.IndexKeys.Ascending(x => x.pol_id));
                    con.Indexes.CreateOne(index);
                }

                Console.WriteLine("DAL: Process Insert Data From File is Done.");
            }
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
                // Drop errors are caught and returned as false.
                return false;
            }
        }

        #endregion

        #region [Function Edit/Remove Data]
        /// <summary>
        /// The id argument picks the document to replace; the replacement's own pol_id is stored as
        /// given.
        /// </summary>
        public void Update(string id, LifeRider_PA polID) => con.ReplaceOne(x => x.pol_id == id, polID);

        public void Remove(LifeRider_PA polID) => con.DeleteOne(x => x.pol_id == polID.pol_id);

        public void Remove(string id) => con.DeleteOne(x => x.pol_id == id);

        #endregion
    }
}
