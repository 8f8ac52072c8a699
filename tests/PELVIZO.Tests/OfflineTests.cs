/*
 * Checks the parts that run without a database: JSON output of a customer, CSV reading through
 * CSVConnector, validation of PolicyInput and the JSON text of ErrorDetails. Each test builds its
 * input in memory or reads a file under the test data folder, then asserts on the result, so none
 * joins the Mongo collection or depends on another test.
 */
using Newtonsoft.Json;
using PELVIZO.Connector;
using PELVIZO.GWModels.Life;
using PELVIZO.GWModels.NonLife;
using PELVIZO.Mapping;
using PELVIZO.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Xunit;

namespace PELVIZO.Tests
{
    // Jobs 11, 14, 15 and 16: the ones that need no database.
    public class OfflineTests
    {
        [Fact]
        public void CustomerOutputIsWrittenWithTheProjectsDateFormAndReadsBack()
        {
            // Thai text in names and plates checks that non-ASCII values survive the JSON write
            // and read unchanged.
            var customer = new Customer { cust_nat_id = "1100000000001", cust_first_name = "สมชาย" };
            customer.policy_li.Add(new LifePolicy { pol_id = "L1", pol_start_date = new DateTime(2024, 1, 1, 8, 30, 0), pol_name_oic = "life" });
            customer.policy_mc.Add(new MCPolicy { pol_id = "M1", pol_end_date = new DateTime(2025, 12, 31, 23, 59, 59), pol_compulsory_plateno = "1กข1234" });

            // ToOutput turns the stored customer into the output shape, and that shape is what
            // gets serialized and read back below.
            string json = JsonConvert.SerializeObject(customer.ToOutput());

            // The start date 2024-01-01 08:30 is expected as 01/01/2567 08:30:00: day first, and
            // the year in the Buddhist era (2024 + 543 = 2567), the form CustomDateTimeConverter
            // gives under th-TH.
            Assert.Contains("\"pol_start_date\":\"01/01/2567 08:30:00\"", json);
            Assert.Contains("\"pol_end_date\":\"31/12/2568 23:59:59\"", json);
            Assert.Contains("\"pol_name_oic\":\"life\"", json);
            // Reading the JSON back must undo the Buddhist year, so 2567 becomes 2024 again and
            // the DateTime values match the ones set above.
            var back = JsonConvert.DeserializeObject<CustomerOutput>(json);
            Assert.Equal(new DateTime(2024, 1, 1, 8, 30, 0), back.policy_li[0].pol_start_date);
            Assert.Equal(new DateTime(2025, 12, 31, 23, 59, 59), back.policy_mc[0].pol_end_date);
            Assert.Equal("1กข1234", back.policy_mc[0].pol_compulsory_plateno);
            // The list overload of ToOutput is expected to give one output per customer, so one
            // customer in gives one out.
            Assert.Single(Customer.ToOutput(new List<Customer> { customer }));
        }

        [Fact]
        public void CsvConnectorReadsWithoutHeaderSkippingTheFirstLineAndWithAClassMap()
        {
            // Only the record type is given here, so there is no class map; the file has no header
            // row, and two records are expected.
            var plain = CSVConnector.Instance.GetDataFromFile<ErrorDetails>(TestData.File("errors_noheader.csv"));
            Assert.Equal(2, plain.Count);
            Assert.Equal(404, plain[0].StatusCode);
            Assert.Equal("Server Error", plain[1].Message);

            // The second overload reads through CustomerMapping, and the columns are expected to
            // land on the mapped properties, Thai district name included.
            var mapped = CSVConnector.Instance.GetDataFromFile<Customer, CustomerMapping>(TestData.File("customers.csv"));
            Assert.Equal(2, mapped.Count);
            Assert.Equal("1100000000002", mapped[1].cust_nat_id);
            Assert.Equal("จตุจักร", mapped[1].cust_district);
        }

        [Fact]
        public void PolicyInputNeedsItsThaiId()
        {
            // Passing true validates every property and not only the Required ones; the list of
            // results is thrown away, since only the pass or fail is needed.
            bool Valid(PolicyInput input) =>
                Validator.TryValidateObject(input, new ValidationContext(input), new List<ValidationResult>(), true);

            // A missing thaiid and an empty one must both fail, and any non-empty id passes.
            Assert.False(Valid(new PolicyInput()));
            Assert.False(Valid(new PolicyInput { thaiid = "" }));
            Assert.True(Valid(new PolicyInput { thaiid = "1100000000001" }));

            var empty = new PolicyInput { thaiid = "" };
            // Calling Validate directly on an empty thaiid must give exactly one result, and that
            // result must name only the thaiid member; Assert.Single fails on zero results or on
            // more than one.
            Assert.Equal(new[] { "thaiid" }, Assert.Single(empty.Validate(new ValidationContext(empty))).MemberNames);
        }

        [Fact]
        public void ErrorDetailsAreWrittenAsJson()
        {
            // ToString is expected to give compact JSON with StatusCode before Message and no
            // spaces, so this string comparison is exact.
            Assert.Equal("{\"StatusCode\":500,\"Message\":\"boom\"}", new ErrorDetails { StatusCode = 500, Message = "boom" }.ToString());
        }
    }
}
