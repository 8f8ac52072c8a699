/*
 * Stores and reads NonLifeClaim documents in a MongoDB collection looked up by pol_id, using the
 * inherited handle con and database. A date-window read folds a policy's claims into one record of
 * summed amounts, while the other reads return stored documents. Inserts come singly, as one
 * batch, or from CSV rows mapped by NonLifeClaimMapping. The update import deletes a policy's
 * stored claims before inserting its first row from the file. An ascending pol_id index follows
 * batch inserts and, on request, file imports.
 */
using PELVIZO.Connector;
using PELVIZO.GWModels.NonLife;
using PELVIZO.Mapping.Claim;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using MongoDB.Driver;
using CsvHelper;
using CsvHelper.Configuration;
using System.Text;
using CsvHelper.Configuration.Attributes;
using System.ComponentModel.DataAnnotations;
using System.Data;

namespace PELVIZO.Repository
{
    /// <summary>
    /// The constructor's collectionName selects the collection; con, database and CollectionName
    /// are inherited from MongoConnector&lt;NonLifeClaim&gt;.
    /// </summary>
    public class NonLifeClaimRepo : MongoConnector<NonLifeClaim>
    {
        public NonLifeClaimRepo(string collectionName) : base(collectionName) { }

        /// <summary>
        /// Loads every document into memory.
        /// </summary>
        public List<NonLifeClaim> Get() => con.Find<NonLifeClaim>(x => true).ToList();

        /// <summary>
        /// Only the first document with this pol_id is returned, or null when none exists.
        /// </summary>
        public NonLifeClaim Get(string id) => con.Find<NonLifeClaim>(x => x.pol_id == id).FirstOrDefault();

        public NonLifeClaim Get(string polID, DateTime startDate, DateTime endDate)
        {
            // The accident_date window includes both ends. Matching documents are fetched, grouped
            // in memory and, since pol_id is fixed, form at most one group. Claims with
            // pol_claim_paid 200 and 300 yield one NonLifeClaim with pol_claim_paid 500; unsummed
            // fields keep their defaults, and no match gives null.
            var query = con.Find<NonLifeClaim>(x => x.pol_id == polID && startDate <= x.accident_date 
                                                    && endDate >= x.accident_date).ToList()
                                                    .GroupBy(x => x.pol_id)
                                                    .Select(x => new NonLifeClaim
                                                    {
                                                        pol_id = x.First().pol_id,
                                                        pol_claim_paid = x.Sum(y => y.pol_claim_paid),
                                                        pol_claim_death = x.Sum(y => y.pol_claim_death),
                                                        pol_claim_medical_expense = x.Sum(y => y.pol_claim_medical_expense),
                                                        pol_claim_personal_accident = x.Sum(y => y.pol_claim_personal_accident),
                                                        pol_claim_property = x.Sum(y => y.pol_claim_property)
                                                    }).FirstOrDefault();

            return query;
        }

        public NonLifeClaim Create(NonLifeClaim policy)
        {
            con.InsertOne(policy);
            return policy;
        }

        public List<NonLifeClaim> ManyCreate(List<NonLifeClaim> policy)
        {
            var mongoCollection = database.GetCollection<NonLifeClaim>(CollectionName);

            if (mongoCollection != null)
            {
                // All documents in the list go in as one batch before the index step.
                con.InsertMany(policy);

                // Create Index In pol_id Column too.
                var options = new CreateIndexModel<NonLifeClaim>(Builders<NonLifeClaim>.IndexKeys.Ascending(x => x.pol_id));
                // Repeating this on each call leaves an existing identical index unchanged.
                con.Indexes.CreateOne(options);
            }
            return policy;
        }

        public bool CreateDataFromFile(string filePath, bool isNewIndex, out int count)
        {
            // Assigned first so the out value is defined even when an exception escapes.
            count = 0;
            try
            {
                using (var fileData = new StreamReader(filePath, Encoding.UTF8))
                {
                    using (var csv = new CsvReader(fileData, new CsvConfiguration(new CultureInfo("en-US")), true))
                    {
                        // Set Configuration
                        Console.WriteLine("DAL: Begin Read File : " + filePath);

                        // Missing columns no longer throw; the affected members stay at their
                        // defaults.
                        csv.Configuration.MissingFieldFound = null;
                        csv.Configuration.RegisterClassMap<NonLifeClaimMapping>();

                        while (csv.Read())
                        {
                            // Rows are inserted one by one, so an error midway keeps the rows
                            // already written.
                            Create(csv.GetRecord<NonLifeClaim>());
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
                // After logging, the exception goes on to the caller.
                throw e;
            }
            finally
            {
                // Reached on both success and failure, so a requested index is built even after a
                // failed import.
                Console.WriteLine($"DAL: Begin Create Index.");

                if (isNewIndex)
                {
                    // Create Index In pol_id Column too.
                    var options = new CreateIndexModel<NonLifeClaim>(Builders<NonLifeClaim>.IndexKeys.Ascending(x => x.pol_id));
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
                        csv.Configuration.RegisterClassMap<NonLifeClaimMapping>();

                        // A policy's stored claims go once, before the first of its rows, so all its rows in the file stay.
                        var replaced = new HashSet<string>();
                        while (csv.Read())
                        {
                            var record = csv.GetRecord<NonLifeClaim>();
                            // The set records which policies have already been cleared in this
                            // run.
                            if (replaced.Add(record.pol_id))
                            {
                                // Every stored claim for the policy is removed, not just one, and
                                // only on its first row in the file, so later rows for it add to
                                // the new set.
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
                    var options = new CreateIndexModel<NonLifeClaim>(Builders<NonLifeClaim>.IndexKeys.Ascending(x => x.pol_id));
                    con.Indexes.CreateOne(options);
                }
                Console.WriteLine($"DAL: Process Insert Data From File is Done.");
            }
        }

        public bool DropCollection()
        {
            try
            {
                // Returns false instead of throwing when the drop fails.
                database.DropCollection(CollectionName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Replaces the first document whose pol_id equals id with the given object; no match means
        /// no change.
        /// </summary>
        public void Update(string id, NonLifeClaim polID) => con.ReplaceOne(x => x.pol_id == id, polID);

        public void Remove(NonLifeClaim polID) => con.DeleteOne(x => x.pol_id == polID.pol_id);

        /// <summary>
        /// Removes at most one document with this pol_id, even when several exist.
        /// </summary>
        public void Remove(string id) => con.DeleteOne(x => x.pol_id == id);
    }
}
