/*
 * Stores and reads LifeClaim documents in a MongoDB collection looked up by pol_id, through the
 * collection handle con and the database that the base class supplies. Reads return either stored
 * documents or, for a date window, one claim whose amount fields are totals. Writes go in singly,
 * as one batch, or row by row from a CSV file mapped by LifeClaimMapping. The update import
 * deletes a policy's stored claims before inserting its first row. An ascending pol_id index is
 * built after batch inserts and, when the caller asks, after file imports.
 */
using PELVIZO.Connector;
using PELVIZO.GWModels.Life;
using PELVIZO.Mapping.Claim;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using MongoDB.Driver;
using MongoDB.Bson;
using CsvHelper;
using CsvHelper.Configuration;
using System.Text;
using System.Threading.Tasks;
using CsvHelper.Configuration.Attributes;
using System.ComponentModel.DataAnnotations;
using System.Data;
using Newtonsoft.Json;

namespace PELVIZO.Repository
{
    /// <summary>
    /// Each instance works on the collection named in the constructor; con, database and
    /// CollectionName come from MongoConnector&lt;LifeClaim&gt;.
    /// </summary>
    public class LifeClaimRepo : MongoConnector<LifeClaim>
    {
        public LifeClaimRepo(string collectionName) : base(collectionName) {}

        /// <summary>
        /// The always-true filter pulls the whole collection into memory.
        /// </summary>
        public List<LifeClaim> Get() => con.Find<LifeClaim>(x => true).ToList();

        /// <summary>
        /// When several claims share a pol_id, only the first match comes back; null when there is
        /// none.
        /// </summary>
        public LifeClaim Get(string polID) => con.Find<LifeClaim>(x => x.pol_id == polID).FirstOrDefault();

        public LifeClaim Get(string polID, DateTime startDate, DateTime endDate)
        {
            // Both date bounds are inclusive; MongoDB applies the filter, then grouping and
            // summing run in memory. Because pol_id is fixed there is at most one group. Two
            // claims with pol_claim_death 100 and 50 give one LifeClaim with pol_claim_death 150.
            // Fields not listed, such as pol_accident_date, keep their defaults, and null comes
            // back when no claim falls in the window.
            var query = con.Find<LifeClaim>(x => x.pol_id == polID && startDate <= x.pol_accident_date
                                                    && endDate >= x.pol_accident_date).ToList()
                                                    .GroupBy(x => x.pol_id)
                                                    .Select(x => new LifeClaim
                                                    {
                                                        pol_id = x.First().pol_id,
                                                        pol_claim_daily_amount = x.Sum(y => y.pol_claim_daily_amount),
                                                        pol_claim_death = x.Sum(y => y.pol_claim_death),
                                                        pol_claim_disablement = x.Sum(y => y.pol_claim_disablement),
                                                        pol_claim_medical_expense = x.Sum(y => y.pol_claim_medical_expense),
                                                        pol_claim_personal_accident = x.Sum(y => y.pol_claim_personal_accident)
                                                    }).FirstOrDefault();

            return query;
        }

        public List<LifeClaim> GetWithRange(string polID, string startDate, string endDate)
        {
            // Invariant culture makes parsing independent of the machine's locale; text that
            // cannot be parsed throws FormatException before any query runs.
            DateTime start = DateTime.Parse(startDate, CultureInfo.InvariantCulture);
            DateTime end = DateTime.Parse(endDate, CultureInfo.InvariantCulture);

            // Unlike the DateTime overload, each matching claim is returned separately, unsummed,
            // with the same inclusive bounds.
            return con.Find<LifeClaim>(x => x.pol_id == polID && start <= x.pol_accident_date
                                                    && end >= x.pol_accident_date).ToList();
        }

        public LifeClaim Create(LifeClaim policy)
        {
            con.InsertOne(policy);
            return policy;
        }

        public List<LifeClaim> ManyCreate(List<LifeClaim> policy)
        {
            var mongoCollection = database.GetCollection<LifeClaim>(CollectionName);

            if (mongoCollection != null)
            {
                con.InsertMany(policy);

                // Create Index In pol_id Column too.
                var options = new CreateIndexModel<LifeClaim>(Builders<LifeClaim>.IndexKeys.Ascending(x => x.pol_id));
                // Runs on every call; in MongoDB, creating an index that already exists with the
                // same keys changes nothing.
                con.Indexes.CreateOne(options);
            }
            return policy;
        }

        public bool CreateDataFromFile(string filePath, bool isNewIndex, out int count)
        {
            // An out parameter must be set on every path, and after a failure it holds how many
            // rows were inserted before it.
            count = 0;
            try
            {
                using (var fileData = new StreamReader(filePath, Encoding.UTF8))
                {
                    // The en-US culture controls how numbers and dates in the file are parsed.
                    using (var csv = new CsvReader(fileData, new CsvConfiguration(new CultureInfo("en-US")), true))
                    {
                        // Set Configuration
                        Console.WriteLine("DAL: Begin Read File : " + filePath);

                        // Null turns off CsvHelper's error for mapped columns absent from the
                        // file; those members keep their defaults.
                        csv.Configuration.MissingFieldFound = null;
                        csv.Configuration.RegisterClassMap<LifeClaimMapping>();

                        while (csv.Read())
                        {
                            // Each row is inserted as soon as it is read, so a failure partway
                            // leaves the earlier rows stored.
                            Create(csv.GetRecord<LifeClaim>());
                            count++;
                        }
                        Console.WriteLine($"DAL: Finish Get Data => Total is {count} Row");
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine($"DAL: Error in process Read File : {filePath}. Error Is : {e.Message}");
                // The exception reaches the caller after logging, so the method returns true or
                // throws, never false.
                throw e;
            }
            finally
            {
                // This block runs after success and after an exception, so the index step happens
                // either way.
                Console.WriteLine($"DAL: Begin Create Index.");

                if (isNewIndex)
                {
                    // Create Index In pol_id Column too.
                    var options = new CreateIndexModel<LifeClaim>(Builders<LifeClaim>.IndexKeys.Ascending(x => x.pol_id));
                    con.Indexes.CreateOne(options);
                }
                Console.WriteLine($"DAL: Process Insert Data From File is Done.");
            }
        }

        public bool CreateDataFromFileToUpdate(string filePath, bool isNewIndex, out int count)
        {
            count = 0;
            try
            {
                using (var fileData = new StreamReader(filePath, Encoding.UTF8))
                {
                    using (var csv = new CsvReader(fileData, new CsvConfiguration(new CultureInfo("en-US")), true))
                    {
                        // Set Configuration
                        Console.WriteLine("DAL: Begin Read File : " + filePath);

                        csv.Configuration.MissingFieldFound = null;
                        csv.Configuration.RegisterClassMap<LifeClaimMapping>();

                        // A policy's stored claims go once, before the first of its rows, so all its rows in the file stay.
                        var replaced = new HashSet<string>();
                        while (csv.Read())
                        {
                            var record = csv.GetRecord<LifeClaim>();
                            // Add returns true only the first time a pol_id appears in this file.
                            if (replaced.Add(record.pol_id))
                            {
                                // Rows A, A, B: stored A claims are deleted once, both A rows are
                                // inserted, then stored B claims are deleted and B is inserted.
                                // Policies not in the file stay untouched.
                                con.DeleteMany(x => x.pol_id == record.pol_id);
                            }

                            Create(record);
                            count++;
                        }
                        Console.WriteLine($"DAL: Finish Get Data => Total is {count} Row");
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine($"DAL: Error in process Read File : {filePath}. Error Is : {e.Message}");
                throw e;
            }
            finally
            {
                Console.WriteLine($"DAL: Begin Create Index.");

                if (isNewIndex)
                {
                    // Create Index In pol_id Column too.
                    var options = new CreateIndexModel<LifeClaim>(Builders<LifeClaim>.IndexKeys.Ascending(x => x.pol_id));
                    con.Indexes.CreateOne(options);
                }
                Console.WriteLine($"DAL: Process Insert Data From File is Done.");
            }
        }

        public bool DropCollection()
        {
            try
            {
                // Any failure is reported as false and its exception is discarded.
                database.DropCollection(CollectionName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Without upsert, the first document matching id is replaced by the whole object; when
        /// nothing matches, nothing changes.
        /// </summary>
        public void Update(string id, LifeClaim polID) => con.ReplaceOne(x => x.pol_id == id, polID);

        /// <summary>
        /// DeleteOne removes at most one document even when several claims share the pol_id; only
        /// the argument's pol_id is used.
        /// </summary>
        public void Remove(LifeClaim polID) => con.DeleteOne(x => x.pol_id == polID.pol_id);

        public void Remove(string id) => con.DeleteOne(x => x.pol_id == id);
    }
}
