/*
 * Static helpers shared by the subunit classes. Each device call checks that the card is open,
 * throws PiplxException(1000) if it is not, and otherwise forwards card.Info.Id and the subunit
 * number to card.PiplxManager, reading results back through ref or out arguments. Subunit state
 * travels as arrays of 32-bit words, one bit per point, with bit 1 in the lowest bit of word 0,
 * and GetEmptySubunit sizes those arrays. Multi-bit changes read the current pattern, alter the
 * chosen bits and write the whole pattern back. Other helpers convert between words, 1-based bit
 * numbers, row/column crosspoints and boolean arrays.
 */
namespace Obnotra.Lxi.Piplx
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using AttributeCode = Obnotra.Pilpxi.Interop.GetAttributeCodes;

    /// <summary>
    /// Class contains all functions which are commonly used by subunits.
    /// </summary>
    [ComVisible(false)]
    internal static class SubunitFunctions
    {
        /// <summary>
        /// Fixed device path where pattern files are saved and loaded when IsPxiDevice() is false;
        /// both pattern-file helpers at the end use it.
        /// </summary>
        public static readonly string RemotePatternFileName = "/lxi/pil/sequencer/diopattern";

        /// <summary>
        /// Reads one calibration value at the given index into a local that starts at 0, which the
        /// manager overwrites through its ref argument.
        /// </summary>
        internal static int ReadCalibration(PiplxCard card, int outputSubunit, int index)
        {
            if (card.IsOpen())
            {
                var result = 0;
                card.PiplxManager.ReadCalibration(card.Info.Id, outputSubunit, index, ref result);
                return result;
            }

            throw new PiplxException(1000);
        }

        internal static void WriteCalibration(PiplxCard card, int outputSubunit, int index, int data)
        {
            if (card.IsOpen())
            {
                card.PiplxManager.WriteCalibration(card.Info.Id, outputSubunit, index, data);
                return;
            }

            throw new PiplxException(1000);
        }

        /// <summary>
        /// Sets the value selected by valueType on the given output subunit; BattGetValue reads a
        /// value of the same kind back.
        /// </summary>
        internal static void BattSetValue(PiplxCard card, int outputSubunit, ValueType valueType, double value)
        {
            if (card.IsOpen())
            {
                card.PiplxManager.BattSetValue(card.Info.Id, outputSubunit, valueType, value);
                return;
            }

            throw new PiplxException(1000);
        }

        /// <summary>
        /// Here the result is declared before the open check and returned only after the manager
        /// has filled it; a closed card throws instead.
        /// </summary>
        internal static double BattGetValue(PiplxCard card, int outputSubunit, ValueType valueType)
        {
            double result = 0.0;

            if (card.IsOpen())
            {
                card.PiplxManager.BattGetValue(card.Info.Id, outputSubunit, valueType, ref result);
            }
            else
            {
                throw new PiplxException(1000);
            }

            return result;
        }

        /// <summary>
        /// The enable pattern goes out as a signed int, while BattGetEnable returns it as an
        /// unsigned 32-bit value.
        /// </summary>
        internal static void BattSetEnable(PiplxCard card, int outputSubunit, int pattern)
        {
            if (card.IsOpen())
            {
                card.PiplxManager.BattSetEnable(card.Info.Id, outputSubunit, pattern);
                return;
            }

            throw new PiplxException(1000);
        }

        internal static UInt32 BattGetEnable(PiplxCard card, int outputSubunit)
        {
            UInt32 result = 0;

            if (card.IsOpen())
            {
                card.PiplxManager.BattGetEnable(card.Info.Id, outputSubunit, out result);
            }
            else
            {
                throw new PiplxException(1000);
            }

            return result;
        }

        /// <summary>
        /// Reads the interlock state into an out bool and returns it as the manager left it.
        /// </summary>
        internal static bool BattReadInterlockState(PiplxCard card, int outputSubunit)
        {
            bool result = false;

            if (card.IsOpen())
            {
                card.PiplxManager.BattReadInterlockState(card.Info.Id, outputSubunit, out result);
            }
            else
            {
                throw new PiplxException(1000);
            }

            return result;
        }
        
        /// <summary>
        /// Masks or unmasks one crosspoint addressed by row and column, forwarding the action flag
        /// as given.
        /// </summary>
        internal static void MaskCrosspoint(PiplxCard card, int outputSubunit, int row, int column, bool action)
        {
            if (card.IsOpen())
            {
                card.PiplxManager.MaskCrosspoint(card.Info.Id, outputSubunit, row, column, action);
                return;
            }

            throw new PiplxException(1000);
        }
        
        /// <summary>
        /// Operates or releases one crosspoint by row and column, forwarding the action flag
        /// unchanged.
        /// </summary>
        internal static void OperateCrosspoint(PiplxCard card, int outputSubunit, int row, int column, bool action)
        {
            if (card.IsOpen())
            {
                card.PiplxManager.OperateCrosspoint(card.Info.Id, outputSubunit, row, column, action);
                return;
            }

            throw new PiplxException(1000);
        }
        
        /// <summary>
        /// Reads one crosspoint's operated state by row and column through a ref bool that starts
        /// false.
        /// </summary>
        internal static bool ViewCrosspoint(PiplxCard card, int outputSubunit, int row, int column)
        {
            if (card.IsOpen())
            {
                bool result = false;
                card.PiplxManager.ViewCrosspoint(card.Info.Id, outputSubunit, row, column, ref result);
                return result;
            }

            throw new PiplxException(1000);
        }

        /// <summary>
        /// The buffer is sized from bitsCount before the call, so the manager receives one word per
        /// 32 bits; for example, 48 bits give 2 words.
        /// </summary>
        internal static int[] ViewMask(PiplxCard card, int outputSubunit, int bitsCount)
        {
            if (card.IsOpen())
            {
                // Returns a 32 bit value where each bit represents a point on the switching matrix.
                // Logic 1 means the point is masked.
                int[] result = GetEmptySubunit(bitsCount);
                card.PiplxManager.ViewMask(card.Info.Id, outputSubunit, ref result);
                return result;
            }

            throw new PiplxException(1000);
        }

        /// <summary>
        /// Rounds bitsCount up to whole 32-bit words: 32 bits give 1 word, 33 give 2, 64 give 2,
        /// and 0 gives an empty array. Every word starts at zero, meaning nothing is operated or
        /// masked.
        /// </summary>
        internal static int[] GetEmptySubunit(int bitsCount)
        {
            int rowsCount = ((bitsCount % 32) == 0) ? (bitsCount / 32) : ((bitsCount / 32) + 1);
            return new int[rowsCount];
        }

        /// <summary>
        /// Reads the mask state of one bit through a ref bool; bitNumber is passed on as given,
        /// with no range check here.
        /// </summary>
        internal static bool ViewMaskBit(PiplxCard card, int outputSubunit, int bitNumber)
        {
            if (card.IsOpen())
            {
                bool result = false;
                card.PiplxManager.ViewMaskBit(card.Info.Id, outputSubunit, bitNumber, ref result);
                return result;
            }

            throw new PiplxException(1000);
        }
        
        /// <summary>
        /// Crosspoint form of ViewMaskBit, addressed by row and column.
        /// </summary>
        internal static bool ViewMaskCrosspoint(PiplxCard card, int outputSubunit, int row, int column)
        {
            if (card.IsOpen())
            {
                bool result = false;
                card.PiplxManager.ViewMaskCrosspoint(card.Info.Id, outputSubunit, row, column, ref result);
                return result;
            }


            throw new PiplxException(1000);
        }

        /// <summary>
        /// Writes a whole mask pattern in one call; MaskBits uses this same manager call after
        /// changing the selected bits.
        /// </summary>
        internal static void WriteMask(PiplxCard card, int outputSubunit, int[] data)
        {
            if (card.IsOpen())
            {
                card.PiplxManager.WriteMask(card.Info.Id, outputSubunit, data);
                return;
            }


            throw new PiplxException(1000);
        }

        /// <summary>
        /// Clears the whole output subunit in one manager call.
        /// </summary>
        internal static void ClearSubunit(PiplxCard card, int outputSubunit)
        {
            if (card.IsOpen())
            {
                card.PiplxManager.ClearSub(card.Info.Id, outputSubunit);
                return;
            }


            throw new PiplxException(1000);
        }

        /// <summary>
        /// Operates or releases a single bit; OperateBits is the multi-bit form, which rewrites the
        /// full pattern.
        /// </summary>
        internal static void OperateBit(PiplxCard card, int outputSubunit, int bitNumber, bool action)
        {
            if (card.IsOpen())
            {
                card.PiplxManager.OperateBit(card.Info.Id, outputSubunit, bitNumber, action);
                return;
            }

            throw new PiplxException(1000);
        }

        /// <summary>
        /// Output subunits report the state they drive through ViewBit, while input subunits are
        /// sampled through ReadBit; both fill a ref bool that starts false.
        /// </summary>
        internal static bool ViewBit(PiplxCard card, int subunitNumber, bool isOutput, int bitNumber)
        {
            if (card.IsOpen())
            {
                // Returns true if the bit is operated; otherwise, it returns false.
                if (isOutput)
                {
                    bool result = false;
                    card.PiplxManager.ViewBit(card.Info.Id, subunitNumber, bitNumber, ref result);
                    return result;
                }
                else
                {
                    bool state = false;
                    card.PiplxManager.ReadBit(card.Info.Id, subunitNumber, bitNumber, ref state);
                    return state;
                }
            }

            throw new PiplxException(1000);
        }

        /// <summary>
        /// Chooses ViewSub for outputs and ReadSub for inputs, so the same word layout serves both
        /// directions. The array is created at the size for bitsCount before the call and is filled
        /// through the ref argument.
        /// </summary>
        internal static int[] ViewSubunit(PiplxCard card, int subunitNumber, bool isOutput, int bitsCount)
        {
            int[] result = null;
            if (card.IsOpen())
            {
                // Returns a sequence of 32 bits value where each bit represents a point on the switching matrix.
                // Logic 1 means the point is operated.
                result = GetEmptySubunit(bitsCount);

                if (isOutput)
                {
                    card.PiplxManager.ViewSub(card.Info.Id, subunitNumber, ref result);
                }
                else
                {
                    card.PiplxManager.ReadSub(card.Info.Id, subunitNumber, ref result);
                }

                return result;
            }

            throw new PiplxException(1000);
        }

        /// <summary>
        /// data goes to the manager as given, with no length check against the subunit here.
        /// </summary>
        internal static void WriteSubunit(PiplxCard card, int outputSubunit, int[] data)
        {
            if (card.IsOpen())
            {
                card.PiplxManager.WriteSub(card.Info.Id, outputSubunit, data);
                return;
            }

            throw new PiplxException(1000);
        }

        /// <summary>
        /// Clears every mask on the subunit in one call; MaskBits handles selected bits.
        /// </summary>
        internal static void ClearMask(PiplxCard card, int outputSubunit)
        {
            if (card.IsOpen())
            {
                card.PiplxManager.ClearMask(card.Info.Id, outputSubunit);
                return;
            }

            throw new PiplxException(1000);
        }

        internal static void MaskBit(PiplxCard card, int outputSubunit, int bitNumber, bool action)
        {
            if (card.IsOpen())
            {
                card.PiplxManager.MaskBit(card.Info.Id, outputSubunit, bitNumber, action);
                return;
            }


            throw new PiplxException(1000);
        }

        /// <summary>
        /// Reads the settle time into a ref int that starts at 0 and returns it as reported.
        /// </summary>
        internal static int SettleTime(PiplxCard card, int outputSubunit)
        {
            if (card.IsOpen())
            {
                int result = 0;
                card.PiplxManager.SettleTime(card.Info.Id, outputSubunit, ref result);
                return result;
            }

            throw new PiplxException(1000);
        }

        /// <summary>
        /// Reads the closure limit in the same way as SettleTime.
        /// </summary>
        internal static int ClosureLimit(PiplxCard card, int outputSubunit)
        {
            if (card.IsOpen())
            {
                int result = 0;
                card.PiplxManager.ClosureLimit(card.Info.Id, outputSubunit, ref result);
                return result;
            }

            throw new PiplxException(1000);
        }

        /// <summary>
        /// Casts the SubAttributeCode enum to its int value for the manager and returns the int
        /// that the manager fills in.
        /// </summary>
        internal static int SubAttribute(PiplxCard card, int subunitNumber, bool isOutput, SubAttributeCode attributeCode)
        {
            if (card.IsOpen())
            {
                int result = 0;
                card.PiplxManager.SubAttribute(card.Info.Id, subunitNumber, isOutput, (int)attributeCode, ref result);
                return result;
            }

            throw new PiplxException(1000);
        }

        /// <summary>
        /// Operate or release the switch on specified output subunit.
        /// </summary>
        /// <param name="card">
        /// The switch card.
        /// </param>
        /// <param name="outputSubunit">
        /// The output subunit.
        /// </param>
        /// <param name="switchFunction">
        /// The switch function.
        /// </param>
        /// <param name="segmentNumber">
        /// The segment number.
        /// </param>
        /// <param name="switchNumber">
        /// The switch number.
        /// </param>
        /// <param name="subSwitch">
        /// The switch number.
        /// </param>
        /// <param name="switchAction">
        /// The switch action - operate or release.
        /// </param>
        /// <param name="state">
        /// The flag that returns back is the switch operated or not.
        /// </param>
        /// <exception cref="PiplxException">
        /// </exception>
        internal static void OperateSwitch(PiplxCard card, int outputSubunit, SwitchFunction switchFunction, int segmentNumber, int switchNumber, int subSwitch, SwitchAction switchAction, ref bool state)
        {
            // The caller's state variable goes straight to the manager by ref, so its value on
            // return is whatever the manager wrote.
            if (card.IsOpen())
            {
                card.PiplxManager.OperateSwitch(card.Info.Id, outputSubunit, switchFunction, segmentNumber, switchNumber, subSwitch, switchAction, ref state);
                return;
            }

            throw new PiplxException(1000);
        }

        /// <summary>
        /// Changes only the listed bits of the mask and keeps the rest: it reads the current mask,
        /// sets or clears each 1-based bit, then writes the whole array back once.
        /// </summary>
        internal static void MaskBits(PiplxCard card, int outputSubunit, int[] bitNumbers, bool state, int bitsCount)
        {
            int bitInop = 0;
            int subInop = 0;

            if (card.IsOpen())
            {
                //Returns a 32 bit value where each bit represents a point on the switching matrix.
                //Logic 1 means the point is masked.
                int[] maskCfg = GetEmptySubunit(bitsCount);
                maskCfg = ViewMask(card, outputSubunit, bitsCount);

                // If size of array is more than 1, need to check each 
                // bit and mask all bits
                for (int i = 0; i < bitNumbers.Length; i++)
                {
                    // Bit numbers run from 1 to bitsCount. Any other value throws
                    // PiplxException(5) before WriteMask runs, so no change reaches the card, even
                    // for bits earlier in the list.
                    if ((bitNumbers[i] <= bitsCount) && (bitNumbers[i] > 0))
                    {
                        int bit = bitNumbers[i];
                        // Zero-based logic is used
                        --bit;
                        // Worked example: bit 33 becomes 32 zero-based, giving word 1 and value
                        // 2^0 = 1; bit 5 becomes 4, giving word 0 and value 16.
                        subInop = bit / Subunit.SUBUNIT_SIZE;
                        bitInop = (int)Math.Pow(2, (bit % Subunit.SUBUNIT_SIZE));

                        if (state)
                        {
                            maskCfg[subInop] = maskCfg[subInop] | bitInop;
                        }
                        else
                        {
                            // Clearing inverts the single-bit value into an all-but-one mask and
                            // ANDs it in, so only that bit turns off; for example, ~16 keeps every
                            // bit of the word except the one with value 16.
                            bitInop = ~bitInop;
                            maskCfg[subInop] = maskCfg[subInop] & bitInop;
                        }
                    }
                    else
                    {
                        throw new PiplxException(5);
                    }
                }

                // One write after the loop applies all changes together; a duplicate bit number
                // just sets or clears the same bit twice.
                card.PiplxManager.WriteMask(card.Info.Id, outputSubunit, maskCfg);

                return;
            }

            throw new PiplxException(1000);
        }

        /// <summary>
        /// Same read-modify-write as MaskBits, but on the operated pattern: it reads the output
        /// state through ViewSubunit, changes the listed 1-based bits and writes the result back
        /// with WriteSub.
        /// </summary>
        internal static void OperateBits(PiplxCard card, int outputSubunit, int[] bitNumbers, bool state, int bitsCount)
        {
            int bitInop = 0;
            int subInop = 0;

            if (card.IsOpen())
            {
                // Returns a 32 bit value where each bit represents a point on the switching matrix.
                // Logic 1 means the point is operated.
                int[] opCfg = GetEmptySubunit(bitsCount);
                opCfg = ViewSubunit(card, outputSubunit, true, bitsCount);

                // If size of array is more than 1, need to check each 
                // bit and mask all bits
                for (int i = 0; i < bitNumbers.Length; i++)
                {
                    // Out-of-range numbers (0, negative or above bitsCount) throw
                    // PiplxException(5) before WriteSub runs, leaving the card's pattern as it
                    // was.
                    if ((bitNumbers[i] <= bitsCount) && (bitNumbers[i] > 0))
                    {
                        // Zero-based logic is used
                        int bit = bitNumbers[i];
                        --bit;
                        // Word index and bit value; for example, bit 40 becomes zero-based 39,
                        // giving word 1 and value 2^7 = 128.
                        subInop = bit / Subunit.SUBUNIT_SIZE;
                        bitInop = (int)Math.Pow(2, (bit % Subunit.SUBUNIT_SIZE));

                        if (state)
                        {
                            opCfg[subInop] = opCfg[subInop] | bitInop;
                        }
                        else
                        {
                            bitInop = ~bitInop;
                            opCfg[subInop] = opCfg[subInop] & bitInop;
                        }
                    }
                    else
                    {
                        throw new PiplxException(5);
                    }
                }

                // All listed bits reach the card in one WriteSub call, made only after every
                // number has passed the range check.
                card.PiplxManager.WriteSub(card.Info.Id, outputSubunit, opCfg);

                return;
            }

            throw new PiplxException(1000);
        }

        /// <summary>
        /// Lists the 1-based numbers of operated bits in ascending order. It scans every word from
        /// its lowest bit and numbers bits continuously across words; for example, words {0x5, 0x1}
        /// give 1, 3 and 33.
        /// </summary>
        internal static int[] ViewSubunitByBits(PiplxCard card, int subunitNumber, bool output, int bitsCount)
        {
            int spBit = 1;
            int nBit = 1;

            List<int> operatedBits = new List<int>();

            if (card.IsOpen())
            {
                // Returns a 32 bit value where each bit represents a point on the switching matrix.
                // Logic 1 means the point is operated.
                int[] result = GetEmptySubunit(bitsCount);
                result = ViewSubunit(card, subunitNumber, output, bitsCount);

                for (int sb = 0; sb < result.Length; ++sb)
                {
                    // All 32 positions of each word are scanned, including those past bitsCount in
                    // the last word, so numbering stays continuous from word to word.
                    for (int sb_index = 0; sb_index < Subunit.SUBUNIT_SIZE; ++sb_index)
                    {
                        if ((result[sb] & spBit) != 0)
                        {
                            operatedBits.Add(nBit);
                        }

                        nBit++;
                        spBit <<= 1;
                    }
                    // Resets the probe to the lowest bit for the next word, because after 32 left
                    // shifts it has become 0.
                    spBit = 1;
                }

                return operatedBits.ToArray();
            }

            throw new PiplxException(1000);
        }

        /// <summary>
        /// Mask counterpart of ViewSubunitByBits: returns the 1-based numbers of masked bits in
        /// ascending order, or an empty array when none are masked.
        /// </summary>
        internal static int[] ViewMaskByBits(PiplxCard card, int subunitNumber, int bitsCount)
        {
            int spBit = 1;
            int nBit = 1;

            List<int> maskedBits = new List<int>();

            if (card.IsOpen())
            {
                // Returns a 32 bit value where each bit represents a point on the switching matrix.
                // Logic 1 means the point is masked.
                int[] result = GetEmptySubunit(bitsCount);
                result = ViewMask(card, subunitNumber, bitsCount);

                for (int sb = 0; sb < result.Length; ++sb)
                {
                    for (int sb_index = 0; sb_index < Subunit.SUBUNIT_SIZE; ++sb_index)
                    {
                        if ((result[sb] & spBit) != 0)
                        {
                            maskedBits.Add(nBit);
                        }

                        nBit++;
                        spBit <<= 1;
                    }
                    spBit = 1;
                }

                return maskedBits.ToArray();
            }

            throw new PiplxException(1000);
        }

        /// <summary>
        /// Returns the lowest-numbered operated bit of an output subunit, scanning as
        /// ViewSubunitByBits does, or -1 when no bit is operated; for example, words {0x0, 0x4}
        /// give 35.
        /// </summary>
        internal static int GetSelectedBit(PiplxCard card, int outputSubunit, int bitsCount)
        {
            int spBit = 1;
            int nBit = 1;
            int[] result;
            int operBit = -1;

            if (card.IsOpen())
            {
                // Returns a 32 bit value where each bit represents a point on the switching matrix.
                // Logic 1 means the point is operated.
                result = GetEmptySubunit(bitsCount);

                result = ViewSubunit(card, outputSubunit, true, bitsCount);

                for (int sb = 0; sb < result.Length; ++sb)
                {
                    for (int sb_index = 0; sb_index < Subunit.SUBUNIT_SIZE; ++sb_index)
                    {
                        if ((result[sb] & spBit) != 0)
                        {
                            operBit = nBit;
                            // if we find first operated bit we return its value
                            return operBit;
                        }

                        nBit++;
                        spBit <<= 1;
                    }
                    spBit = 1;
                }

                // if we found nothing then operBit will be equal to -1
                return operBit;
            }

            throw new PiplxException(1000);
        }

        /// <summary>
        /// Converts a 1-based bit number to a 1-based row and column through the ref arguments,
        /// with the column changing fastest along each row.
        /// </summary>
        internal static void BitToCrosspoint(PiplxCard card, int subunitNumber, int bitNumber, ref int column, ref int row, int columnsCount, int rowsCount)
        {
            // Example: with 8 columns, bit 10 maps to row 2, column 2, and bit 16 to row 2,
            // column 8. Bit, row and column are all 1-based.
            row = (bitNumber - 1) / columnsCount + 1;
            // Only the row is checked. A bit past the last row throws after row has been written
            // but before column is; for example, with 8 columns and 4 rows, bit 33 gives row 5 and
            // throws.
            if (row > rowsCount)
            {
                throw new ArgumentOutOfRangeException("bitNumber", "Bit number out of bounds!");
            }
            column = (bitNumber - 1) % columnsCount + 1;
        }

        /// <summary>
        /// Inverse of BitToCrosspoint: row 2, column 2 with 8 columns gives (2 - 1) * 8 + 2 = 10.
        /// </summary>
        internal static int CrosspointToBit(PiplxCard card, int subunitNumber, int column, int row, int columnsCount, int rowsCount)
        {
            int bitNumber = 0;
            bitNumber = (row - 1) * columnsCount + column;
            // Results above rowsCount * columnsCount throw; for example, with 4 rows and 8
            // columns, row 5, column 1 gives 33 > 32.
            if (bitNumber > (rowsCount * columnsCount))
            {
                throw new ArgumentOutOfRangeException("bitNumber", "Bit number out of bounds!");
            }

            return bitNumber;
        }

        /// <summary>
        /// Expands packed words into one bool per bit, with index i reading bit i % 32 of word i /
        /// 32; for example, index 33 reads bit 1 of word 1. data needs at least as many words as
        /// GetEmptySubunit(bitsCount) returns, or the indexing throws IndexOutOfRangeException.
        /// </summary>
        internal static bool[] BitsToBooleanArray(int[] data, int bitsCount)
        {
            bool[] result = new bool[bitsCount];

            for (int nNumBit = 0; nNumBit < bitsCount; ++nNumBit)
            {
                int nNum32bit = nNumBit / Subunit.SUBUNIT_SIZE;
                int num32bit = data[nNum32bit];
                int nPosInNum = nNumBit - nNum32bit * Subunit.SUBUNIT_SIZE;
                result[nNumBit] = (data[nNum32bit] & (1 << nPosInNum)) != 0;
            }

            return result;
        }

        /// <summary>
        /// Packs bools into words, the reverse of BitsToBooleanArray: index i sets bit i % 32 of
        /// word i / 32, so {true, false, true} gives {5}. Each position is added once to a word
        /// that starts at zero, so the addition only sets bits.
        /// </summary>
        internal static int[] BooleanArrayToBits(bool[] data)
        {
            int[] result = GetEmptySubunit(data.Length);

            for (int nNumBit = 0; nNumBit < data.Length; ++nNumBit)
            {
                int nNum32bit = nNumBit / Subunit.SUBUNIT_SIZE;
                int nPosInNum = nNumBit - nNum32bit * Subunit.SUBUNIT_SIZE;

                if (data[nNumBit])
                {
                    result[nNum32bit] += (1 << nPosInNum);
                }
            }

            return result;
        }

        /// <summary>
        /// Byte size of a value for SetAttribute. Primitives use their marshalled size (4 for an
        /// int), and arrays multiply element size by length and rank, so int[10] gives 4 * 10 * 1 =
        /// 40. Any other type, string included, throws NotSupportedException.
        /// </summary>
        public static int GetSizeInBytes<T>(T obj)
        {
            Type type = typeof(T);

            if (type.IsPrimitive)
            {
                return Marshal.SizeOf((object)obj);
            }

            if (type.IsArray)
            {
                int elCount = (obj as Array).Length;
                return Marshal.SizeOf(type.GetElementType()) * elCount * type.GetArrayRank();
            }

            throw new NotSupportedException("Not supported data type");
        }

        /// <summary>
        /// Returns the enable pattern as an unsigned 32-bit value read through an out argument;
        /// VsourceSetEnable writes it as a signed int.
        /// </summary>
        internal static UInt32 VsourceGetEnable(PiplxCard card, int outputSubunit)
        {
            UInt32 result;

            if (card.IsOpen())
            {
                card.PiplxManager.VsourceGetEnable(card.Info.Id, outputSubunit, out result);
            }
            else
            {
                throw new PiplxException(1000);
            }

            return result;
        }

        internal static void VsourceSetEnable(PiplxCard card, int outputSubunit, int pattern)
        {
            if (card.IsOpen())
            {
                card.PiplxManager.VsourceSetEnable(card.Info.Id, outputSubunit, pattern);
            }
            else
            {
                throw new PiplxException(1000);
            }
        }

        /// <summary>
        /// Voltage and range are each set and read as doubles through separate calls, and neither
        /// is checked against the other here.
        /// </summary>
        internal static void VsourceSetVoltage(PiplxCard card, int outputSubunit, double voltage)
        {
            if (card.IsOpen())
            {
                card.PiplxManager.VsourceSetVoltage(card.Info.Id, outputSubunit, voltage);
            }
            else
            {
                throw new PiplxException(1000);
            }
        }

        internal static double VsourceGetVoltage(PiplxCard card, int outputSubunit)
        {
            double result;

            if (card.IsOpen())
            {
                card.PiplxManager.VsourceGetVoltage(card.Info.Id, outputSubunit, out result);
            }
            else
            {
                throw new PiplxException(1000);
            }

            return result;
        }

        internal static void VsourceSetRange(PiplxCard card, int outputSubunit, double range)
        {
            if (card.IsOpen())
            {
                card.PiplxManager.VsourceSetRange(card.Info.Id, outputSubunit, range);
            }
            else
            {
                throw new PiplxException(1000);
            }
        }

        internal static double VsourceGetRange(PiplxCard card, int outputSubunit)
        {
            double result;

            if (card.IsOpen())
            {
                card.PiplxManager.VsourceGetRange(card.Info.Id, outputSubunit, out result);
            }
            else
            {
                throw new PiplxException(1000);
            }

            return result;
        }

        /// <summary>
        /// Reads an attribute of type T. The buffer length passed is the marshalled size of
        /// default(T), 4 for an int, so this form fits fixed-size value types. The result starts as
        /// default(T) and is returned as the manager leaves it.
        /// </summary>
        internal static T GetAttribute<T>(PiplxCard card, int subunitNumber, bool isOutput, AttributeCode attrCode)
        {
            T data = default(T);

            if (card.IsOpen())
            {
                card.PiplxManager.GetAttribute<T>(
                    card.Info.Id, 
                    subunitNumber, 
                    isOutput, 
                    attrCode, 
                    ref data, 
                    Marshal.SizeOf((object)data));
            }
            else
            {
                throw new PiplxException(1000);
            }

            return data;
        }

        /// <summary>
        /// Caller-sized form: the caller supplies both the buffer and its length, for values such
        /// as arrays whose size default(T) cannot give, and gets the same attrValue back after the
        /// call.
        /// </summary>
        internal static T GetAttribute<T>(PiplxCard card, int subunitNumber, bool isOutput, AttributeCode attrCode, ref T attrValue, int attrValueLength)
        {
            if (card.IsOpen())
            {
                card.PiplxManager.GetAttribute<T>(
                    card.Info.Id, 
                    subunitNumber, 
                    isOutput, 
                    attrCode, 
                    ref attrValue, 
                    attrValueLength);
            }
            else
            {
                throw new PiplxException(1000);
            }

            return attrValue;
        }

        /// <summary>
        /// The size comes from GetSizeInBytes, so T must be a primitive or an array; anything else
        /// throws NotSupportedException before the manager is called.
        /// </summary>
        internal static void SetAttribute<T>(PiplxCard card, int subunitNumber, bool isOutput, AttributeCode attrCode, T attrValue)
        {
            if (card.IsOpen())
            {
                card.PiplxManager.SetAttribute<T>(
                    card.Info.Id, 
                    subunitNumber, 
                    isOutput, 
                    attrCode, 
                    attrValue, 
                    GetSizeInBytes<T>(attrValue));
                return;
            }

            throw new PiplxException(1000);
        }

        /// <summary>
        /// Reads an input subunit through ReadSub, passing a buffer of a single 32-bit word by ref.
        /// </summary>
        internal static Int32[] ReadSubunit(PiplxCard card, int subunitNumber)
        {
            if (card.IsOpen())
            {
                Int32[] result = new Int32[1];

                card.PiplxManager.ReadSub(card.Info.Id, subunitNumber, ref result);

                return result;
            }

            throw new PiplxException(1000);
        }

        /// <summary>
        /// Returns the manager's answer directly, with no local default, unlike the ref-based
        /// readers.
        /// </summary>
        internal static bool DioCheckPortDisabled(PiplxCard card, int subunitNumber)
        {
            if (card.IsOpen())
            {
                return card.PiplxManager.DioCheckPortDisabled(card.Info.Id, subunitNumber);
            }

            throw new PiplxException(1000);
        }

        /// <summary>
        /// Direction per channel is a bool, while the whole-port direction below is an int; each is
        /// passed through without translation.
        /// </summary>
        internal static bool DioGetChannelDirection(PiplxCard card, int subunitNumber, int channel)
        {
            if (card.IsOpen())
            {
                return card.PiplxManager.DioGetChannelDirection(card.Info.Id, subunitNumber, channel);
            }

            throw new PiplxException(1000);
        }

        internal static int DioGetPortDirection(PiplxCard card, int subunitNumber)
        {
            if (card.IsOpen())
            {
                return card.PiplxManager.DioGetPortDirection(card.Info.Id, subunitNumber);
            }

            throw new PiplxException(1000);
        }

        internal static void DioSetChannelDirection(PiplxCard card, int subunitNumber, int channel, bool direction)
        {
            if (card.IsOpen())
            {
                card.PiplxManager.DioSetChannelDirection(card.Info.Id, subunitNumber, channel, direction);

                return;
            }

            throw new PiplxException(1000);
        }

        internal static void DioSetPortDirection(PiplxCard card, int subunitNumber, int direction)
        {
            if (card.IsOpen())
            {
                card.PiplxManager.DioSetPortDirection(card.Info.Id, subunitNumber, direction);

                return;
            }

            throw new PiplxException(1000);
        }

        internal static void DioPortReEnable(PiplxCard card, int subunitNumber)
        {
            if (card.IsOpen())
            {
                card.PiplxManager.DioPortReEnable(card.Info.Id, subunitNumber);

                return;
            }

            throw new PiplxException(1000);
        }

        /// <summary>
        /// Requests a pattern-file save covering startPosition to endPosition. The positions are
        /// written first, as 4-byte Int32 attributes on subunit 0 as output, and then the save
        /// attribute names the file.
        /// </summary>
        internal static void DioDownloadPatternFile(PiplxCard card, int startPosition, int endPosition, string fileName)
        {
            if (!card.IsOpen())
                throw new PiplxException(1000);

            // The save target is the caller's path when IsPxiDevice() is true and the fixed remote
            // path otherwise.
            string filename = card.PiplxManager.IsPxiDevice() ? fileName : RemotePatternFileName;

            card.PiplxManager.SetAttribute<Int32>(
                card.Info.Id, 
                0, 
                true, 
                AttributeCode.DioStartPosition, 
                startPosition,
                4);

            card.PiplxManager.SetAttribute<Int32>(
                card.Info.Id, 
                0, 
                true, 
                AttributeCode.DioEndPosition, 
                endPosition,
                4);

            card.PiplxManager.SetAttribute<String>(
                card.Info.Id, 
                0, 
                true, 
                AttributeCode.DioSavePatternFile, 
                filename,
                filename.Length);

            // When IsPxiDevice() is false, the download follows the save request, copying the
            // remote path that the request named to the caller's fileName.
            if (!card.PiplxManager.IsPxiDevice())
                card.PiplxManager.LxiManagement.FsDownloadFile(RemotePatternFileName, fileName);
        }

        /// <summary>
        /// Loads a local pattern file onto the device, or only validates it when validation is
        /// true. When IsPxiDevice() is false, the file is first uploaded to RemotePatternFileName
        /// and that path is named in the attribute; otherwise the local path is named directly.
        /// </summary>
        internal static void DioUploadPatternFile(PiplxCard card, string fileName, bool validation = false)
        {
            if (!card.IsOpen())
            {
                throw new PiplxException(1000);
            }

            const int permissionMask = 644;
            string filename = RemotePatternFileName;

            if (!card.PiplxManager.IsPxiDevice())
            {
                card.PiplxManager.LxiManagement.FsUploadFile(fileName, RemotePatternFileName, true, permissionMask);
            }
            else
            {
                filename = fileName;
            }

            // Validation and loading differ only in the attribute code; both name the same file on
            // subunit 0 as output.
            if (validation)
            {
                card.PiplxManager.SetAttribute<String>(
                    card.Info.Id,
                    0,
                    true,
                    AttributeCode.DioValidatePatternFile,
                    filename,
                    filename.Length);
            }
            else
            {
                card.PiplxManager.SetAttribute<String>(
                    card.Info.Id, 
                    0, 
                    true, 
                    AttributeCode.DioLoadPatternFile, 
                    filename,
                    filename.Length);
            }
        }
    }
}
