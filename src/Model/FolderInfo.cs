/*
 * A recursive folder node. InsertContent writes it depth-first, storing FolderID as the
 * ParentFolderID of its children, and GetFolders rebuilds it.
 */
using System.Collections.Generic;

namespace VALRELIO.Services.FileExchange.Model
{
    /// <summary>
    /// 文件包下的文件夹
    /// </summary>
    public class FolderInfo
    {
        public string FolderID { get; set; }
        public string FolderName { get; set; }
        /// <summary>
        /// These stay null unless the folder was read with listAllContent.
        /// </summary>
        public List<FolderInfo> Folders { get; set; }
        public List<FileInfo> Files { get; set; }
    }
}
