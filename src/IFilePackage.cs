/*
 * Defines package storage: sending, deleting, editing targets, listing inbox and outbox, reading
 * content, and totaling file sizes. FileExchangeFactoty.GetFilePackage supplies FilePackageDAO as
 * the implementation.
 */
using System.Collections.Generic;
using VALRELIO.Services.FileExchange.Model;

namespace VALRELIO.Services.FileExchange
{
    /// <summary>
    /// 文件包的发送、目标、列表、内容与统计
    /// </summary>
    public interface IFilePackage
    {
        int SendoutPackage(FilePackageInfo packageInfo);
        int Delete(string packageID);
        /// <summary>
        /// In FilePackageDAO, type 0 deletes the target, 1 adds targetInfo, and 2 does both.
        /// </summary>
        int ResetOrDeleteTargetUsersBySender(int type, string targetID, FilePackageTargetInfo targetInfo);
        int ModifyTargetUsersBySender(int type, string targetID, string packageID, string usersID, string usersName, string changeUserID);
        /// <summary>
        /// With listAllContent false, only the package row fields are filled.
        /// </summary>
        List<FilePackageInfo> GetInboxPackageList(long targetUserID, string appID, bool listAllContent);
        List<FilePackageInfo> GetOutboxPackageList(long fromUser, string appID, bool listAllContent);
        FilePackageInfo GetPackageContent(string packageID, bool listAllContent);
        FolderInfo GetFolderContent(string folderID, bool listAllContent);
        long GetUserAllSentoutFilesTotalSize(long userID);
        long GetUserAllCustomFilesTotalSize(long userID);
    }
}
