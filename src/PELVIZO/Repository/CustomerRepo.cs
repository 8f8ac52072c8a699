/*
 * Reads and maintains customer documents in MongoDB, each holding its policies in per-type lists,
 * with cust_nat_id as the key for replaces, deletes and the optional index. Searches build a LINQ
 * query by adding one equality filter for each non-empty input field, so empty criteria widen the
 * result instead of narrowing it. getLiClaim takes customers that were already fetched and fills
 * in claim amounts on each nested policy from separate life and non-life claim repositories. CSV
 * loading reads rows through CustomerMapping and inserts one document per row; the update variant
 * first deletes any document with the same national ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELVIZO.Connector;
using MongoDB.Driver.Linq;
using MongoDB.Driver;
using PELVIZO.Models;
using PELVIZO.GWModels.Life;
using PELVIZO.GWModels.NonLife;
using CsvHelper;
using System.Globalization;
using CsvHelper.Configuration;
using PELVIZO.Mapping;
using System.IO;


namespace PELVIZO.Repository
{
    public class CustomerRepo : MongoConnector<Customer>
    {
        public CustomerRepo(string collectionName) : base(collectionName)
        {

        }

        public List<Customer> Get() {
            // An always-true filter loads the entire collection into a list.
            return con.Find(x => true).ToList();
        }

        public Customer GetPolicy(PolicyInput obj) {
            // AsQueryable defers execution: the Where clauses below are chained and sent to the
            // server as one query when FirstOrDefault runs.
            var rs = con.AsQueryable();

            // Each filter is applied only when its input is non-empty; with all three empty, the
            // query has no condition and returns an arbitrary customer from the collection.
            if (!string.IsNullOrEmpty(obj.thaiid))
            {
                rs = rs.Where(x => x.cust_nat_id == obj.thaiid);
            }
            if (!string.IsNullOrEmpty(obj.thfirstname))
            {
                // Unlike in GetAccident, the names here are compared untrimmed, so a trailing
                // space in the input prevents a match.
                rs = rs.Where(x => x.cust_first_name == obj.thfirstname);
            }
            if (!string.IsNullOrEmpty(obj.thlastname))
            {
                rs = rs.Where(x => x.cust_last_name == obj.thlastname);
            }

            var res = rs.FirstOrDefault();

            return res;
        }

        public List<Customer> GetAccident(AccidentInput obj) {
            var rs = con.AsQueryable();

            // The national ID is compared exactly as given, while the names below are trimmed
            // first.
            if (!string.IsNullOrEmpty(obj.thaiid))
            {
                rs = rs.Where(x => x.cust_nat_id == obj.thaiid);
            }

            if (!string.IsNullOrEmpty(obj.thfirstname))
            {
                // The trimmed value is kept in a local so the query compares against it instead of
                // the raw input.
                string frtName = obj.thfirstname.Trim();
                rs = rs.Where(x => x.cust_first_name == frtName);
            }

            if (!string.IsNullOrEmpty(obj.thlastname))
            {
                string lstName = obj.thlastname.Trim();
                rs = rs.Where(x => x.cust_last_name == lstName);
            }

            // Plate and province filter only together; if either one is empty, the vehicle
            // condition is skipped entirely.
            if (!string.IsNullOrEmpty(obj.plateno) && !string.IsNullOrEmpty(obj.province))
            {
                // A customer matches when a single compulsory policy, or a single voluntary
                // policy, holds both the plate and the province. A plate found on an mc policy
                // with the province only on an mv policy does not match.
                rs = rs.Where(x => x.policy_mc.Any(y => y.pol_compulsory_plateno == obj.plateno && y.pol_compulsory_province == obj.province) || x.policy_mv.Any(y => y.pol_voluntary_plateno == obj.plateno && y.pol_voluntary_province == obj.province));
            }

            if (!string.IsNullOrEmpty(obj.assetname))
            {
                string asName = obj.assetname.Trim();
                // Matches customers with at least one fi policy whose insured asset name equals
                // the trimmed input exactly.
                rs = rs.Where(x => x.policy_fi.Any(y => y.pol_asst_cov_name == asName));
            }

            // When no criteria are supplied, this returns every customer in the collection.
            return rs.ToList();
        }

        //Get Claims For Existing Policies To Update Claim Properties
        public List<Customer> getLiClaim(List<Customer> lstCusObj, DateTime startDate, DateTime endDate)
        {
            // The claim repositories are tied to fixed collection names and are created anew on
            // each call.
            LifeClaimRepo lfeClaim = new LifeClaimRepo("T_Claim_Life");
            NonLifeClaimRepo nonlfeClaim = new NonLifeClaimRepo("T_Claim_NonLife");

            // The customers are changed in place, so the returned list is the same list the caller
            // passed, now carrying claim values.
            foreach (Customer cus in lstCusObj)
            {
                // Each policy triggers one claim lookup by its pol_id between startDate and
                // endDate, so a customer with five policies costs five queries.
                if (cus.policy_li.Count > 0) {
                    foreach (LifePolicy by in cus.policy_li)
                    {
                        LifeClaim o = lfeClaim.Get(by.pol_id, startDate, endDate);

                        // When no claim is found, the policy keeps whatever claim values it
                        // already had; they are not reset.
                        if (o != null)
                        {
                            by.pol_claim_death = o.pol_claim_death;
                            by.pol_claim_disablement = o.pol_claim_disablement;
                            by.pol_claim_medical_expense = o.pol_claim_medical_expense;
                            by.pol_claim_daily_amount = o.pol_claim_daily_amount;
                            by.pol_claim_personal_accident = o.pol_claim_personal_accident;
                        }
                    }
                }

                if (cus.policy_ah.Count > 0) {
                    foreach (AHPolicy by in cus.policy_ah)
                    {
                        // All non-life policy types share one claim repository and query it the
                        // same way; only the fields copied differ by type.
                        NonLifeClaim o = nonlfeClaim.Get(by.pol_id, startDate, endDate);

                        if (o != null)
                        {
                            by.pol_claim_paid = o.pol_claim_paid;
                        }
                    }
                }

                if (cus.policy_ci.Count > 0) {
                    foreach (CIPolicy by in cus.policy_ci) {
                        NonLifeClaim o = nonlfeClaim.Get(by.pol_id, startDate, endDate);

                        if (o != null)
                        {
                            by.pol_claim_paid = o.pol_claim_paid;
                        }
                    }
                }

                if (cus.policy_fi.Count > 0) {
                    foreach (FIPolicy by in cus.policy_fi) {
                        NonLifeClaim o = nonlfeClaim.Get(by.pol_id, startDate, endDate);

                        if (o != null)
                        {
                            by.pol_claim_paid = o.pol_claim_paid;
                        }
                    }
                }

                if (cus.policy_mc.Count > 0) {
                    foreach (MCPolicy by in cus.policy_mc)
                    {
                        NonLifeClaim o = nonlfeClaim.Get(by.pol_id, startDate, endDate);

                        // MC policies take the paid, death and medical expense amounts from the
                        // claim.
                        if (o != null)
                        {
                            by.pol_claim_paid = o.pol_claim_paid;
                            by.pol_claim_death = o.pol_claim_death;
                            by.pol_claim_medical_expense = o.pol_claim_medical_expense;
                        }
                    }
                }

                if (cus.policy_mi.Count > 0) {
                    foreach (MIPolicy by in cus.policy_mi) {
                        NonLifeClaim o = nonlfeClaim.Get(by.pol_id, startDate, endDate);

                        if (o != null)
                        {
                            by.pol_claim_paid = o.pol_claim_paid;
                        }
                    }
                }

                if (cus.policy_mv.Count > 0) {
                foreach (MVPolicy by in cus.policy_mv)
                    {
                        NonLifeClaim o = nonlfeClaim.Get(by.pol_id, startDate, endDate);

                        // MV policies copy death, medical expense, personal accident and property,
                        // but not the paid amount.
                        if (o != null)
                        {
                            by.pol_claim_death = o.pol_claim_death;
                            by.pol_claim_medical_expense = o.pol_claim_medical_expense;
                            by.pol_claim_personal_accident = o.pol_claim_personal_accident;
                            by.pol_claim_property = o.pol_claim_property;
                        }
                    }
                }

                if (cus.policy_pa.Count > 0) {
                    foreach (PAPolicy by in cus.policy_pa)
                    {
                        NonLifeClaim o = nonlfeClaim.Get(by.pol_id, startDate, endDate);

                        if (o != null)
                        {
                            by.pol_claim_paid = o.pol_claim_paid;
                        }
                    }
                }

                if (cus.policy_ta.Count > 0) {
                    foreach (TAPolicy by in cus.policy_ta)
                    {
                        NonLifeClaim o = nonlfeClaim.Get(by.pol_id, startDate, endDate);

                        if (o != null)
                        {
                            by.pol_claim_paid = o.pol_claim_paid;
                        }
                    }
                }

            }

            return lstCusObj;
        }

        //Create Collection For Full Customer
        public bool CreateDataFromFile(String filePath, Boolean isNewIndex,out Int32 count) {
            // Counts the inserted rows; when a row fails, it holds the number already stored.
            count = 0;

            try
            {
                using (StreamReader sr = new StreamReader(filePath)) {
                    // The en-US culture governs how numbers and dates in the file are parsed.
                    using (CsvReader csv = new CsvReader(sr, new CsvHelper.Configuration.CsvConfiguration(new CultureInfo("en-US")) { }, true))
                    {
                        Console.WriteLine("DAL: Begin Read File : " + filePath);
                        
                        // Null stops CsvHelper from raising an error on a row that lacks a mapped
                        // column; that property keeps its default value.
                        csv.Configuration.MissingFieldFound = null;
                        csv.Configuration.RegisterClassMap<CustomerMapping>();

                        while (csv.Read())
                        {
                            Customer customer = csv.GetRecord<Customer>();
                            // Each row is inserted on its own as it is read, so rows before a
                            // failing row stay in the collection.
                            this.Create(customer);
                            count += 1;
                            // Dispose is called only after the insert for that row has completed.
                            customer.Dispose();
                        }

                        Console.WriteLine("DAL: Finish Get Data => Total is " + count + " Row");
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("DAL: Error in process Read File : " + filePath + ". Error Is : " + e.Message);

                // Unlike the AH rider loader, a failure here is logged and reported as false
                // instead of being rethrown, and count tells how many rows went in. For example, a
                // bad third row gives false with count 2.
                return false;
                
            }
            finally {
                // Runs after both success and failure, so a requested index is built even over a
                // partial load.
                Console.WriteLine("DAL: Begin Create Index.");

                if (isNewIndex == true) {
                    var indexOptions = new CreateIndexModel<Customer>(Builders<Customer>.IndexKeys.Ascending(x => x.cust_nat_id));
                    this.con.Indexes.CreateOne(indexOptions);
                }
                

                Console.WriteLine("DAL: Process Insert Data From File is Done.");
            }
        }

        //Create Collection For Full Customer
        public bool CreateDataFromFileToUpdate(String filePath, Boolean isNewIndex, out Int32 count)
        {
            count = 0;

            try
            {
                using (StreamReader sr = new StreamReader(filePath))
                {
                    using (CsvReader csv = new CsvReader(sr, new CsvHelper.Configuration.CsvConfiguration(new CultureInfo("en-US")) { }, true))
                    {
                        Console.WriteLine("DAL: Begin Read File : " + filePath);

                        csv.Configuration.MissingFieldFound = null;
                        csv.Configuration.RegisterClassMap<CustomerMapping>();

                        while (csv.Read())
                        {
                            Customer customer = csv.GetRecord<Customer>();
                            // Delete-then-insert replaces by cust_nat_id: a customer not yet
                            // stored is just added, and a national ID repeated in the file leaves
                            // only its last row stored.
                            this.Remove(customer);
                            this.Create(customer);
                            count += 1;
                            customer.Dispose();
                        }

                        Console.WriteLine("DAL: Finish Get Data => Total is " + count + " Row");
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("DAL: Error in process Read File : " + filePath + ". Error Is : " + e.Message);
                // The error is logged and reported as false, with count holding the rows completed
                // before the failure.
                return false;
            }
            finally
            {
                Console.WriteLine("DAL: Begin Create Index.");

                if (isNewIndex == true)
                {
                    var indexOptions = new CreateIndexModel<Customer>(Builders<Customer>.IndexKeys.Ascending(x => x.cust_nat_id));
                    this.con.Indexes.CreateOne(indexOptions);
                }


                Console.WriteLine("DAL: Process Insert Data From File is Done.");
            }
        }

        //Create Collection For Full Customer
        public Customer Create(Customer cus)
        {
            // The returned object is the same instance that was passed in.
            con.InsertOne(cus);

            return cus;
        }

        //Drop Collection
        public Boolean DropCollection() {
            try
            {
                // Any driver error becomes false instead of an exception.
                database.DropCollection(CollectionName);
                return true;
            }
            catch (Exception e) { return false; }
        }

        //Create Collection with Document
        public List<Customer> ManyCreate(List<Customer> customer) {
            

                if (database.GetCollection<Customer>(CollectionName) != null)
                {
                    // The whole list is inserted in one call before the cust_nat_id index is
                    // created.
                    con.InsertMany(customer);

                    var options = new CreateIndexModel<Customer>(Builders<Customer>.IndexKeys.Ascending(x => x.cust_nat_id));
                    this.con.Indexes.CreateOne(options);
                }

                return customer;
            
        }

        //Update Collection Document With Condition By ThaiID
        public void Update(string id, Customer cus) {
            // Replaces the whole document whose cust_nat_id equals id with cus; no document is
            // added when none matches.
            con.ReplaceOne(x => x.cust_nat_id == id, cus);
        }

        //Remove Collection Document With Condition By ThaiID
        public void Remove(Customer cus)
        {
            // Deletes at most one document, the first whose national ID matches the passed
            // customer's.
            con.DeleteOne(x => x.cust_nat_id == cus.cust_nat_id);
        }

        //Remove Collection Document With Condition By ThaiID
        public void Remove(string id)
        {
            con.DeleteOne(x => x.cust_nat_id == id);
        }

    }
}
