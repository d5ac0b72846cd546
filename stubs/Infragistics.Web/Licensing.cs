// Stand-in for the library's component licensing: no licence key is installed here, so every check refuses.
using System;
using System.ComponentModel;

namespace Infragistics.WebUI.Shared
{
	public class UltraLicense : License
	{
		private readonly string _key;
		public UltraLicense(string key) { _key = key; }
		public override string LicenseKey { get { return _key; } }
		public override void Dispose() { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class UltraLicenseAttribute : Attribute
	{
		public UltraLicenseAttribute(string productName) { ProductName = productName; }
		public string ProductName { get; private set; }
	}

	public interface IUltraLicensedComponent
	{
		UltraLicense License { get; }
	}

	/// <summary>Grants a licence only for a key saved with the application; none is, so it refuses.</summary>
	public class UltraLicenseProvider : LicenseProvider
	{
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			string key = context == null ? null : context.GetSavedLicenseKey(type, null);
			if (key == null)
			{
				if (allowExceptions)
					throw new LicenseException(type, instance, "No licence for " + type.FullName + " is installed.");
				return null;
			}
			// A saved key is refused here too, whereas the library's provider grants a licence for
			// a valid saved key.
			if (allowExceptions)
				throw new LicenseException(type, instance, "The saved licence for " + type.FullName + " is not valid.");
			return null;
		}
	}
}

namespace Infragistics.Web.UI.Framework
{
	public class UltraLicense : Infragistics.WebUI.Shared.UltraLicense
	{
		public UltraLicense(string key) : base(key) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class UltraLicenseAttribute : Infragistics.WebUI.Shared.UltraLicenseAttribute
	{
		public UltraLicenseAttribute(string productName) : base(productName) { }
	}

	public interface IUltraLicensedComponent
	{
		UltraLicense License { get; }
	}

	public class UltraLicenseProvider : Infragistics.WebUI.Shared.UltraLicenseProvider { }
}
