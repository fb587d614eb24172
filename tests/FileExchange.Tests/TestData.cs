/*
 * Builds the fresh IDs and the standard package that the FileExchange tests share, sending the
 * package through FilePackageService as serialized XML. The sizes and layout of the package are
 * what other tests count on: 600 bytes in total, a docs folder holding nested, and file names
 * a.txt, b.txt and c.txt.
 */
using System;
using System.Collections.Generic;
using VALRELIO.Runtime.Common;
using VALRELIO.Services.FileExchange;
using VALRELIO.Services.FileExchange.Model;
using Xunit;

namespace FileExchange.Tests
{
    // Fresh IDs for each test, so that tests share the database without meeting.
    public static class TestData
    {
        public static string NewID()
        {
            return Guid.NewGuid().ToString();
        }

        public static long NewUserID()
        {
            // Seeding Random from a GUID hash keeps IDs made in quick succession apart; Next
            // returns 1 up to int.MaxValue minus one, never 0.
            return new Random(Guid.NewGuid().GetHashCode()).Next(1, int.MaxValue);
        }

        // Sends a package of two folders (one nested) and three files of 100, 200 and 300 bytes to two targets:
        // target 0 with users 1 and 2, target 1 with user 3. Returns the package as sent.
        public static FilePackageInfo SendPackage(long fromUserID, string appID, params long[] users)
        {
            // File IDs 1, 2 and 3 repeat in every package; only the folder, target and package IDs
            // are fresh.
            FileInfo file1 = new FileInfo { FileID = 1, FileName = "a.txt", FileSize = 100 };
            FileInfo file2 = new FileInfo { FileID = 2, FileName = "b.txt", FileSize = 200 };
            FileInfo file3 = new FileInfo { FileID = 3, FileName = "c.txt", FileSize = 300 };
            FolderInfo nested = new FolderInfo { FolderID = NewID(), FolderName = "nested", Files = new List<FileInfo> { file2 } };
            FolderInfo folder = new FolderInfo { FolderID = NewID(), FolderName = "docs", Folders = new List<FolderInfo> { nested }, Files = new List<FileInfo> { file1 } };
            FilePackageInfo package = new FilePackageInfo
            {
                PackageID = NewID(), PackageName = "plans", AppID = appID, FromUserID = fromUserID,
                Targets = new List<FilePackageTargetInfo>
                {
                    new FilePackageTargetInfo { TargetID = NewID(), OrgName = "org", DispOrder = 1, UsersID = users[0] + "," + users[1], UsersName = "Ann,Bob" },
                    new FilePackageTargetInfo { TargetID = NewID(), OrgName = "org", DispOrder = 2, UsersID = users[2].ToString(), UsersName = "Cid" }
                },
                Folders = new List<FolderInfo> { folder },
                Files = new List<FileInfo> { file3 }
            };
            // Serialized without the XML declaration, and the send must report 11.
            Assert.Equal(11, new FilePackageService().SendoutPackage(Xml.SerializeToXmlStr(package, true)));
            // Returns the object built here, so callers read its generated IDs from it.
            return package;
        }
    }
}
