namespace Obnotra.Lxi.Piplx
{
    using System;
    using System.Text;

    using AttributeCode = Obnotra.Pilpxi.Interop.GetAttributeCodes;

    /// <summary>
    /// The dynamic (pattern) operation of the digital input/output subunits of a card. It works on
    /// the card as a whole, so every attribute goes to subunit 0.
    /// </summary>
    [Serializable]
    public sealed class DigitalInputOutputExtension : IDigitalInputOutputExtension
    {
        private PiplxCard card;
        private int ports;

        internal DigitalInputOutputExtension(PiplxCard card)
        {
            this.card = card;

            foreach (Subunit subunit in card.OutputSubunits)
            {
                if (subunit is DigitalInputOutputSubunit)
                    ports++;
            }
        }

        /// <summary>
        /// Gets whether a dynamic pattern operation is running.
        /// </summary>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public bool IsDynamicRunning
        {
            get { return GetInt(AttributeCode.DioDynamicBusy) != 0; }
        }

        /// <summary>
        /// Gets or sets whether dynamic pattern runs use the internal clock rather than an outside clock.
        /// </summary>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public bool IsInternalClockEnabled
        {
            get { return GetInt(AttributeCode.DioIntClock) != 0; }
            set { SetInt(AttributeCode.DioIntClock, value ? 1 : 0); }
        }

        /// <summary>
        /// Gets or sets the frequency of the internal clock.
        /// </summary>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public double InternalClockFrequency
        {
            get { return SubunitFunctions.GetAttribute<double>(this.card, 0, true, AttributeCode.DioIntClockFreq); }
            set { SubunitFunctions.SetAttribute<double>(this.card, 0, true, AttributeCode.DioIntClockFreq, value); }
        }

        /// <summary>
        /// Aborts the dynamic operation.
        /// </summary>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void AbortDynamicOperation()
        {
            SetInt(AttributeCode.DioAbort, 1);
        }

        /// <summary>
        /// Saves the patterns of a range of positions into a pattern file.
        /// </summary>
        /// <param name="startPosition">The first pattern position.</param>
        /// <param name="endPosition">The last pattern position.</param>
        /// <param name="fileName">The local file to save the patterns to.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void DownloadPatternFile(int startPosition, int endPosition, string fileName)
        {
            SubunitFunctions.DioDownloadPatternFile(this.card, startPosition, endPosition, fileName);
        }

        /// <summary>
        /// Gets the patterns of all ports at a pattern position.
        /// </summary>
        /// <param name="position">The position within the pattern buffer.</param>
        /// <returns>One pattern a port.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public int[] GetAllPortsPattern(int position)
        {
            // One value per port, read from the selected position.
            int[] patterns = new int[ports];
            SetInt(AttributeCode.DioAllPortDataOffset, position);
            return SubunitFunctions.GetAttribute<int[]>(this.card, 0, true, AttributeCode.DioAllPortData, ref patterns, patterns.Length * sizeof(int));
        }

        /// <summary>
        /// Gets the current position in the pattern FIFO.
        /// </summary>
        /// <returns>The FIFO position.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public int GetFifoPosition()
        {
            return GetInt(AttributeCode.DioFifoPosition);
        }

        /// <summary>
        /// Gets what the last pattern file validation found wrong.
        /// </summary>
        /// <returns>The validation results.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public string GetPatternFileValidationResults()
        {
            StringBuilder results = new StringBuilder(1024);
            return SubunitFunctions.GetAttribute<StringBuilder>(this.card, 0, true, AttributeCode.DioPatternFileErr, ref results, results.Capacity).ToString();
        }

        /// <summary>
        /// Goes back to the first position of the pattern.
        /// </summary>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void GoToStart()
        {
            SetInt(AttributeCode.DioGoToStart, 1);
        }

        /// <summary>
        /// Runs the patterns of a range of positions continuously.
        /// </summary>
        /// <param name="startPosition">The first pattern position.</param>
        /// <param name="endPosition">The last pattern position.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void RunDynamic(int startPosition, int endPosition)
        {
            SetInt(AttributeCode.DioStartPosition, startPosition);
            SetInt(AttributeCode.DioEndPosition, endPosition);
            SetInt(AttributeCode.DioDynamicContinuous, 1);
        }

        /// <summary>
        /// Runs the patterns of a range of positions once.
        /// </summary>
        /// <param name="startPosition">The first pattern position.</param>
        /// <param name="endPosition">The last pattern position.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void RunOneLoop(int startPosition, int endPosition)
        {
            SetInt(AttributeCode.DioStartPosition, startPosition);
            SetInt(AttributeCode.DioEndPosition, endPosition);
            SetInt(AttributeCode.DioDynamicOneLoop, 1);
        }

        /// <summary>
        /// Writes the patterns of all ports at a pattern position.
        /// </summary>
        /// <param name="position">The position within the pattern buffer.</param>
        /// <param name="patterns">One pattern a port.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetAllPortsPattern(int position, int[] patterns)
        {
            SetInt(AttributeCode.DioAllPortDataOffset, position);
            SubunitFunctions.SetAttribute<int[]>(this.card, 0, true, AttributeCode.DioAllPortData, patterns);
        }

        /// <summary>
        /// Produces a trigger pulse on the TRIGGER output.
        /// </summary>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SoftwareTrigger()
        {
            SetInt(AttributeCode.DioSoftwareTrigger, 1);
        }

        /// <summary>
        /// Loads a pattern file into the card.
        /// </summary>
        /// <param name="fileName">The local pattern file.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void UploadPatternFile(string fileName)
        {
            SubunitFunctions.DioUploadPatternFile(this.card, fileName);
        }

        /// <summary>
        /// Checks the file without loading it. The card refuses a faulty file with
        /// DioInvalidFile or DioFileEntryErr, and GetPatternFileValidationResults tells what is
        /// wrong.
        /// </summary>
        public bool ValidatePatternFile(string fileName)
        {
            try
            {
                SubunitFunctions.DioUploadPatternFile(this.card, fileName, true);
                return true;
            }
            catch (PiplxException ex) when (ex.ErrorCode == (int)PiplxErrorCode.DioInvalidFile
                || ex.ErrorCode == (int)PiplxErrorCode.DioFileEntryErr)
            {
                return false;
            }
        }

        private int GetInt(AttributeCode code)
        {
            return SubunitFunctions.GetAttribute<int>(this.card, 0, true, code);
        }

        private void SetInt(AttributeCode code, int value)
        {
            SubunitFunctions.SetAttribute<int>(this.card, 0, true, code, value);
        }
    }
}
