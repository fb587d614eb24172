/*
 * Describes a package both when sent and when read back. Targets, Folders and Files stay null
 * unless listAllContent is set, and SendoutPackage treats a null list as empty.
 */
using System.Collections.Generic;

namespace VALRELIO.Services.FileExchange.Model
{
    /// <summary>
    /// 文件包
    /// </summary>
    public class FilePackageInfo
    {
        public string PackageID { get; set; }
        public string PackageName { get; set; }
        public string AppID { get; set; }
        public long FromUserID { get; set; }
        public List<FilePackageTargetInfo> Targets { get; set; }
        public List<FolderInfo> Folders { get; set; }
        public List<FileInfo> Files { get; set; }
    }
}
