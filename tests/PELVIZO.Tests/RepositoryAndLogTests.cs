/*
 * Drives one repository of each key shape through create, replace, read and remove against the
 * server MongoFixture starts, and then checks the logs. Every test drops its own collection first,
 * because the server and its data stay up for the whole Mongo collection. Each test also uses its
 * own collection name, so no test can see another's documents. A theory runs the same steps over
 * the four log repositories through dynamic calls.
 */
using PELVIZO.GWModels.NonLife;
using PELVIZO.Models;
using PELVIZO.Repository;
using System;
using System.Collections.Generic;
using Xunit;

namespace PELVIZO.Tests
{
    // Job 6 on one repository of each shape (by cust_nat_id, by pol_id, by LogID) and job 13, the logs.
    [Collection("Mongo")]
    public class RepositoryAndLogTests
    {
        [Fact]
        public void CustomerRecordsAreKeptReplacedAndRemovedByThaiId()
        {
            var repo = new CustomerRepo("T_Repo_Customer");
            repo.DropCollection();
            // Three customers go in so that after two removals, each by a different overload,
            // exactly one is left to check.
            repo.ManyCreate(new List<Customer> { new Customer { cust_nat_id = "A1" }, new Customer { cust_nat_id = "A2" }, new Customer { cust_nat_id = "A3" } });

            // Update takes the national id as key and puts the whole new document in place of the
            // old one.
            repo.Update("A1", new Customer { cust_nat_id = "A1", cust_province = "ตาก" });
            // A PolicyInput with only thaiid set is enough for GetPolicy to find the record.
            Assert.Equal("ตาก", repo.GetPolicy(new PolicyInput { thaiid = "A1" }).cust_province);
            // Remove by entity and remove by id are both used, so each overload is covered once.
            repo.Remove(new Customer { cust_nat_id = "A1" });
            repo.Remove("A2");

            Assert.Equal("A3", Assert.Single(repo.Get()).cust_nat_id);
            // DropCollection gives true when it succeeds, and after the drop, Get gives an empty
            // list and not null.
            Assert.True(repo.DropCollection());
            Assert.Empty(repo.Get());
        }

        [Fact]
        public void PolicyRecordsAreFoundKeptReplacedAndRemovedByPolId()
        {
            var repo = new FIPolicyRepo("T_Repo_FI");
            repo.DropCollection();
            repo.ManyCreate(new List<FIPolicy> {
                new FIPolicy { pol_id = "FI-1", cust_nat_id = "3100000000001" },
                new FIPolicy { pol_id = "FI-2", cust_nat_id = "3100000000002", pol_asst_fulladdress = "9 ถนนสีลม บางรัก กรุงเทพมหานคร" } });

            // Get with a string looks the policy up by the customer's national id, not by pol_id.
            Assert.Equal("FI-1", repo.Get("3100000000001").pol_id);
            Assert.Equal("FI-2", repo.GetByCarLicense("3100000000002").pol_id);
            // GetByPlaceName matches a fragment of pol_asst_fulladdress: "สีลม" sits inside the
            // full address of FI-2.
            Assert.Equal("FI-2", repo.GetByPlaceName("สีลม").pol_id);
            // "0000002" is the tail of FI-2's national id, and "9999" appears nowhere; both must
            // give null, so the place search does not look at the id.
            Assert.Null(repo.GetByPlaceName("0000002"));
            Assert.Null(repo.GetByPlaceName("9999"));
            var first = repo.Get("3100000000001");
            first.pol_asst_cov_name = "โกดัง";
            // Update is keyed by pol_id, and the changed pol_asst_cov_name must be there when the
            // policy is read again.
            repo.Update("FI-1", first);
            Assert.Equal("โกดัง", repo.Get("3100000000001").pol_asst_cov_name);
            repo.Remove(first);
            Assert.Null(repo.Get("3100000000001"));
            repo.Remove("FI-2");
            Assert.Empty(repo.Get());
        }

        [Fact]
        public void MotorPoliciesAreFoundByTheirPlateAndPlaceName()
        {
            var voluntary = new MVPolicyRepo("T_Repo_MV");
            var compulsory = new MCPolicyRepo("T_Repo_MC");
            voluntary.DropCollection();
            compulsory.DropCollection();
            // The out count is not checked; the same variable is reused for the second load.
            voluntary.CreateDataFromFile(TestData.File("policy_mv.csv"), false, out int count);
            compulsory.CreateDataFromFile(TestData.File("policy_mc.csv"), false, out count);

            Assert.Equal("MV-001", voluntary.GetByCarLicense("2ขค5678").pol_id);
            // A national id passed as a plate must not match, so the MV plate search reads only
            // the plate column.
            Assert.Null(voluntary.GetByCarLicense("1100000000001"));
            // "เชียง" is only part of a name in the MV file, so the place search matches fragments
            // here as well.
            Assert.Equal("MV-001", voluntary.GetByPlaceName("เชียง").pol_id);
            // The tail of a national id must not match a place.
            Assert.Null(voluntary.GetByPlaceName("0000001"));
            Assert.Equal("MC-001", compulsory.GetByCarLicense("1กข1234").pol_id);
            Assert.Null(compulsory.GetByCarLicense("1100000000001"));
        }

        [Theory]
        [InlineData("Activity")]
        [InlineData("Error")]
        [InlineData("Upload")]
        [InlineData("Request")]
        public void EachLogIsKeptReadReplacedAndRemovedByLogId(string kind)
        {
            // dynamic lets one test body drive four repository types whose entity types differ;
            // each call binds at run time to that repository's overloads.
            dynamic repo, first, many;
            switch (kind)
            {
                case "Activity":
                    (repo, first, many) = (new LogActivityRepo("T_Log_Activity"), new LogActivity { LogID = "L1" }, new List<LogActivity> { new LogActivity { LogID = "L2" } });
                    break;
                case "Error":
                    (repo, first, many) = (new LogErrorRepo("T_Log_Error"), new LogError { LogID = "L1" }, new List<LogError> { new LogError { LogID = "L2" } });
                    break;
                case "Upload":
                    (repo, first, many) = (new LogUploadDataRepo("T_Log_Upload"), new LogUploadData { LogID = "L1" }, new List<LogUploadData> { new LogUploadData { LogID = "L2" } });
                    break;
                default:
                    (repo, first, many) = (new LogRequestRepo("T_Log_Request"), new LogRequestResponse { LogID = "L1" }, new List<LogRequestResponse> { new LogRequestResponse { LogID = "L2" } });
                    break;
            }
            // Create adds one document and ManyCreate adds a list, so both paths are covered and
            // the count below is 2.
            repo.DropCollection();
            repo.Create(first);
            repo.ManyCreate(many);

            Assert.Equal(2, repo.Get().Count);
            Assert.Equal("L2", repo.Get("L2").LogID);
            // Update("L2", first) writes a document whose LogID is L1 over L2, so L2 is gone while
            // two documents still remain, both with LogID L1.
            repo.Update("L2", first);
            Assert.Null(repo.Get("L2"));
            Assert.Equal(2, repo.Get().Count);
            // With two L1 documents present, removing by entity must leave at least one, and the
            // removal by id that follows must clear the rest, leaving the collection empty.
            repo.Remove(first);
            Assert.NotNull(repo.Get("L1"));
            repo.Remove("L1");
            Assert.Empty(repo.Get());
        }

        [Fact]
        public void RequestLogsBetweenTwoTimesLeaveOutTheOthers()
        {
            var repo = new LogRequestRepo("T_Log_Request_Times");
            repo.DropCollection();
            foreach (var hour in new[] { 8, 10, 12 })
            {
                // Three logs on one day at 08:00, 10:00 and 12:00.
                repo.Create(new LogRequestResponse { LogID = "R" + hour, RequestTime = new DateTime(2024, 5, 1, hour, 0, 0) });
            }

            // A 09:00 to 11:00 window holds only the 10:00 log; the ones at 08:00 and 12:00 fall
            // outside on each side.
            var found = repo.Get(new DateTime(2024, 5, 1, 9, 0, 0), new DateTime(2024, 5, 1, 11, 0, 0));
            Assert.Equal("R10", Assert.Single(found).LogID);
        }
    }
}
