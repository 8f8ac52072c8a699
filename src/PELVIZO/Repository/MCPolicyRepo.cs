using MongoDB.Driver;
using OICGW_CONF;
using PELVIZO.Connector;
using PELVIZO.GWModels;
using PELVIZO.GWModels.NonLife;
using PELVIZO.Mapping.NonLife;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CsvHelper;
using CsvHelper.Configuration;
using PELVIZO.Mapping;
using System.Text;
using PELVIZO.Mapping.Life;

namespace PELVIZO.Repository
{
    /// <summary>
    /// Get matches cust_nat_id, GetByCarLicense matches pol_compulsory_plateno, and Update and
    /// Remove match pol_id.
    /// </summary>
    public class MCPolicyRepo : MongoConnector<MCPolicy>
    {
        public MCPolicyRepo(string collectionName) : base(collectionName)
        {
        }

        public List<MCPolicy> Get()
        {
            return con.Find(x => true).ToList();
        }

        public MCPolicy Get(string id)
        {
            return con.Find(x => x.cust_nat_id == id).FirstOrDefault();
        }

        public MCPolicy GetByCarLicense(string carLicense)
        {
            // Returns the first policy with this plate number, or null when none matches.
            return con.Find(x => x.pol_compulsory_plateno == carLicense).FirstOrDefault();
        }

        public MCPolicy GetByPlaceName(string placeName)
        {
            return con.Find(x => x.cust_nat_id.Contains(placeName)).FirstOrDefault();
        }

        /// <summary>
        /// Inserts each CSV row as its own document and rethrows on failure. Rows inserted before
        /// the failure stay in the collection.
        /// </summary>
        public bool CreateDataFromFile(string filePath, bool isNewIndex, out int count)
        {
            count = 0;
            try
            {
                using StreamReader reader = new StreamReader(filePath);
                using CsvReader csvReader = new CsvReader(reader, new CsvConfiguration(new CultureInfo("en-US")) { }, true);

                // The using declarations close the file and the CSV reader when the try block
                // ends, before the index step in finally runs.
                Console.WriteLine("DAL: Begin Reading");

                // Rows with missing columns map with default values for those fields instead of
                // throwing.
                csvReader.Configuration.MissingFieldFound = null;
                // The en-US culture set above fixes number and date parsing. With no encoding
                // given, StreamReader detects it from a byte order mark and otherwise reads UTF-8.
                csvReader.Configuration.RegisterClassMap<MCPolicyMapping>();



                while (csvReader.Read())
                {
                    MCPolicy record = csvReader.GetRecord<MCPolicy>();
                    Create(record);

                    count++;

                    // Each record is disposed once it has been inserted and counted; nothing uses
                    // it after this point.
                    record.Dispose();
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
                // Runs on both success and failure, so the index is requested even after a partial
                // import.
                Console.WriteLine("DAL: Begin Create Index.");
                if (isNewIndex)
                {
                    CreateIndexModel<MCPolicy> indexModel = new CreateIndexModel<MCPolicy>(Builders<MCPolicy>.IndexKeys.Ascending(_ => _.cust_nat_id));
                    con.Indexes.CreateOne(indexModel);
                }


                Console.WriteLine("DAL: Process Insert Data From File is Done.");
            }
        }

        /// <summary>
        /// Upserts each row by deleting the first document with the same pol_id and then inserting
        /// the row. A failure between the two calls leaves that policy deleted.
        /// </summary>
        public bool CreateDataFromFileToUpdate(string filePath, bool isNewIndex, out int count)
        {
            count = 0;

            try
            {
                using StreamReader reader = new StreamReader(filePath);
                using CsvReader csvReader = new CsvReader(reader, new CsvConfiguration(new CultureInfo("en-US")), true);
                Console.WriteLine("DAL: Begin Read File : " + filePath);

                csvReader.Configuration.MissingFieldFound = null;
                csvReader.Configuration.RegisterClassMap<MCPolicyMapping>();

                while (csvReader.Read())
                {
                    MCPolicy record = csvReader.GetRecord<MCPolicy>();

                    Remove(record);

                    Create(record);

                    count++;

                    record.Dispose();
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
                    CreateIndexModel<MCPolicy> indexModel = new CreateIndexModel<MCPolicy>(Builders<MCPolicy>.IndexKeys.Ascending(_ => _.cust_nat_id));
                    con.Indexes.CreateOne(indexModel);
                }

                Console.WriteLine("DAL: Process Insert Data From File is Done.");
            }
        }

        public MCPolicy Create(MCPolicy policy)
        {
            con.InsertOne(policy);
            return policy;
        }

        /// <summary>
        /// Inserts the batch, then requests an ascending pol_id index. An identical existing index
        /// is left in place, so repeated calls add no index.
        /// </summary>
        public List<MCPolicy> ManyCreate(List<MCPolicy> policy)
        {

            if (database.GetCollection<MCPolicy>(this.CollectionName) != null)
            {
                con.InsertMany(policy);

                CreateIndexModel<MCPolicy> indexModel = new CreateIndexModel<MCPolicy>(Builders<MCPolicy>.IndexKeys.Ascending(_ => _.pol_id));
                con.Indexes.CreateOne(indexModel);
            }

            return policy;

        }

        /// <summary>
        /// Same import as the overload with count, but it reads UTF-8 explicitly, does not dispose
        /// records, and returns false on failure instead of throwing. The row count is only logged.
        /// </summary>
        public bool CreateDataFromFile(string filePath, bool isNewIndex)
        {
            try
            {
                using StreamReader reader = new StreamReader(filePath, Encoding.UTF8);
                using CsvReader csvReader = new CsvReader(reader, new CsvConfiguration(new CultureInfo("en-US")), true);
                Console.WriteLine("DAL: Begin Read File : " + filePath);

                csvReader.Configuration.MissingFieldFound = null;
                csvReader.Configuration.RegisterClassMap<MCPolicyMapping>();

                int count = 0;
                while (csvReader.Read())
                {
                    MCPolicy record = csvReader.GetRecord<MCPolicy>();

                    Create(record);
                    count++;
                }

                Console.WriteLine("DAL: Finish Get Data => Total is " + count + " Row");

                return true;

            }
            catch (Exception ex)
            {
                Console.WriteLine("DAL: Error in process Read File : " + filePath + ". Error Is : " + ex.Message);
                // The finally block still runs before false reaches the caller, so the index may
                // be created after a failed import.
                return false;
            }
            finally
            {
                Console.WriteLine("DAL: Begin Create Index.");
                if (isNewIndex)
                {
                    CreateIndexModel<MCPolicy> indexModel = new CreateIndexModel<MCPolicy>(Builders<MCPolicy>.IndexKeys.Ascending(_ => _.cust_nat_id));
                    con.Indexes.CreateOne(indexModel);
                }

                Console.WriteLine("DAL: Process Insert Data From File is Done.");
            }
        }

        /// <summary>
        /// Delete-then-insert upsert by pol_id, like the overload with count, but it returns false
        /// on failure instead of throwing.
        /// </summary>
        public bool CreateDataFromFileToUpdate(string filePath, bool isNewIndex)
        {
            try
            {
                using StreamReader reader = new StreamReader(filePath, Encoding.UTF8);
                using CsvReader csvReader = new CsvReader(reader, new CsvConfiguration(new CultureInfo("en-US")), true);
                Console.WriteLine("DAL: Begin Read File : " + filePath);

                csvReader.Configuration.MissingFieldFound = null;
                csvReader.Configuration.RegisterClassMap<MCPolicyMapping>();

                int count = 0;
                while (csvReader.Read())
                {
                    MCPolicy record = csvReader.GetRecord<MCPolicy>();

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
                return false;
            }
            finally
            {
                Console.WriteLine("DAL: Begin Create Index.");
                if (isNewIndex)
                {
                    CreateIndexModel<MCPolicy> indexModel = new CreateIndexModel<MCPolicy>(Builders<MCPolicy>.IndexKeys.Ascending(_ => _.cust_nat_id));
                    con.Indexes.CreateOne(indexModel);
                }

                Console.WriteLine("DAL: Process Insert Data From File is Done.");
            }
        }

        /// <summary>
        /// Any failure is reported as false rather than thrown.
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

        /// <summary>
        /// Replaces the whole document whose pol_id equals id. When nothing matches, nothing is
        /// written.
        /// </summary>
        public void Update(string id, MCPolicy polID)
        {
            con.ReplaceOne(x => x.pol_id == id, polID);
        }

        /// <summary>
        /// DeleteOne removes at most one document, so other documents with the same pol_id remain.
        /// </summary>
        public void Remove(MCPolicy polID)
        {

            con.DeleteOne(x => x.pol_id == polID.pol_id);

        }

        public void Remove(string id)
        {

            con.DeleteOne(x => x.pol_id == id);

        }
    }
}
