/*
 * Exposes ten CSS class settings for a slider track as string properties that hold no storage of
 * their own: every getter and setter forwards a "CS0" to "CS9" key to the owning SliderTrack
 * through GetSubValue and SetSubValue. Without an owner, reads return String.Empty and writes are
 * silently dropped. Reset, IsEmpty and ToString walk the keys by building "CS" plus a loop index,
 * so they depend on the key constants running contiguously from CS0 and on NumberOfProps matching
 * their count.
 */
namespace Infragistics.Web.UI.EditorControls
{
	using System;
	using System.ComponentModel;
	using System.Web.UI;
	using Infragistics.Web.UI.Framework;
	
	/// <summary>
	/// CSS classes that are applied to WebSlider track elements.
	/// </summary>
	public class SliderTrackCssClasses
	{
		/// <summary>
		/// Keep these keys in the form "CS" followed by 0 to NumberOfProps - 1, because Reset and
		/// IsEmpty rebuild them from a loop index instead of using these constants.
		/// </summary>
		private const string CssClassID = "CS0";
		private const string ValueFillCssClassID = "CS1";
		private const string SecondaryValueFillCssClassID = "CS2";
		private const string MarginCssClassID = "CS3";
		private const string HoverCssClassID = "CS4";
		private const string FocusCssClassID = "CS5";
		private const string DisabledCssClassID = "CS6";
		private const string LeftOrTopEdgeCssClassID = "CS7";
		private const string RightOrBottomEdgeCssClassID = "CS8";
		private const string ValueEdgeCssClassID = "CS9";

		/// <summary>
		/// Loop bound for Reset and IsEmpty; a new property needs the key "CS10" and this raised to
		/// 11, or it would be skipped by both.
		/// </summary>
		private const int NumberOfProps = 10;



		/// <summary>
		/// Sole backing store; a null owner makes the instance read as empty and ignore writes.
		/// </summary>
		private SliderTrack _owner;

		internal SliderTrackCssClasses( SliderTrack owner )
		{
			_owner = owner;
		}
		[LocalizedDescription( "LD_SliderTrackCssClasses_P_CssClass" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string CssClass
		{
			get
			{
				return GetValue( CssClassID );
			}
			set
			{
				SetValue( CssClassID, value );
			}
		}

		[LocalizedDescription( "LD_SliderTrackCssClasses_P_ValueFillCssClass" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string ValueFillCssClass
		{
			get
			{
				return GetValue( ValueFillCssClassID );
			}
			set
			{
				SetValue( ValueFillCssClassID, value );
			}
		}
		[LocalizedDescription( "LD_SliderTrackCssClasses_P_SecondaryValueFillCssClass" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string SecondaryValueFillCssClass
		{
			get
			{
				return GetValue( SecondaryValueFillCssClassID );
			}
			set
			{
				SetValue( SecondaryValueFillCssClassID, value );
			}
		}
		[LocalizedDescription( "LD_SliderTrackCssClasses_P_MarginCssClass" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string MarginCssClass
		{
			get
			{
				return GetValue( MarginCssClassID );
			}
			set
			{
				SetValue( MarginCssClassID, value );
			}
		}
		[LocalizedDescription( "LD_SliderTrackCssClasses_P_HoverCssClass" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string HoverCssClass
		{
			get
			{
				return GetValue( HoverCssClassID );
			}
			set
			{
				SetValue( HoverCssClassID, value );
			}
		}
		[LocalizedDescription( "LD_SliderTrackCssClasses_P_FocusCssClass" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string FocusCssClass
		{
			get
			{
				return GetValue( FocusCssClassID );
			}
			set
			{
				SetValue( FocusCssClassID, value );
			}
		}
		[LocalizedDescription( "LD_SliderTrackCssClasses_P_DisabledCssClass" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string DisabledCssClass
		{
			get
			{
				return GetValue( DisabledCssClassID );
			}
			set
			{
				SetValue( DisabledCssClassID, value );
			}
		}
		[LocalizedDescription( "LD_SliderTrackCssClasses_P_LeftOrTopEdgeCssClass" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string LeftOrTopEdgeCssClass
		{
			get
			{
				return GetValue( LeftOrTopEdgeCssClassID );
			}
			set
			{
				SetValue( LeftOrTopEdgeCssClassID, value );
			}
		}
		[LocalizedDescription( "LD_SliderTrackCssClasses_P_ValueEdgeCssClass" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string ValueEdgeCssClass
		{
			get
			{
				return GetValue( ValueEdgeCssClassID );
			}
			set
			{
				SetValue( ValueEdgeCssClassID, value );
			}
		}
		[LocalizedDescription( "LD_SliderTrackCssClasses_P_RightOrBottomEdgeCssClass" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string RightOrBottomEdgeCssClass
		{
			get
			{
				return GetValue( RightOrBottomEdgeCssClassID );
			}
			set
			{
				SetValue( RightOrBottomEdgeCssClassID, value );
			}
		}


		/// <summary>
		/// Shared by every property getter; the owner check is what lets the properties read as
		/// empty strings when no owner is attached.
		/// </summary>
		internal string GetValue( string id )
		{
			if ( _owner != null )
				return _owner.GetSubValue( id );
			return String.Empty;

		}

		internal void SetValue( string id, string val )
		{
			if ( _owner != null )
				_owner.SetSubValue( id, val );

		}
		/// <summary>
		/// Returns early when there is no owner or the owner cannot hold data; otherwise it visits
		/// each key, for example i = 3 builds "CS3" for MarginCssClass, and writes String.Empty
		/// only where a non-empty value exists, so keys that are already empty are not written.
		/// </summary>
		public void Reset()
		{
			if ( _owner == null || _owner.IsDataPossible == false )
				return;

			for ( int i = 0; i < NumberOfProps; i++ )
			{
				if ( this.GetValue( "CS" + i ).Length > 0 )
					this.SetValue( "CS" + i, String.Empty );
			}


		}

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]
		internal bool IsEmpty
		{
			// Stops at the first key holding text, so one set class such as HoverCssClass ("CS4")
			// is enough to make the result false.
			get
			{
				if ( _owner == null || _owner.IsDataPossible == false )
					return true;

				for ( int i = 0; i < NumberOfProps; i++ )
				{
					if ( this.GetValue( "CS" + i ).Length > 0 )
						return false;
				}

				return true;
			}
		}

		public override string ToString()
		{
			if ( this.IsEmpty )
				return String.Empty;

			string str = SR.GetString( "LD_HasData" );
			// Falls back to the literal text when the localized lookup yields null or an empty
			// string.
			if ( str != null && str.Length > 0 )
				return str;
			return "(Has Data)";
		}

	}
}
