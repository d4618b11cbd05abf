//------------------------------------------------------------------------------
// User settings of BrivaNo: the laboratory and the calibrators last entered in the
// calibration editor (WSD9FormEditCalibration), remembered for the next new record.
//------------------------------------------------------------------------------

namespace BrivaNo.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Laboratory {
            get {
                return ((string)(this["Laboratory"]));
            }
            set {
                this["Laboratory"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Calibrators {
            get {
                return ((string)(this["Calibrators"]));
            }
            set {
                this["Calibrators"] = value;
            }
        }
    }
}
