/*
 * Is one FileRecord row; RecordPackageDeleteBySender overwrites OperationType with 3. FileID is a
 * non-nullable long, so it is stored as 0 unless set.
 */
using System;

namespace VALRELIO.Services.FileExchange.Model
{
    /// <summary>
    /// 文件操作记录：OperationType 1下载 2删除 3上传者删除文件包；RecordObjectType 1文件包 2文件夹 3文件
    /// </summary>
    public class FileRecordInfo
    {
        /// <summary>
        /// The main sort key when records are read back.
        /// </summary>
        public DateTime OperationTime { get; set; }
        public int RecordObjectType { get; set; }
        public long OperatorUserID { get; set; }
        public string OperatorUserName { get; set; }
        public int OperationType { get; set; }
        public string CustomUploadIP { get; set; }
        public string PackageID { get; set; }
        public string PackageName { get; set; }
        public string FolderID { get; set; }
        public string FolderName { get; set; }
        public long FileID { get; set; }
        public string FileName { get; set; }
    }
}
