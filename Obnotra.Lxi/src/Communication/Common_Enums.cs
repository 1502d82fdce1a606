/*
 * Two plain int enumerations. LxiServices gives each network service a distinct number from 100 to
 * 109. RemoteModulesVersion numbers remote modules 0 to 9, each with a Description attribute that
 * can be read through System.ComponentModel.
 */
using System.ComponentModel;

namespace Obnotra.Lxi.Communication
{
    public enum LxiServices
    {
        /// <summary>
        /// The members are not in numeric order, and each hex comment gives the same value as its
        /// decimal number.
        /// </summary>
        Vxi11 = 108,        // 0x6C
        Pilserv = 103,      // 0x67
        Portmap = 104,      // 0x68
        Http = 101,         // 0x65
        Ssh  = 107,         // 0x6B
        WebSockify = 109,   // 0x6D
        Sequencer = 106,    // 0x6A
        ChassisMonitoring = 100,    // 0x64
        RelayCounting = 105,        // 0x69
        Mdns = 102,         // 0x66
    }
    public enum RemoteModulesVersion
    {
        /// <summary>
        /// These numbers do not match CardType's: Pxm78xx is 8 here but 5 there, so one enum cannot
        /// be cast to the other.
        /// </summary>
        [Description("A compact 3-channel function generator in a PXI 3U single-slot module")]
        Pi620 = 0,
        [Description("PXI Programmable Power Supply, 0-48VDC")]
        Pi743 = 1,
        [Description("C++ ClientBridge communication module")]
        Picmlx = 2,
        [Description("C++ ClientBridge PXI/LXI module")]
        Piplx = 3,
        [Description("C++ ClientBridge 65-200-001 power sequencer module")]
        Pipslx = 4,
        [Description("ClientBridge PXI driver module")]
        Pilpxi = 5,
        [Description("ClientBridge VXI's PX773x module")]
        Px773x = 6,
        [Description("ClientBridge XI's PXA72xx module")]
        Pxa72xx = 7,
        [Description("ClientBridge XI's PXM78xx module")]
        Pxm78xx = 8,
        [Description("Trigger service module")]
        Sequencer = 9
    }
}
