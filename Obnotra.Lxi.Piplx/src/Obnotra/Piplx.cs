/*
 * Defines two serializable uint-backed enums, hidden from COM, that pick a subunit's current level
 * and gain step.
 */
using System;
using System.Runtime.InteropServices;
using Obnotra.Properties;
using Obnotra.Lxi.Communication;
#pragma warning disable 1591
namespace Obnotra
{
    #region Enum types

    [ComVisible(false)]
    [Serializable]
    public enum BirstSubunitCurrent : uint
    {
        /// <summary>
        /// Zero is None, so a default-initialized value of either enum reads as no selection.
        /// </summary>
        None    = 0,
        Low     = 1,
        High    = 2,
    }

    [Serializable]
    [ComVisible(false)]
    public enum BirstSubunitGain : uint
    {
        None    = 0,
        Gain1   = 1,
        Gain2   = 2,
        Gain3   = 3,
        Gain4   = 4,
    }

    #endregion
}
#pragma warning restore 1591
