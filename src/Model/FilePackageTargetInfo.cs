/*
 * Is one FilePackageTarget row. UsersID and UsersName are not columns of that row: SendoutPackage
 * splits them into FilePackageTargetUser rows, and reads join them back in rowid order.
 */
namespace VALRELIO.Services.FileExchange.Model
{
    /// <summary>
    /// 文件包目标，UsersID和UsersName为逗号分隔、顺序一致的接收人员
    /// </summary>
    public class FilePackageTargetInfo
    {
        public string TargetID { get; set; }
        public string PackageID { get; set; }
        public string PlatID { get; set; }
        public long OrgID { get; set; }
        public int OrgType { get; set; }
        public string OrgName { get; set; }
        public bool IsTrustPlat { get; set; }
        public bool IsTrustPlatNotified { get; set; }
        public int DispOrder { get; set; }
        public string UsersID { get; set; }
        public string UsersName { get; set; }
    }
}
