/*
 * Runs the library end to end on sample data: seeds the response codes, loads five CSV files into
 * their collections, builds two views, then validates the thaiid from the command line and looks
 * it up through V_Customer_Policy. If no customer is found, it prints the response with code 434.
 * If one is found, getLiClaim runs over it and the customer is printed as indented JSON. The first
 * argument, the data directory, must be given, or reading args[0] throws before anything runs.
 */
using Newtonsoft.Json;
using PELVIZO;
using PELVIZO.Models;
using PELVIZO.Repository;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;

namespace PELVIZO.Example
{
    // Loads the sample files, builds the views and looks one customer up: dotnet run --project example -- example/data <thaiid>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string dataDir = args[0];
            int count;

            var responseCodes = new ResponseCodeRepo("T_ResponseCode");
            responseCodes.Seeding();

            new CustomerRepo("T_Customer").CreateDataFromFileToUpdate(Path.Combine(dataDir, "customers.csv"), true, out count);
            new LifePolicyRepo("T_Policy_LI").CreateDataFromFileToUpdate(Path.Combine(dataDir, "policy_li.csv"), true, out count);
            new AHRiderRepo("T_Rider_AH").CreateDataFromFileToUpdate(Path.Combine(dataDir, "rider_ah.csv"), true, out count);
            new MCPolicyRepo("T_Policy_MC").CreateDataFromFileToUpdate(Path.Combine(dataDir, "policy_mc.csv"), true, out count);
            new NonLifeClaimRepo("T_Claim_NonLife").CreateDataFromFileToUpdate(Path.Combine(dataDir, "claim_nonlife.csv"), true, out count);

            var views = new BsonDocumentRepo();
            views.CreateLiPolicyRider("T_Policy_LI", "V_Policy_LI_rider");
            views.CreateCustomerPolicy("T_Customer", "V_Customer_Policy");

            // A missing second argument leaves thaiid null, and PolicyInput's own validation
            // attributes decide whether that request is refused.
            var request = new PolicyInput { thaiid = args.Length > 1 ? args[1] : null };
            var errors = new List<ValidationResult>();
            // Passing true checks every validation attribute on the properties, not only the
            // required ones, and collects each failure into errors.
            if (!Validator.TryValidateObject(request, new ValidationContext(request), errors, true))
            {
                foreach (var error in errors)
                {
                    Console.WriteLine("Invalid request: " + error.ErrorMessage);
                }
                return;
            }

            var customers = new CustomerRepo("V_Customer_Policy");
            Customer customer = customers.GetPolicy(request);
            if (customer == null)
            {
                ResponseModel notFound = responseCodes.Get(434);
                Console.WriteLine(notFound.Code + " " + notFound.Name + ": " + notFound.Message);
                return;
            }

            // The window covers all of 2024, from its first second to its last. The call's return
            // value is not used, so only what it changes on customer reaches the output.
            customers.getLiClaim(new List<Customer> { customer }, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31, 23, 59, 59));
            Console.WriteLine(JsonConvert.SerializeObject(customer.ToOutput(), Formatting.Indented));
        }
    }
}
