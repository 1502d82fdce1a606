namespace Obnotra.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Obnotra.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ResErrorBadAction {
            get {
                return ResourceManager.GetString("ResErrorBadAction", resourceCulture);
            }
        }
        
        internal static string ResErrorBadArray {
            get {
                return ResourceManager.GetString("ResErrorBadArray", resourceCulture);
            }
        }
        
        internal static string ResErrorBadAttenuation {
            get {
                return ResourceManager.GetString("ResErrorBadAttenuation", resourceCulture);
            }
        }
        
        internal static string ResErrorBadAttributeCode {
            get {
                return ResourceManager.GetString("ResErrorBadAttributeCode", resourceCulture);
            }
        }
        
        internal static string ResErrorBadBit {
            get {
                return ResourceManager.GetString("ResErrorBadBit", resourceCulture);
            }
        }
        
        internal static string ResErrorBadCalibrationIndex {
            get {
                return ResourceManager.GetString("ResErrorBadCalibrationIndex", resourceCulture);
            }
        }
        
        internal static string ResErrorBadColumn {
            get {
                return ResourceManager.GetString("ResErrorBadColumn", resourceCulture);
            }
        }
        
        internal static string ResErrorBadCurrent {
            get {
                return ResourceManager.GetString("ResErrorBadCurrent", resourceCulture);
            }
        }
        
        internal static string ResErrorBadFloatPointFormat {
            get {
                return ResourceManager.GetString("ResErrorBadFloatPointFormat", resourceCulture);
            }
        }
        
        internal static string ResErrorBadFunctionCode {
            get {
                return ResourceManager.GetString("ResErrorBadFunctionCode", resourceCulture);
            }
        }
        
        internal static string ResErrorBadLocation {
            get {
                return ResourceManager.GetString("ResErrorBadLocation", resourceCulture);
            }
        }
        
        internal static string ResErrorBadMode {
            get {
                return ResourceManager.GetString("ResErrorBadMode", resourceCulture);
            }
        }
        
        internal static string ResErrorBadPole {
            get {
                return ResourceManager.GetString("ResErrorBadPole", resourceCulture);
            }
        }
        
        internal static string ResErrorBadPot {
            get {
                return ResourceManager.GetString("ResErrorBadPot", resourceCulture);
            }
        }
        
        internal static string ResErrorBadRange {
            get {
                return ResourceManager.GetString("ResErrorBadRange", resourceCulture);
            }
        }
        
        internal static string ResErrorBadRegister {
            get {
                return ResourceManager.GetString("ResErrorBadRegister", resourceCulture);
            }
        }
        
        internal static string ResErrorBadResistence {
            get {
                return ResourceManager.GetString("ResErrorBadResistence", resourceCulture);
            }
        }
        
        internal static string ResErrorBadRow {
            get {
                return ResourceManager.GetString("ResErrorBadRow", resourceCulture);
            }
        }
        
        internal static string ResErrorBadSegment {
            get {
                return ResourceManager.GetString("ResErrorBadSegment", resourceCulture);
            }
        }
        
        internal static string ResErrorBadStore {
            get {
                return ResourceManager.GetString("ResErrorBadStore", resourceCulture);
            }
        }
        
        internal static string ResErrorBadSub {
            get {
                return ResourceManager.GetString("ResErrorBadSub", resourceCulture);
            }
        }
        
        internal static string ResErrorBadSubSwitch {
            get {
                return ResourceManager.GetString("ResErrorBadSubSwitch", resourceCulture);
            }
        }
        
        internal static string ResErrorBadVoltage {
            get {
                return ResourceManager.GetString("ResErrorBadVoltage", resourceCulture);
            }
        }
        
        internal static string ResErrorCardDisabled {
            get {
                return ResourceManager.GetString("ResErrorCardDisabled", resourceCulture);
            }
        }
        
        internal static string ResErrorCardInaccessible {
            get {
                return ResourceManager.GetString("ResErrorCardInaccessible", resourceCulture);
            }
        }
        
        internal static string ResErrorCardIsNotOpened {
            get {
                return ResourceManager.GetString("ResErrorCardIsNotOpened", resourceCulture);
            }
        }
        
        internal static string ResErrorCardType {
            get {
                return ResourceManager.GetString("ResErrorCardType", resourceCulture);
            }
        }
        
        internal static string ResErrorDriverOperation {
            get {
                return ResourceManager.GetString("ResErrorDriverOperation", resourceCulture);
            }
        }
        
        internal static string ResErrorDriverVersion {
            get {
                return ResourceManager.GetString("ResErrorDriverVersion", resourceCulture);
            }
        }
        
        internal static string ResErrorExcessClosure {
            get {
                return ResourceManager.GetString("ResErrorExcessClosure", resourceCulture);
            }
        }
        
        internal static string ResErrorExecutionFail {
            get {
                return ResourceManager.GetString("ResErrorExecutionFail", resourceCulture);
            }
        }
        
        internal static string ResErrorHardwareFault {
            get {
                return ResourceManager.GetString("ResErrorHardwareFault", resourceCulture);
            }
        }
        
        internal static string ResErrorIllegalMask {
            get {
                return ResourceManager.GetString("ResErrorIllegalMask", resourceCulture);
            }
        }
        
        internal static string ResErrorIllegalOperation {
            get {
                return ResourceManager.GetString("ResErrorIllegalOperation", resourceCulture);
            }
        }
        
        internal static string ResErrorInvalidVisaResource {
            get {
                return ResourceManager.GetString("ResErrorInvalidVisaResource", resourceCulture);
            }
        }
        
        internal static string ResErrorIsInLxiDevice {
            get {
                return ResourceManager.GetString("ResErrorIsInLxiDevice", resourceCulture);
            }
        }
        
        internal static string ResErrorMatrixIllegal {
            get {
                return ResourceManager.GetString("ResErrorMatrixIllegal", resourceCulture);
            }
        }
        
        internal static string ResErrorMemoryWriteTimeout {
            get {
                return ResourceManager.GetString("ResErrorMemoryWriteTimeout", resourceCulture);
            }
        }
        
        internal static string ResErrorMissingCapability {
            get {
                return ResourceManager.GetString("ResErrorMissingCapability", resourceCulture);
            }
        }
        
        internal static string ResErrorMissingChannel {
            get {
                return ResourceManager.GetString("ResErrorMissingChannel", resourceCulture);
            }
        }
        
        internal static string ResErrorMissingHardware {
            get {
                return ResourceManager.GetString("ResErrorMissingHardware", resourceCulture);
            }
        }
        
        internal static string ResErrorMultiplexerIllegal {
            get {
                return ResourceManager.GetString("ResErrorMultiplexerIllegal", resourceCulture);
            }
        }
        
        internal static string ResErrorNoCalibrationData {
            get {
                return ResourceManager.GetString("ResErrorNoCalibrationData", resourceCulture);
            }
        }
        
        internal static string ResErrorNoCard {
            get {
                return ResourceManager.GetString("ResErrorNoCard", resourceCulture);
            }
        }
        
        internal static string ResErrorNoInfo {
            get {
                return ResourceManager.GetString("ResErrorNoInfo", resourceCulture);
            }
        }
        
        internal static string ResErrorOutputMasked {
            get {
                return ResourceManager.GetString("ResErrorOutputMasked", resourceCulture);
            }
        }
        
        internal static string ResErrorReadFail {
            get {
                return ResourceManager.GetString("ResErrorReadFail", resourceCulture);
            }
        }
        
        internal static string ResErrorSettingsConflict {
            get {
                return ResourceManager.GetString("ResErrorSettingsConflict", resourceCulture);
            }
        }
        
        internal static string ResErrorStateCorrupt {
            get {
                return ResourceManager.GetString("ResErrorStateCorrupt", resourceCulture);
            }
        }
        
        internal static string ResErrorSubtype {
            get {
                return ResourceManager.GetString("ResErrorSubtype", resourceCulture);
            }
        }
        
        internal static string ResErrorSubunitNotSupported {
            get {
                return ResourceManager.GetString("ResErrorSubunitNotSupported", resourceCulture);
            }
        }
        
        internal static string ResErrorUncalibrated {
            get {
                return ResourceManager.GetString("ResErrorUncalibrated", resourceCulture);
            }
        }
        
        internal static string ResErrorUnsupportedAttribute {
            get {
                return ResourceManager.GetString("ResErrorUnsupportedAttribute", resourceCulture);
            }
        }
        
        internal static string ResErrorUnusableVisaResource {
            get {
                return ResourceManager.GetString("ResErrorUnusableVisaResource", resourceCulture);
            }
        }
        
        internal static string ResErrorWriteFail {
            get {
                return ResourceManager.GetString("ResErrorWriteFail", resourceCulture);
            }
        }
        
        internal static string ResNoError {
            get {
                return ResourceManager.GetString("ResNoError", resourceCulture);
            }
        }
    }
}
