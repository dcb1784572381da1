/*
 * Reads and writes rows of the testobj table through the Database helpers; lists are ordered by
 * UID.
 */
using System;
using System.Collections.Generic;

namespace QUASAREN.Platform.Services
{
    /// <summary>
    /// TestObjs kept in the testobj table.
    /// </summary>
    public class TestSvc : ITest
    {
        public IEnumerable<GetTestObj> GetTestObjects()
        {
            return Database.Query<GetTestObj>("SELECT * FROM testobj ORDER BY UID");
        }

        public GetTestObj GetTestObject(string uid)
        {
            return Database.Get<GetTestObj>("testobj", uid, "TestObj");
        }

        public int InsertTestObj(PostTestObj o)
        {
            // RETURNING UID answers the new row's key from the same statement.
            return Database.Scalar<int>(
                "INSERT INTO testobj (Name, orgUID, Enabled) VALUES (@Name, @orgUID, @Enabled) RETURNING UID", o);
        }

        public void UpdateTestObj(string uid, PutTestObj o)
        {
            // Only Name and Enabled change; orgUID keeps the value it was inserted with.
            Database.Execute("UPDATE testobj SET Name = @Name, Enabled = @Enabled WHERE UID = @UID",
                new { o.Name, o.Enabled, UID = Database.UID(uid, "uid") }, "TestObj " + uid);
        }

        public void DeleteTestObj(string uid)
        {
            Database.Delete("testobj", uid, "TestObj");
        }
    }
}
