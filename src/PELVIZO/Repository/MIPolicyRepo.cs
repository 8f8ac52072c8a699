/*
 * Stores and reads MIPolicy documents in a MongoDB collection through the con collection handle
 * and database inherited from MongoConnector. Lookups filter on cust_nat_id, while Update and both
 * Remove overloads match on pol_id. Two CSV import paths read a file row by row through
 * MIPolicyMapping and insert each record separately. The update path deletes the document with the
 * same pol_id before inserting, so a row replaces it. Both import paths can request an ascending
 * cust_nat_id index once reading stops, whether or not it failed.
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
    public class MIPolicyRepo : MongoConnector<MIPolicy>
    {
        public MIPolicyRepo(string collectionName) : base(collectionName)
        {
        }

        /// <summary>
        /// Loads every document in the collection into memory at once; an empty collection gives an
        /// empty list.
        /// </summary>
        public List<MIPolicy> Get()
        {
            return con.Find(x => true).ToList();
        }

        /// <summary>
        /// Matches id against cust_nat_id, not pol_id; when several documents share it, the first
        /// result is returned, and null when none match.
        /// </summary>
        public MIPolicy Get(string id)
        {
            return con.Find(x => x.cust_nat_id == id).FirstOrDefault();
        }

        /// <summary>
        /// Uses the same exact cust_nat_id filter as Get(string), so it returns the same document
        /// for the same value.
        /// </summary>
        public MIPolicy GetByCarLicense(string carLicense)
        {
            return con.Find(x => x.cust_nat_id == carLicense).FirstOrDefault();
        }

        /// <summary>
        /// Substring match on cust_nat_id, returning the first matching document or null.
        /// </summary>
        public MIPolicy GetByPlaceName(string placeName)
        {
            return con.Find(x => x.cust_nat_id.Contains(placeName)).FirstOrDefault();
        }


        /// <summary>
        /// Returns the same instance that was inserted, so the caller can keep using its object.
        /// </summary>
        public MIPolicy Create(MIPolicy policy)
        {
            con.InsertOne(policy);
            return policy;
        }

        /// <summary>
        /// Inserts the whole list in one call, then requests an ascending index on pol_id, the
        /// field Update and Remove filter on.
        /// </summary>
        public List<MIPolicy> ManyCreate(List<MIPolicy> policy)
        {
            if (database.GetCollection<MIPolicy>(this.CollectionName) != null)
            {
                con.InsertMany(policy);

                CreateIndexModel<MIPolicy> indexModel = new CreateIndexModel<MIPolicy>(Builders<MIPolicy>.IndexKeys.Ascending(_ => _.pol_id));

                con.Indexes.CreateOne(indexModel);

            }
            return policy;
        }

        /// <summary>
        /// Returns true only when every row was read; on an exception the message is logged and
        /// rethrown, and rows inserted before it stay in the collection.
        /// </summary>
        public bool CreateDataFromFile(string filePath, bool isNewIndex, out int count)
        {
            count = 0;

            try
            {
                using StreamReader reader = new StreamReader(filePath, Encoding.UTF8);
                using CsvReader csvReader = new CsvReader(reader, new CsvConfiguration(new CultureInfo("en-US")), true);
                Console.WriteLine("DAL: Begin Read File : " + filePath);

                // A null handler lets rows with fewer columns than the map be read instead of
                // throwing.
                csvReader.Configuration.MissingFieldFound = null;
                csvReader.Configuration.RegisterClassMap<MIPolicyMapping>();


                while (csvReader.Read())
                {
                    MIPolicy record = csvReader.GetRecord<MIPolicy>();

                    Create(record);

                    count++;
                }

                Console.WriteLine("DAL: Finish Get Data => Total is " + count + " Row");

                return true;

            }
            catch (Exception ex)
            {
                Console.WriteLine("DAL: Error in process Read File : " + filePath + ". Error Is : " + ex.Message);
                throw ex;
            }
            finally
            {
                // The finally block runs after success or failure, so the index is requested even
                // after an error, and count then holds the rows inserted before it.
                Console.WriteLine("DAL: Begin Create Index.");
                if (isNewIndex)
                {
                    CreateIndexModel<MIPolicy> indexModel = new CreateIndexModel<MIPolicy>(Builders<MIPolicy>.IndexKeys.Ascending(_ => _.cust_nat_id));
                    con.Indexes.CreateOne(indexModel);
                }

                Console.WriteLine("DAL: Process Insert Data From File is Done.");
            }
        }

        /// <summary>
        /// Importing the same file twice replaces those policies instead of duplicating them; a row
        /// whose pol_id is new simply inserts.
        /// </summary>
        public bool CreateDataFromFileToUpdate(string filePath, bool isNewIndex, out int count)
        {
            count = 0;

            try
            {
                using StreamReader reader = new StreamReader(filePath, Encoding.UTF8);
                using CsvReader csvReader = new CsvReader(reader, new CsvConfiguration(new CultureInfo("en-US")), true);
                Console.WriteLine("DAL: Begin Read File : " + filePath);

                csvReader.Configuration.MissingFieldFound = null;
                csvReader.Configuration.RegisterClassMap<MIPolicyMapping>();

                while (csvReader.Read())
                {
                    MIPolicy record = csvReader.GetRecord<MIPolicy>();

                    // Deleting before inserting ensures the fresh record is never the document
                    // removed.
                    Remove(record);

                    Create(record);

                    count++;
                }

                Console.WriteLine("DAL: Finish Get Data => Total is " + count + " Row");

                return true;

            }
            catch (Exception ex)
            {
                Console.WriteLine("DAL: Error in process Read File : " + filePath + ". Error Is : " + ex.Message);
                throw ex;
            }
            finally
            {
                Console.WriteLine("DAL: Begin Create Index.");
                if (isNewIndex)
                {
                    CreateIndexModel<MIPolicy> indexModel = new CreateIndexModel<MIPolicy>(Builders<MIPolicy>.IndexKeys.Ascending(_ => _.cust_nat_id));
                    con.Indexes.CreateOne(indexModel);
                }

                Console.WriteLine("DAL: Process Insert Data From File is Done.");
            }
        }

        /// <summary>
        /// Any exception while dropping is swallowed and reported as false.
        /// </summary>
        public bool DropCollection()
        {
            try
            {
                this.database.DropCollection(CollectionName);

                return true;


            }
            catch (Exception)
            {

                return false;

            }
        }

        public void Update(string id, MIPolicy polID)
        {
            // Replaces the whole document whose pol_id equals id; nothing is inserted when none
            // matches.
            con.ReplaceOne(x => x.pol_id == id, polID);
        }

        public void Remove(MIPolicy polID)
        {
            // Deletes at most one document, even if several share the pol_id.
            con.DeleteOne(x => x.pol_id == polID.pol_id);
        }

        public void Remove(string id)
        {
            con.DeleteOne(x => x.pol_id == id);
        }
    }


}
