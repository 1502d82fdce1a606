namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Represents a Sentry sub-unit. Do not confuse with Input sub-unit.
    /// </summary>
    public interface IInputSubunit : ISubunit
    {
        /// <summary>
        /// Number of input bits. Input sub-units are read-only, so only View members are provided.
        /// </summary>
        int BitsCount { get; }

        /// <summary>
        /// Reads one input bit.
        /// </summary>
        bool ViewBit(int bitNumber);

        /// <summary>
        /// Reads all inputs, packed in local bytes, words or doublewords.
        /// </summary>
        int[] ViewSubunit();

        /// <summary>
        /// Reads all inputs packed into 32-bit words, whatever the local word size.
        /// </summary>
        int[] ViewSubunitByBits();
    }
}
