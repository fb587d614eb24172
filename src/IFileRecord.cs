/*
 * Defines writing and reading of file operation records; FileRecordDAO implements it.
 */
using System.Collections.Generic;
using VALRELIO.Services.FileExchange.Model;

namespace VALRELIO.Services.FileExchange
{
    /// <summary>
    /// 文件操作记录
    /// </summary>
    public interface IFileRecord
    {
        /// <summary>
        /// packageRecord is an XML-serialized List&lt;FileRecordInfo&gt;.
        /// </summary>
        int SendPackageOperateRecord(string packageRecord);
        int RecordPackageDeleteBySender(string packageRecord);
        List<FileRecordInfo> GetPackageOperateRecord(string packageID);
        List<FileRecordInfo> GetFolderOperateRecord(string packageID, string folderID);
        List<FileRecordInfo> GetFileOperateRecord(string packageID, long fileID);
    }
}
