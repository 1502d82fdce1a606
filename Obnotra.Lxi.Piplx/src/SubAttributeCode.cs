/*
 * Lists the attribute codes passed to IGeneralMatrixSubunit.SubAttribute, which returns the
 * queried value as an int. The codes fall into three bands: 1 to 6 for sub-switch counts and the
 * topology code, codes from 256 for X-axis segments, and codes from 512 for Y-axis segments. In
 * each segment band, the base code asks for the segment count, and base plus n asks for the size
 * of segment n.
 */
using System;
using System.ComponentModel;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Specifies the attribute codes of a matrix sub-unit.
    /// </summary>
    [Serializable]
    public enum SubAttributeCode : int
    {
        /// <summary>
        /// Codes 1 to 5 each return how many sub-switches make up one logical item, so a result of
        /// 2 here means each crosspoint is built from two sub-switches.
        /// </summary>
        [Description("Number of sub-switches per logical channel (matrix crosspoint)")]
        ChannelSubswitches = 1,

        [Description("Number of sub-switches per logical X-isolator")]
        XIsoSubswitches = 2,

        [Description("Number of sub-switches per logical Y-isolator")]
        YIsoSubswitches = 3,

        [Description("Number of sub-switches per logical X-loopthru")]
        XLoopthruSubswitches = 4,

        [Description("Number of sub-switches per logical Y-loopthru")]
        YLoopthruSubswitches = 5,

        [Description("Code representing MATRIXP topology")]
        MatrixPTopology = 6,

        /// <summary>
        /// Read this first when walking the X segments: a result of k means codes 257 to 256 + k
        /// name real segments, so k = 3 allows 257, 258 and 259.
        /// </summary>
        [Description("Number of X-axis segments")]
        NumberXSegments = 256,

        [Description("Size of X-axis segment 1")]
        XSegment01Size = 257,

        [Description("Size of X-axis segment 2")]
        XSegment02Size = 258,

        [Description("Size of X-axis segment 3")]
        XSegment03Size = 259,

        [Description("Size of X-axis segment 4")]
        XSegment04Size = 260,

        [Description("Size of X-axis segment 5")]
        XSegment05Size = 261,

        [Description("Size of X-axis segment 6")]
        XSegment06Size = 262,

        [Description("Size of X-axis segment 7")]
        XSegment07Size = 263,

        [Description("Size of X-axis segment 8")]
        XSegment08Size = 264,

        [Description("Size of X-axis segment 9")]
        XSegment09Size = 265,

        [Description("Size of X-axis segment 10")]
        XSegment10Size = 266,

        [Description("Size of X-axis segment 11")]
        XSegment11Size = 267,

        [Description("Size of X-axis segment 12")]
        XSegment12Size = 268,

        [Description("Size of X-axis segment 13")]
        XSegment13Size = 269,

        [Description("Size of X-axis segment 14")]
        XSegment14Size = 270,

        [Description("Size of X-axis segment 15")]
        XSegment15Size = 271,

        [Description("Size of X-axis segment 16")]
        XSegment16Size = 272,

        [Description("Size of X-axis segment 17")]
        XSegment17Size = 273,

        [Description("Size of X-axis segment 18")]
        XSegment18Size = 274,

        [Description("Size of X-axis segment 19")]
        XSegment19Size = 275,

        [Description("Size of X-axis segment 20")]
        XSegment20Size = 276,

        [Description("Size of X-axis segment 21")]
        XSegment21Size = 277,

        [Description("Size of X-axis segment 22")]
        XSegment22Size = 278,

        [Description("Size of X-axis segment 23")]
        XSegment23Size = 279,

        /// <summary>
        /// This is the highest X code listed: 256 + 24 = 280.
        /// </summary>
        [Description("Size of X-axis segment 24")]
        XSegment24Size = 280,

        /// <summary>
        /// The Y band starts at 512, well clear of the X band, and the size of segment n is at 512
        /// + n.
        /// </summary>
        [Description("Number of Y-axis segments")]
        NumberYSegments = 512,

        [Description("Size of Y-axis segment 1")]
        YSegment01Size = 513,

        [Description("Size of Y-axis segment 2")]
        YSegment02Size = 514
    }
}
