/*
 * Repository for response-code entries (code, name, message) kept in MongoDB. It works through the
 * inherited con collection, database and CollectionName members. Seeding rebuilds the collection
 * from a fixed list of 17 entries and adds an ascending index on Code. The other methods read,
 * insert, replace or delete entries by Code. The index is not unique, so repeated inserts can
 * leave several entries with the same Code.
 */
using System;
using System.Collections.Generic;
using MongoDB.Driver;
using PELVIZO.Connector;
using PELVIZO.Models;

namespace PELVIZO.Repository
{
    public class ResponseCodeRepo : MongoConnector<ResponseModel>
    {
        public ResponseCodeRepo(string collectionName) : base(collectionName)
        {

        }
        /// <summary>
        /// Rebuilds the reference data in three steps: drop the collection, insert the fixed
        /// entries, then index Code. Codes 200 to 503 follow standard HTTP meanings, and 433 to 440
        /// are this service's own lookup outcomes. It returns true whenever the insert and index
        /// calls do not throw.
        /// </summary>
        public Boolean Seeding()
        {
            List<ResponseModel> sj = new List<ResponseModel>();
            sj.Add(new ResponseModel() { Code = 200, Name = "OK", Message = "รับส่งข้อมูลสำเร็จเรียบร้อย ในเนื้อ body ให้เป็นข้อมูล JSON Data ตาม Data Dictionary ที่กำหนดให้ " });
            sj.Add(new ResponseModel() { Code = 400, Name = "Bad Request", Message = "ข้อมูลที่ request เข้ามา ผิดปกติ เช่น ไม่ได้ส่ง เลขบัตรประชาชนมาให้ หรือ ข้อมูลขาดไม่ครบถ้วน หรือ มี routing information ที่ไม่ถูกต้อง" });
            sj.Add(new ResponseModel() { Code = 401, Name = "Unauthorized", Message = "ไม่ได้รับสิทธิ์ในการเข้าถึงเช่น API-KEY ไม่ถูกต้อง ClientID/ClientSecret ไม่ถูกต้อง " });
            sj.Add(new ResponseModel() { Code = 404, Name = "Not Found", Message = "URL/URI ไม่ถูกต้อง หรือไม่มี endpoint name ที่ขอข้อมูลมา " });
            sj.Add(new ResponseModel() { Code = 405, Name = "Method Not Allowed", Message = "ส่ง request method ไม่ถูกต้องมา เช่น ใน endpoint ที่รับแต่ POST แต่ส่งข้อมูลเข้ามาแบบ GET " });
            sj.Add(new ResponseModel() { Code = 414, Name = "URI Too Long", Message = "ข้อมูลที่ request เข้ามา ยาวเกินข้อกำหนด เช่น มีการส่ง GET Request เข้ามาขนาด เกิน 2000 bytes " });
            sj.Add(new ResponseModel() { Code = 429, Name = "Too many requests", Message = "จำนวนครั้งการเรียกเข้ามาในช่วงเวลาหนึ่งๆ เกินเงื่อนไขที่กำหนด (เรียกถี่เกิน rate limit ที่ตกลงกันไว้) " });
            sj.Add(new ResponseModel() { Code = 433, Name = "Invalid ThaiID", Message = "เลขบัตรประชาชนผิดปกติ เช่น ไม่ครบ 13 หลัก, checkdigit ไม่ถูกต้อง เป็นต้น " });
            sj.Add(new ResponseModel() { Code = 434, Name = "ThaiID not found", Message = "ไม่พบเลขบัตรประชาชนนี้ในฐานข้อมูล " });
            sj.Add(new ResponseModel() { Code = 435, Name = "ThaiID found but no active policy", Message = "พบลูกค้าที่ใช้เลขบัตรประชาชนดังกล่าว แต่ไม่มีกรมธรรม์ที่ active อยู่ หรือ กรมธรรม์ถูกยกเลิก/หมดอายุ ไปเกิน 1 ปี แล้วทั้งหมด " });
            sj.Add(new ResponseModel() { Code = 436, Name = "NameOrLastName not match", Message = "พบเลขบัตรประชาชนนี้ในฐานข้อมูลแต่ ชื่อ/สกุล ภาษาไทย หรือ ภาษาอังกฤษ ไม่ตรงกัน " });
            sj.Add(new ResponseModel() { Code = 437, Name = "Mobile4digit not match", Message = "พบเลขบัตรประชาชนนี้ในฐานข้อมูลแต่เลข 4 หลักสุดท้ายของเบอร์โทรศัพท์มือถือที่แจ้งไว้ไม่ตรงกัน " });
            sj.Add(new ResponseModel() { Code = 438, Name = "NameOrLastName not found", Message = "ใช้ในการสืบค้นจากเจ้าหน้าที่ จากคปภ. กรณีบริการทายาทผู้จากไป หรือ ภัยรายใหญ่ หรือ ภาระกิจคปภ. เท่านั้น  กรณี ชื่อ หรือ สกุล ที่ส่งไปไม่พบกรมธรรม์ในฐานข้อมูลของบริษัท ให้ตอบกลับด้วย Code นี้ " });
            sj.Add(new ResponseModel() { Code = 439, Name = "LicensePlate Or Province not found", Message = "ใช้ในการสืบค้นจากเจ้าหน้าที่ จากคปภ. กรณีบริการทายาทผู้จากไป หรือ ภัยรายใหญ่ หรือ ภาระกิจคปภ. เท่านั้น  กรณี เลขทะเบียนรถ + รหัสจังหวัด ที่ส่งไปไม่พบกรมธรรม์ในฐานข้อมูลของบริษัท ให้ตอบกลับด้วย Code นี้ " });
            sj.Add(new ResponseModel() { Code = 440, Name = "AssetName not found", Message = "ใช้ในการสืบค้นจากเจ้าหน้าที่ จากคปภ. กรณีบริการทายาทผู้จากไป หรือ ภัยรายใหญ่ หรือ ภาระกิจคปภ. เท่านั้น  กรณี ชื่อทรัพย์สิน หรือ อาคาร ที่ส่งไปไม่พบกรมธรรม์ในฐานข้อมูลของบริษัท ให้ตอบกลับด้วย Code นี้ " });
            sj.Add(new ResponseModel() { Code = 500, Name = "Internal Server Error", Message = "เมื่อพบปัญหาที่ Server เช่น ดึงข้อมูลไม่ได้, ฐานข้อมูลมีปัญหา, ฯลฯ " });
            sj.Add(new ResponseModel() { Code = 503, Name = "Service Unavailable", Message = "เครื่อง server ไม่สามารถให้บริการได้ หรือ งดให้บริการอยู่ (เช่น อยู่ระหว่างการ maintenance) หรือ ปิดระบบให้บริการในช่วงวันหยุดยาว " });
            // The drop runs first so that running Seeding again does not duplicate entries. A
            // failed drop is swallowed, and its false result is ignored here, so the insert still
            // goes ahead and can then add to an existing set.
            DropCollection();
            con.InsertMany(sj);
            // An ascending index on Code speeds up Get(int), Update and Remove. It is not unique,
            // so it does not stop duplicate codes.
            var indexModel = new CreateIndexModel<ResponseModel>(Builders<ResponseModel>.IndexKeys.Ascending(x => x.Code));
            con.Indexes.CreateOne(indexModel);
            return true;
        }
        public List<ResponseModel> Get()
        {
            // The always-true filter matches every document, and ToList loads all of them into
            // memory at once.
            return con.Find(x => true).ToList();
        }
        public ResponseModel Get(int code)
        {
            // FirstOrDefault returns null when no entry has that code. If duplicates exist, it
            // returns whichever one the server yields first.
            return con.Find(x => x.Code == code).FirstOrDefault();
        }
        public ResponseModel Create(ResponseModel policy)
        {
            // The same instance that was passed in is returned once the insert succeeds. A
            // duplicate Code is not rejected.
            con.InsertOne(policy);
            return policy;
        }
        public Boolean DropCollection()
        {
            // Dropping a collection that is absent, or any other failure, is caught and reported
            // as false rather than thrown.
            try
            {
                database.DropCollection(CollectionName);
                return true;
            }
            catch (Exception)
            {

                return false;
            }
        }
        public List<ResponseModel> ManyCreate(List<ResponseModel> policy)
        {
            if (database.GetCollection<ResponseModel>(CollectionName) != null)
            {
                // Inserts the whole list in one call. Entries whose codes already exist are added
                // again rather than merged.
                con.InsertMany(policy);
                // Asking the server to create an index identical to an existing one has no effect,
                // so calling this on every batch is harmless.
                var indexModel = new CreateIndexModel<ResponseModel>(Builders<ResponseModel>.IndexKeys.Ascending(x => x.Code));
                con.Indexes.CreateOne(indexModel);
            }
            return policy;

        }
        public void Update(int id, ResponseModel code)
        {
            // Replaces the whole document for the first entry whose Code equals id. When none
            // matches, nothing is written, since no upsert is requested. If code.Code differs from
            // id, the stored entry takes the new code.
            con.ReplaceOne(x => x.Code == id, code);
        }

        /// <summary>
        /// Deletes at most one entry with the given model's Code. A null argument throws when its
        /// Code is read.
        /// </summary>
        public void Remove(ResponseModel polID) =>
            con.DeleteOne(x => x.Code == polID.Code);

        /// <summary>
        /// Deletes at most one entry with this code, so one call leaves any duplicates in place.
        /// </summary>
        public void Remove(int code) =>
            con.DeleteOne(x => x.Code == code);
    }
}
