namespace Obnotra.Pipx40.Interop
{
    using System;

    /// <summary>
    /// Mode for resource manager
    /// </summary>
    /// <seealso cref="Pipx40Module.SetDriverMode"/>
    [Flags]
    public enum DriverMode 
    {
        /// <summary>
        /// Default mode - opens resource in exclusive mode
        /// </summary>
        Wait = 0,

        /// <summary>
        /// If access to the resource is denied due to a clash with another driver instance an immediate error is returned by the drivers
        /// </summary>
        NoWait = 1,
        
        /// <summary>
        /// Resource is opened in unlimited access mode
        /// </summary>
        Unlimited = 2,
        
        /// <summary>
        /// Allows modules to be closed and re-opened by the driver if communication to the module is lost
        /// </summary>
        Reopen = 4,
        
        /// <summary>
        /// if set to 1, then the driver_op result will be ignored, result retained for inquiry from application layer
        /// </summary>
        IgnoreTest = 8,
        
        /// <summary>
        /// if set to 1, then the driver opens in shared mode, requiring reservation before access
        /// </summary>
        SharedAccess = 16
    }
    
    /// <summary>
    /// Card capabilities
    /// </summary>
    /// <seealso cref="Pipx40Module.GetCardStatus"/>
    [Flags]
    public enum CardStatus 
    {
        /// <summary>
        /// No card detected - if this bit is asserted, all other bits will be zero.
        /// </summary>
        NoCard = -2147483648,

        /// <summary>
        /// The driver is not valid for this hardware
        /// </summary>
        WrongDriver = 1073741824,

        /// <summary>
        /// Failed to read from EEPROM
        /// </summary>
        EepromErr = 536870912,

        /// <summary>
        /// The card has been disabled
        /// </summary>
        Disabled = 268435456,    

        /// <summary>
        /// The card has no subunits
        /// </summary>
        NoSub = 134217728,   

        /// <summary>
        /// The card is busy
        /// </summary>
        Busy = 67108864,   
        
        /// <summary>
        /// Hardware fault detected
        /// </summary>
        HwFault = 33554432, 
        
        /// <summary>
        /// The card is in dirty state when opening the driver
        /// </summary>
        ParityError = 16777216,  	

        /// <summary>
        /// The PSU is inhibited
        /// </summary>
        PsuInhibited = 8388608,  	  
        
        /// <summary>
        /// The PSU has shut down (e.g. due to an over-voltage condition)
        /// </summary>        
        PsuShutdown = 4194304,		    
        
        /// <summary>
        /// The card is operating in Current-Limit mode
        /// </summary>        
        PsuCurrentLimit = 2097152, 
        
        /// <summary>
        /// The card is corrupted
        /// </summary>        
        Corrupted = 1048576,   
        
        /// <summary>
        /// The card is not accessible
        /// </summary>        
        CardInaccessible = 524288, 
        
        /// <summary>
        /// The card is uncalibrated
        /// </summary>        
        Uncalibrated = 262144, 
        
        /// <summary>
        /// One or more calibration points has time elapsed that is greater than the recommended time
        /// </summary>        
        CalibrationDue = 131072,   

        /// <summary>
        /// The card has "Break-Before-Isolator-Relay-Switching" enabled 
        /// </summary>
        BirstEnabled = 65536,    	    

        /// <summary>
        /// The card is OK
        /// </summary>
        Ok = 0,   
    }

    /// <summary>
    /// Sent as the int store argument of the calibration FP and date calls, with User as 0 and
    /// Factory as 1. Changing these numbers changes which store the driver uses.
    /// </summary>
    public enum CalibrationStore
    {
        User = 0, 
        
        Factory = 1
    }

    /// <summary>
    /// Its one member passes 0 where a subunit number is expected.
    /// </summary>
    public enum BatterySimulatorSubUnit
    {
        AllBattSubUnits = 0, 
    }

    /// <summary>
    /// The current monitoring precision
    /// </summary>
    public enum CurrentMonitoringPrecision
    {
        /// <summary>
        /// Not a [Flags] enum: each member is a single code, and members are not meant to be
        /// combined.
        /// </summary>
        Precision16for1100 = 17445, 

        Precision1for140 = 16389, 

        Precision1for8244 = 278589,

        Precision16for824 = 17469, 
    }

    /// <summary>
    /// The current loop modes
    /// </summary>
    public enum CurrentLoopModes
    {
        /// <summary>
        /// The standard setting in which 4mA represents zero and 20mA represents Fullscale.
        /// </summary>
        Mode4to20mA = 1,

        /// <summary>
        /// In this mode the loop current is 0 to 24mA
        /// </summary>
        Mode0to24mA = 2,

        /// <summary>
        /// In this mode the loop current is -24 to 24mA
        /// </summary>
        ModeMinus24to24mA = 3,

        /// <summary>
        /// In this mode the Loop Sim performs a basic voltage-current conversion of 0-5V to 0-24mA
        /// </summary>
        Mode0to5V = 4,

        /// <summary>
        /// In this mode the Loop Sim performs a basic voltage-current conversion of -12-12V to -24-24mA
        /// </summary>
        ModeMinus12to12V = 5,

        /// <summary>
        /// In this mode the Loop Sim performs a basic voltage-current conversion of -5-5V to -24-24mA
        /// </summary>
        ModeMinus5to5V = 6
    }

    /// <summary>
    /// Card capabilities
    /// </summary>
    [Flags]
    public enum CardCapabilities 
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,
        
        /// <summary>
        /// Hardware Interlock operational
        /// </summary>
        HardwareInterlock = 0x0001,

        /// <summary>
        /// Set if the card can provide a measurement (but not necessarily that measurement yet)
        /// </summary>
        Measurement = 0x0002,
        
        /// <summary>
        /// Card provide relay counting data in memory
        /// </summary>
        RelayCountingMemory = 0x0004
    }

    /// <summary>
    /// Sent as attrCode to GetSubAttribute by its int value. GetAttribute and SetAttribute take
    /// GetAttributeCodes instead.
    /// </summary>
    public enum AttrCode
    {
        /// <summary>
        /// Codes 1 to 5 sit below 256, outside both segment ranges.
        /// </summary>
        ChannelSubswitches = 1,
        XIsoSubswitches = 2,
        YIsoSubswitches = 3,
        XLoopthruSubswitches = 4,
        YLoopthruSubswitches = 5,
        /// <summary>
        /// Each X segment size code is NumXSegments plus the segment number, e.g. XSegment03Size =
        /// 256 + 3 = 259. New members must follow the same scheme.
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
        /// Y codes use 512 as their base in the same way, e.g. YSegment02Size = 512 + 2 = 514. X
        /// and Y codes therefore stay apart for up to 255 segments each.
        /// </summary>
        NumYSegments = 512,
        YSegment01Size = 513,
        YSegment02Size = 514
    }
}
