using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebNavigator
{
	/// <summary>
	/// Holds the display and data binding settings for one level of the tree.
	/// </summary>
	public class Level : IStateManager 
	{
		public Level() : base() {}

		#region Properties
		/// <summary>
		/// Gets or sets the index of this level
		/// </summary>
		public int Index
		{
			// A missing Index reads as -1, and Levels.LoadViewState treats -1 as "no slot".
			get 
			{
				object index = ViewState["Index"];
				return(index == null ? -1 : (int) index);
			}
			set
			{
				ViewState["Index"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the css class applied to the level
		/// </summary>
		public string LevelClass
		{
			get
			{
				object theClass = ViewState["LevelClass"];
				return(theClass == null ? null : (string) theClass);
			}
			set
			{
				ViewState["LevelClass"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the image displayed next to the nodes at this level
		/// </summary>
		[UrlProperty()]
		public string LevelImage
		{
			get
			{
				object theImage = ViewState["LevelImage"];
				return(theImage == null ? null : (string) theImage);
			}
			set
			{
				ViewState["LevelImage"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the css class for a node that has children
		/// </summary>
		public string LevelIslandClass
		{
			get
			{
				object theClass = ViewState["IslandClass"];
				return(theClass == null ? null : (string) theClass);
			}
			set
			{
				ViewState["IslandClass"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the css class when a node is selected
		/// </summary>
		public string LevelHiliteClass
		{
			get
			{
				object theClass = ViewState["HiliteClass"];
				return(theClass == null ? null : (string) theClass);
			}
			set
			{
				ViewState["HiliteClass"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the css class when a node is hovered over
		/// </summary>
		public string LevelHoverClass
		{
			get
			{
				object theClass = ViewState["HoverClass"];
				return(theClass == null ? null : (string) theClass);
			}
			set
			{
				ViewState["HoverClass"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the name of the column in the datasource to display
		/// </summary>
		public string ColumnName
		{
			get
			{
				object theColumn = ViewState["ColumnName"];
				return(theColumn == null ? null : (string) theColumn);
			}
			set
			{
				ViewState["ColumnName"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the relation name if a datasource has multiple tables and has a relationship defined.
		/// </summary>
		public string RelationName
		{
			get
			{
				object theRelation = ViewState["RelationName"];
				return(theRelation == null ? null : (string) theRelation);
			}
			set
			{
				ViewState["RelationName"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the name of the column in the datasource to to get the key field from
		/// </summary>
		public string LevelKeyField
		{
			get
			{
				object theKeyField = ViewState["LevelKeyField"];
				return(theKeyField == null ? null : (string) theKeyField);
			}
			set
			{
				ViewState["LevelKeyField"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the name of the column in the datasource to use as a hyperlink
		/// </summary>
		public string TargetUrlName
		{
			get
			{
				object theUrlName = ViewState["UrlName"];
				return(theUrlName == null ? null : (string) theUrlName);
			}
			set
			{
				ViewState["UrlName"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the name of the column in the datasource to get the destination frame for a hyperlink.  This overrides the TargetFrameName property of the node.
		/// </summary>
		public string TargetFrameName
		{
			get
			{
				object theName = ViewState["TargetFrameName"];
				return(theName == null ? null : (string) theName);
			}
			set
			{
				ViewState["TargetFrameName"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the name of the column in the datasource to get the ImageUrl property for a node.  This overrides the LevelImage because while LevelImage will apply the same image to all nodes at this level, this ImageColumn allows you to specify an image unique to each node in the datasource.
		/// </summary>
		public string ImageColumnName
		{
			get
			{
				object theName = ViewState["ImageColumnName"];
				return(theName == null ? null : (string) theName);
			}
			set
			{
				ViewState["ImageColumnName"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the column in the data source to use for the Checked attribute for a node
		/// </summary>
		public string CheckboxColumnName
		{
			get
			{
				object theName = ViewState["CheckboxColumnName"];
				return(theName == null ? null : (string) theName);
			}
			set
			{
				ViewState["CheckboxColumnName"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether checkboxes are rendered for the nodes at this level.
		/// </summary>
		[DefaultValue( CheckBoxes.NotSet )]
		public CheckBoxes LevelCheckBoxes
		{
			// Reads NotSet when never assigned, which differs from an explicit False.
			get
			{
				object theCheckboxes = ViewState["CheckBoxes"];
				return(theCheckboxes == null ? CheckBoxes.NotSet : (CheckBoxes) theCheckboxes);
			}
			set
			{
				ViewState["CheckBoxes"] = value;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Returns true if there are no values set for any properties on this instance of Level
		/// </summary>
		public bool IsNull()
		{
			if (this.ViewState.Count == 0)
			{
				return true;
			}
			if (this.ViewState.Count == 1 && this.ViewState["Index"] != null)
			{
				return true;
			}
			return false;
		}
		#endregion

		#region Private methods
		/// <summary>
		/// The StateBag saves only dirty entries once tracking is on. Marking every key dirty makes
		/// the next save include all values, including those set before tracking began.
		/// </summary>
		internal void SetDirty()
		{
			if (_viewState != null)
			{
				ICollection theKeys = _viewState.Keys;
				foreach ( string key in theKeys )
				{
					((System.Web.UI.StateBag)this.ViewState).SetItemDirty(key, true);
				}
			}
		}

		#endregion

		#region IStateManager Members
		private bool _isTrackingViewState;
		private System.Web.UI.StateBag _viewState;
		/// <summary>
		/// Gets the state bag that holds the property values of this level
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected System.Web.UI.StateBag ViewState
		{
			get
			{
				if (_viewState == null)
				{
					// Passing false makes the bag's keys case-sensitive, so the key strings used
					// by the properties must match exactly.
					_viewState = new System.Web.UI.StateBag(false);

					// The bag is created lazily, so tracking requested before it exists is applied
					// here when it is made.
					if (_isTrackingViewState)
					{
						((System.Web.UI.IStateManager)_viewState).TrackViewState();
					}
				}
				return _viewState;
			}
		}

		bool System.Web.UI.IStateManager.IsTrackingViewState
		{
			get
			{
				return _isTrackingViewState;
			}
		}

		void System.Web.UI.IStateManager.LoadViewState(object savedState)
		{
			((System.Web.UI.IStateManager)ViewState).LoadViewState(savedState);
		}

		object System.Web.UI.IStateManager.SaveViewState()
		{
			// A level whose bag was never touched saves null.
			if (_viewState != null)
			{
				return ((System.Web.UI.IStateManager)_viewState).SaveViewState();
			}

			return null;
		}

		void System.Web.UI.IStateManager.TrackViewState()
		{
			_isTrackingViewState = true;
			if (_viewState != null)
			{
				((System.Web.UI.IStateManager)_viewState).TrackViewState();
			}
		}
		#endregion
	}
}
