/*
 * Exposes file-exchange operations as ASMX web methods, passing each request to an IFilePackage or
 * IFileRecord from FileExchangeFactoty and returning an int, a long or an XML string. Every web
 * method has the same shape: get a logger, set a default result, call the factory and the backend
 * inside a try block, write a trace line with the inputs and the result, then return. Any
 * exception is logged and swallowed, so callers see a failure as 0 or an empty string, the same
 * value as "nothing done" or "nothing found". The listing and record methods build their XML by
 * hand inside a single result root, and the record methods share GetFileOperateRecordStr for the
 * inner elements.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security;
using System.Text;
using System.Web;
using System.Web.Services;
using VALRELIO.Runtime.Common;
using VALRELIO.Runtime.Common.Logging;
using VALRELIO.Services.FileExchange;
using VALRELIO.Services.FileExchange.Model;


namespace VALRELIO.Services.FileExchange
{
    /// <summary>
    ///文件交换的文件包 
    ///包括文件包 文件夹以及文件
    /// </summary>
    [WebService(Namespace = "http://www.vendor.example/valrelio/services/fileexchange/webservices")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class FilePackageService : System.Web.Services.WebService
    {

        #region 发送包和删除包

        /// <summary>
        /// 上传者发送文件包后，（删除/重置/追加）文件包目标
        /// </summary>
        /// <param name="type">0 删除 1 追加 2 重置(同重新发送一个包)</param>
        /// <param name="targetID">targetID</param>
        /// <param name="newTargetID">0 删除不能带 1 追加 2 重置需要带</param>
        /// <param name="packageID">packageID</param>
        /// <param name="platID">platID</param>
        /// <param name="orgID">orgID</param>
        /// <param name="orgType">orgType</param>
        /// <param name="orgName">orgName</param>
        /// <param name="isTrustPlat">isTrustPlat</param>
        /// <param name="isTrustPlatNotified">isTrustPlatNotified</param>
        /// <param name="dispOrder">dispOrder</param>
        /// <returns>成功操作数量</returns>
        [WebMethod(Description = "上传者发送文件包后，（删除/重置/追加）文件包目标")]
        public int ResetOrDeleteTargetUsersBySender(int type, string targetID,string  newTargetID, string packageID, string platID, long orgID, int orgType, string orgName, bool isTrustPlat, bool isTrustPlatNotified, int dispOrder)
        {
            // The logger is obtained before the try block so the catch branch can use it; if this
            // lookup itself throws, the exception reaches the web service caller instead of being
            // swallowed.
            IGTPLog log = VALRELIOLogManager.GetLogger(typeof(FilePackageService));
            // Stays 0 unless the backend call returns normally, so an exception anywhere in the
            // try block returns 0 to the caller.
            int ret = 0;
            try
            {
                // The target object describes the new or appended target, while the existing
                // target is passed separately as targetID; for a delete (type 0) the parameter doc
                // says newTargetID is not supplied.
                FilePackageTargetInfo targetInfo = new FilePackageTargetInfo();
                targetInfo.DispOrder = dispOrder;
                targetInfo.IsTrustPlat = isTrustPlat;
                targetInfo.IsTrustPlatNotified=isTrustPlatNotified;
                targetInfo.OrgID=orgID;
                targetInfo.OrgName = orgName;
                targetInfo.OrgType = orgType;
                targetInfo.PackageID = packageID;
                targetInfo.PlatID = platID;
                // newTargetID, not targetID, goes into the object: the backend gets the old target
                // as an argument and the replacement or addition inside targetInfo.
                targetInfo.TargetID = newTargetID;
                           
                // The backend is taken from the factory on every request; the service class holds
                // no fields and keeps nothing between calls.
                IFilePackage target = FileExchangeFactoty.GetFilePackage();
                // type chooses the action (0 delete, 1 append, 2 reset, per the parameter doc),
                // and the backend's count is returned unchanged.
                ret = target.ResetOrDeleteTargetUsersBySender(type,targetID,targetInfo);

                // The trace is written only after the backend returns, so a failed call leaves
                // just the exception log and no record of its parameters.
                log.WriteTraceLog(LogLevel.Message, m => m("文件交换服务   上传者发送文件包后，（删除/重置/追加）文件包目标)：type={0},targetID={1},newTargetID={2},packageID={3},platID={4},orgID={5},orgType={6},orgName={7},isTrustPlat={8},isTrustPlatNotified={9},dispOrder={10},ret={11}",
                                                            type, targetID,newTargetID, packageID, platID, orgID, orgType, orgName, isTrustPlat, isTrustPlatNotified, dispOrder,ret));

            }
            catch (Exception ex)
            {
                // The exception is swallowed, so the caller gets 0 and cannot tell a failure from
                // a call that changed nothing.
                log.WriteExceptionLog(ex, "文件交换服务，上传者发送文件包后，（删除/重置/追加）文件包目标) exception");
            }
            return ret;
        }

        /// <summary>
        /// 上传者发送文件包后，（删除/追加）文件包目标接收人员
        /// </summary>
        /// <param name="type">0删除 1追加</param>
        /// <param name="targetID">targetID</param>
        /// <param name="packageID">packageID</param>
        /// <param name="usersID">usersID</param>
        /// <param name="usersName">usersName</param>
        /// <param name="changeUserID">操作人ID</param>
        /// <returns>返回处理数量</returns>
        [WebMethod(Description = " 上传者发送文件包后，（删除/追加）文件包目标接收人员")]
        public int ModifyTargetUsersBySender(int type, string targetID, string packageID, string usersID, string usersName, string changeUserID)
        {
            IGTPLog log = VALRELIOLogManager.GetLogger(typeof(FilePackageService));
            int ret = 0;
            try
            {
                IFilePackage target = FileExchangeFactoty.GetFilePackage();
                // All arguments pass through unchanged. usersID and usersName are single strings,
                // so the backend decides how several users are packed into them; type 0 removes
                // recipients and 1 adds them, per the parameter doc.
                ret = target.ModifyTargetUsersBySender(type, targetID, packageID, usersID, usersName, changeUserID);

                log.WriteTraceLog(LogLevel.Message, m => m("文件交换服务   上传者发送文件包后，（删除/追加）文件包目标接收人员)：type={0},targetID={1},packageID={2},usersID={3},usersName={4},changeUserID={5},ret={6}",
                                                            type, targetID, packageID, usersID, usersName, changeUserID, ret));

            }
            catch (Exception ex)
            {
                // As in the other int-returning methods, a failure becomes a return value of 0.
                log.WriteExceptionLog(ex, "文件交换服务，上传者发送文件包后，（删除/追加）文件包目标接收人员) exception");
            }
            return ret;
        }

        /// <summary>
        /// 文件上传完毕构造文件包内容远程存入数据库
        /// </summary>
        /// <param name="packageInfoXml">packageInfoXml</param>
        /// <returns>返回处理操作数量</returns>
        [WebMethod(Description = "文件上传完毕构造文件包内容远程存入数据库")]
        public int SendoutPackage(string packageInfoXml)
        {
            IGTPLog log = VALRELIOLogManager.GetLogger(typeof(FilePackageService));
            int ret = 0;
            try
            {
                IFilePackage target = FileExchangeFactoty.GetFilePackage();
                // Deserialization happens inside the try block, so malformed packageInfoXml ends
                // in the catch branch and returns 0 instead of a SOAP fault.
                FilePackageInfo packageInfo = Xml.XmlDeserialize<FilePackageInfo>(packageInfoXml);
                ret = target.SendoutPackage(packageInfo);

                // The whole request XML goes into the trace log, so a large package gives an
                // equally large log entry.
                log.WriteTraceLog(LogLevel.Message, m => m("文件交换服务   文件上传完毕构造文件包内容远程存入数据库：packageInfoXml={0},ret={1}",
                                                            packageInfoXml, ret));

            }
            catch (Exception ex)
            {
                log.WriteExceptionLog(ex, "文件交换服务，文件上传完毕构造文件包内容远程存入数据库 exception");
            }
            return ret;
        }

        /// <summary>
        ///发送者删除文件包
        /// </summary>
        /// <param name="packageID">packageID</param>
        /// <returns>返回处理操作数量</returns>
         [WebMethod(Description = "发送者删除文件包")]
        public int DeletePackage(string packageID)
        {
            IGTPLog log = VALRELIOLogManager.GetLogger(typeof(FilePackageService));
            int ret = 0;
            try
            {
                IFilePackage target = FileExchangeFactoty.GetFilePackage();                
                // The package ID is passed exactly as received, and the backend's count is
                // returned as it is; this method does no existence check of its own.
                ret = target.Delete(packageID);

                log.WriteTraceLog(LogLevel.Message, m => m("文件交换服务   发送者删除文件包：packageID={0},ret={1}",
                                                            packageID, ret));

            }
            catch (Exception ex)
            {
                log.WriteExceptionLog(ex, "文件交换服务，发送者删除文件包 exception");
            }
            return ret;
        }

        #endregion 发送包和删除包

        #region 列出文件交换

        /// <summary>
        ///列出所有待接收的文件包和内容
        /// </summary>
        /// <param name="appID">appID</param>
        /// <param name="targetUserID">targetUserID</param>
        /// <param name="listAllContent">是否包含包包括的所有内容 false则只包含包的描述</param>
        /// <returns>返回待接收的文件包列表xml</returns>
         [WebMethod(Description = "列出所有待接收的文件包和内容")]
        public string GetInboxPackageList(string appID, long targetUserID, bool listAllContent)
        {
            IGTPLog log = VALRELIOLogManager.GetLogger(typeof(FilePackageService));
            // Starts empty and is returned unchanged when no package is found or an exception
            // occurs, so callers get an empty string rather than an empty result element.
            StringBuilder sbPackageXml = new StringBuilder();
            try
            {
                IFilePackage target = FileExchangeFactoty.GetFilePackage();
                // The backend takes targetUserID before appID, the reverse of the order in this
                // web method's signature.
                List<FilePackageInfo> packageListInbox = target.GetInboxPackageList(targetUserID, appID, listAllContent);
                // An empty list skips the XML entirely; a null list would throw on Count and also
                // end with an empty string through the catch branch.
                if (packageListInbox.Count > 0)
                {
                    sbPackageXml.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                    sbPackageXml.Append("<result>");
                    // Each package is serialized separately and appended in the order the backend
                    // returned them, giving one fragment per package inside the result root.
                    foreach (FilePackageInfo item in packageListInbox)
                    {
                        sbPackageXml.Append(Xml.SerializeToXmlStr<FilePackageInfo>(item, true));

                    }
                    sbPackageXml.Append("</result>");
                }
                // The trace records the full XML being returned, so listings with all content
                // included can make long log entries.
                log.WriteTraceLog(LogLevel.Message, m => m("文件交换服务   列出所有待接收的文件包和内容：appID={0},targetUserID={1},listAllContent={2},ret={3}",
                                                             appID,targetUserID,listAllContent,sbPackageXml.ToString()));

            }
            catch (Exception ex)
            {
                log.WriteExceptionLog(ex, "文件交换服务，列出所有待接收的文件包和内容 exception");
            }
            return sbPackageXml.ToString();

        }

        /// <summary>
        /// 列出所有已发出的文件包和内容
        /// </summary>
        /// <param name="fromUser">指定用户</param>
        /// <param name="listAllContent">是否包含包包括的所有内容 false则只包含包的描述</param>
        /// <returns>返回已发出的文件包列表xml</returns>
        [WebMethod(Description = "列出所有已发出的文件包和内容")]
        public string GetOutboxPackageList(long fromUser, string appID, bool listAllContent)
        {
             IGTPLog log = VALRELIOLogManager.GetLogger(typeof(FilePackageService));
            StringBuilder sbPackageXml = new StringBuilder();
            try
            {
                IFilePackage target = FileExchangeFactoty.GetFilePackage();
                // Unlike the inbox call, fromUser and appID reach the backend in the same order as
                // the web method's parameters.
                List<FilePackageInfo> packageListOutbox = target.GetOutboxPackageList(fromUser, appID, listAllContent);
                // Same empty rule as the inbox listing: with no sent packages the caller gets an
                // empty string.
                if (packageListOutbox.Count > 0)
                {
                    sbPackageXml.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                    sbPackageXml.Append("<result>");
                    foreach (FilePackageInfo item in packageListOutbox)
                    {
                        sbPackageXml.Append(Xml.SerializeToXmlStr<FilePackageInfo>(item, true));

                    }
                    sbPackageXml.Append("</result>");
                }
                log.WriteTraceLog(LogLevel.Message, m => m("文件交换服务   列出所有已发出的文件包和内容：fromUser={0},appID={1},listAllContent={2},ret={3}",
                                                            fromUser, appID, listAllContent, sbPackageXml.ToString()));

            }
            catch (Exception ex)
            {
                log.WriteExceptionLog(ex, "文件交换服务，列出所有已发出的文件包和内容 exception");
            }
            return sbPackageXml.ToString();

        }


        /// <summary>
        /// 列出某个文件包的内容
        /// </summary>
        /// <param name="packageID">包ID</param>
        /// <param name="listAllContent">是否包含包包括的所有内容 false则只包含包的描述</param>
        /// <returns>文件包内容xml</returns>
        [WebMethod(Description = "列出某个文件包的内容")]
        public string GetPackageContent(string packageID, bool listAllContent)
        {
            
            IGTPLog log = VALRELIOLogManager.GetLogger(typeof(FilePackageService));
            StringBuilder sbPackageXml = new StringBuilder();
            try
            {
                IFilePackage target = FileExchangeFactoty.GetFilePackage();
                // listAllContent decides whether the backend fills in the whole package content or
                // only its description.
                FilePackageInfo packageInfo = target.GetPackageContent(packageID, listAllContent);
                 // A package object whose PackageID is null or empty counts as missing, so both
                 // cases return an empty string.
                 if (packageInfo != null && !string.IsNullOrEmpty(packageInfo.PackageID))
                    {
                        sbPackageXml.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                        // The root attribute holds the packageID the caller passed, not the one
                        // read back from packageInfo; for example, a request for "P1" gives
                        // <result packageID ="P1">.
                        sbPackageXml.Append("<result packageID =\"" + packageID + "\">");
                        sbPackageXml.Append(Xml.SerializeToXmlStr<FilePackageInfo>(packageInfo, true));                       
                        sbPackageXml.Append("</result>");
                    }
                log.WriteTraceLog(LogLevel.Message, m => m("文件交换服务   列出某个文件包的内容：packageID={0},listAllContent={1},ret={2}",
                                                            packageID,listAllContent,sbPackageXml.ToString()));

            }
            catch (Exception ex)
            {
                log.WriteExceptionLog(ex, "文件交换服务，列出某个文件包的内容 exception");
            }
            return sbPackageXml.ToString();

        }

        /// <summary>
        /// 列出某个文件包下的文件夹的内容
        /// </summary>
        /// <param name="folderID">folderID</param>
        /// <param name="listAllContent">是否包含文件夹包括的所有内容 false则只包含文件夹的描述</param>
        /// <returns>文件夹内容xml</returns>
        [WebMethod(Description = "列出某个文件包下的文件夹的内容")]
        public string GetFolderContent(string  folderID, bool listAllContent)
        {
            IGTPLog log = VALRELIOLogManager.GetLogger(typeof(FilePackageService));
            StringBuilder sbPackageXml = new StringBuilder();
            try
            {
                IFilePackage target = FileExchangeFactoty.GetFilePackage();
                // listAllContent works as in GetPackageContent but for a folder: full content or
                // only the folder's description.
                FolderInfo folderInfo = target.GetFolderContent(folderID, listAllContent);
                // A folder object with an empty FolderID counts as missing, so the caller gets an
                // empty string, the same as after an exception.
                if (folderInfo != null && !string.IsNullOrEmpty(folderInfo.FolderID))
                {
                    sbPackageXml.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                    // The root attribute repeats the requested folderID as given, just as
                    // GetPackageContent does for packages.
                    sbPackageXml.Append("<result folderID =\"" + folderID + "\">");
                    sbPackageXml.Append(Xml.SerializeToXmlStr<FolderInfo>(folderInfo, true));
                    sbPackageXml.Append("</result>");
                }
                log.WriteTraceLog(LogLevel.Message, m => m("文件交换服务   列出某个文件包下的文件夹的内容：folderID={0},listAllContent={1},ret={2}",
                                                            folderID, listAllContent, sbPackageXml.ToString()));

            }
            catch (Exception ex)
            {
                log.WriteExceptionLog(ex, "文件交换服务，列出某个文件包下的文件夹的内容 exception");
            }
            return sbPackageXml.ToString();

        }



        #endregion 列出文件交换


        #region 文件交换的文件操作记录模块

        /// <summary>
        /// 发送用户下载和删除记录到服务器
        /// </summary>
        /// <param name="packageRecord">package record 1为下载 2为删除</param>
        /// <returns>返回文件操作记录数量</returns>
        [WebMethod(Description = "发送用户下载和删除记录到服务器")]
        public int SendPackageOperateRecord(string packageRecord)
        {
            IGTPLog log = VALRELIOLogManager.GetLogger(typeof(FilePackageService));
            int ret = 0;
            try
            {
                IFileRecord target = FileExchangeFactoty.GetFileRecord();
                // packageRecord is passed on as a raw string; the parameter doc gives 1 for a
                // download and 2 for a delete, and IFileRecord does the parsing.
                ret = target.SendPackageOperateRecord(packageRecord);

                log.WriteTraceLog(LogLevel.Message, m => m("文件交换服务   发送用户下载和删除记录到服务器：packageRecord={0},ret={1}",
                                                            packageRecord, ret));

            }
            catch (Exception ex)
            {
                log.WriteExceptionLog(ex, "文件交换服务，发送用户下载和删除记录到服务器 exception");
            }
            return ret;
        }

        /// <summary>
        /// 上传者删除文件包记录发送到服务器
        /// </summary>
        /// <param name="packageRecord">PACKAGE RECORD ID 3为上传者删除文件包记录</param>
        /// <returns>返回文件操作记录数量</returns>
        [WebMethod(Description = "上传者删除文件包记录发送到服务器")]
        public int SendRecordPackageDeleteBySender(string packageRecord)
        {
            IGTPLog log = VALRELIOLogManager.GetLogger(typeof(FilePackageService));
            int ret = 0;
            try
            {
                IFileRecord target = FileExchangeFactoty.GetFileRecord();                
                // The web method name differs from the backend's: this call goes to
                // RecordPackageDeleteBySender, whose record, per the parameter doc, is of type 3.
                ret = target.RecordPackageDeleteBySender(packageRecord);

                log.WriteTraceLog(LogLevel.Message, m => m("文件交换服务   上传者删除文件包记录发送到服务器：packageRecord={0},ret={1}",
                                                            packageRecord, ret));

            }
            catch (Exception ex)
            {
                log.WriteExceptionLog(ex, "文件交换服务，上传者删除文件包记录发送到服务器 exception");
            }
            return ret;
        }

      #region 文件交换记录

        /// <summary>
        /// Public but without WebMethod, so ASMX does not publish it as an operation; it builds the
        /// inner record elements for the three record listings below. Each record gets shared
        /// attributes for time, object type, operator, operation and IP, then extra attributes
        /// chosen by RecordObjectType, and the fragments are joined in list order with no root
        /// element.
        /// </summary>
        public string GetFileOperateRecordStr(List<FileRecordInfo> fileRecordList)
        {
            StringBuilder sb = new StringBuilder();
            foreach (FileRecordInfo item in fileRecordList)
            {
                // Only the names go through SecurityElement.Escape, which turns &, <, >, double
                // quotes and apostrophes into entities so a name cannot end its attribute early;
                // IDs, type, operation and IP are concatenated as they are.
                sb.Append("<record timeStamp=\"" + item.OperationTime.ToString() + "\"  recordType =\"" + item.RecordObjectType + "\"  userID=\"" + item.OperatorUserID +
                        "\"  userName=\"" + SecurityElement.Escape(item.OperatorUserName) + "\"  oprate=\"" + item.OperationType + "\"  ip=\"" + item.CustomUploadIP + "\"");
                // RecordObjectType 1 adds the package ID and name, 2 the folder ID and name, 3 the
                // file ID and name, and each of these branches closes the start tag with " >".
                // Example: type 2, folder "F1", name "A&B" gives ... folderID="F1"   folderName
                // ="A&amp;B" ></record>.
                if (item.RecordObjectType == 1)
                {
                    sb.Append("  packageID=\"" + item.PackageID + "\"   packageName =\"" + SecurityElement.Escape(item.PackageName) + "\" >");

                }
                else if (item.RecordObjectType == 2)
                {
                    sb.Append("  folderID=\"" + item.FolderID + "\"   folderName =\"" + SecurityElement.Escape(item.FolderName) + "\" >");
                }
                else if (item.RecordObjectType == 3)
                {
                    sb.Append("  fileID=\"" + item.FileID + "\"   fileName =\"" + SecurityElement.Escape(item.FileName) + "\" >");
                }
                // The end tag follows the start tag directly, so every record is an element with
                // only attributes and no child content.
                sb.Append("</record>");
            }
            return sb.ToString();
        }
        /// <summary>
        /// 列出某个文件的所有下载和删除记录
        /// </summary>
        /// <param name="packageID">package id</param>
        /// <param name="fileID">file id</param>
        /// <returns>返回xml 文件操作记录</returns>
        [WebMethod(Description = "列出某个文件的所有下载和删除记录")]
        public string GetFileOperateRecord(string packageID, long fileID)
        {
            IGTPLog log = VALRELIOLogManager.GetLogger(typeof(FilePackageService));
            StringBuilder sbPackageXml = new StringBuilder();
            try
            {
                IFileRecord target = FileExchangeFactoty.GetFileRecord();
                // If there are no records the caller gets an empty string, not an empty result
                // root.
                List<FileRecordInfo> packageRecordList = target.GetFileOperateRecord(packageID, fileID);
                if (packageRecordList.Count > 0)
                {
                    sbPackageXml.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                    // fileID is a long and is written in decimal form, for example 42 gives
                    // fileID="42"; packageID is written as passed.
                    sbPackageXml.Append("<result packageID=\"" + packageID + "\" fileID=\"" + fileID + "\">");
                    // Using the shared builder gives all three record listings identical record
                    // elements under roots that differ only in their attributes.
                    sbPackageXml.Append(GetFileOperateRecordStr(packageRecordList));
                    sbPackageXml.Append("</result>");
                }
                log.WriteTraceLog(LogLevel.Message, m => m("文件交换服务   列出某个文件的所有下载和删除记录：packageID={0},fileID={1},ret={2}",
                                                            packageID, fileID, sbPackageXml.ToString()));

            }
            catch (Exception ex)
            {
                log.WriteExceptionLog(ex, "文件交换服务，列出某个文件的所有下载和删除记录 exception");
            }
            return sbPackageXml.ToString();
        }

        /// <summary>
        /// 获取某个文件夹的所有下载和删除记录
        /// </summary>
        /// <param name="packageID">package id</param>
        /// <param name="folderID">folder id</param>
        /// <returns>返回xml文件操作记录</returns>
        [WebMethod(Description = "获取某个文件夹的所有下载和删除记录")]
        public string GetFolderOperateRecord(string packageID, string folderID)
        {
            IGTPLog log = VALRELIOLogManager.GetLogger(typeof(FilePackageService));
            StringBuilder sbPackageXml = new StringBuilder();
            try
            {
                IFileRecord target = FileExchangeFactoty.GetFileRecord();
                // The backend filters by both packageID and folderID, and both appear on the
                // result root below.
                List<FileRecordInfo> packageRecordList = target.GetFolderOperateRecord(packageID, folderID);
                if (packageRecordList.Count > 0)
                {
                    sbPackageXml.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                    sbPackageXml.Append("<result packageID=\"" + packageID + "\" folderID=\"" + folderID + "\">");
                    // The same record format as the file listing; only the root attributes change.
                    sbPackageXml.Append(GetFileOperateRecordStr(packageRecordList));
                    sbPackageXml.Append("</result>");
                }
                log.WriteTraceLog(LogLevel.Message, m => m("文件交换服务   获取某个文件夹的所有下载和删除记录：packageID={0},folderID={1},ret={2}",
                                                            packageID, folderID, sbPackageXml.ToString()));

            }
            catch (Exception ex)
            {
                log.WriteExceptionLog(ex, "文件交换服务，获取某个文件夹的所有下载和删除记录 exception");
            }
            return sbPackageXml.ToString();
        }

        /// <summary>
        /// 获取某个文件包的所有下载和删除记录
        /// </summary>
        /// <param name="packageID">package id</param>
        /// <returns>返回xml文件操作记录</returns>
        [WebMethod(Description = "获取某个文件包的所有下载和删除记录")]
        public string GetPackageOperateRecord(string packageID)
        {
            IGTPLog log = VALRELIOLogManager.GetLogger(typeof(FilePackageService));
            StringBuilder sbPackageXml = new StringBuilder();
            try
            {
                IFileRecord target = FileExchangeFactoty.GetFileRecord();
                // Only the package ID is used here, so the root carries a single packageID
                // attribute.
                List<FileRecordInfo> packageRecordList = target.GetPackageOperateRecord(packageID);
                if (packageRecordList.Count > 0)
                {
                    sbPackageXml.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                    sbPackageXml.Append("<result packageID=\"" + packageID  + "\">");
                    // Records are appended in the order the backend returned them; nothing is
                    // sorted here.
                    sbPackageXml.Append(GetFileOperateRecordStr(packageRecordList));
                    sbPackageXml.Append("</result>");
                }
                log.WriteTraceLog(LogLevel.Message, m => m("文件交换服务   获取某个文件包的所有下载和删除记录：packageID={0},ret={1}",
                                                            packageID, sbPackageXml.ToString()));

            }
            catch (Exception ex)
            {
                log.WriteExceptionLog(ex, "文件交换服务，获取某个文件包的所有下载和删除记录 exception");
            }
            return sbPackageXml.ToString();
        }

      #endregion 文件交换记录

        #endregion 文件交换的文件操作记录模块

        #region 文件交换统计


        /// <summary>
        /// 获取用户发送所有的文件大小
        /// </summary>
        /// <param name="userID">user id</param>
        /// <returns>返回文件大小</returns>
        [WebMethod(Description = "获取用户发送所有的文件大小")]
         public long GetUserAllSentoutFilesTotalSize(long userID)
        {
            IGTPLog log = VALRELIOLogManager.GetLogger(typeof(FilePackageService));
            // Returns 0 on failure, the same value as for a user with no sent files.
            long ret = 0;
            try
            {
                IFilePackage target = FileExchangeFactoty.GetFilePackage();                
                // The total is passed back unchanged, with no unit conversion or rounding here.
                ret = target.GetUserAllSentoutFilesTotalSize(userID);

                log.WriteTraceLog(LogLevel.Message, m => m("文件交换服务   获取用户发送所有的文件大小：userID={0},ret={1}",
                                                            userID, ret));

            }
            catch (Exception ex)
            {
                log.WriteExceptionLog(ex, "文件交换服务，获取用户发送所有的文件大小 exception");
            }
            return ret;
        }

        /// <summary>
        /// 获取用户个人文件存储大小
        /// </summary>
        /// <param name="userID">user id</param>
        /// <returns>返回文件大小</returns>
        [WebMethod(Description = "获取用户个人文件存储大小")]
        public long GetUserAllCustomFilesTotalSize(long userID)
        {
            IGTPLog log = VALRELIOLogManager.GetLogger(typeof(FilePackageService));
            // As with the sent-files total, a swallowed exception and an empty store both produce
            // 0.
            long ret = 0;
            try
            {
                IFilePackage target = FileExchangeFactoty.GetFilePackage();
                // The backend's figure is returned as it is; this method only adds logging and
                // exception handling.
                ret = target.GetUserAllCustomFilesTotalSize(userID);

                log.WriteTraceLog(LogLevel.Message, m => m("文件交换服务   获取用户个人文件存储大小：userID={0},ret={1}",
                                                            userID, ret));

            }
            catch (Exception ex)
            {
                log.WriteExceptionLog(ex, "文件交换服务，获取用户个人文件存储大小 exception");
            }
            return ret;
        }
        #endregion 文件交换统计


    }
}
