using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Lxi.Vxi11Discovery
{
    /// <summary>
    /// Values are the raw return codes of the native calls, cast directly, so each number must
    /// match the library's code; values not listed here still cast without error.
    /// </summary>
    public enum Vxi11Errors
    {
         VxiOk          =  0,   /* NO ERROR */
         VxiSynErr      =  1,   /* syntax error */
         VxiNoAccess    =  3,   /* device not accessible */
         VxiInvLink     =  4,   /* invalid link identifier */
         VxiParamErr    =  5,   /* parameter error */
         VxiNoChan      =  6,   /* channel not established */
         VxiNotSupp     =  8,   /* operation not supported */
         VxiNoRes       =  9,   /* out of resources */
         VxiDevLock     = 11,   /* device locked by another link */
         VxiNoLock      = 12,   /* no lock used to unlock */
         VxiIOTimeout   = 15,   /* I/O timeout */
         VxiIOErr       = 17,   /* I/O error */
         VxiInvAddr     = 21,   /* invalid address */
         VxiAbort       = 23,   /* abort */
         VxiChanExist   = 29,   /* channel already established */
         PIVxiRPCError  = 100   /* RPC related error */
    }

    /// <summary>
    /// Static methods take explicit parameters; instance methods use the Parameters property, which
    /// starts from the defaults set below.
    /// </summary>
    public sealed class Vxi11Discovery
    {
        // Lock for thread safe calls into the native library
        private static object m_lock = new object();
        // Discovery parameters
        private DiscoveryParameters dparams = new DiscoveryParameters(false, 1000, 3000, 500, 1000, 0);

        #region Public	
		/// <summary> Discovery params </summary>
		public DiscoveryParameters Parameters
        {
            get { return this.dparams; }
            set { this.dparams = value; }
        }
		
        #endregion
      
		#region Discovery methods
		
		/// <summary> Discover single instrument</summary>
		/// <param name="hostname"> Hostname </param>
		/// <param name="discoveryParams"> Discovery parameters</param>
        /// <returns>Device info</returns>
        public static IList<DeviceInfo> InstrumentDiscovery(string hostname, DiscoveryParameters discoveryParams)
        {
            // One static lock serialises every native call across all instances, so the library is
            // never entered from two threads at once.
            lock (m_lock)
            {
                return NativeMethods.Vxi11InstrumentDiscovery(hostname, discoveryParams);
            }
        }

		/// <summary> Discover VXI-11 instruments in LAN </summary>
		/// <param name="broadcastAddress"> Broadcast address </param>
		/// <param name="discoveryParams"> Discovery parameters</param>
        /// <returns>Device info</returns>
        public static IList< IList<DeviceInfo>> NetworkDiscovery(string broadcastAddress, DiscoveryParameters discoveryParams)
        {
            lock (m_lock)
            {
                // Filled in by the native call with the number of devices it found; zero gives an
                // empty outer list.
                int found = 0;
                IList<DeviceInfo> node = null;
                IList< IList<DeviceInfo>> list = new List< IList<DeviceInfo>>();

                // Network discovery stores results inside the library and returns only a count;
                // entries are then read one index at a time while the lock is still held.
                NativeMethods.Vxi11NetworkDiscovery(broadcastAddress, discoveryParams, ref found);
                list.Clear();
                for(int i=0; i<found; i++)
                {
                    // Each index yields its own list, so the result is a list of lists, one per
                    // found device.
                    node = NativeMethods.Vxi11DiscoveryGetData(i, 0);
                    list.Add(node);
                }

                return list;
            }
        }

        /// <summary> Discover VXI-11 instruments in LAN </summary>
        /// <param name="broadcastAddress"> Broadcast address </param>
        /// <param name="discoveryParams"> Discovery parameters</param>
        /// <returns>The hosts of the found instruments</returns>
        public static IList<string> Vxi11NetworkDiscovery(string broadcastAddress, DiscoveryParameters discoveryParams)
        {
            IList<string> hosts = new List<string>();
            foreach (IList<DeviceInfo> node in NetworkDiscovery(broadcastAddress, discoveryParams))
            {
                foreach (DeviceInfo info in node)
                {
                    hosts.Add(info.Host.ToString());
                }
            }
            return hosts;
        }
        
        /// <summary> Discover single instrument</summary>
		/// <param name="hostname"> Hostname </param>
        /// <returns>Device info</returns>
        public IList<DeviceInfo> InstrumentDiscovery(string hostname)
        {
            // The lock is already re-entrant for the same thread, so taking it here and again in
            // the static overload does not deadlock.
            lock (m_lock)
            {
                return InstrumentDiscovery(hostname, this.dparams);
            }
        }

        /// <summary> Discover VXI-11 instruments in LAN </summary>
        /// <returns> Device info</returns>
        public IList< IList<DeviceInfo>> NetworkDiscovery()
        {
            lock (m_lock)
            {
                // A null broadcast address is passed straight to the native call, which decides
                // what it means.
                return NetworkDiscovery(null, this.dparams);
            }
        }
        
        #endregion
    }
  
    /// <summary>
    /// Struct for setting discovery parameters.
    /// </summary> 
    [Serializable]
    public struct DiscoveryParameters
    {
        /// <summary>
        /// Field order and types make up the layout passed by value to the native calls, so they
        /// must not be reordered, added to or retyped.
        /// </summary>
        bool lockDevice;          /** Lock device when connecting */
        int  lockTimeout;         /** Lock timeout in ms */
        int ioTimeout;            /** I/O timeout in ms */
        int retryTimeout;         /** Retry timeout in ms */
        int communicationTimeout; /** Communication timeout in ms */
        int mode; 				  /** Connection mode */
        		
        public DiscoveryParameters(bool lockDevice, int lockTimeout, int ioTimeout, int retryTimeout, int communicationTimeout, int mode)
        {
            this.communicationTimeout = communicationTimeout;
            this.lockDevice = lockDevice;
            this.ioTimeout = ioTimeout;
            this.lockTimeout = lockTimeout;
            this.retryTimeout = retryTimeout;
            this.mode = mode;
        }
    }
  	
    /// <summary>
    /// Struct which contains misc device information.
    /// </summary>  
    internal struct CDeviceInfo
    {
        /// <summary>
        /// Fixed-size inline buffers of 255, 10 and 1024 characters; longer native text is cut to
        /// fit.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string Host;               /** VXI11 host address */
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
        public string Name;               /** Name of LAN instrument e.g. hpib */
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string Description;        /** Misc description text from device*/
    };
}
