// Stand-in for a MongoDB server: aggregation pipelines, for aggregate commands and views. Stages $match,
// $limit, $skip and $lookup (localField/foreignField/as; a missing "from" joins nothing). Other stages are refused.
using MongoDB.Bson;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MongoStandIn
{
    public static class PipelineRunner
    {
        public static List<BsonDocument> Run(List<BsonDocument> documents, BsonArray pipeline, Func<string, List<BsonDocument>> read)
        {
            IEnumerable<BsonDocument> current = documents;
            foreach (BsonDocument stage in pipeline)
            {
                var step = stage.GetElement(0);
                switch (step.Name)
                {
                    case "$match":
                        current = current.Where(d => QueryMatcher.Matches(d, step.Value.AsBsonDocument)).ToList();
                        break;
                    // A $limit of zero or less yields an empty result here, and a negative $skip
                    // skips nothing, whereas a real server rejects both with an error.
                    case "$limit":
                        current = current.Take(step.Value.ToInt32()).ToList();
                        break;
                    case "$skip":
                        current = current.Skip(step.Value.ToInt32()).ToList();
                        break;
                    case "$lookup":
                        current = Lookup(current.ToList(), step.Value.AsBsonDocument, read);
                        break;
                    default:
                        throw new StandInException(40324, "Location40324", "Unrecognized pipeline stage name: '" + step.Name + "'");
                }
            }
            return current.ToList();
        }

        private static List<BsonDocument> Lookup(List<BsonDocument> documents, BsonDocument spec, Func<string, List<BsonDocument>> read)
        {
            if (spec.Contains("pipeline")) throw new NotSupportedException("the stand-in's $lookup takes localField/foreignField only");
            var foreign = read(spec["from"].AsString);
            string localField = spec["localField"].AsString, foreignField = spec["foreignField"].AsString;
            foreach (var document in documents)
            {
                var keys = Keys(document, localField);
                var joined = foreign.Where(f => Keys(f, foreignField).Any(k => keys.Any(l => l.BsonType == k.BsonType ? l.Equals(k) : l.IsNumeric && k.IsNumeric && l.CompareTo(k) == 0)));
                document[spec["as"].AsString] = new BsonArray(joined.Select(f => f.DeepClone()));
            }
            return documents;
        }

        // The values a $lookup joins on: each element of an array, and null where the field is missing.
        private static List<BsonValue> Keys(BsonDocument document, string path)
        {
            var keys = new List<BsonValue>();
            foreach (var value in QueryMatcher.Values(document, path))
            {
                if (value is BsonArray array) keys.AddRange(array);
                else keys.Add(value);
            }
            if (keys.Count == 0) keys.Add(BsonNull.Value);
            return keys;
        }
    }
}
