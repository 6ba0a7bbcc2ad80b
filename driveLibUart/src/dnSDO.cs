/*
 * Wraps the native drivew32.dll so the program can connect to a drive, find interfaces and drives,
 * read and write SDO parameters addressed by parameter, axis and ident, and exchange raw bytes.
 * Connect and Disconnect keep the status field in step with the link. When offline is 1, they
 * return 0 without calling the library. Read and Write overloads without a timeout use the stored
 * receive or transmit timeout. Raw output bytes build up in a private list until a call flagged as
 * the end sends them in one WriteRaw.
 */
using System;
using System.Runtime.InteropServices;

namespace driveLibUart
{
    public class dnSDO
    {
        // driverLib import
        [DllImport("drivew32.dll")]
        static extern Int32 WriteSDO(byte par, int value, byte axis, byte ident, int timeout);

        [DllImport("drivew32.dll")]
        unsafe private static extern Int32 WriteRaw(byte* buf, int size, int timeout);

        [DllImport("drivew32.dll")]
        unsafe private static extern Int32 ReadRaw(byte* buf, int size, int timeout);

        [DllImport("drivew32.dll")]
        unsafe private static extern Int32 ReadSDO(byte par, int* value, byte axis, byte ident, int timeout);

        [DllImport("drivew32.dll")]
        static extern Int32 ConnectSDO(String str);

        [DllImport("drivew32.dll")]
        static extern Int32 DisconnectSDO();
        [DllImport("drivew32.dll")]
        unsafe private static extern Int32 GetInterfaceName(Int32 index, sbyte* str);

        [DllImport("drivew32.dll")]
        private static extern Int32 DiscoveryInterface();

        [DllImport("drivew32.dll")]
        private static extern Int32 DiscoverySDrive();


        public Int32 m_Connectio_timeout;    // Таймаут lib
        public Int32 m_Transmite_timeout;
        public Int32 m_Receive_timeout;
        /// <summary>
        /// Stays 0 until Connect succeeds, or until Connect is called while offline is 1.
        /// </summary>
        public Int32 status = 0;             // Статус Connect 0/1
        public Int32 offline = 0;            // = 0 - Реальные данные
        public Int32 temp_line_counter = 0;  // временная переменная
        public String interfaceName;
        public Int32 interface_type = 0;

        // Конструктор класса
        public dnSDO()
        {
            // All three timeouts start at 100. Read and Write pass on the receive and transmit
            // timeouts; the connection timeout is only stored.
            m_Connectio_timeout = 100;
            m_Transmite_timeout = 100;
            m_Receive_timeout = 100;
            interface_type = 0;
        }

        public int Connect(String port)
        {
            // In offline mode no native call is made, and the object reports connected with return
            // value 0.
            if (offline == 1)
            {
                status = (int)DriveStatus.REPLY_CONNECTED;
                return 0;
            }
            else
            {
                int rtn;
                rtn = ConnectSDO(port);
                // Only a successful connect marks the object connected.
                if(rtn == 0)
                    status = (int)DriveStatus.REPLY_CONNECTED;
                return rtn;
            }
        }
        public int Disconnect()
        {
            int rtn;
            if (offline == 1)
            {
                rtn = 0; 
            }
            else
            {
                rtn = DisconnectSDO();
            }
            // Status returns to 0 even when DisconnectSDO reports an error.
            status = 0;
            return rtn;
        }
        public int DiscoveryIN()
        {
            return DiscoveryInterface();
        }
        public int DiscoverySD()
        {
            return DiscoverySDrive();
        }
        // Name of interface number index, as DiscoveryIN counts them; 0 = ok.
        unsafe public int GetInterfaceName(int index, ref String name)
        {
            // new String(sbyte*) reads up to the first zero byte, so buf[0] = 0 makes the name an
            // empty string if the library writes nothing. On a non-zero return, name keeps its old
            // value.
            sbyte* buf = stackalloc sbyte[256];
            buf[0] = 0;
            int rtn = GetInterfaceName(index, buf);
            if (rtn == 0)
                name = new String(buf);
            return rtn;
        }
        // SDO parameter read/write with the stored timeouts or a given one.
        public int Read(byte par, ref int value, byte axis, byte ident)
        {
            return Read(par, ref value, axis, ident, m_Receive_timeout);
        }
        unsafe public int Read(byte par, ref int value, byte axis, byte ident, int timeout)
        {
            // The value is copied into a local so the native call can write through a pointer. It
            // is copied back unconditionally, so the caller's value takes whatever v holds even
            // when rtn reports failure.
            int v = value;
            int rtn = ReadSDO(par, &v, axis, ident, timeout);
            value = v;
            return rtn;
        }
        public int Write(byte par, int value, byte axis, byte ident)
        {
            return Write(par, value, axis, ident, m_Transmite_timeout);
        }
        public int Write(byte par, int value, byte axis, byte ident, int timeout)
        {
            return WriteSDO(par, value, axis, ident, timeout);
        }
        // Raw byte link: Read gives one received byte (returns 1 when one came);
        // Write collects the bytes of a string and sends them when end is 1.
        private System.Collections.Generic.List<byte> m_raw_out = new System.Collections.Generic.List<byte>();
        unsafe public int Read(ref byte c)
        {
            byte b = 0;
            int rtn = ReadRaw(&b, 1, m_Receive_timeout);
            // c is left unchanged unless ReadRaw reports exactly one byte received.
            if (rtn == 1)
                c = b;
            return rtn;
        }
        unsafe public int Write(byte c, int end)
        {
            // Bytes with end other than 1 are only queued. The byte passed with end == 1 is not
            // added. For example, Write(65,0), Write(66,0), Write(0,1) sends the two bytes 65 and
            // 66.
            if (end != 1)
            {
                m_raw_out.Add(c);
                return 0;
            }
            byte[] buf = m_raw_out.ToArray();
            // The queue is emptied before the send, so the next string starts fresh whatever
            // WriteRaw returns.
            m_raw_out.Clear();
            // fixed pins the array during the call. If nothing was queued, p is null and the size
            // passed is 0.
            fixed (byte* p = buf)
                return WriteRaw(p, buf.Length, m_Transmite_timeout);
        }

    }

    public enum DriveStatus
    {
        REPLY_CONNECTED = 1
    }
    public enum SDOReturnValue
    {
        SDO_NOT_OK = -200,
        SDO_IGNORED = -1234567
    }
}
