using System;

using CardStatuses = Obnotra.Lxi.Piplx.SubStatus;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Manipulates with a Obnotra card.
    /// </summary>
    public interface IPiplxCardInfo
    {
        /// <summary>
        /// Gets global address slot number within the cardcage, mainframe or rack.
        /// </summary>
        int GlobalAddressSlotNumber { get; }

        /// <summary>
        /// Gets the Bus number.
        /// </summary>
        int Bus { get; }

        /// <summary>
        /// Gets the Device number.
        /// </summary>
        int Device { get; }

        /// <summary>
        /// Gets the actual number of input subunits in the card.
        /// </summary>
        int InputSubunitsCount { get; }

        /// <summary>
        /// Gets the actual number of output subunits in the card.
        /// </summary>
        int OutputSubunitsCount { get; }

        /// <summary>
        /// Gets revision code.
        /// </summary>
        string RevisionCode { get; }

        /// <summary>
        /// Gets number of supported temperature sensors on a card.
        /// </summary>
        int TemperatureSensorCount { get; }

        /// <summary>
        /// Gets serial number.
        /// </summary>
        string SerialNumber { get; }

        /// <summary>
        /// Gets type code.
        /// </summary>
        string TypeCode { get; }

        /// <summary>
        /// Gets the actual status of the card.
        /// </summary>
        /// <returns>Card status. Status INACCESSIBLE means that the card has been removed, or is otherwise not present where expected.</returns>
        CardStatuses Status();

        /// <summary>
        /// Gets inforamtion about every subunit in the card. (Does not make sense)
        /// </summary>
        string Diagnostic();
    }
}
