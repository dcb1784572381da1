/*
 * Exercises the Test service's insert, list, update and delete calls and its error answers, which
 * carry an XML ErrorCode detail. It also checks that ConnectionStringEncryptor round-trips text
 * and yields "" for input that is not Base64.
 */
using System.Linq;
using Xunit;

namespace QUASAREN.Platform.Tests
{
    [Collection("Server")]
    public class TestObjTests
    {
        /// <summary>
        /// Namespace attribute that raw XML bodies need so the server binds the element to its data
        /// contract.
        /// </summary>
        private const string Xmlns = "xmlns=\"http://schemas.datacontract.org/2004/07/QUASAREN.Platform\"";
        private readonly Server m_server;

        public TestObjTests(Server server)
        {
            m_server = server;
        }

        [Fact]
        public void TestObjsAreInsertedListedUpdatedAndDeleted()
        {
            var test = m_server.Channel<ITest>("Test");
            // Both objects get orgUID 7. The later update sends only Name and Enabled, and the
            // check that orgUID is still 7 shows that unsent members are kept.
            int first = test.InsertTestObj(new PostTestObj { Name = "first", orgUID = 7, Enabled = true });
            int second = test.InsertTestObj(new PostTestObj { Name = "second", orgUID = 7, Enabled = false });
            Assert.Contains(test.GetTestObjects(), o => o.UID == second && o.Name == "second");

            test.UpdateTestObj(first.ToString(), new PutTestObj { Name = "renamed", Enabled = false });
            var updated = test.GetTestObject(first.ToString());
            Assert.Equal("renamed", updated.Name);
            Assert.False(updated.Enabled);
            Assert.Equal(7, updated.orgUID);

            test.DeleteTestObj(second.ToString());
            Assert.DoesNotContain(test.GetTestObjects(), o => o.UID == second);
        }

        [Fact]
        public void UnknownUidAndMissingNameAnswerWithADetail()
        {
            // An unknown UID answers 404 with NotFound in the body's ErrorCode element.
            var missing = m_server.Send("GET", "Test/TestObjs/999999");
            Assert.Equal(404, missing.Item1);
            Assert.Contains("<ErrorCode>NotFound</ErrorCode>", missing.Item2);

            // The body leaves out Name, which the server refuses with 400 and InvalidParameter;
            // afterwards the plain list still answers 200.
            var noName = m_server.Send("POST", "Test/TestObjs",
                "<Test " + Xmlns + "><Enabled>true</Enabled><orgUID>1</orgUID></Test>");
            Assert.Equal(400, noName.Item1);
            Assert.Contains("<ErrorCode>InvalidParameter</ErrorCode>", noName.Item2);

            Assert.Equal(200, m_server.Send("GET", "Test/TestObjs").Item1);
        }

        [Fact]
        public void ConnectionStringEncryptorRoundTripsAndRefusesNonBase64()
        {
            const string plain = "Host=localhost;Database=quasaren;Password=p\u00e4ss";
            // The plain text includes a non-ASCII character, so the round trip also covers UTF-8
            // text; Decrypt answers "" for input that is not Base64.
            Assert.Equal(plain, ConnectionStringEncryptor.Decrypt(ConnectionStringEncryptor.Encrypt(plain)));
            Assert.Equal("", ConnectionStringEncryptor.Decrypt("not base64!"));
        }
    }
}
