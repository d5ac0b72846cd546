/*
 * Holds one child descriptor as five string properties stored by slot index 0 to 4 in the base
 * object. Any unset slot reads as an empty string. ContainerGridBot adds these objects to the
 * client object list after the expand and collapse buttons.
 */
using System;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.GridControls.Design;

namespace Infragistics.Web.UI.GridControls
{
	internal class DescriptorObject: ObjectBase
    {
		
		public DescriptorObject(string hashKey, string type, string id, string name, string props)
		{
			this.HashKey = hashKey;
			this.Type = type;
			this.Name = name;
			this.Id = id;
			this.Props = props;
		}

		public string HashKey
		{
			get { return GetValue(0, String.Empty); }
			set { this.SetValue(0, value); }
		}

		public string Type
		{
			get	{ return GetValue(1, String.Empty); }
			set	{ this.SetValue(1, value); }
		}

		public string Name
		{
			get	{ return GetValue(2, String.Empty); }
			set	{ this.SetValue(2, value); }
		}

		public string Id
		{
			get	{ return GetValue(3, String.Empty); }
			set	{ this.SetValue(3, value); }
		}

		public string Props
		{
			get	{ return GetValue(4, String.Empty); }
			set	{ this.SetValue(4, value); }
		}

		protected override int PropCount
		{
			// This count matches the slots 0 to 4 used by the properties above.
			get	{ return 5;	}
		}
    }
}
