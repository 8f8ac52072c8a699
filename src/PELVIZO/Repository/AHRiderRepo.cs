/*
 * Stores and maintains AH rider records in a MongoDB collection through the inherited con
 * collection and database handle, with pol_id as the key. Records come in one at a time, as a
 * list, or from a CSV file. In the file load, each row is mapped by LifeRider_AHMapping and
 * inserted on its own. The update variant first deletes the existing document with the same
 * pol_id. Both file loads can build an ascending pol_id index afterwards, and lookups, replaces
 * and deletes all match on pol_id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PELVIZO.Connector;
using MongoDB.Driver.Linq;
using MongoDB.Driver;
using PELVIZO.Models;
using PELVIZO.GWModels.Life;
using CsvHelper;
using System.Globalization;
using CsvHelper.Configuration;
using PELVIZO.Mapping.Life;
using System.IO;

namespace PELVIZO.Repository
{
    public class AHRiderRepo : MongoConnector<LifeRider_AH>
    {
        public AHRiderRepo(string collectionName) : base(collectionName)
        {

        }

        //Get All AH Riders
        public List<LifeRider_AH> Get() {
            // An always-true filter returns every document, and the whole collection is loaded
            // into memory as a list.
            return con.Find(x => true).ToList();
        }

        //Get AH Rider By Policy ID
        public LifeRider_AH Get(string id) {
            // Returns the first document whose pol_id matches, or null when none does.
            return con.Find(x => x.pol_id == id).FirstOrDefault();
        }

        //Create Document For AH Rider
        public LifeRider_AH Create(LifeRider_AH policy) {
            con.InsertOne(policy);
            
            return policy;
        }

        //Create Collection With Document
        public List<LifeRider_AH> ManyCreate(List<LifeRider_AH> policy) {
            if (database.GetCollection<LifeRider_AH>(CollectionName) != null)
            {
                // All documents are inserted before the index is built, so the index is created
                // over the full batch.
                con.InsertMany(policy);
                
                var options = new CreateIndexModel<LifeRider_AH>(Builders<LifeRider_AH>.IndexKeys.Ascending(x => x.pol_id));
                this.con.Indexes.CreateOne(options);
            }
            
            return policy;
        }

        //Create Collection For AH Rider From File
        public Boolean CreateDataFromFile(String filePath, Boolean isNewIndex, out Int32 count)
        {
            // As an out parameter, count must be set before any return or throw; it counts the
            // rows inserted so far.
            count = 0;

            try
            {
                using (StreamReader rd = new StreamReader(filePath, Encoding.UTF8))
                {
                    // The en-US culture fixes how numbers and dates in the file are parsed,
                    // whatever the machine's locale.
                    using (CsvReader csv = new CsvReader(rd, new CsvHelper.Configuration.CsvConfiguration(new CultureInfo("en-US")) { }, true))
                    {
                        Console.WriteLine("DAL: Begin Read File : " + filePath);
                        
                        // Null turns off the missing-field error, so a row that lacks a mapped
                        // column still loads with that property left at its default.
                        csv.Configuration.MissingFieldFound = null;
                        csv.Configuration.RegisterClassMap<LifeRider_AHMapping>();

                        while (csv.Read())
                        {
                            LifeRider_AH rider = csv.GetRecord<LifeRider_AH>();

                            // Each row is inserted in its own round trip as soon as it is read, so
                            // a failure partway through leaves the earlier rows stored.
                            this.Create(rider);

                            count += 1;

                        }

                        Console.WriteLine("DAL: Finish Get Data => Total is " + count + " Row");
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                // The error is logged and rethrown, so the caller gets the exception instead of a
                // false result and never sees count.
                Console.WriteLine("DAL: Error in process Read File : " + filePath + ". Error Is : " + e.Message);

                throw e;
            }
            finally {
                // This block runs after both success and failure, so a requested index may be
                // built over a partly loaded collection.
                Console.WriteLine("DAL: Begin Create Index.");

                //Create Index
                if (isNewIndex == true)
                {
                    var indexOptions = new CreateIndexModel<LifeRider_AH>(Builders<LifeRider_AH>.IndexKeys.Ascending(x => x.pol_id));
                    this.con.Indexes.CreateOne(indexOptions);
                }

                Console.WriteLine("DAL: Process Insert Data From File is Done.");
            }
        }

        //Replace AH Rider Documents From File
        public Boolean CreateDataFromFileToUpdate(String filePath, Boolean isNewIndex, out Int32 count)
        {
            count = 0;

            try
            {
                using (StreamReader rd = new StreamReader(filePath, Encoding.UTF8))
                {
                    using (CsvReader csv = new CsvReader(rd, new CsvHelper.Configuration.CsvConfiguration(new CultureInfo("en-US")) { }, true))
                    {
                        Console.WriteLine("DAL: Begin Read File : " + filePath);

                        csv.Configuration.MissingFieldFound = null;
                        csv.Configuration.RegisterClassMap<LifeRider_AHMapping>();

                        while (csv.Read())
                        {
                            LifeRider_AH rider = csv.GetRecord<LifeRider_AH>();

                            // Delete-then-insert works as an upsert by pol_id: when nothing
                            // matches, the delete removes nothing and the row is simply added. If
                            // the file has two rows with the same pol_id, the later row is the one
                            // left stored.
                            this.Remove(rider);
                            this.Create(rider);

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

                //Create Index
                if (isNewIndex == true)
                {
                    var indexOptions = new CreateIndexModel<LifeRider_AH>(Builders<LifeRider_AH>.IndexKeys.Ascending(x => x.pol_id));
                    this.con.Indexes.CreateOne(indexOptions);
                }

                Console.WriteLine("DAL: Process Insert Data From File is Done.");
            }
        }


        //Drop Collection
        public Boolean DropCollection()
        {
            try
            {
                // Any failure, such as a connection error, is reported as false instead of an
                // exception.
                database.DropCollection(CollectionName);
                return true;
            }
            catch (Exception e) { return false; }
        }

        //Update Collection Document With Condition By Policy ID
        public void Update(string id, LifeRider_AH polID) {
            // The whole stored document is replaced by polID; if no document has pol_id equal to
            // id, nothing changes.
            con.ReplaceOne(x => x.pol_id == id, polID);
        }

        //Remove Collection Document With Condition By Policy ID
        public void Remove(LifeRider_AH polID)
        {
            // Matches on the pol_id carried by the passed record, and deletes at most one document
            // even if several share that value.
            con.DeleteOne(x => x.pol_id == polID.pol_id);
        }

        //Remove Collection Document With Condition By Policy ID
        public void Remove(string id)
        {
            con.DeleteOne(x => x.pol_id == id);
        }
    }
}
