/*
 * Three plain types. FileChangeEventArgs carries a changed file's name and full path. FileObject
 * groups a file's name parts with its source, in-progress, error and complete paths. ResponseModel
 * is a MongoDB-keyed result with code, name, message and data.
 */
namespace PELVIZO.Models
{
    public class FileChangeEventArgs
    {
        public FileChangeEventArgs(string fileName, string fullPath)
        {
            this.FileName = fileName;
            this.FullPath = fullPath;
        }
        public string FileName { get; set; }
        public string FullPath { get; set; }
        /// <summary>
        /// The constructor does not set this, so it is 0 until assigned.
        /// </summary>
        public double TimeBetweenUpdates { get; set; }
    }
    /// <summary>
    /// This class only holds values; nothing here builds the paths from each other or checks that
    /// they exist.
    /// </summary>
    public class FileObject
    {
        public string FileType { get; set; }
        public string FileOption { get; set; }
        public string FileName { get; set; }
        public string FileSourcePath { get; set; }
        public string FileInpregressPath { get; set; }
        public string FileErrorPath { get; set; }
        public string FileCompletePath { get; set; }
        public string FileExtension { get; set; }
        public string FileDateCode { get; set; }
    }
    public class ResponseModel : BaseModel
    {

        /// <summary>
        /// Leaves Code at 0 and all strings null.
        /// </summary>
        public ResponseModel()
        {

        }
        /// <summary>
        /// Sets only Code and Data; Name and Message stay null.
        /// </summary>
        public ResponseModel(int code, string data)
        {
            this.Code = code;
            this.Data = data;
        }
        public int Code { get; set; }
        public string Name { get; set; }
        public string Message { get; set; }
        public string Data { get; set; }
    }
}
