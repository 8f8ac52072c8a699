/*
 * Builds the path of a test data file inside a data folder next to the test assembly.
 */
using System;
using System.IO;

namespace PELVIZO.Tests
{
    public static class TestData
    {
        public static string File(string name) => Path.Combine(AppContext.BaseDirectory, "data", name);
    }
}
