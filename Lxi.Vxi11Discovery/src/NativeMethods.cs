using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Lxi.Vxi11Discovery
{
    /// <summary> Class for native methods in pivxi11 </summary>
    internal class NativeMethods
    {
        #region Native methods

        /// <summary> Native method to call pivxi11_DiscoveryInstrument</summary>
        /// <param name="hostname"> Host name</param>
        /// <param name="discoveryParams"> Discovery parameters </param> 
        /// <param name="response"> Device info </param> 
        /// <param name="count"> Maximum count of response entries </param>
        /// <param name="found"> Found devices </param>
        /// <returns> 0 on success </returns>
        [DllImport("pivxi11.dll")]
        private static extern int pivxi11_DiscoveryInstrument(string hostname, DiscoveryParameters discoveryParams, 
            [In, Out] CDeviceInfo[] response, int count, ref int found);

        /// <summary> Native method to call pivxi11_DiscoveryNetwork</summary>
        /// <param name="broadcastAddress"> Broadcast IP address </param>
        /// <param name="discoveryParams"> Discovery parameters </param> 
        /// <param name="found"> Found devices </param>
        /// <returns> 0 on success </returns>
        [DllImport("pivxi11.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int pivxi11_DiscoveryNetwork(string broadcastAddress, DiscoveryParameters discoveryParams, ref int found);

        /// <summary> Native method to call pivxi11_DiscoveryGetCount</summary>
        /// <returns> Count of devices in data buffer</returns>
        [DllImport("pivxi11.dll")]
        private static extern int pivxi11_DiscoveryGetCount();

        /// <summary> Native method to call pivxi11_DiscoveryGetData</summary>
        /// <param name="index"> Device index </param>
        /// <param name="response"> Device info </param> 
        /// <param name="count"> Maximum count of response entries </param>
        /// <param name="found"> Found devices </param>
        /// <param name="mode"> Mode </param>
        /// <returns> Count of devices in data buffer</returns>
        [DllImport("pivxi11.dll")]
        private static extern int pivxi11_DiscoveryGetData(int index, [In, Out] CDeviceInfo[] response, int count, ref int found, int mode);

        /// <summary> Native method to call pivxi11_GetLastError</summary>
        /// <param name="code"> Error code </param>
        /// <param name="message"> Error message </param>
        /// <param name="messageBufSize"> Error buffer size </param>
        [DllImport("pivxi11.dll")]
        private static extern void pivxi11_GetLastError(ref int code, StringBuilder message, int messageBufSize);

        #endregion

        #region Devices discovery

        /// <summary> VXI-11 instrument discovery </summary>     
        /// <param name="hostname"> Hostname of the instrument </param>  
        /// <param name="discoveryParams"> Discovery parameters </param>   
        /// <returns> Instrument info </returns>   
        internal static IList<DeviceInfo> Vxi11InstrumentDiscovery(string hostname, DiscoveryParameters discoveryParams)
        {
            // Caps how many entries the native side may write; found must not exceed this, or the
            // loop below reads past the array.
            int nodeCount = 100;
            int found = 0;
            Vxi11Exception exc;
            Vxi11Errors ret;
            IList<DeviceInfo> node = new List<DeviceInfo>();
            CDeviceInfo[] cnodes = new CDeviceInfo[nodeCount];

            // The array is marshalled in and out, so entries written by the native side are copied
            // back into cnodes.
            ret = (Vxi11Errors)pivxi11_DiscoveryInstrument(hostname, discoveryParams, cnodes, nodeCount, ref found);

            if (ret != Vxi11Errors.VxiOk)
            {
                int errCode = 0;
                StringBuilder strBuilder = new StringBuilder(1024);
                // The error text comes from the library's last-error state rather than from ret,
                // so it is read straight after the failing call, under the caller's lock.
                pivxi11_GetLastError(ref errCode, strBuilder, strBuilder.Capacity);
                // The exception carries the code given by GetLastError, which may differ from ret.
                exc = new Vxi11Exception(errCode, strBuilder.ToString());
                throw exc;
            }

            node.Clear();

            // Only the first found entries are valid; the remaining array slots stay default.
            for (int i = 0; i < found; i++)
            {
                node.Add(new DeviceInfo(cnodes[i]));
            }

            return node;
        }

        /// <summary> VXI-11 Network discovery </summary>      
        /// <param name="broadcastAddress"> Broadcast IP address </param>      
        /// <param name="discoveryParams"> Discovery parameters </param>      
        /// <param name="found"> Number of found instruments </param>      
        internal static void Vxi11NetworkDiscovery(string broadcastAddress, DiscoveryParameters discoveryParams, ref int found)
        {
            Vxi11Exception exc;
            Vxi11Errors ret;
        
            // This call fills found with the device count only; the device data itself is fetched
            // later through pivxi11_DiscoveryGetData by index.
            ret = (Vxi11Errors)pivxi11_DiscoveryNetwork(broadcastAddress, discoveryParams, ref found);

            if (ret != Vxi11Errors.VxiOk)
            {
                int errCode = 0;
                // A 1024-character buffer is offered for the message; its capacity is passed as
                // the size limit.
                StringBuilder strBuilder = new StringBuilder(1024);
                pivxi11_GetLastError(ref errCode, strBuilder, strBuilder.Capacity);
                exc = new Vxi11Exception(errCode, strBuilder.ToString());
                throw exc;
            }
        }

        /// <summary> VXI-11 Discovery get instrument information </summary>      
        /// <param name="index"> Instrument index</param>      
        /// <param name="mode"> Mode </param>            
        /// <returns> Instrument information</returns>      
        internal static IList<DeviceInfo> Vxi11DiscoveryGetData(int index, int mode)
        {
            // Each index may return up to 100 entries, the same limit as single-instrument
            // discovery.
            int nodeCount = 100;
            int found = 0;
            Vxi11Errors ret;
            IList<DeviceInfo> node = new List<DeviceInfo>();
            CDeviceInfo[] cnodes = new CDeviceInfo[nodeCount];

            // The return code is not checked here, so a failure gives whatever count found holds,
            // which is zero if the native side leaves it unchanged.
            ret = (Vxi11Errors)pivxi11_DiscoveryGetData(index, cnodes, nodeCount, ref found, mode);

            node.Clear();

            // found, not the array length, bounds the copy, so an unchanged found of zero returns
            // an empty list.
            for (int i = 0; i < found; i++)
            {
                node.Add(new DeviceInfo(cnodes[i]));
            }

            return node;
        }

        #endregion
    }

}
