/*
 * Base class that gives each derived model a MongoDB ObjectId Id property.
 */
using MongoDB.Bson;

namespace PELVIZO.Models
{
    public class BaseModel
    {
        public ObjectId Id { get; set; }
    }
}
