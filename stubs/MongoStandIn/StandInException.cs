// Stand-in for a MongoDB server: a command error with the server's code and code name.
using System;

namespace MongoStandIn
{
    public class StandInException : Exception
    {
        public StandInException(int code, string codeName, string message) : base(message)
        {
            Code = code;
            CodeName = codeName;
        }

        public int Code { get; }
        public string CodeName { get; }
    }
}
