namespace Obnotra.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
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
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ExMesIndexOutOfRange {
            get {
                return ResourceManager.GetString("ExMesIndexOutOfRange", resourceCulture);
            }
        }
        
        internal static string ResBadFormatData {
            get {
                return ResourceManager.GetString("ResBadFormatData", resourceCulture);
            }
        }
        
        internal static string ResBusy {
            get {
                return ResourceManager.GetString("ResBusy", resourceCulture);
            }
        }
        
        internal static string ResChannelTestInProgress {
            get {
                return ResourceManager.GetString("ResChannelTestInProgress", resourceCulture);
            }
        }
        
        internal static string ResErrorBadVisaResource {
            get {
                return ResourceManager.GetString("ResErrorBadVisaResource", resourceCulture);
            }
        }
        
        internal static string ResNotConnected {
            get {
                return ResourceManager.GetString("ResNotConnected", resourceCulture);
            }
        }
        
        internal static string ResNotInitialized {
            get {
                return ResourceManager.GetString("ResNotInitialized", resourceCulture);
            }
        }
        
        internal static string ResNotLocalFunction {
            get {
                return ResourceManager.GetString("ResNotLocalFunction", resourceCulture);
            }
        }
        
        internal static string ResNotOpened {
            get {
                return ResourceManager.GetString("ResNotOpened", resourceCulture);
            }
        }
        
        internal static string ResParameterSize {
            get {
                return ResourceManager.GetString("ResParameterSize", resourceCulture);
            }
        }
        
        internal static string ResSequenceDownInProgress {
            get {
                return ResourceManager.GetString("ResSequenceDownInProgress", resourceCulture);
            }
        }
        
        internal static string ResSequenceUpInProgress {
            get {
                return ResourceManager.GetString("ResSequenceUpInProgress", resourceCulture);
            }
        }
        
        internal static string ResSerialFailed {
            get {
                return ResourceManager.GetString("ResSerialFailed", resourceCulture);
            }
        }
        
        internal static string ResSwitchFault {
            get {
                return ResourceManager.GetString("ResSwitchFault", resourceCulture);
            }
        }
        
        internal static string ResUnknownCommand {
            get {
                return ResourceManager.GetString("ResUnknownCommand", resourceCulture);
            }
        }
    }
}
