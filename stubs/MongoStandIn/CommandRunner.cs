// Stand-in for a MongoDB server: the commands. Keeps databases, collections and views in memory and answers,
// in the server's reply shapes, the commands that the PELVIZO library's calls make the driver send: hello/isMaster,
// ping, buildInfo, endSessions, killCursors, find, getMore, aggregate, insert, update (replacement documents),
// delete, createIndexes, drop, dropDatabase and create (collections and views). Any other command answers
// CommandNotFound. No users, no transactions, nothing written to disk.
using MongoDB.Bson;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MongoStandIn
{
    public class CommandRunner
    {
        private class Namespace
        {
            public List<BsonDocument> Documents = new List<BsonDocument>();
            public HashSet<string> IndexNames = new HashSet<string> { "_id_" };
            public string ViewOn;
            public BsonArray Pipeline;
        }

        private readonly Dictionary<string, Dictionary<string, Namespace>> databases = new Dictionary<string, Dictionary<string, Namespace>>();
        private readonly object gate = new object();
        private int connectionCount;

        public BsonDocument Run(BsonDocument command)
        {
            string name = command.GetElement(0).Name;
            string db = command.GetValue("$db", "admin").AsString;
            // Every command runs under this one lock, so commands from different connections never
            // interleave, whereas a real MongoDB server runs them concurrently.
            lock (gate)
            {
                try
                {
                    return Dispatch(name, db, command);
                }
                catch (StandInException e)
                {
                    return Error(e.Code, e.CodeName, e.Message);
                }
                catch (NotSupportedException e)
                {
                    // Requests this code cannot carry out, such as a find with sort, an update
                    // with operators or a $lookup with a pipeline, come back as error 2 BadValue,
                    // whereas a real server would execute them.
                    return Error(2, "BadValue", e.Message);
                }
            }
        }

        private BsonDocument Dispatch(string name, string db, BsonDocument command)
        {
            switch (name)
            {
                case "hello":
                case "isMaster":
                case "ismaster":
                    return new BsonDocument
                    {
                        { "helloOk", true }, { "ismaster", true }, { "isWritablePrimary", true },
                        { "maxBsonObjectSize", 16 * 1024 * 1024 }, { "maxMessageSizeBytes", 48000000 },
                        { "maxWriteBatchSize", 100000 }, { "localTime", DateTime.UtcNow },
                        { "logicalSessionTimeoutMinutes", 30 }, { "connectionId", ++connectionCount },
                        { "minWireVersion", 0 }, { "maxWireVersion", 21 }, { "readOnly", false }, { "ok", 1.0 }
                    };
                case "ping":
                case "endSessions":
                    return Ok();
                case "buildInfo":
                case "buildinfo":
                    return Ok().Add("version", "7.0.0-standin").Add("versionArray", new BsonArray { 7, 0, 0, 0 });
                // Every requested id is reported as not found, because no cursor is ever kept open
                // here; a real server lists the cursors it actually killed.
                case "killCursors":
                    return Ok().Add("cursorsKilled", new BsonArray()).Add("cursorsNotFound", command["cursors"])
                        .Add("cursorsAlive", new BsonArray()).Add("cursorsUnknown", new BsonArray());
                // getMore always fails with CursorNotFound because every reply puts its whole
                // result in firstBatch with cursor id 0. A real server returns large results in
                // batches and keeps a cursor open for getMore.
                case "getMore":
                    throw new StandInException(43, "CursorNotFound", "cursor id " + command["getMore"] + " not found");
                case "find":
                    return Find(db, command);
                case "aggregate":
                    return Aggregate(db, command);
                case "insert":
                    return Insert(db, command);
                case "update":
                    return Update(db, command);
                case "delete":
                    return Delete(db, command);
                case "createIndexes":
                    return CreateIndexes(db, command);
                case "drop":
                    return Drop(db, command);
                case "dropDatabase":
                    databases.Remove(db);
                    return Ok().Add("dropped", db);
                case "create":
                    return Create(db, command);
                default:
                    throw new StandInException(59, "CommandNotFound", "no such command: '" + name + "'");
            }
        }

        private BsonDocument Find(string db, BsonDocument command)
        {
            string collection = command["find"].AsString;
            if (command.Contains("sort") || command.Contains("projection")) throw new NotSupportedException("the stand-in's find takes no sort or projection");
            var filter = command.GetValue("filter", new BsonDocument()).AsBsonDocument;
            IEnumerable<BsonDocument> result = Read(db, collection, 0).Where(d => QueryMatcher.Matches(d, filter));
            if (command.Contains("skip")) result = result.Skip(command["skip"].ToInt32());
            int limit = Math.Abs(command.GetValue("limit", 0).ToInt32());
            if (limit > 0) result = result.Take(limit);
            return Cursor(db, collection, result);
        }

        private BsonDocument Aggregate(string db, BsonDocument command)
        {
            string collection = command["aggregate"].AsString;
            var result = PipelineRunner.Run(Read(db, collection, 0), command["pipeline"].AsBsonArray, from => Read(db, from, 0));
            return Cursor(db, collection, result);
        }

        private BsonDocument Insert(string db, BsonDocument command)
        {
            var target = Collection(db, command["insert"].AsString, true);
            bool ordered = command.GetValue("ordered", true).ToBoolean();
            var errors = new BsonArray();
            int n = 0, index = 0;
            foreach (BsonDocument document in command["documents"].AsBsonArray)
            {
                var stored = document.DeepClone().AsBsonDocument;
                if (!stored.Contains("_id")) stored.InsertAt(0, new BsonElement("_id", ObjectId.GenerateNewId()));
                if (target.Documents.Any(d => d["_id"].Equals(stored["_id"])))
                {
                    errors.Add(new BsonDocument { { "index", index }, { "code", 11000 },
                        { "errmsg", "E11000 duplicate key error collection: " + db + "." + command["insert"] + " index: _id_ dup key: { _id: " + stored["_id"] + " }" } });
                    if (ordered) break;
                }
                else
                {
                    target.Documents.Add(stored);
                    n++;
                }
                index++;
            }
            var reply = new BsonDocument("n", n);
            if (errors.Count > 0) reply.Add("writeErrors", errors);
            return reply.Add("ok", 1.0);
        }

        private BsonDocument Update(string db, BsonDocument command)
        {
            var target = Collection(db, command["update"].AsString, false);
            int n = 0, modified = 0;
            foreach (BsonDocument spec in command["updates"].AsBsonArray)
            {
                var replacement = spec["u"] as BsonDocument;
                if (replacement == null || replacement.Names.Any(k => k.StartsWith("$")) || spec.GetValue("upsert", false).ToBoolean() || spec.GetValue("multi", false).ToBoolean())
                {
                    throw new NotSupportedException("the stand-in takes only replacement updates (replaceOne without upsert)");
                }
                if (target == null) continue;
                int at = target.Documents.FindIndex(d => QueryMatcher.Matches(d, spec["q"].AsBsonDocument));
                if (at < 0) continue;
                var old = target.Documents[at];
                var stored = replacement.DeepClone().AsBsonDocument;
                stored.Remove("_id");
                stored.InsertAt(0, new BsonElement("_id", old["_id"]));
                n++;
                if (!stored.Equals(old)) modified++;
                target.Documents[at] = stored;
            }
            return new BsonDocument { { "n", n }, { "nModified", modified }, { "ok", 1.0 } };
        }

        private BsonDocument Delete(string db, BsonDocument command)
        {
            var target = Collection(db, command["delete"].AsString, false);
            int n = 0;
            foreach (BsonDocument spec in command["deletes"].AsBsonArray)
            {
                if (target == null) continue;
                var filter = spec["q"].AsBsonDocument;
                if (spec.GetValue("limit", 0).ToInt32() == 1)
                {
                    int at = target.Documents.FindIndex(d => QueryMatcher.Matches(d, filter));
                    if (at >= 0)
                    {
                        target.Documents.RemoveAt(at);
                        n++;
                    }
                }
                else
                {
                    n += target.Documents.RemoveAll(d => QueryMatcher.Matches(d, filter));
                }
            }
            return new BsonDocument { { "n", n }, { "ok", 1.0 } };
        }

        private BsonDocument CreateIndexes(string db, BsonDocument command)
        {
            bool existed = Namespaces(db).ContainsKey(command["createIndexes"].AsString);
            var target = Collection(db, command["createIndexes"].AsString, true);
            int before = target.IndexNames.Count;
            // Only index names are recorded: no index is built and no unique index is enforced, so
            // insert rejects duplicates of _id alone, unlike a real server, which also rejects
            // duplicates on any unique index.
            foreach (BsonDocument index in command["indexes"].AsBsonArray) target.IndexNames.Add(index["name"].AsString);
            return new BsonDocument { { "createdCollectionAutomatically", !existed }, { "numIndexesBefore", before },
                { "numIndexesAfter", target.IndexNames.Count }, { "ok", 1.0 } };
        }

        private BsonDocument Drop(string db, BsonDocument command)
        {
            string name = command["drop"].AsString;
            Namespace dropped;
            if (!Namespaces(db).TryGetValue(name, out dropped))
            {
                throw new StandInException(26, "NamespaceNotFound", "ns not found");
            }
            Namespaces(db).Remove(name);
            return Ok().Add("ns", db + "." + name).Add("nIndexesWas", dropped.IndexNames.Count);
        }

        private BsonDocument Create(string db, BsonDocument command)
        {
            string name = command["create"].AsString;
            if (Namespaces(db).ContainsKey(name))
            {
                throw new StandInException(48, "NamespaceExists", "Collection " + db + "." + name + " already exists.");
            }
            var created = new Namespace();
            if (command.Contains("viewOn"))
            {
                created.ViewOn = command["viewOn"].AsString;
                created.Pipeline = command.GetValue("pipeline", new BsonArray()).AsBsonArray;
            }
            Namespaces(db)[name] = created;
            return Ok();
        }

        // The documents of a collection, or of a view run over its source; a missing namespace reads as empty.
        private List<BsonDocument> Read(string db, string name, int depth)
        {
            Namespace found;
            if (!Namespaces(db).TryGetValue(name, out found)) return new List<BsonDocument>();
            if (found.ViewOn == null) return found.Documents.Select(d => d.DeepClone().AsBsonDocument).ToList();
            if (depth > 20) throw new StandInException(40373, "ViewDepthLimitExceeded", "view depth too deep or view cycle detected");
            return PipelineRunner.Run(Read(db, found.ViewOn, depth + 1), found.Pipeline, from => Read(db, from, depth + 1));
        }

        private Namespace Collection(string db, string name, bool create)
        {
            Namespace found;
            if (Namespaces(db).TryGetValue(name, out found))
            {
                if (found.ViewOn != null) throw new StandInException(166, "CommandNotSupportedOnView", "Namespace " + db + "." + name + " is a view, not a collection");
                return found;
            }
            if (!create) return null;
            found = new Namespace();
            Namespaces(db)[name] = found;
            return found;
        }

        private Dictionary<string, Namespace> Namespaces(string db)
        {
            Dictionary<string, Namespace> found;
            if (!databases.TryGetValue(db, out found))
            {
                found = new Dictionary<string, Namespace>();
                databases[db] = found;
            }
            return found;
        }

        private static BsonDocument Cursor(string db, string collection, IEnumerable<BsonDocument> batch)
        {
            return new BsonDocument
            {
                { "cursor", new BsonDocument { { "firstBatch", new BsonArray(batch) }, { "id", 0L }, { "ns", db + "." + collection } } },
                { "ok", 1.0 }
            };
        }

        private static BsonDocument Ok()
        {
            return new BsonDocument("ok", 1.0);
        }

        private static BsonDocument Error(int code, string codeName, string message)
        {
            return new BsonDocument { { "ok", 0.0 }, { "errmsg", message }, { "code", code }, { "codeName", codeName } };
        }
    }
}
