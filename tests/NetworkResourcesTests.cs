/*
 * Checks the network browsing class against a server list file named by the NETWORK_SERVER_LIST
 * environment variable. SetUp writes a fresh list before each test, with a comment line first and
 * then lines of domain, server and hex type.
 */
using System;
using System.IO;
using NUnit.Framework;

namespace Quabetro.INSITE.INSITEUtilities.Tests
{
	[TestFixture]
	public class NetworkResourcesTests
	{
		/// <summary>
		/// NUnit builds one fixture instance for all tests, so this object outlives each SetUp. The
		/// second test's null result relies on the list being read on each call.
		/// </summary>
		private NetworkResources m_Network = new NetworkResources();

		[SetUp]
		public void SetUp()
		{
			string list = Path.Combine(Path.GetTempPath(), "insite-network-" + Guid.NewGuid().ToString("N") + ".txt");
			File.WriteAllText(list, "# domain server type\nEAST alpha 0x3\nEAST beta 0x1\nWEST gamma 0x2\n");
			Environment.SetEnvironmentVariable("NETWORK_SERVER_LIST", list);
		}

		[Test]
		public void DomainsAndTheirServersAreListed()
		{
			CollectionAssert.AreEqual(new string[] { "EAST", "WEST" }, m_Network.GetDomains());
			CollectionAssert.AreEqual(new string[] { "alpha", "beta" }, m_Network.GetServerNames("EAST"));
			// A null domain is expected to give the same servers as EAST.
			CollectionAssert.AreEqual(new string[] { "alpha", "beta" }, m_Network.GetServerNames(null));
			CollectionAssert.AreEqual(new string[] { "alpha" }, m_Network.GetNetServerEnum(NetworkResources.SV_101_TYPE.SV_TYPE_SERVER, "EAST"));
		}

		[Test]
		public void AFailedBrowseGivesNull()
		{
			// With the list file missing, GetDomains is expected to return null rather than throw.
			Environment.SetEnvironmentVariable("NETWORK_SERVER_LIST", "/nonexistent/list.txt");

			Assert.IsNull(m_Network.GetDomains());
		}
	}
}
