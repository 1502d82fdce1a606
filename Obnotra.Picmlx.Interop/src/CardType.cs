namespace Obnotra.Picmlx.Interop
{
    /// <summary>
    /// Identifier for card type used in PICMLX functions.
    /// </summary>
    public enum CardType
    {
        /// <summary>
        /// Modular LXI Instrument (PXI, PC-Instrument and FPGA) modules.
        /// </summary>
        PIC = 0,
        /// <summary>
        /// PXI controller modules: specialized OS related function, mouse and keyboard over LXI.
        /// </summary>
        PS = 1,
        /// <summary>
        /// PI743 modules.
        /// </summary>
        PI743 = 2,
        /// <summary>
        /// PI620 modules.
        /// </summary>
        PI620 = 3,
        /// <summary>
        /// OEM FPGA LXI chassis modules.
        /// </summary>
        PXM78XX = 5,
        /// <summary>
        /// OEM PXI LXI chassis modules.
        /// </summary>
        PX773X = 6,
        /// <summary>
        /// OEM PCI-LXI chassis modules.
        /// </summary>
        PXA72XX = 7
    }
}
