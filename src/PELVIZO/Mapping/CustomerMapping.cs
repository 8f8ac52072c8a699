/*
 * Tells CsvHelper to fill six Customer properties from CSV columns found by header name, so column
 * order in the file does not matter.
 */
using CsvHelper.Configuration;
using System.Runtime.CompilerServices;

namespace PELVIZO.Mapping
{
	public class CustomerMapping : ClassMap<Customer>
	{
		public CustomerMapping()
		{
			// Each header string must match the CSV file exactly, or the read fails for that
			// column.
			Map(m => m.cust_first_name).Name("cust_first_name");
			Map(m => m.cust_last_name).Name("cust_last_name");
			Map(m => m.cust_nat_id).Name("cust_nat_id");
			Map(m => m.cust_sub_district).Name("cust_sub_district");
			Map(m => m.cust_district).Name("cust_district");
			Map(m => m.cust_province).Name("cust_province");
		}
	}

}
