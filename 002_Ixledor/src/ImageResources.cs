/*
 * Exposes named image and icon entries from this assembly's resources through one shared
 * ResourceManager. The manager is created on the first request and reused afterwards. Each getter
 * fetches one entry by name with the stored culture and casts it. An entry absent from the
 * resource set comes back as null, while an entry of another type throws InvalidCastException.
 * Changing the culture through SetCulture affects every later getter call.
 */
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;

[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
public sealed class ImageResources {
	/// <summary>
	/// Null until GetResourceManager first runs; after that, the same manager serves every lookup.
	/// </summary>
	private static ResourceManager resourceManager;

	/// <summary>
	/// Null by default, which makes GetObject fall back to the current UI culture.
	/// </summary>
	private static CultureInfo culture;

	/// <summary>
	/// Internal constructor; every useful member is static, so no instance is needed.
	/// </summary>
	internal ImageResources() {
	}

	public static ResourceManager GetResourceManager() {
		// The manager reads resources embedded in the assembly that defines ImageResources, under
		// the base name passed here.
		if (resourceManager == null) {
			resourceManager = new ResourceManager(StringDecryptor.Decrypt(-671075357), typeof(ImageResources).Assembly);
		}

		return resourceManager;
	}
	
	public static CultureInfo GetCulture() {
		return culture;
	}
	
	/// <summary>
	/// Applies to all getters; passing null returns lookups to the current UI culture.
	/// </summary>
	public static void SetCulture(CultureInfo value) {
		culture = value;
	}
	
	/// <summary>
	/// Like every getter below, this goes through GetResourceManager, so whichever image is
	/// requested first also creates the manager.
	/// </summary>
	public static Bitmap GetBitmap01() {
		return ((Bitmap) GetResourceManager().GetObject(StringDecryptor.Decrypt(-671075368), culture));
	}
	
	public static Bitmap GetBitmap02() {
		return ((Bitmap) GetResourceManager().GetObject(StringDecryptor.Decrypt(-671075382), culture));
	}
	
	/// <summary>
	/// The only getter that casts its entry to Icon rather than Bitmap.
	/// </summary>
	public static Icon GetIcon() {
		return ((Icon) GetResourceManager().GetObject(StringDecryptor.Decrypt(-671076302), culture));
	}
	
	public static Bitmap GetBitmap03() {
		return ((Bitmap) GetResourceManager().GetObject(StringDecryptor.Decrypt(-671076326), culture));
	}
	
	public static Bitmap GetBitmap04() {
		return ((Bitmap) GetResourceManager().GetObject(StringDecryptor.Decrypt(-671076336), culture));
	}
	
	public static Bitmap GetBitmap05() {
		return ((Bitmap) GetResourceManager().GetObject(StringDecryptor.Decrypt(-671076351), culture));
	}
	
	public static Bitmap GetBitmap06() {
		return ((Bitmap) GetResourceManager().GetObject(StringDecryptor.Decrypt(-671076238), culture));
	}
	
	public static Bitmap GetBitmap07() {
		return ((Bitmap) GetResourceManager().GetObject(StringDecryptor.Decrypt(-671076248), culture));
	}
	
	public static Bitmap GetBitmap08() {
		return ((Bitmap) GetResourceManager().GetObject(StringDecryptor.Decrypt(-671076263), culture));
	}
	
	public static Bitmap GetBitmap09() {
		return ((Bitmap) GetResourceManager().GetObject(StringDecryptor.Decrypt(-671076278), culture));
	}
	
	public static Bitmap GetBitmap10() {
		return ((Bitmap) GetResourceManager().GetObject(StringDecryptor.Decrypt(-671076176), culture));
	}
	
	public static Bitmap GetBitmap11() {
		return ((Bitmap) GetResourceManager().GetObject(StringDecryptor.Decrypt(-671076187), culture));
	}
	
	public static Bitmap GetBitmap12() {
		return ((Bitmap) GetResourceManager().GetObject(StringDecryptor.Decrypt(-671076224), culture));
	}
	
	public static Bitmap GetBitmap13() {
		return ((Bitmap) GetResourceManager().GetObject(StringDecryptor.Decrypt(-671076114), culture));
	}
	
	public static Bitmap GetBitmap14() {
		return ((Bitmap) GetResourceManager().GetObject(StringDecryptor.Decrypt(-671076158), culture));
	}
	
	public static Bitmap GetBitmap15() {
		return ((Bitmap) GetResourceManager().GetObject(StringDecryptor.Decrypt(-671076043), culture));
	}
	
	public static Bitmap GetBitmap16() {
		return ((Bitmap) GetResourceManager().GetObject(StringDecryptor.Decrypt(-671076074), culture));
	}
	
	public static Bitmap GetBitmap17() {
		return ((Bitmap) GetResourceManager().GetObject(StringDecryptor.Decrypt(-671076090), culture));
	}
	
	public static Bitmap GetBitmap18() {
		return ((Bitmap) GetResourceManager().GetObject(StringDecryptor.Decrypt(-671075988), culture));
	}
	
	public static Bitmap GetBitmap19() {
		return ((Bitmap) GetResourceManager().GetObject(StringDecryptor.Decrypt(-671076010), culture));
	}
	
	public static Bitmap GetBitmap20() {
		return ((Bitmap) GetResourceManager().GetObject(StringDecryptor.Decrypt(-671075914), culture));
	}
	
	public static Bitmap GetBitmap21() {
		return ((Bitmap) GetResourceManager().GetObject(StringDecryptor.Decrypt(-671075949), culture));
	}
	
	public static Bitmap GetBitmap22() {
		return ((Bitmap) GetResourceManager().GetObject(StringDecryptor.Decrypt(-671075850), culture));
	}
	
	public static Bitmap GetBitmap23() {
		return ((Bitmap) GetResourceManager().GetObject(StringDecryptor.Decrypt(-671075868), culture));
	}
	
	public static Bitmap GetBitmap24() {
		return ((Bitmap) GetResourceManager().GetObject(StringDecryptor.Decrypt(-671075904), culture));
	}
	
	public static Bitmap GetBitmap25() {
		return ((Bitmap) GetResourceManager().GetObject(StringDecryptor.Decrypt(-671076823), culture));
	}
	
	public static Bitmap GetBitmap26() {
		return ((Bitmap) GetResourceManager().GetObject(StringDecryptor.Decrypt(-671076856), culture));
	}
	
	public static Bitmap GetBitmap27() {
		return ((Bitmap) GetResourceManager().GetObject(StringDecryptor.Decrypt(-671076749), culture));
	}
}
