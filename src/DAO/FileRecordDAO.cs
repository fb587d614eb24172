/*
 * Stores and reads file operation records. Both write methods take an XML-serialized
 * List<FileRecordInfo>, turn it into objects with Xml.XmlDeserialize and pass the list to Store.
 * Store inserts each item on one connection and returns the number of rows inserted. The three
 * readers share GetRecords, which always filters by package and adds one condition on object type
 * and, for folders and files, on the ID.
 */
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using VALRELIO.Runtime.Common;
using VALRELIO.Services.FileExchange.Model;

namespace VALRELIO.Services.FileExchange.DAO
{
    /// <summary>
    /// 文件操作记录数据访问
    /// </summary>
    public class FileRecordDAO : IFileRecord
    {
        public int SendPackageOperateRecord(string packageRecord)
        {
            return Store(Xml.XmlDeserialize<List<FileRecordInfo>>(packageRecord));
        }

        public int RecordPackageDeleteBySender(string packageRecord)
        {
            List<FileRecordInfo> records = Xml.XmlDeserialize<List<FileRecordInfo>>(packageRecord);
            // Every record is stored with OperationType 3, whatever value the XML carried.
            records.ForEach(item => item.OperationType = 3);
            return Store(records);
        }

        public List<FileRecordInfo> GetPackageOperateRecord(string packageID)
        {
            return GetRecords("RecordObjectType = 1", packageID);
        }

        public List<FileRecordInfo> GetFolderOperateRecord(string packageID, string folderID)
        {
            return GetRecords("RecordObjectType = 2 AND FolderID = ?", packageID, folderID);
        }

        public List<FileRecordInfo> GetFileOperateRecord(string packageID, long fileID)
        {
            return GetRecords("RecordObjectType = 3 AND FileID = ?", packageID, fileID);
        }

        /// <summary>
        /// An empty list writes nothing and returns 0.
        /// </summary>
        private static int Store(List<FileRecordInfo> records)
        {
            using (SqliteConnection conn = SqliteHelper.Open())
            {
                int ret = 0;
                foreach (FileRecordInfo item in records)
                {
                    ret += SqliteHelper.Execute(conn, "INSERT INTO FileRecord (OperationTime, RecordObjectType, OperatorUserID, OperatorUserName, OperationType, CustomUploadIP, " +
                                                "PackageID, PackageName, FolderID, FolderName, FileID, FileName) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                                                item.OperationTime, item.RecordObjectType, item.OperatorUserID, item.OperatorUserName, item.OperationType, item.CustomUploadIP,
                                                item.PackageID, item.PackageName, item.FolderID, item.FolderName, item.FileID, item.FileName);
                }
                return ret;
            }
        }

        /// <summary>
        /// condition is appended after "PackageID = ?", so values must start with packageID,
        /// followed by the condition's own parameters in order. For example, GetFolderOperateRecord
        /// passes (packageID, folderID). RecordID orders records that share an OperationTime.
        /// </summary>
        private static List<FileRecordInfo> GetRecords(string condition, params object[] values)
        {
            using (SqliteConnection conn = SqliteHelper.Open())
            {
                // Convert throws on a NULL in OperationTime, RecordObjectType, OperatorUserID,
                // OperationType or FileID.
                return SqliteHelper.Query(conn, "SELECT * FROM FileRecord WHERE PackageID = ? AND " + condition + " ORDER BY OperationTime, RecordID", r => new FileRecordInfo
                {
                    OperationTime = Convert.ToDateTime(r["OperationTime"]),
                    RecordObjectType = Convert.ToInt32(r["RecordObjectType"]),
                    OperatorUserID = Convert.ToInt64(r["OperatorUserID"]),
                    OperatorUserName = r["OperatorUserName"] as string,
                    OperationType = Convert.ToInt32(r["OperationType"]),
                    CustomUploadIP = r["CustomUploadIP"] as string,
                    PackageID = r["PackageID"] as string,
                    PackageName = r["PackageName"] as string,
                    FolderID = r["FolderID"] as string,
                    FolderName = r["FolderName"] as string,
                    FileID = Convert.ToInt64(r["FileID"]),
                    FileName = r["FileName"] as string
                }, values);
            }
        }
    }
}
