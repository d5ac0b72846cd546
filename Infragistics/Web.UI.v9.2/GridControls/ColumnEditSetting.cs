using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.SerializationInfrastructure;
using Infragistics.Web.UI.GridControls;
namespace Infragistics.Web.UI.GridControls 
{
	/// <summary>
	/// Provides column-specific editing options.
	/// </summary>
	/// <remarks>
	/// If one or more of a <see cref="ColumnEditSetting"/> properties is set, its corresponding column setting will be applied to the column to which it corresponds unless that column has a <see cref="FormulaField"/> or is <see cref="ReadOnlyField"/>.
	/// </remarks>
	public class ColumnEditSetting : ColumnSetting
	{
		private const string EDITORID = "CE0";
		private const string ValidatorIDID = "VID";

		// may be either WebTextEditor or WebNumericEditor
		System.Web.UI.Control _editor;

		/// <summary>
		/// Initializes a new instance of <see cref="ColumnEditSetting"/>.
		/// </summary>
		/// <param name="grid">Owner WebDataGrid</param>
		public ColumnEditSetting(WebDataGrid grid) 
			: base(grid)
		{
		}

		/// <summary>
		/// Initializes a new instance of <see cref="ColumnEditSetting"/>.
		/// </summary>
		public ColumnEditSetting()
		{
		}

		/// <summary>
		/// Get or sets a value that specifies the ID of the editor to use when editing. 
		/// </summary>
		/// <remarks>
		/// Use <see cref="P:Infragistics.Web.UI.GridControls.WebDataGrid.EditorProviders"/> to specify the editor provider for each unique ID given to the <see cref="EditorID"/> property.
		/// </remarks>
		[Editor("Infragistics.Web.UI.Design.SupportEmbeddableEditorsIDEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]            
		[LocalizedDescription("LD_P_EditorID")]
		public string EditorID
		{
			get
			{
				return (string)this.GetValue(EDITORID, string.Empty);
			}
			set
			{
				this.SetValue(EDITORID, value);
			}
		}

		/// <summary>
		/// Get or sets the ID of the the System.Web.UI.WebControls.BaseValidator to be used when this column is edited.
		/// </summary>
		[DefaultValue("")]
		[Editor("Infragistics.Web.UI.Design.ColumnEditorValidatorID,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]       
		[LocalizedDescription("LD_ColumnEditor_P_ValidatorID")]
		public string ValidatorID
		{
			get
			{
				return (string)this.GetValue(ValidatorIDID, string.Empty);
			}
			set
			{
				this.SetValue(ValidatorIDID, value);
			}
		}



		/// <summary>
		/// Gets a reference to the editor to use when editing.
		/// </summary>
		[Browsable(false)]
		[LocalizedDescription("LD_P_Editor")]	
		public System.Web.UI.Control Editor
		{
			// Resolution order: a page control whose ID is EditorID, returned only if it
			// implements ISupportEmbeddableEditors; otherwise the editor from the first grid
			// editor provider with that ID; otherwise null.
			get
			{
				string eid = EditorID;

				// if not an ID, may be an actual Control instance
				if ( _editor == null && Grid != null && eid != null && eid.Length > 0 )
				{
					// Page.FindControl does not search inside other naming containers. A found
					// control stays cached even when it is not an embeddable editor, so it is not
					// looked up again.
					_editor = Grid.Page.FindControl( eid );
				}
				if ( _editor != null )
				{
					ISupportEmbeddableEditors ie = _editor as ISupportEmbeddableEditors;
					if ( ie != null )
						return _editor;
				}
				if ( Grid != null && eid != null && eid.Length > 0 )
				{
					// otherwise, may be embeddableeditor
					EditorProviderCollection coll = Grid.EditorProviders;
					foreach ( EditorProviderBase ep in coll )
					{
						Debug.Assert( ep != null );
						Debug.Assert( ep.ID != null );
						// Provider IDs are compared case-sensitively, and the first match wins.
						if ( ep.ID.Equals( eid ) )
							return ep.GetEditor();
					}
				}
				return null;
			}
		}

	
		/// <summary>
		/// Gets or sets a value that specifies whether the column cells are editable.
		/// </summary>
		[LocalizedDescription("LD_P_ReadOnly")]
		[DefaultValue( false )]
		public virtual bool ReadOnly
		{
			get
			{
				// Only ReadOnly uses a numeric state slot, 0; EditorID and ValidatorID use string
				// keys.
				return (bool)this.GetValue( 0, false );
			}
			set
			{
				this.SetValue( 0, value );
			}
		}

		/// <summary>
		/// Writes prop changes.
		/// </summary>
		protected override void SaveClientProperties()
		{
			// call base
			base.SaveClientProperties();

			// set up values to write

			// validator id
			string validatorid = this.ValidatorID;
			// An empty ValidatorID becomes null so that no "vid" property is written.
			if ( validatorid != null && validatorid.Length == 0 )
				validatorid = null;

			// contexts
			Page page = null;
			string gridid = null;

			// if specified an editor id, write it if not generated, and search
			// its id
			string editorid = this.EditorID;
			if ( !String.IsNullOrEmpty( editorid ) )
			{	
				// write the client only prop
				this.WriteClientOnlyProperty( "eid", editorid );

				// if there validator, find the control with the id
				if ( validatorid != null )
				{
					// The grid ID is used below to keep only validators whose ControlToValidate is
					// this grid.
					Control gr = this.OwnerCollection == null ? null : this.OwnerCollection.Grid;
					if ( gr != null )
					{
						if ( page == null )
							page = gr.Page;
						gridid = gr.ID;
					}
				}
			}

			// otherwise write generated id
			else if ( !String.IsNullOrEmpty( EditorID ) && ( this.OwnerCollection != null && this.OwnerCollection.Grid != null ) )
			{

				this.WriteClientOnlyProperty( "eid", this.OwnerCollection.Grid.ClientID + "_" + EditorID );

				if ( validatorid != null )
				{
					page = this.OwnerCollection.Grid.Page;
					gridid = this.OwnerCollection.Grid.ID;
				}

			}


			// finish searching for id with pageValidators
			if ( validatorid != null )
			{
				ValidatorCollection pageValidators = page == null ? null : page.Validators;
				if ( pageValidators != null )
				{
					int j = pageValidators.Count;
					while ( j-- > 0 )
					{
						// compare against BaseValidator rather than the interface
						BaseValidator bv = pageValidators[j] as BaseValidator;
						if ( bv != null && validatorid.Equals( bv.ID ) && ( gridid == null || bv.ControlToValidate.Equals( gridid ) ) )
						{
							validatorid = bv.ClientID;
							break;
						}
					}
				}

				// write the client only prop
				this.WriteClientOnlyProperty( "vid", validatorid );
			}

			
		}

		#region Base Overrides

		#region PropCount

		/// <summary>
		/// Returns the state property count.
		/// </summary>
		protected override int PropCount
		{
			get
			{
				// Counts the single numeric slot, 0, used by ReadOnly.
				return 1;
			}
		}

		#endregion //PropCount

		#endregion //Base Overrides
	}
}
