/*
 * Reads a CSV file into a list of typed records through one shared connector instance, logging
 * each stage to the console. One overload binds columns by position with no header row. The other
 * registers a class map and binds columns by header name. Both parse with en-US culture and set
 * MissingFieldFound to null, so short rows don't throw.
 */
using CsvHelper;
using CsvHelper.Configuration;
using MongoDB.Driver;
using OICGW_CONF;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;

namespace PELVIZO.Connector
{
    public class CSVConnector
    {
        /// <summary>
        /// The static constructor holds off building the instance until Nested is first touched,
        /// which is the first Instance read. The runtime runs type initialization only once.
        /// </summary>
        private class Nested
        {
            static Nested()
            {
            }
            internal  static   readonly CSVConnector instance = new CSVConnector();
        }
        private CSVConnector()
        {
        }
        public static CSVConnector Instance
        {
            get
            {
                return Nested.instance;
            }
        }
        public List<T> GetDataFromFile<T>(string filePath)
        {
            Console.WriteLine("DAL: Begin Get Data Process.");
            using (var reader = new StreamReader(filePath))
            {
                Console.WriteLine("DAL: Begin Reading");
                var csv = new CsvReader(reader, new CsvConfiguration(new CultureInfo("en-US")), true);
                csv.Configuration.HasHeaderRecord = false;
                csv.Configuration.MissingFieldFound = null;
                csv.Read();
                Console.WriteLine("DAL: Begin Serialize");
                // GetRecords is lazy, so ToList must run inside the using block, before the
                // StreamReader is disposed.
                var records = csv.GetRecords<T>().ToList();
                Console.WriteLine("DAL: Finish Get Data => Total is " + records.Count + " Row");
                return records;
            }
        }
        public List<T> GetDataFromFile<T,U>(string filePath)
        {
            Console.WriteLine("DAL: Begin Get Data Process.");
            using (var reader = new StreamReader(filePath))
            using (var csv = new CsvReader(reader, new CsvConfiguration(new CultureInfo("en-US")), true))
            {
                Console.WriteLine("DAL: Begin Reading");
                csv.Configuration.MissingFieldFound = null;
                // U must be a ClassMap for T, such as LifeClaimMapping for LifeClaim; ReadHeader
                // then lets the map find its columns by name.
                csv.Configuration.RegisterClassMap(typeof(U));
                csv.Read();
                csv.ReadHeader();
                Console.WriteLine("DAL: Begin Serialize");
                var records = csv.GetRecords<T>().ToList();
                Console.WriteLine("DAL: Finish Get Data => Total is " + records.Count + " Row");
                return records;
            }
        }
    }
}
