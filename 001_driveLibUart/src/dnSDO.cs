using System;
using System.Runtime.InteropServices;

namespace driveLibUart
{
    /// <summary>
    /// Wraps the native drivew32.dll drive calls and keeps the connection status and timeouts. Only
    /// Connect and Disconnect look at the offline flag.
    /// </summary>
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
        public Int32 status = 0;             // Статус Connect 0/1
        public Int32 offline = 0;            // = 0 - Реальные данные
        public Int32 temp_line_counter = 0;  // временная переменная
        public String interfaceName;
        public Int32 interface_type = 0;

        // Конструктор класса
        public dnSDO()
        {
            // All three timeouts start at 100 and are only stored here; the methods shown never
            // pass them on.
            m_Connectio_timeout = 100;
            m_Transmite_timeout = 100;
            m_Receive_timeout = 100;
            interface_type = 0;
        }

        public int Connect(String port)
        {
            // Offline mode never calls the native library: Connect reports success with 0 and
            // marks the object connected.
            if (offline == 1)
            {
                status = 1;
                return 0;
            }
            else
            {
                int rtn;
                rtn = ConnectSDO(port);
                // Status is set to 1 whatever ConnectSDO returns, so a failed connect still reads
                // as connected; callers must check the returned code.
                if(status == 0)
                    status = 1;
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
            // Status is cleared even when DisconnectSDO returns an error code, and in offline mode
            // too.
            status = 0;
            return rtn;
        }
        public int DiscoveryIN()
        {
            // Calls the native library even in offline mode and passes its result straight back.
            int rtn = DiscoveryInterface();
            return rtn;
        }
        public int DiscoverySD()
        {
            int rtn = DiscoverySDrive();
            return rtn;
        }

    }
}
