/*
 * Recognises voltage attenuator cards by their code string and provides a multiplexer subunit
 * whose offset is read and written as an int attribute. VoltageAttenuatorSubunit passes its own
 * subunit number and output flag, with the VoltAmpOffset code, to the shared attribute helpers.
 */
namespace Obnotra.Lxi.Piplx
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Sockets;
    using System.Runtime.InteropServices;
    using AttributeCode = Obnotra.Pilpxi.Interop.GetAttributeCodes;

    [Serializable]
    [ComVisible(false)]
    internal static class VoltageAttenuatorCards
    {
        /// <summary>
        /// The lookup table is built once, when the class is first initialised, and is never
        /// changed afterwards.
        /// </summary>
        private static IDictionary<int, string> voltageAttenuators = VoltageAttenuatorCards.GetVoltageAttenuatorCards();

        private static IDictionary<int, string> GetVoltageAttenuatorCards()
        {
            var result = new Dictionary<int, string>();
            result.Add(1, "41-660-001");
            result.Add(2, "41-661-001");
            result.Add(3, "41-650-001");
            result.Add(4, "41-650-002");
            result.Add(5, "41-650-011");
            result.Add(6, "41-650-012");
            return result;
        }

        /// <summary>
        /// Only the table's values are compared, with exact, case-sensitive string equality, so the
        /// integer keys play no part in matching.
        /// </summary>
        public static bool IsVoltageAttenuator(String code)
        {
            if (voltageAttenuators.Values.Contains(code))
                return true;
            else
                return false;
        }
    }

    [Serializable]
    public sealed class VoltageAttenuatorSubunit : MultiplexerSubunit, IMultiplexerSubunit
    {
        internal VoltageAttenuatorSubunit(PiplxCard card, int subunitNumber, int bitsCount)
            : base(card, subunitNumber, bitsCount)
        {
        }

        public void SetOffset(int offset)
        {
            SubunitFunctions.SetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.VoltAmpOffset, offset);
        }

        public int GetOffset()
        {
            return SubunitFunctions.GetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.VoltAmpOffset);
        }
    }
}
