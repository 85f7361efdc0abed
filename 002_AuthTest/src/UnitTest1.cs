using System.Net.Http;
using System.Net.Http.Json;
namespace AuthTest
{
    /// <summary>
    /// Unit test class for authentication tests
    /// </summary>
    [TestClass]
    public class UnitTest1
    {
        /// <summary>
        /// Test method for authentication
        /// </summary>
        [TestMethod]
        public void AuthTest()
        {
        }

        /// <summary>
        /// Test method for user registration
        /// </summary>
        [TestMethod]
        public void RegTest()
        {
        }
    }
}
