/*
 * Holds one file as stored in FilePackageFile; FileSize is summed for the per-user totals.
 */
namespace VALRELIO.Services.FileExchange.Model
{
    /// <summary>
    /// 文件包或文件夹下的文件
    /// </summary>
    public class FileInfo
    {
        public long FileID { get; set; }
        public string FileName { get; set; }
        public long FileSize { get; set; }
    }
}
