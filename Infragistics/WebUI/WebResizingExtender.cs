// ===============================================================================
// WebResizingExtender.cs
//
// This file contains the implementation of WebResizingExtender class.
// ===============================================================================

using System;
using System.Web.UI;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Globalization;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI
{
	#region Enums

	/// <summary>
	/// Sent to the client as its integer value (Auto 0, Embedded 1, External 2), and only when it
	/// is not Auto.
	/// </summary>
	public enum ResizingParentType { Auto, Embedded, External }

	#endregion //Enums

    /// <summary>
    /// Server-side extender that configures a client resizing behavior for its target control.
    /// Every setting is kept in ViewState and read back when the script descriptor is built. The
    /// current width and height are carried in the shared client state string as "width,height".
    /// That string round-trips through the hidden field that ExtenderBase adds, because the
    /// constructor turns client state on.
    /// </summary>
    [
        ToolboxData("<{0}:WebResizingExtender runat=server></{0}:WebResizingExtender>"),
		TargetControlType(typeof(Control)),
		ParseChildren(true),
        PersistChildren(false),
		NonVisualControl()
	]		
	public class WebResizingExtender : ExtenderBase
	{
		#region Constants

		/// <summary>
		/// These defaults double as omit markers in GetExtenderScriptDescriptor: a bound equal to
		/// its default is not sent to the client.
		/// </summary>
		private const int MinimumWidthDefault = 0;
		private const int MinimumHeightDefault = 0;
		private const int MaximumWidthDefault = 10000;
		private const int MaximumHeightDefault = 10000;
		/// <summary>
		/// Sentinel meaning "use the embedded handle image"; any other non-empty value is treated
		/// as a URL to resolve.
		/// </summary>
		private const string HandleImageDefault = "Default Image";

		#endregion //Constants

		#region Member Variables

		/// <summary>
		/// Most of these keys serve both as ViewState entries and as property names on the client
		/// descriptor, so renaming one changes what the client script receives.
		/// </summary>
		private const string HandleClassID = "handleClass";
		private const string HandleImageID = "handleImage";
		private const string ResizeBorderID = "resizeBorder";
		private const string ResizeOffsetLeftID = "offsetLeft";
		private const string ResizeOffsetTopID = "offsetTop";
		private const string ResizeOffsetRightID = "offsetRight";
		private const string ResizeOffsetBottomID = "offsetBottom";
		private const string MinimumWidthID = "minimumWidth";
		private const string MinimumHeightID = "minimumHeight";
		private const string MaximumWidthID = "maximumWidth";
		private const string MaximumHeightID = "maximumHeight";
		private const string ResizingParentTypeID = "parentType";
		private const string ToolTipID = "toolTip";
		/// <summary>
		/// Within this class the three border keys only index ViewState; the descriptor receives a
		/// single combined string under ResizeBorderID instead.
		/// </summary>
		internal const string ResizeBorderWidthID = "resizeBorderWidth";
		internal const string ResizeBorderStyleID = "resizeBorderStyle";
		internal const string ResizeBorderColorID = "resizeBorderColor";
		/// <summary>
		/// Client event keys; the matching properties' text is forwarded unchanged and only when
		/// non-empty.
		/// </summary>
		private const string OnClientResizeID = "resize";
		private const string OnClientResizingID = "resizing";
		private const string OnClientMouseOverID = "mouseover";
		private const string OnClientMouseOutID = "mouseout";
		private const string OnClientInitializeID = "initialize";

		#endregion //Member Variables

		#region ctor

		public WebResizingExtender() : base()
		{			
			// Makes OnPreRender add the hidden state field, and makes AddBaseProperties send
			// stateID and stateValue, the string behind TargetWidth and TargetHeight.
			this.RequireClientState = true;						
		}

		#endregion //ctor

		#region Properties

		#region ToolTip

		/// <summary>
		/// Omitted from the descriptor when empty.
		/// </summary>
		[
		DefaultValue(""),
		LocalizedCategory("LC_Behavior"),
		LocalizedDescription("LD_WebResizingExtender_P_ToolTip")
		]
		public string ToolTip
		{
			get
			{				
				Object o = this.ViewState[ToolTipID];
				return (o is string) ? (string)o : string.Empty;
			}
			set
			{
				this.ViewState[ToolTipID] = value;				
			}
		}

		#endregion //ToolTip

		#region Client Events

		#region OnClientResize

		/// <summary>
		/// Like the other client event properties, an empty value is left out of the descriptor.
		/// </summary>
		[
		DefaultValue(""),
		LocalizedCategory("LC_ClientEvents"),
		LocalizedDescription("LD_WebResizingExtender_P_OnClientResize")
		]
		public string OnClientResize
		{
			get
			{				
				Object o = this.ViewState[OnClientResizeID];
				return (o is string) ? (string)o : string.Empty;
			}
			set
			{
				this.ViewState[OnClientResizeID] = value;
			}
		}

		#endregion //OnClientResize

		#region OnClientResizing

		[
		DefaultValue(""),
		LocalizedCategory("LC_ClientEvents"),
		LocalizedDescription("LD_WebResizingExtender_P_OnClientResizing")
		]
		public string OnClientResizing
		{
			get
			{				
				Object o = this.ViewState[OnClientResizingID];
				return (o is string) ? (string)o : string.Empty;
			}
			set
			{
				this.ViewState[OnClientResizingID] = value;
			}
		}

		#endregion //OnClientResizing			

		#region OnClientMouseOver

		[
		DefaultValue(""),
		LocalizedCategory("LC_ClientEvents"),
		LocalizedDescription("LD_WebResizingExtender_P_OnClientMouseOver")
		]
		public string OnClientMouseOver
		{
			get
			{				
				Object o = this.ViewState[OnClientMouseOverID];
				return (o is string) ? (string)o : string.Empty;
			}
			set
			{
				this.ViewState[OnClientMouseOverID] = value;
			}
		}

		#endregion //OnClientMouseOver

		#region OnClientMouseOut

		[
		DefaultValue(""),
		LocalizedCategory("LC_ClientEvents"),
		LocalizedDescription("LD_WebResizingExtender_P_OnClientMouseOut")
		]
		public string OnClientMouseOut
		{
			get
			{				
				Object o = this.ViewState[OnClientMouseOutID];
				return (o is string) ? (string)o : string.Empty;
			}
			set
			{
				this.ViewState[OnClientMouseOutID] = value;
			}
		}

		#endregion //OnClientMouseOut

		#region OnClientInitialize

		[
		DefaultValue(""),
		LocalizedCategory("LC_ClientEvents"),
		LocalizedDescription("LD_WebResizingExtender_P_OnClientInitialize")
		]
		public string OnClientInitialize
		{
			get
			{				
				Object o = this.ViewState[OnClientInitializeID];
				return (o is string) ? (string)o : string.Empty;
			}
			set
			{
				this.ViewState[OnClientInitializeID] = value;
			}
		}

		#endregion //OnClientInitialize

		#endregion // Client Events

		#region Appearance

		#region HandleClass

		[
		DefaultValue(""),
		LocalizedCategory("LC_Appearance"),
		LocalizedDescription("LD_WebResizingExtender_P_HandleClass")
		]
		public string HandleClass
		{
			get
			{				
				Object o = this.ViewState[HandleClassID];
				return (o is string) ? (string)o : string.Empty;
			}
			set
			{
				this.ViewState[HandleClassID] = value;
			}
		}

		#endregion //HandleClass

		#region HandleImage

		/// <summary>
		/// Returns the sentinel when unset, so the embedded image is used by default. Setting an
		/// empty string sends no handle image at all.
		/// </summary>
		[
		DefaultValue(HandleImageDefault),
		LocalizedCategory("LC_Appearance"),
		LocalizedDescription("LD_WebResizingExtender_P_HandleImage")
		]
		public string HandleImage
		{			
			get
			{				
				Object o = this.ViewState[HandleImageID];
				return (o is string) ? (string)o : HandleImageDefault;
			}
			set
			{
				this.ViewState[HandleImageID] = value;
			}
		}

		#endregion //HandleImage	

		#region ResizeBorderWidth
		/// <summary>
		/// Only values above 0 produce a border, and the descriptor caps the width at 9.
		/// </summary>
		[
		DefaultValue(0),
		LocalizedCategory("LC_Appearance"),
		LocalizedDescription("LD_WebResizingExtender_P_ResizeBorderWidth")
		]
		public int ResizeBorderWidth
		{
			get
			{
				Object o = this.ViewState[ResizeBorderWidthID];
				return (o is int) ? (int)o : 0;
			}
			set
			{
				this.ViewState[ResizeBorderWidthID] = value;
			}
		}
		#endregion //ResizeBorderWidth

		#region ResizeBorderStyle
		/// <summary>
		/// NotSet is turned into Solid when the border string is built; None suppresses the border.
		/// </summary>
		[
		DefaultValue(BorderStyle.NotSet),
		LocalizedCategory("LC_Appearance"),
		LocalizedDescription("LD_WebResizingExtender_P_ResizeBorderStyle")
		]
		public BorderStyle ResizeBorderStyle
		{
			get
			{
				Object o = this.ViewState[ResizeBorderStyleID];
				return (o is BorderStyle) ? (BorderStyle)o : BorderStyle.NotSet;
			}
			set
			{
				this.ViewState[ResizeBorderStyleID] = value;
			}
		}
		#endregion //ResizeBorderStyle

		#region ResizeBorderColor
		/// <summary>
		/// Color.Empty leaves the color part of the border string blank.
		/// </summary>
		[
		DefaultValue(typeof(Color), ""),
		LocalizedCategory("LC_Appearance"),
		LocalizedDescription("LD_WebResizingExtender_P_ResizeBorderColor")
		]
		public Color ResizeBorderColor
		{
			get
			{
				Object o = this.ViewState[ResizeBorderColorID];
				return (o is Color) ? (Color)o : Color.Empty;
			}
			set
			{
				this.ViewState[ResizeBorderColorID] = value;
			}
		}
		#endregion //ResizeBorderColor

		#endregion //Appearance

		#region Layout

		#region ResizeOffsetLeft

		/// <summary>
		/// The four offsets are sent only when nonzero.
		/// </summary>
		[
		DefaultValue(0),
		LocalizedCategory("LC_Layout"),
		LocalizedDescription("LD_WebResizingExtender_P_ResizeOffsetLeft")
		]
		public int ResizeOffsetLeft
		{			
			get
			{				
				Object o = this.ViewState[ResizeOffsetLeftID];
				return (o is int) ? (int)o : 0;
			}
			set
			{
				this.ViewState[ResizeOffsetLeftID] = value;
			}
		}

		#endregion //ResizeOffsetLeft

		#region ResizeOffsetTop

		[
		DefaultValue(0),
		LocalizedCategory("LC_Layout"),
		LocalizedDescription("LD_WebResizingExtender_P_ResizeOffsetTop")
		]
		public int ResizeOffsetTop
		{			
			get
			{				
				Object o = this.ViewState[ResizeOffsetTopID];
				return (o is int) ? (int)o : 0;
			}
			set
			{
				this.ViewState[ResizeOffsetTopID] = value;
			}
		}

		#endregion //ResizeOffsetTop

		#region ResizeOffsetRight

		[
		DefaultValue(0),
		LocalizedCategory("LC_Layout"),
		LocalizedDescription("LD_WebResizingExtender_P_ResizeOffsetRight")
		]
		public int ResizeOffsetRight
		{			
			get
			{				
				Object o = this.ViewState[ResizeOffsetRightID];
				return (o is int) ? (int)o : 0;
			}
			set
			{
				this.ViewState[ResizeOffsetRightID] = value;
			}
		}

		#endregion //ResizeOffsetRight

		#region ResizeOffsetBottom

		[
		DefaultValue(0),
		LocalizedCategory("LC_Layout"),
		LocalizedDescription("LD_WebResizingExtender_P_ResizeOffsetBottom")
		]
		public int ResizeOffsetBottom
		{			
			get
			{				
				Object o = this.ViewState[ResizeOffsetBottomID];
				return (o is int) ? (int)o : 0;
			}
			set
			{
				this.ViewState[ResizeOffsetBottomID] = value;
			}
		}

		#endregion //ResizeOffsetBottom

		#region TargetWidth

		/// <summary>
		/// Reads and writes the first comma-separated field of StateValue, which TargetHeight
		/// shares as its second field.
		/// </summary>
		[
		DefaultValue(""),
		LocalizedCategory("LC_Layout"),
		LocalizedDescription("LD_WebResizingExtender_P_TargetWidth")
		]
		public string TargetWidth
		{
			get
			{
				// "300,200" gives "300"; ",200" has an empty first field and gives an empty
				// string, as does empty state.
				string value = this.StateValue;
				if (value != null)
				{
					if (value.Length > 0)
					{
						string[] items = value.Split(',');
						if (items[0] != null && items[0].Length > 0)
							return items[0];
					}
				}

				return string.Empty;
			}
			set
			{				
				// The setter parses only the leading decimal digits: "250px" gives 250, and "abc"
				// gives 0 because result becomes 0 once parsing starts. Null or empty input leaves
				// -1, which becomes an empty string.
				int index = -1;
				int result = -1;
				int count = (value == null) ? 0 : value.Length;
				if (count > 0)
				{
					result = 0;						
					while (++index < count)
					{
						int i = ((int)value[index]) - '0';
						if (i < 0 || i > 9)
							break;
						result = (result * 10) + i;
					}
				}

				value = result < 0 
					? string.Empty 
					: result.ToString(CultureInfo.InvariantCulture);

				// Merges into the existing state. With "300,200", width 250 becomes "250,200",
				// width "" becomes ",200", and width 300 returns without touching ViewState. With
				// "300" (no comma), the new width replaces it outright. With empty state, an empty
				// width stores nothing.
				string current = this.StateValue;	
				if (current.Length > 0)
				{
					string[] parts = current.Split(',');

					if (value.Equals(parts[0]))
						return;
					else if (parts.Length > 1)
						value = string.Format(CultureInfo.InvariantCulture, "{0},{1}", value, parts[1]);
				}
				else if (value.Length == 0)					
					return;

				this.StateValue = value;
			}
		}

		#endregion //TargetWidth

		#region TargetHeight

		[
		DefaultValue(""),
		LocalizedCategory("LC_Layout"),
		LocalizedDescription("LD_WebResizingExtender_P_TargetHeight")
		]
		public string TargetHeight
		{
			// "300,200" gives "200"; "300" has no second field and gives an empty string. A state
			// under two characters cannot hold a comma and a height, so it is skipped.
			get
			{
				string value = this.StateValue;
				if (value != null)
				{
					if (value.Length > 1)
					{
						string[] items = value.Split(',');
						if (items.Length > 1 && items[1] != null && items[1].Length > 0)
							return items[1];
					}
				}

				return string.Empty;
			}
			set
			{				
				// Same leading-digit parse as TargetWidth: "120em" gives 120, a non-digit start
				// gives 0, and null or empty gives an empty string.
				int index = -1;
				int result = -1;
				int count = (value == null) ? 0 : value.Length;
				if (count > 0)
				{
					result = 0;						
					while (++index < count)
					{
						int i = ((int)value[index]) - '0';
						if (i < 0 || i > 9)
							break;
						result = (result * 10) + i;
					}
				}

				value = result < 0 
					? string.Empty 
					: result.ToString(CultureInfo.InvariantCulture);

				// With existing state, the second field is always rewritten and the first is kept:
				// "300" with height 200 becomes "300,200", and "300,200" with height 200 returns
				// early. With empty state, a leading comma keeps the width slot empty, so 200
				// becomes ",200", which TargetWidth reads as empty.
				string current = this.StateValue;	
				if (current != null && current.Length > 0)
				{
					string[] parts = current.Split(',');

					if (parts.Length > 1 && value.Equals(parts[1]))
						return;

					value = string.Format(CultureInfo.InvariantCulture, "{0},{1}", parts[0], value);
				}
				else 
				{
					if (value.Length == 0)					
						return;

					value = "," + value;
				}

				this.StateValue = value;
			}
		}

		#endregion //TargetHeight

		#endregion //Layout

		#region Behavior

		#region MinimumWidth

		/// <summary>
		/// Stored as given and sent to the client only when it differs from 0.
		/// </summary>
		[
		DefaultValue(MinimumWidthDefault),
		LocalizedCategory("LC_Behavior"),
		LocalizedDescription("LD_WebResizingExtender_P_MinimumWidth")
		]
		public int MinimumWidth
		{			
			get
			{				
				Object o = this.ViewState[MinimumWidthID];
				return (o is int) ? (int)o : MinimumWidthDefault;
			}
			set
			{
				this.ViewState[MinimumWidthID] = value;
			}
		}

		#endregion //MinimumWidth

		#region MinimumHeight		

		[
		DefaultValue(MinimumHeightDefault),
		LocalizedCategory("LC_Behavior"),
		LocalizedDescription("LD_WebResizingExtender_P_MinimumHeight")
		]
		public int MinimumHeight
		{			
			get
			{				
				Object o = this.ViewState[MinimumHeightID];
				return (o is int) ? (int)o : MinimumHeightDefault;
			}
			set
			{
				this.ViewState[MinimumHeightID] = value;
			}
		}

		#endregion //MinimumHeight

		#region MaximumWidth

		/// <summary>
		/// Sent only when it differs from 10000; for example, 800 is sent and 10000 is omitted.
		/// </summary>
		[
		DefaultValue(MaximumWidthDefault),
		LocalizedCategory("LC_Behavior"),
		LocalizedDescription("LD_WebResizingExtender_P_MaximumWidth")
		]
		public int MaximumWidth
		{			
			get
			{				
				Object o = this.ViewState[MaximumWidthID];
				return (o is int) ? (int)o : MaximumWidthDefault;
			}
			set
			{
				this.ViewState[MaximumWidthID] = value;
			}
		}

		#endregion //MaximumWidth

		#region MaximumHeight

		[
		DefaultValue(MaximumHeightDefault),
		LocalizedCategory("LC_Behavior"),
		LocalizedDescription("LD_WebResizingExtender_P_MaximumHeight")
		]
		public int MaximumHeight
		{			
			get
			{				
				Object o = this.ViewState[MaximumHeightID];
				return (o is int) ? (int)o : MaximumHeightDefault;
			}
			set
			{
				this.ViewState[MaximumHeightID] = value;
			}
		}

		#endregion //MaximumHeight

		#region ResizingParentType

		/// <summary>
		/// Stored as the enum in ViewState; the descriptor converts it to an int.
		/// </summary>
		[
		DefaultValue(ResizingParentType.Auto),
		LocalizedCategory("LC_Behavior"),
		LocalizedDescription("LD_WebResizingExtender_P_ResizingParentType")
		]
		public ResizingParentType ResizingParentType
		{
			get
			{				
				Object o = this.ViewState[ResizingParentTypeID];
				return (o is ResizingParentType) ? (ResizingParentType)o : ResizingParentType.Auto;
			}
			set
			{
				this.ViewState[ResizingParentTypeID] = value;
			}
		}

		#endregion //ResizingParentType

		#endregion //Behavior

		#endregion // Properties

		#region Methods

		#region GetExtenderScriptDescriptor
		
		/// <summary>
		/// Reached from ExtenderBase.GetScriptDescriptors only while Enabled. It builds a behavior
		/// bound to the target's client element and adds the base target-element and client-state
		/// properties. It then adds each resizing setting, leaving out empty strings and numbers
		/// equal to their defaults.
		/// </summary>
		protected override ScriptBehaviorDescriptor GetExtenderScriptDescriptor(Control targetControl)
		{
			ScriptBehaviorDescriptor descriptor = new ScriptBehaviorDescriptor(AssemblyRef.ResizingTypeName, targetControl.ClientID);
			this.AddBaseProperties(descriptor);

			// The fixed Name and the extender's ClientID as ID label the client behavior; with
			// several extenders, only the ID tells their behaviors apart.
			descriptor.Name = AssemblyRef.ResizingBehaviorID;
			descriptor.ID = this.ClientID;			

			this.AddProperty(descriptor, WebResizingExtender.HandleClassID, this.HandleClass);
			
			string imageURL = this.HandleImage;			
			if (imageURL.Length > 0)
			{
				// The sentinel maps to the web resource URL of the embedded handle image, which
				// needs a Page. Any other value is resolved relative to this control, and spaces
				// are escaped, so "my handle.gif" ends in "my%20handle.gif".
				if (HandleImageDefault.Equals(imageURL))
					imageURL = this.Page.ClientScript.GetWebResourceUrl(typeof(WebResizingExtender), AssemblyRef.ResizingHandleImage);
				else
					imageURL = this.ResolveClientUrl(imageURL).Replace(" ", "%20");
			}
			// An image URL that comes out empty is not sent.
			if (imageURL.Length > 0)
				this.AddProperty(descriptor, WebResizingExtender.HandleImageID, imageURL);

			// build border value
			int width = this.ResizeBorderWidth;
			BorderStyle style = this.ResizeBorderStyle;
			// Example: width 12, style NotSet, color FromArgb(255,0,0) gives "9px Solid #FF0000".
			// Width 2, Dashed, and no color gives "2px Dashed " with an empty color part. A width
			// of 0 or the style None sends no border.
			if (width > 0 && style != BorderStyle.None)
			{
				if (style == BorderStyle.NotSet)
					style = BorderStyle.Solid;				
				if (width > 9)
					width = 9;
				Color color = this.ResizeBorderColor;
				string borderVal = string.Format(
					"{0}px {1} {2}", 
					width,
					style.ToString(), 
					color.IsEmpty ? string.Empty : ColorTranslator.ToHtml(color)
					);
				this.AddProperty(descriptor, WebResizingExtender.ResizeBorderID, borderVal);
			}

			// Add offset and fence properties if they are not default values.
			this.AddProperty(descriptor, WebResizingExtender.ResizeOffsetLeftID, this.ResizeOffsetLeft, WebResizingExtender.MinimumHeightDefault);
			// The offsets are compared against MinimumHeightDefault, which is 0, so any nonzero
			// offset is sent.
			this.AddProperty(descriptor, WebResizingExtender.ResizeOffsetTopID, this.ResizeOffsetTop, WebResizingExtender.MinimumHeightDefault);
			this.AddProperty(descriptor, WebResizingExtender.ResizeOffsetRightID, this.ResizeOffsetRight, WebResizingExtender.MinimumHeightDefault);
			this.AddProperty(descriptor, WebResizingExtender.ResizeOffsetBottomID, this.ResizeOffsetBottom, WebResizingExtender.MinimumHeightDefault);
			// Each bound goes out only when it differs from its own default (0 for minimums, 10000
			// for maximums).
			this.AddProperty(descriptor, WebResizingExtender.MinimumWidthID, this.MinimumWidth, WebResizingExtender.MinimumWidthDefault);
			this.AddProperty(descriptor, WebResizingExtender.MinimumHeightID, this.MinimumHeight, WebResizingExtender.MinimumHeightDefault);
			this.AddProperty(descriptor, WebResizingExtender.MaximumWidthID, this.MaximumWidth, WebResizingExtender.MaximumWidthDefault);
			this.AddProperty(descriptor, WebResizingExtender.MaximumHeightID, this.MaximumHeight, WebResizingExtender.MaximumHeightDefault);
			// The enum travels as its integer, and Auto (0) is omitted.
			this.AddProperty(descriptor, WebResizingExtender.ResizingParentTypeID, (int)this.ResizingParentType, (int)Infragistics.WebUI.ResizingParentType.Auto);
			
			// Add tooltip and client events.
			this.AddProperty(descriptor, WebResizingExtender.ToolTipID, this.ToolTip);
			// Client event texts are skipped when empty, so the client receives only the handlers
			// that are set.
			this.AddProperty(descriptor, WebResizingExtender.OnClientResizeID, this.OnClientResize);
			this.AddProperty(descriptor, WebResizingExtender.OnClientResizingID, this.OnClientResizing);
			this.AddProperty(descriptor, WebResizingExtender.OnClientMouseOverID, this.OnClientMouseOver);
			this.AddProperty(descriptor, WebResizingExtender.OnClientMouseOutID, this.OnClientMouseOut);
			this.AddProperty(descriptor, WebResizingExtender.OnClientInitializeID, this.OnClientInitialize);

			// Never null, so the base yields exactly this descriptor whenever Enabled is true.
			return descriptor;	
		}

		#endregion //GetExtenderScriptDescriptor

		#region GetExtenderScriptReference

		/// <summary>
		/// Appended after the base script that ExtenderBase.GetScriptReferences yields first; the
		/// resizing script is loaded from the assembly of the control's runtime type.
		/// </summary>
		protected override ScriptReference GetExtenderScriptReference()
		{			
			ScriptReference reference = new ScriptReference();
			reference.Assembly = this.GetType().Assembly.FullName;
			reference.Name = AssemblyRef.ResizingJS;
			return reference;
		}
		#endregion //GetExtenderScriptReference

		#endregion //Methods
	}
}
