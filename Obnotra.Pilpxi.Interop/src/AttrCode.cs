/*
 * Assigns numeric codes to device attributes: 1 to 6 for subswitch counts and topology, then
 * segment counts and segment sizes in separate blocks starting at 256 and 512.
 */
namespace Obnotra.Pilpxi.Interop
{
    using System;
    
    
    /// <summary>
    ///Valid attribute device codes</summary>
    [Serializable()]
    public enum AttrCode
    {
        
        ChannelSubswitches = 1,
        
        XIsoSubswitches = 2,
        
        YIsoSubswitches = 3,
        
        XLoopthruSubswitches = 4,
        
        YLoopthruSubswitches = 5,
        
        MatrixPTopology = 6,
        
        /// <summary>
        /// Each X segment size code is this count code plus the segment number, so segment 5 is 256
        /// + 5 = 261.
        /// </summary>
        NumXSegments = 256,
        
        XSegment01Size = 257,
        
        XSegment02Size = 258,
        
        XSegment03Size = 259,
        
        XSegment04Size = 260,
        
        XSegment05Size = 261,
        
        XSegment06Size = 262,
        
        XSegment07Size = 263,
        
        XSegment08Size = 264,
        
        XSegment09Size = 265,
        
        XSegment10Size = 266,
        
        XSegment11Size = 267,
        
        XSegment12Size = 268,
        
        /// <summary>
        /// Y segment sizes follow the same rule from 512, so segment 2 is 512 + 2 = 514.
        /// </summary>
        NumYSegments = 512,
        
        YSegment01Size = 513,
        
        YSegment02Size = 514,
    }
}
