namespace ValdaRix.Applications.SelraBex.ValdaRixResources {
    /// <summary>
    ///   A strongly-typed resource class for the ValdaRix logos (LogoResources.resx).
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class LogoResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal LogoResources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ValdaRix.Applications.SelraBex.ValdaRixResources.LogoResources", typeof(LogoResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static System.Drawing.Bitmap ValdaRixLogocopysmall {
            get {
                object obj = ResourceManager.GetObject("ValdaRixLogocopysmall", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GreenLogo32x32 {
            get {
                object obj = ResourceManager.GetObject("GreenLogo32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Icon GreenLogo32x321 {
            get {
                object obj = ResourceManager.GetObject("GreenLogo32x321", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
    }
}
