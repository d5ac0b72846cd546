/*
 * Designer attributes treat their constructor text as a resource key and swap it for the localized
 * string from SR. Categories use the framework's GetLocalizedString hook, and descriptions are
 * resolved on the first read of Description.
 */
namespace Infragistics.WebUI
{
	using System;
	using System.ComponentModel;

	[AttributeUsage( AttributeTargets.All, AllowMultiple=false, Inherited=true )]
	internal sealed class LocalizedCategoryAttribute : CategoryAttribute
	{
		public LocalizedCategoryAttribute(string category) : base(category)
		{
		}

		protected override string GetLocalizedString(string value)
		{
			return SR.GetString(value);
		}
	}
	
	[AttributeUsage( AttributeTargets.All, AllowMultiple=false, Inherited=true )]
	internal sealed class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		bool loaded = false;
		public LocalizedDescriptionAttribute( string description ) : base(description) {}
		public override string Description
		{
			get
			{
				if(!loaded)
				{
					// The flag is set before the lookup so the key is resolved only once; if the
					// key has no resource, DescriptionValue ends up null.
					loaded = true;
					this.DescriptionValue = SR.GetString( base.Description );
				}
				return base.Description;
			}
		}
	}
}
