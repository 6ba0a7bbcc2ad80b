/*
 * Tests of dnSDO against a drive library whose behaviour is set through environment variables:
 * DRIVEW32_PORTS lists the ports it offers and DRIVEW32_MEMORY names a file that seeds parameter
 * values. The constructor sets both before each test and Dispose disconnects and clears the port
 * list, so every test starts unconnected. The xUnit collection keeps these tests from running in
 * parallel with the other drive tests that share those variables.
 */
using System;
using System.IO;
using driveLibUart;
using Xunit;

namespace tests
{
	// dnSDO through the stand-in drive (libdrivew32.so).
	[Collection("drive")]
	public class DriveTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new class instance per test, so each test gets its own link.
		/// </summary>
		dnSDO sd = new dnSDO();

		public DriveTests()
		{
			Environment.SetEnvironmentVariable("DRIVEW32_PORTS", "COM1,COM7");
			// Cleared here because MemoryFileSeedsValues sets it and Dispose does not clear it.
			Environment.SetEnvironmentVariable("DRIVEW32_MEMORY", null);
		}

		public void Dispose()
		{
			sd.Disconnect();
			Environment.SetEnvironmentVariable("DRIVEW32_PORTS", null);
		}

		[Fact]
		public void ConnectTakesOnlyOfferedPorts()
		{
			Assert.Equal(-1, sd.Connect("COM3"));
			Assert.Equal(0, sd.DiscoverySD());
			Assert.Equal(0, sd.Connect("COM7"));
			Assert.Equal(1, sd.DiscoverySD());
			// Two offered ports give two interfaces, yet only index 1 has a name.
			Assert.Equal(2, sd.DiscoveryIN());
			string name = null;
			Assert.Equal(0, sd.GetInterfaceName(1, ref name));
			Assert.Equal("COM7", name);
			Assert.Equal(-1, sd.GetInterfaceName(2, ref name));
		}

		[Fact]
		public void WriteThenReadPerAxis()
		{
			sd.Connect("COM1");
			for (byte axis = 1; axis <= 3; axis++)
				Assert.Equal(0, sd.Write(0x20, 100 * axis, axis, 0));
			int value = 0;
			for (byte axis = 1; axis <= 3; axis++)
			{
				Assert.Equal(0, sd.Read(0x20, ref value, axis, 0, 500));
				Assert.Equal(100 * axis, value);
			}
			// Only axes 1 to 3 answer; axis 4 and axis 0 both give -11000.
			Assert.Equal(-11000, sd.Read(0x20, ref value, 4, 0));
			Assert.Equal(-11000, sd.Write(0x20, 1, 0, 0));
		}

		[Fact]
		public void NotConnectedGivesNotOk()
		{
			int value = 0;
			Assert.Equal((int)SDOReturnValue.SDO_NOT_OK, sd.Read(0x20, ref value, 1, 0));
			Assert.Equal((int)SDOReturnValue.SDO_NOT_OK, sd.Write(0x20, 1, 1, 0));
		}

		[Fact]
		public void OfflineConnectSkipsTheDrive()
		{
			// With offline set, Connect succeeds on a port that is not offered.
			sd.offline = 1;
			Assert.Equal(0, sd.Connect("NOPORT"));
			Assert.Equal((int)DriveStatus.REPLY_CONNECTED, sd.status);
			Assert.Equal(0, sd.DiscoverySD());
			sd.Disconnect();
			Assert.Equal(0, sd.status);
		}

		[Fact]
		public void RawStringComesBackWithBootLoaderAnswer()
		{
			sd.Connect("COM1");
			foreach (char c in "VER\r\n")
				sd.Write((byte)c, 0);
			sd.Write((byte)0, 1);
			string got = "";
			byte b = 0;
			// Read returns 1 while a byte is waiting, so the loop collects the echo and the
			// answer.
			while (sd.Read(ref b) == 1)
				got += (char)b;
			Assert.Equal("VER\r\nVersion\r\n", got);
		}

		[Fact]
		public void MemoryFileSeedsValues()
		{
			string file = Path.GetTempFileName();
			// Each line is axis, parameter and value in decimal or hex, and '#' starts a comment;
			// a parameter left unseeded reads 0.
			File.WriteAllText(file, "# axis par value\n2 0x6C 0x41424344\n3 32 -5 # mode\n");
			Environment.SetEnvironmentVariable("DRIVEW32_MEMORY", file);
			sd.Connect("COM1");
			int value = 0;
			sd.Read(0x6C, ref value, 2, 0);
			Assert.Equal(0x41424344, value);
			sd.Read(32, ref value, 3, 0);
			Assert.Equal(-5, value);
			sd.Read(32, ref value, 1, 0);
			Assert.Equal(0, value);
			File.Delete(file);
		}
	}
}
