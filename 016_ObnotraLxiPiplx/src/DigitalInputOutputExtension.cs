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

        public bool IsDynamicRunning
        {
            get { return GetInt(AttributeCode.DioDynamicBusy) != 0; }
        }

        public bool IsInternalClockEnabled
        {
            get { return GetInt(AttributeCode.DioIntClock) != 0; }
            set { SetInt(AttributeCode.DioIntClock, value ? 1 : 0); }
        }

        public double InternalClockFrequency
        {
            get { return SubunitFunctions.GetAttribute<double>(this.card, 0, true, AttributeCode.DioIntClockFreq); }
            set { SubunitFunctions.SetAttribute<double>(this.card, 0, true, AttributeCode.DioIntClockFreq, value); }
        }

        public void AbortDynamicOperation()
        {
            SetInt(AttributeCode.DioAbort, 1);
        }

        public void DownloadPatternFile(int startPosition, int endPosition, string fileName)
        {
            SubunitFunctions.DioDownloadPatternFile(this.card, startPosition, endPosition, fileName);
        }

        public int[] GetAllPortsPattern(int position)
        {
            // One value per port, read from the selected position.
            int[] patterns = new int[ports];
            SetInt(AttributeCode.DioAllPortDataOffset, position);
            return SubunitFunctions.GetAttribute<int[]>(this.card, 0, true, AttributeCode.DioAllPortData, ref patterns, patterns.Length * sizeof(int));
        }

        public int GetFifoPosition()
        {
            return GetInt(AttributeCode.DioFifoPosition);
        }

        public string GetPatternFileValidationResults()
        {
            StringBuilder results = new StringBuilder(1024);
            return SubunitFunctions.GetAttribute<StringBuilder>(this.card, 0, true, AttributeCode.DioPatternFileErr, ref results, results.Capacity).ToString();
        }

        public void GoToStart()
        {
            SetInt(AttributeCode.DioGoToStart, 1);
        }

        public void RunDynamic(int startPosition, int endPosition)
        {
            SetInt(AttributeCode.DioStartPosition, startPosition);
            SetInt(AttributeCode.DioEndPosition, endPosition);
            SetInt(AttributeCode.DioDynamicContinuous, 1);
        }

        public void RunOneLoop(int startPosition, int endPosition)
        {
            SetInt(AttributeCode.DioStartPosition, startPosition);
            SetInt(AttributeCode.DioEndPosition, endPosition);
            SetInt(AttributeCode.DioDynamicOneLoop, 1);
        }

        public void SetAllPortsPattern(int position, int[] patterns)
        {
            SetInt(AttributeCode.DioAllPortDataOffset, position);
            SubunitFunctions.SetAttribute<int[]>(this.card, 0, true, AttributeCode.DioAllPortData, patterns);
        }

        public void SoftwareTrigger()
        {
            SetInt(AttributeCode.DioSoftwareTrigger, 1);
        }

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
