/*
 * Sends file operation records as a serialized list and reads them back by package, folder and
 * file, checking the filter by record type, the time order and XML escaping. The names in each
 * record carry &, quotes and angle brackets, and the asserts match the escaped attribute text
 * exactly, spacing included. A separate test shows that records sent as a delete by the sender
 * come back with operation 3.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using VALRELIO.Runtime.Common;
using VALRELIO.Services.FileExchange;
using VALRELIO.Services.FileExchange.Model;
using Xunit;

namespace FileExchange.Tests
{
    public class RecordTests
    {
        private readonly FilePackageService service = new FilePackageService();
        private readonly string packageID = TestData.NewID(), folderID = TestData.NewID();

        /// <summary>
        /// Record type 1 is a package record, 2 a folder record and 3 a file record, as the queries
        /// below bear out; hour sets the time order.
        /// </summary>
        private FileRecordInfo Record(int objectType, int operationType, int hour, long fileID)
        {
            return new FileRecordInfo
            {
                OperationTime = new DateTime(2026, 12, 1, hour, 0, 0), RecordObjectType = objectType, OperatorUserID = 12, OperatorUserName = "Bob & Ann",
                OperationType = operationType, CustomUploadIP = "127.0.0.1", PackageID = packageID, PackageName = "R&D \"plans\"",
                FolderID = folderID, FolderName = "<docs>", FileID = fileID, FileName = "file" + fileID
            };
        }

        private static string Send(params FileRecordInfo[] records)
        {
            // Passing false keeps the XML declaration in the sent text.
            return Xml.SerializeToXmlStr(new List<FileRecordInfo>(records), false);
        }

        [Fact]
        public void RecordsComeBackByPackageFolderAndFileOldestFirst()
        {
            // Package records go in as operation 2 at 10:00, then operation 1 at 9:00, so the
            // order read back shows sorting by time, not by arrival.
            Assert.Equal(5, service.SendPackageOperateRecord(Send(Record(1, 2, 10, 0), Record(1, 1, 9, 0), Record(2, 1, 11, 0), Record(3, 1, 12, 1), Record(3, 2, 13, 2))));

            string package = service.GetPackageOperateRecord(packageID);
            // Matched literally, including the doubled spaces and the space before = in
            // packageName, so any change in spacing or escaping breaks this assert.
            Assert.Contains("oprate=\"1\"  ip=\"127.0.0.1\"  packageID=\"" + packageID + "\"   packageName =\"R&amp;D &quot;plans&quot;\"", package);
            Assert.True(package.IndexOf("oprate=\"1\"") < package.IndexOf("oprate=\"2\""));
            Assert.DoesNotContain("recordType =\"2\"", package);
            Assert.DoesNotContain("recordType =\"3\"", package);

            string folder = service.GetFolderOperateRecord(packageID, folderID);
            Assert.Contains("recordType =\"2\"  userID=\"12\"  userName=\"Bob &amp; Ann\"  oprate=\"1\"  ip=\"127.0.0.1\"  folderID=\"" + folderID + "\"   folderName =\"&lt;docs&gt;\"", folder);
            Assert.DoesNotContain("recordType =\"3\"", folder);

            string file = service.GetFileOperateRecord(packageID, 2);
            // The expected time is built with DateTime's default ToString, so it follows the
            // current culture just as the returned text must.
            Assert.Contains("timeStamp=\"" + new DateTime(2026, 12, 1, 13, 0, 0) + "\"  recordType =\"3\"", file);
            Assert.Contains("fileID=\"2\"   fileName =\"file2\"", file);
            Assert.DoesNotContain("file1", file);
            // Parsing the result proves it is well-formed XML and that the escaped name decodes
            // back to the plain string.
            Assert.Equal("Bob & Ann", XDocument.Parse(file).Root.Element("record").Attribute("userName").Value);
        }

        [Fact]
        public void SendersDeleteIsRecordedAsOperationThree()
        {
            // The record is sent with operation 1 and read back as operation 3.
            Assert.Equal(1, service.SendRecordPackageDeleteBySender(Send(Record(1, 1, 9, 0))));

            Assert.Contains("oprate=\"3\"", service.GetPackageOperateRecord(packageID));
            // Only a package record was sent, so the folder query finds nothing and returns an
            // empty string.
            Assert.Equal("", service.GetFolderOperateRecord(packageID, folderID));
            Assert.Equal("", service.GetPackageOperateRecord(TestData.NewID()));
        }
    }
}
