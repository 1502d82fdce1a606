namespace Obnotra.Lxi.Piplx
{
	/// <summary>
	/// Digital input/output DYNAMIC extension interface.
	/// </summary>
	public interface IDigitalInputOutputExtension
	{
		/// <summary>
		/// The Dynamic operation state. Return TRUE, if the operation is running / ON, else will return FALSE, if the operation is not running / OFF.
		/// </summary>
		bool IsDynamicRunning { get; }

		/// <summary>
		/// Chooses between the internal clock and an outside clock source for dynamic pattern runs.
		/// </summary>
		bool IsInternalClockEnabled { get; set; }

		/// <summary>
		/// Frequency of the internal clock. It only has an effect while IsInternalClockEnabled is
		/// true.
		/// </summary>
		double InternalClockFrequency { get; set; }

		/// <summary>
		/// Aborts dynamic operation.
		/// </summary>
		void AbortDynamicOperation();

		/// <summary>
		/// Downloads the pattern file.
		/// </summary>
		void DownloadPatternFile(int startPosition, int endPosition, string fileName);

		/// <summary>
		/// Returns contents of a specified pattern position within the FIFO buffer.
		/// </summary>
		/// <param name="position">Position within the pattern buffer (i.e. 0 to 255)</param>
		/// <returns>)All ports Pattern</returns>
		int[] GetAllPortsPattern(int position);

		/// <summary>
		/// Current position in the pattern FIFO. Read it alongside IsDynamicRunning to follow a
		/// running pattern.
		/// </summary>
		int GetFifoPosition();

		/// <summary>
		/// Get validation results.
		/// </summary>
		string GetPatternFileValidationResults();

		/// <summary>
		/// Starts from 0th position of the pattern.
		/// </summary>
		void GoToStart();

		/// <summary>
		/// Runs dynamically the pattern file.
		/// </summary>
		void RunDynamic(int startPosition, int endPosition);

		/// <summary>
		/// Runs the pattern file once from the specified position.
		/// </summary>
		void RunOneLoop(int startPosition, int endPosition);

		/// <summary>
		/// Writes contents into a specified pattern position.
		/// </summary>
		/// <param name="position">The position</param>
		/// <param name="patterns">All port patterns</param>
		void SetAllPortsPattern(int position, int[] patterns);

		/// <summary>
		/// Produces a trigger pulse on the TRIGGER output.
		/// </summary>
		void SoftwareTrigger();

		/// <summary>
		/// Uploads the pattern file.
		/// </summary>
		void UploadPatternFile(string fileName);

		/// <summary>
		/// Validate the pattern file.
		/// </summary>
		bool ValidatePatternFile(string fileName);
	}
}
