// Stand-in for a MongoDB server: the wire protocol part. Listens on 127.0.0.1, reads OP_QUERY (the driver's
// first handshake, answered with OP_REPLY) and OP_MSG (body section plus document sequences, answered with
// OP_MSG), and hands each command to CommandRunner. No compression, no TLS, no authentication.
using MongoDB.Bson;
using MongoDB.Bson.IO;
using MongoDB.Bson.Serialization;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace MongoStandIn
{
    public class StandInServer : IDisposable
    {
        private const int OpReply = 1, OpQuery = 2004, OpMsg = 2013;
        private readonly TcpListener listener;
        private readonly CommandRunner runner = new CommandRunner();
        private int lastRequestId;

        public StandInServer(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public void Start()
        {
            listener.Start();
            Task.Run(AcceptLoop);
        }

        public void Dispose()
        {
            listener.Stop();
        }

        private async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                try
                {
                    while (true)
                    {
                        byte[] header = ReadExactly(stream, 16);
                        if (header == null) return;
                        int length = BitConverter.ToInt32(header, 0);
                        int requestId = BitConverter.ToInt32(header, 4);
                        int opCode = BitConverter.ToInt32(header, 12);
                        byte[] body = ReadExactly(stream, length - 16);
                        if (body == null) return;
                        byte[] reply = Handle(opCode, requestId, body);
                        if (reply != null) stream.Write(reply, 0, reply.Length);
                    }
                }
                catch (IOException) { }
            }
        }

        private byte[] Handle(int opCode, int requestId, byte[] body)
        {
            // Any command is accepted over OP_QUERY here, whereas recent real servers take
            // OP_QUERY only for the hello/isMaster handshake.
            if (opCode == OpQuery)
            {
                // flags, fullCollectionName (cstring), numberToSkip, numberToReturn, query
                int pos = 4;
                while (body[pos] != 0) pos++;
                string fullName = Encoding.UTF8.GetString(body, 4, pos - 4);
                pos += 1 + 8;
                var query = ReadDocument(body, ref pos);
                if (query.Contains("$query")) query = query["$query"].AsBsonDocument;
                query["$db"] = fullName.Split('.')[0];
                var answer = runner.Run(query);
                var payload = new MemoryStream();
                var writer = new BinaryWriter(payload);
                writer.Write(0);          // responseFlags
                writer.Write(0L);         // cursorID
                writer.Write(0);          // startingFrom
                writer.Write(1);          // numberReturned
                writer.Write(answer.ToBson());
                return Frame(OpReply, requestId, payload.ToArray());
            }
            if (opCode == OpMsg)
            {
                uint flags = BitConverter.ToUInt32(body, 0);
                // When flag bit 0 is set, the trailing four-byte checksum is cut off without being
                // checked, whereas a real server verifies it.
                int end = body.Length - ((flags & 1) != 0 ? 4 : 0);
                int pos = 4;
                BsonDocument command = null;
                var sequences = new BsonDocument();
                while (pos < end)
                {
                    byte kind = body[pos++];
                    if (kind == 0)
                    {
                        command = ReadDocument(body, ref pos);
                    }
                    else
                    {
                        int sectionEnd = pos + BitConverter.ToInt32(body, pos);
                        pos += 4;
                        int nameStart = pos;
                        while (body[pos] != 0) pos++;
                        string identifier = Encoding.UTF8.GetString(body, nameStart, pos - nameStart);
                        pos++;
                        var documents = new BsonArray();
                        while (pos < sectionEnd) documents.Add(ReadDocument(body, ref pos));
                        sequences[identifier] = documents;
                    }
                }
                command.Merge(sequences, true);
                var answer = runner.Run(command);
                if ((flags & 2) != 0) return null; // moreToCome: the client wants no reply
                var payload = new MemoryStream();
                var writer = new BinaryWriter(payload);
                writer.Write(0u);
                writer.Write((byte)0);
                writer.Write(answer.ToBson());
                return Frame(OpMsg, requestId, payload.ToArray());
            }
            throw new IOException("MongoStandIn: unsupported opCode " + opCode);
        }

        private byte[] Frame(int opCode, int responseTo, byte[] payload)
        {
            var message = new MemoryStream();
            var writer = new BinaryWriter(message);
            writer.Write(16 + payload.Length);
            writer.Write(Interlocked.Increment(ref lastRequestId));
            writer.Write(responseTo);
            writer.Write(opCode);
            writer.Write(payload);
            return message.ToArray();
        }

        private static BsonDocument ReadDocument(byte[] buffer, ref int pos)
        {
            int size = BitConverter.ToInt32(buffer, pos);
            using (var reader = new BsonBinaryReader(new MemoryStream(buffer, pos, size)))
            {
                pos += size;
                return BsonSerializer.Deserialize<BsonDocument>(reader);
            }
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0) return null;
                read += n;
            }
            return buffer;
        }
    }
}
