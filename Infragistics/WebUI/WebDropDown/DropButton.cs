/*
 * Holds a drop-down button's settings (alternate text, four image URLs, a normal style and a hover
 * style) and keeps them across postbacks through ASP.NET view state by implementing IStateManager.
 * Plain values live in a StateBag that is created on first use, and each Style is also created the
 * first time it is read. Once TrackViewState runs, any bag or style created or assigned afterwards
 * starts tracking too, so later changes are saved. SaveViewState packs the bag, style and hover
 * style into a three-slot array, and LoadViewState reads those same slots, so the two must keep
 * the same order.
 */
using System;
using System.Globalization;
using System.Drawing.Design;
using System.ComponentModel;
using System.Resources;
using System.Web.UI;
using Infragistics.WebUI.Design;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.WebDropDown
{
 	public class DropButton : IStateManager 
	{
		internal const string Image1Name		 = "igsch_xpblueup.gif";
		internal const string Image2Name		 = "igsch_xpbluedn.gif";
		internal const string DefImageUp		 = "";
		internal const string DefImageDown		 = "";
		internal const string DefImageHover		 = "";
		internal const string DefImageDisabled	 = "";
		/// <summary>
		/// Stays null until the Style getter or setter runs; while null, SaveViewState leaves its
		/// slot empty.
		/// </summary>
		Style style				 = null;
		Style hoverStyle		 = null;
		/// <summary>
		/// Passed with the name "DropButton" to Style.UpdateDesigner whenever a style is reset from
		/// the designer.
		/// </summary>
		internal object owner	 = null;

		/// <summary>
		/// Set to true by IStateManager.TrackViewState; decides whether objects created later begin
		/// tracking at once.
		/// </summary>
		private	bool		isTrackingViewState;
		/// <summary>
		/// Created lazily by the ViewState property; SetDirty and SaveViewState skip it while it is
		/// null.
		/// </summary>
		private	StateBag	viewState;


		public DropButton() {}


		/// <summary>
		/// Gets or sets the alternate text that accessible user agents should use for this image.
		/// </summary>
        [
		    System.ComponentModel.DefaultValue(""),
		    System.ComponentModel.NotifyParentProperty(true),
		    LocalizedDescription("LD_DropButton_P_AlternateText")
		]
		public string AlternateText
		{
			get 
			{
				// A missing entry or a non-string value both yield string.Empty, so callers never
				// get null.
				object	o = ViewState["alt"];
				if (!(o is string))
					return string.Empty;
				return (string)o;
			}
			set {ViewState["alt"] = value;}
		}
		/// <summary>
		/// Gets or sets the image to display when the control is in an upwards state.
		/// </summary>
		/// <remarks>If an image is not specified for this property, the control uses the default image.</remarks>
		/// <seealso cref="ImageUrl2"/>
		[
			System.ComponentModel.Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor)),
		    System.ComponentModel.DefaultValue(""),
		    System.ComponentModel.NotifyParentProperty(true),
		    LocalizedCategory("LC_Images"),
		    LocalizedDescription("LD_DropButton_P_ImageUrl1"),
			UrlProperty()
		]
		public string ImageUrl1
		{
			get 
			{
				// Falls back to DefImageUp when nothing usable is stored; HasData compares against
				// that same constant.
				object o = ViewState["ImageUrl1"]; 
				if (!(o is string)) 
					return DefImageUp; // "";
				return (string)o;
			}
			set {ViewState["ImageUrl1"] = value;} 
		}
		/// <summary>
		/// Gets or sets the image to display when the drop-down is visible.
		/// </summary>
		/// <remarks>If an image is not specified for this property, the control uses the default image.</remarks>
		/// <seealso cref="ImageUrl1"/>
		[
			System.ComponentModel.Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor)),
		    System.ComponentModel.DefaultValue(""),
		    System.ComponentModel.NotifyParentProperty(true),
		    LocalizedCategory("LC_Images"),
		    LocalizedDescription("LD_DropButton_P_ImageUrl2"),
			UrlProperty()
		]
		public string ImageUrl2
		{
			get 
			{
				// Falls back to DefImageDown, which HasData also compares against.
				object o = ViewState["ImageUrl2"]; 
				if (!(o is string)) 
					return DefImageDown; // "";
				return (string)o;
			}
			set {ViewState["ImageUrl2"] = value;} 
		}
		[
			System.ComponentModel.Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor)),
		    System.ComponentModel.DefaultValue(""),
		    System.ComponentModel.NotifyParentProperty(true),
		    LocalizedCategory("LC_Images"),
		    LocalizedDescription("LD_DropButton_P_ImageUrlHover"),
			UrlProperty()
		]
		public string ImageUrlHover
		{
			get 
			{
				// Same fallback pattern, using DefImageHover.
				object o = ViewState["ImageUrlHover"]; 
				if (!(o is string)) 
					return DefImageHover; // "";
				return (string)o;
			}
			set {ViewState["ImageUrlHover"] = value;} 
		}
		[
			System.ComponentModel.Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor)),
		    System.ComponentModel.DefaultValue(""),
		    System.ComponentModel.NotifyParentProperty(true),
		    LocalizedCategory("LC_Images"),
		    LocalizedDescription("LD_DropButton_P_ImageUrlDisabled"),
			UrlProperty()
		]
		public string ImageUrlDisabled
		{
			get {
				// Same fallback pattern, using DefImageDisabled.
				object o = ViewState["ImageUrlDisabled"]; 
				if (!(o is string)) 
					return DefImageDisabled; // "";
				return (string)o;
			}
			set {ViewState["ImageUrlDisabled"] = value;} 
		}

		/// <summary>
		/// Allows you to set the style of the element in the default/off state.
		/// </summary>
		[
		NotifyParentProperty(true),
		TypeConverter(typeof(ExpandableObjectConverter)),
		Editor("Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)),
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		LocalizedDescription("LD_DropButton_P_Style")
		]
		public Style Style
		{
			get
			{
				if (style == null)
				{
					style = new Style();										
					// Without this, changes made to a style created after tracking began would not
					// be marked dirty or saved.
					if (IsTrackingViewState) ((IStateManager)style).TrackViewState();
				}
				return style;
			}
			set
			{
				style = value;
				// Assigning null is allowed; the next read of the property then builds a fresh
				// Style.
				if (IsTrackingViewState && style != null) ((IStateManager)style).TrackViewState();
			}
		} 
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeStyle() {return Style.HasData(style);}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetStyle() { if (style != null) {style.Reset(); UpdateDesigner();}}

		/// <summary>
		/// Allows you to set the style of the element when the mouse is pointed at it.
		/// </summary>
		[
		NotifyParentProperty(true),
		TypeConverter(typeof(ExpandableObjectConverter)),
		Editor("Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)),
		PersistenceMode(PersistenceMode.InnerProperty),
		DefaultValue(null),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		LocalizedDescription("LD_DropButton_P_HoverStyle")
		]
		public Style HoverStyle
		{
			get
			{
				if (hoverStyle == null)
				{

					hoverStyle = new Style();										
					if (IsTrackingViewState) ((IStateManager)hoverStyle).TrackViewState();
				}
				return hoverStyle;
			}
			set
			{
				hoverStyle = value;
				if (IsTrackingViewState && hoverStyle != null) ((IStateManager)hoverStyle).TrackViewState();
			}
		} 
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeHoverStyle() {return Style.HasData(hoverStyle);}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetHoverStyle() { if (hoverStyle != null) {hoverStyle.Reset(); UpdateDesigner();}}

		public override string ToString() 
		{
			string str = string.Empty;
			// The text is looked up only when HasData reports settings; if the lookup throws
			// MissingManifestResourceException, the result stays string.Empty.
			if (HasData())
			{
				try
				{
					str = SR.GetString("ToString_HasData");
				}
				catch (MissingManifestResourceException)
				{
				}
			}			
			return str;
		}
		internal bool HasData() 
		{
			// The comparison ignores case, so an ImageUrl1 that differs from DefImageUp only in
			// letter case still counts as the default. Only ImageUrl1, ImageUrl2 and the two
			// styles are checked; AlternateText and the hover and disabled URLs are not. The
			// styles are read from their fields, so no style is created here.
			return (!ImageUrl1.ToLower( CultureInfo.InvariantCulture ).Equals(DefImageUp.ToLower( CultureInfo.InvariantCulture )) ||
					!ImageUrl2.ToLower( CultureInfo.InvariantCulture ).Equals(DefImageDown.ToLower( CultureInfo.InvariantCulture )) ||
					Style.HasData(style) || Style.HasData(hoverStyle));
		}

		/// <summary>
		/// Resets all the settings to default.
		/// </summary>
    	public void Reset()
		{
			if (viewState != null)
			{
				// Clears the existing bag in place rather than replacing it, so its tracking state
				// is kept.
				viewState.Clear();
			}
			// Styles are reset in place, not set back to null, so later reads still return the
			// same instances.
			if (style != null) style.Reset();
			if (hoverStyle != null) hoverStyle.Reset();
		}

		internal void UpdateDesigner()
		{
			Style.UpdateDesigner(owner, "DropButton");
		}

		protected bool IsTrackingViewState
		{
			set {isTrackingViewState = value;}
			get {return isTrackingViewState;}
		}
		/// <summary>
		/// A StateBag that stores the state information added to the control by the page developer.
		/// </summary>
		[
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		protected StateBag ViewState
		{
			get
			{
				if (viewState == null)
				{
					// Passing false makes keys case-sensitive, so "alt" and "Alt" would be
					// separate entries.
					viewState = new StateBag(false);
					if (IsTrackingViewState)
						((IStateManager)viewState).TrackViewState();
				}
				return viewState;
			}
		}
		/// <summary>
		/// Sets all the entries in StateBag to dirty, including the entries copied from base class data.
		/// </summary>
		internal void SetDirty() 
		{
			// With no bag there is nothing to mark. Marking every key dirty makes the next
			// SaveViewState write all entries, not just those changed since tracking began.
			if (viewState != null) 
			{
				System.Collections.ICollection keys = viewState.Keys;
				foreach (string key in keys)
					viewState.SetItemDirty(key, true);
			}
		}

		#region IStateManager Members
		bool System.Web.UI.IStateManager.IsTrackingViewState
		{
			get {return IsTrackingViewState;}
		}
		void System.Web.UI.IStateManager.LoadViewState(object savedState)
		{
			object[] objArray = null;
			// A null state restores nothing and leaves the current values as they are.
			if (savedState == null)
				return;
			// Expects the three-slot array built by SaveViewState: slot 0 is the bag, slot 1 the
			// style and slot 2 the hover style.
			objArray = (object[]) savedState;
			if (objArray[0] != null)
				((System.Web.UI.IStateManager)ViewState).LoadViewState(objArray[0]);
			if (objArray[1] != null)
				((System.Web.UI.IStateManager)Style).LoadViewState(objArray[1]);
			if (objArray[2] != null)
				((System.Web.UI.IStateManager)HoverStyle).LoadViewState(objArray[2]);
		}
		object System.Web.UI.IStateManager.SaveViewState()
		{
			// A slot stays null for any object that was never created, and LoadViewState then
			// skips that slot.
			object[] savedState = new object[3];
			if (viewState != null)
				savedState[0] = ((System.Web.UI.IStateManager)viewState).SaveViewState();
			if (style != null)
				savedState[1] = ((System.Web.UI.IStateManager)Style).SaveViewState();
			if (hoverStyle != null)
				savedState[2] = ((System.Web.UI.IStateManager)HoverStyle).SaveViewState();
			return savedState;
		}
		void System.Web.UI.IStateManager.TrackViewState()
		{
			// The flag is set first so that a bag or style created after this call also starts
			// tracking.
			IsTrackingViewState = true;
			if (viewState != null)
				((System.Web.UI.IStateManager)viewState).TrackViewState();
			if (style != null)
				((System.Web.UI.IStateManager)Style).TrackViewState();
			if (hoverStyle != null)
				((System.Web.UI.IStateManager)HoverStyle).TrackViewState();
		}
		#endregion
	}
}
