namespace CyroRo.App {
  /// <summary>
  ///   Klasa zasobu strongly-typed dla wyszukiwania zlokalizowanych ci¹gów itp.
  /// </summary>
  // Klasa ta zosta³a automatycznie utworzona przez program StronglyTypedResourceBuilder
  // klasa za pomoc¹ narzêdzia takiego jak ResGen lub Visual Studio.
  // Aby dodaæ lub usun¹æ element cz³onkowski, nale¿y zmodyfikowaæ plik .ResX, a nastêpnie 
  // ponownie uruchomiæ program ResGen z opcj¹ /str lub ponownie utworzyæ projekt VS.
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  internal class TextResx {
    
    private static global::System.Resources.ResourceManager resourceMan;
    
    private static global::System.Globalization.CultureInfo resourceCulture;
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal TextResx() {
    }
    
    /// <summary>
    ///   Zwraca buforowane wyst¹pienie ResourceManager u¿ywane przez t¹ klasê.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager {
      get {
        if (object.ReferenceEquals(resourceMan, null)) {
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CyroRo.App.TextResx", typeof(TextResx).Assembly);
          resourceMan = temp;
        }
        return resourceMan;
      }
    }
    
    /// <summary>
    ///   Maps all the resources in this strongly typed resource class to
    ///   the specified culture.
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
    
    /// <summary>
    ///   Looks up a localized string similar to &lt;niezarejestrowana&gt;.
    /// </summary>
    internal static string App_Unregistered {
      get {
        return ResourceManager.GetString("App_Unregistered", resourceCulture);
      }
    }
  }
}
