using System.Collections;
using Obnotra.Pilpxi.Interop;

namespace Obnotra.Lxi.Piplx
{
	/// <summary>
	/// Manipulates with a Obnotra PiplxCard.
	/// </summary>
	public interface IPiplxCard
	{
		/// <summary>
		/// Gets card number.
		/// </summary>
		int CardNumber { get; }

		/// <summary>
		/// Gets the output card capabilities.
		/// </summary>
		CardCapabilities Capabilities { get; }

		/// <summary>
		/// Gets the IList collection of input subunits available in the card.
		/// </summary>
		IList InputSubunits { get; }

		/// <summary>
		/// Gets the IList collection of output subunits available in the card.
		/// </summary>
		IList OutputSubunits { get; }

		/// <summary>
		/// Manager that owns this card.
		/// </summary>
		PiplxManager PiplxManager { get; }

        /// <summary>
        /// One reading per temperature sensor. The expected length matches TemperatureSensorCount
        /// in IPiplxCardInfo.
        /// </summary>
        double[] SensorsTemperatures { get; }
        

        /// <summary>
        /// Disposes all subunits, clears card and closes it.
        /// </summary>
        void ClearCard();
        
	}
}
