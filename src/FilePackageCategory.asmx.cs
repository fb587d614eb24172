/*
 * ASP.NET web service (ASMX) for managing custom categories of application file packages. It can
 * add, modify and delete categories, return an application's categories as XML, move a package to
 * another category, remove a package from a category, and list a category's packages as XML.
 * Adding calls the static FilePackageCategory.AddAppPackageCategory; every other method gets an
 * IFilePackageCategory from FileExchangeFactoty and makes one call on it. Each method then writes
 * a debug trace of its inputs and result. Exceptions raised inside a method's try block are logged
 * and swallowed, so the caller gets 0 or whatever text was built before the failure. No state is
 * kept between calls, because each call creates its own logger and data object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using VALRELIO.Services.FileExchange;
using VALRELIO.Services.FileExchange.Bll;
using VALRELIO.Services.FileExchange.Model;
using VALRELIO.Runtime.Common;
using VALRELIO.Runtime.Common.Logging;
using VALRELIO.Services.FileExchange.DAO;

namespace VALRELIO.Services.FileExchange
{
    /// <summary>
    /// 文件交换服务ASP.NET WEB 服务。
    /// 提供应用文件包自定义分类管理
    /// </summary>
    [WebService(Namespace = "http://www.vendor.example/valrelio/services/fileexchange/webservices")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class FilePackageCategoryService : System.Web.Services.WebService
    {
        /// <summary>
        /// 添加应用文件包自定义分类
        /// </summary>
        /// <param name="appID">所属应用</param>
        /// <param name="userID">用户ID</param>
        /// <param name="flag1">自定义信息1</param>
        /// <param name="flag2">自定义信息2</param>
        /// <param name="flag3">自定义信息3</param>
        /// <param name="categoryID">分类ID</param>
        /// <param name="categoryName">分类名称</param>
        /// <param name="cateporyDesc">自定义分类描述</param>
        /// <param name="parentCategoryID">父级ID</param>
        /// <param name="dispOrder">显示顺序</param>
        /// <returns>添加结果</returns>
        [WebMethod(Description = "添加应用文件包自定义分类")]
        public int AddAppPackageCategory(string appID,
                                    long userID,
                                    string flag1,
                                    string flag2,
                                    string flag3,
                                    string categoryID,
                                    string categoryName,
                                    string cateporyDesc,
                                    string parentCategoryID,
                                    int dispOrder)
        {
            // The logger is fetched on every call rather than kept in a field, so the service
            // holds no shared state between requests.
            IGTPLog log = VALRELIOLogManager.GetLogger(typeof(FilePackageCategoryService));
            // Stays 0 if the call below throws, so callers cannot tell an exception from a 0
            // returned by the category operation itself.
            int ret = 0;

            try
            {
                // Unlike the other web methods, this one calls the static
                // FilePackageCategory.AddAppPackageCategory instead of an object from
                // FileExchangeFactoty, and passes every argument through unchanged.
                ret = FilePackageCategory.AddAppPackageCategory(appID,
                                                                    userID,
                                                                    flag1,
                                                                    flag2,
                                                                    flag3,
                                                                    categoryID,
                                                                    categoryName,
                                                                    cateporyDesc,
                                                                    parentCategoryID,
                                                                    dispOrder);
                // The trace runs only after the add returns, so it records the real result; if the
                // add throws, this line is skipped and only the exception log below is written.
                log.WriteTraceLog(LogLevel.Debug, m =>
                {
                    m("文件交换服务   添加应用文件包自定义分类：appID={0},userID={1},flag1={2},flag2={3},flag3={4},categoryID={5},categoryName={6},cateporyDesc={7},parentCategoryID={8},dispOrder={9},ret={10}", appID, userID, flag1, flag2, flag3, categoryID, categoryName, cateporyDesc, parentCategoryID, dispOrder, ret);
                });
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the SOAP caller gets a normal
                // response with ret still 0 rather than a fault.
                log.WriteExceptionLog(ex, "文件交换服务，添加应用文件包自定义分类 exception");
            }

            return ret;
        }

        /// <summary>
        /// 修改应用文件包自定义分类信息
        /// </summary>
        /// <param name="appID">所属应用</param>
        /// <param name="userID">用户ID</param>
        /// <param name="flag1">自定义信息1</param>
        /// <param name="flag2">自定义信息2</param>
        /// <param name="flag3">自定义信息3</param>
        /// <param name="categoryID">分类ID</param>
        /// <param name="categoryName">分类名称</param>
        /// <param name="cateporyDesc">自定义分类描述</param>
        /// <param name="parentCategoryID">父级ID</param>
        /// <param name="dispOrder">显示顺序</param>
        [WebMethod(Description = "修改应用文件包自定义分类信息")]
        public int ModifyPackageCategoryInfo(string appID,
                                    long userID,
                                    string flag1,
                                    string flag2,
                                    string flag3,
                                    string categoryID,
                                    string categoryName,
                                    string cateporyDesc,
                                    string parentCategoryID,
                                    int dispOrder)
        {
            // The logger is created outside the try block.
            IGTPLog log = VALRELIOLogManager.GetLogger(typeof(FilePackageCategoryService));
            // The factory call and the lookup on the next line are also outside the try block. An
            // exception from either one leaves the method unlogged by the catch below and reaches
            // the web service runtime.
            IFilePackageCategory o = FileExchangeFactoty.GetFilePackageCategory();
            // Loads the existing record by its GUID-style categoryID; the changed fields are
            // copied onto this object and then saved as a whole.
            FilePackageCategoryInfo categoryInfo = o.GetSingleFilePackageCategoryByGuid(categoryID);
            int retCatg = 0;
            try
            {
                // If no category matches categoryID, nothing is saved and 0 is returned, although
                // the trace below is still written.
                if (categoryInfo != null)
                {
                    // Every editable field is overwritten with the value passed in, including null
                    // strings, so a caller must send all values, not just the changed ones;
                    // categoryID only selects the record and is never changed.
                    categoryInfo.AppCustomFlag = flag1;
                    categoryInfo.AppCustomFlag2 = flag2;
                    categoryInfo.AppCustomFlag3 = flag3;
                    categoryInfo.AppID = appID;
                    categoryInfo.Desc = cateporyDesc;
                    categoryInfo.PackageCatgName = categoryName;
                    categoryInfo.ParentPackageCatgID = parentCategoryID;
                    categoryInfo.UserID = userID;
                    categoryInfo.DispOrder = dispOrder;
                    // The return value of Update becomes the method's result unchanged.
                    retCatg = o.Update(categoryInfo);
                }
                // The trace is written whether or not a matching category was found, with retCatg
                // showing 0 when none was.
                log.WriteTraceLog(LogLevel.Debug, m =>
                {
                    m("文件交换服务   修改应用文件包自定义分类信息：appID={0},userID={1},flag1={2},flag2={3},flag3={4},categoryID={5},categoryName={6},cateporyDesc={7},parentCategoryID={8},dispOrder={9},ret={10}", appID, userID, flag1, flag2, flag3, categoryID, categoryName, cateporyDesc, parentCategoryID, dispOrder, retCatg);
                });
            }
            catch (Exception ex)
            {
                log.WriteExceptionLog(ex, "文件交换服务，修改应用文件包自定义分类信息 exception");
            }
            return retCatg;
        }

        /// <summary>
        /// 删除应用文件包自定义分类
        /// </summary>
        /// <param name="categoryID">自定义分类ID</param>
        /// <returns>删除结果</returns>
        [WebMethod(Description = "删除应用文件包自定义分类")]
        public int DeleteAppPackageCategory(string categoryID)
        {
            // The factory call inside the try block means a failure to get the data object is
            // caught and logged here, unlike in ModifyPackageCategoryInfo.
            IGTPLog log = VALRELIOLogManager.GetLogger(typeof(FilePackageCategoryService));
            int retCatg = 0;
            try
            {
                IFilePackageCategory o = FileExchangeFactoty.GetFilePackageCategory();

                // A null or empty categoryID skips Delete entirely, so the method returns 0
                // without contacting the data layer.
                if (!string.IsNullOrEmpty(categoryID))
                {
                   retCatg  = o.Delete(categoryID);
                }
                log.WriteTraceLog(LogLevel.Debug, m =>
                {
                    // The trace logs the raw categoryID even when Delete was skipped, so an empty
                    // id shows up in the log with ret=0.
                    m("文件交换服务   删除应用文件包自定义分类：categoryID={0},ret={1}", categoryID,retCatg);
                });
            }
            catch (Exception ex)
            {
                log.WriteExceptionLog(ex, "文件交换服务，删除应用文件包自定义分类 exception");
            }
            return retCatg;
        }


        /// <summary>
        /// 获取自定义分类
        /// </summary>
        /// <param name="appID">所属应用</param>
        /// <param name="userID">用户ID</param>
        /// <param name="flag1">自定义信息1</param>
        /// <param name="flag2">自定义信息2</param>
        /// <param name="flag3">自定义信息3</param>
        /// <returns>自定义分类XML</returns>
        [WebMethod(Description = "获取自定义分类")]
        public string GetAppPackageCategory(string appID,
                                    long userID,
                                    string flag1,
                                    string flag2,
                                    string flag3)
        {
            IGTPLog log = VALRELIOLogManager.GetLogger(typeof(FilePackageCategoryService));
            // If anything throws before the Append, the builder stays empty and the caller gets an
            // empty string rather than an XML document.
            System.Text.StringBuilder sbPackageXml = new System.Text.StringBuilder();

            try
            {
                IFilePackageCategory o = FileExchangeFactoty.GetFilePackageCategory();
                // All five filters are passed straight through; the whole category result comes
                // back as one PackageCategory object.
                PackageCategory pagCatg = o.GetAppPackageCategoryList(appID, userID, flag1, flag2, flag3);
                // The object is serialized in a single call with the flag set to false, whereas
                // GetCategoryPackageList passes true for each package.
                sbPackageXml.Append(Xml.SerializeToXmlStr<PackageCategory>(pagCatg, false));

                log.WriteTraceLog(LogLevel.Debug, m =>
                {
                    // The full serialized XML is written into the debug trace, so large category
                    // sets produce large log entries.
                    m("文件交换服务   获取自定义分类：appID={0},userID={1},flag1={2},flag2={3},flag3={4},ret={5}", appID, userID, flag1, flag2, flag3, sbPackageXml.ToString());
                });

            }
            catch (Exception ex)
            {
                log.WriteExceptionLog(ex, "文件交换服务，获取自定义分类 exception");
            }
            return sbPackageXml.ToString();
        }

        /// <summary>
        /// 修改文件包所属的自定义分类
        /// </summary>
        /// <param name="packageID">文件包ID</param>
        /// <param name="newCategoryID">新的自定义分类ID</param>
        /// <returns>修改结果</returns>
        [WebMethod(Description = "修改文件包所属的自定义分类")]
        public int ModifyPackageCategory(string packageID, string newCategoryID)
        {
            IGTPLog log = VALRELIOLogManager.GetLogger(typeof(FilePackageCategoryService));
            int ret = 0;

            try
            {
                IFilePackageCategory o = FileExchangeFactoty.GetFilePackageCategory();
                // A direct pass-through: the data object's result is returned as is, and 0 if it
                // throws.
                ret = o.ModifyPackageCategory(packageID, newCategoryID);

                log.WriteTraceLog(LogLevel.Debug, m =>
                {
                    m("文件交换服务   修改文件包所属的自定义分类：packageID={0},newCategoryID={1},ret={2}", packageID, newCategoryID, ret);
                });
            }
            catch (Exception ex)
            {
                log.WriteExceptionLog(ex, "文件交换服务，修改文件包所属的自定义分类 exception");
            }

            return ret;
        }


        /// <summary>
        /// 在自定义分类下删除文件包
        /// </summary>
        /// <param name="packageID">文件包ID</param>
        /// <param name="categoryID">自定义分类ID</param>
        /// <returns>删除结果</returns>
        [WebMethod(Description = "在自定义分类下删除文件包")]
        public int DeletePackageFromCategory(string packageID, string categoryID)
        {
            IGTPLog log = VALRELIOLogManager.GetLogger(typeof(FilePackageCategoryService));
            int ret = 0;

            try
            {
                IFilePackageCategory o = FileExchangeFactoty.GetFilePackageCategory();
                // Both IDs are passed unchecked; any validation or not-found handling is up to
                // DeletePackageFromCategory.
                ret = o.DeletePackageFromCategory(packageID, categoryID);
                log.WriteTraceLog(LogLevel.Debug, m =>
                {
                    m("文件交换服务   在自定义分类下删除文件包：packageID={0},categoryID={1},ret={2}", packageID, categoryID, ret);
                });
            }
            catch (Exception ex)
            {
                log.WriteExceptionLog(ex, "文件交换服务，在自定义分类下删除文件包 exception");
            }

            return ret;
        }

        /// <summary>
        /// 获取自定义分类下的文件包列表
        /// </summary>
        /// <param name="categoryID">自定义分类ID</param>
        /// <param name="listAllContent">是否列出所有内容</param>
        /// <returns>文件包列表XML</returns>
        [WebMethod(Description = "获取自定义分类下的文件包列表")]
        public string GetCategoryPackageList(string categoryID, bool listAllContent)
        {
            IGTPLog log = VALRELIOLogManager.GetLogger(typeof(FilePackageCategoryService));
            System.Text.StringBuilder sbPackageXml = new System.Text.StringBuilder();

            try
            {
                IFilePackageCategory o = FileExchangeFactoty.GetFilePackageCategory();
                // If this returns null, the Count check below throws; the catch logs it and the
                // method returns an empty string.
                List<FilePackageInfo> packages = o.GetCategoryPackageList(categoryID, listAllContent);
                // An empty list also produces an empty string rather than an empty result element.
                // Callers must treat "" as no packages.
                if (packages.Count > 0)
                {
                    // The XML declaration and a single result root are written by hand, because
                    // each package is serialized on its own as a fragment.
                    sbPackageXml.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                    sbPackageXml.Append("<result>");
                    foreach (var package in packages)
                    {
                        // For two packages the output is the declaration, then result, then the
                        // two serialized FilePackageInfo fragments in list order, then the closing
                        // result tag.
                        sbPackageXml.Append(Xml.SerializeToXmlStr<FilePackageInfo>(package, true));
                    }
                    sbPackageXml.Append("</result>");
                }
                log.WriteTraceLog(LogLevel.Debug, m =>
                {
                    // The trace includes the whole built XML, or an empty string when no packages
                    // were found or the lookup failed.
                    m("文件交换服务   获取自定义分类下的文件包列表：categoryID={0},listAllContent={1},ret={2}", categoryID, listAllContent, sbPackageXml.ToString());
                });
            }
            catch (Exception ex)
            {
                log.WriteExceptionLog(ex, "文件交换服务，获取自定义分类下的文件包列表 exception");
            }

            // A string is always returned, never null, because the builder exists before the try
            // block.
            return sbPackageXml.ToString();
        }
    }
}
