using System;
using System.ComponentModel;
using System.Web;
using Infragistics.Web.UI.Framework;


namespace Infragistics.Web.UI.NavigationControls
{
	/// <summary>
	/// Defines the properties which represent a DataTreeNode's settings.
	/// </summary>
	public class DataTreeNodeSettings : ObjectBase
	{
		/// <summary>
		/// IDs are not contiguous, for example 10 to 12 and 14 are unused; they must stay unique
		/// and below PropCount (20).
		/// </summary>
		private enum PropertyIDs
		{
			CssClass = 0,
			DisabledCssClass = 1,
			ActiveCssClass = 2,
			HoverCssClass = 3,
			ImageUrl = 4,
			LeafNodeImageUrl = 5,
			Target = 6,
			NavigateUrl = 7,
			ParentNodeImageUrl = 8,
			SelectedCssClass = 9,
			ImageCssClass = 13,
			HolderCssClass = 15,
			GroupCssClass = 16,
			ImageToolTip = 17,
			LeafNodeImageToolTip = 18,
			ParentNodeImageToolTip = 19
		}

		#region CssClass

        /// <summary>
		/// Specifies the stylesheet from which visual properties are taken for the node.
		/// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DT_NS_P_CssClass")]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string CssClass
		{
			get { return (string)this.GetValue( PropertyIDs.CssClass, string.Empty ); }
			set { this.SetValue( PropertyIDs.CssClass, value ); }
		}

		#endregion //CssClass

		#region DisabledCssClass

		/// <summary>
		/// Specifies the stylesheet from which disabled visual properties are taken for the node.
		/// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DT_NS_P_DisabledCssClass")]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string DisabledCssClass
		{
			get { return (string)this.GetValue( PropertyIDs.DisabledCssClass, string.Empty ); }
			set { this.SetValue( PropertyIDs.DisabledCssClass, value ); }
		}

		#endregion //DisabledCssClass

		#region ActiveCssClass

		/// <summary>
		/// Specifies the stylesheet from which active visual properties are taken for the node.
		/// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DT_NS_P_ActiveCssClass")]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string ActiveCssClass
		{
			get { return (string)this.GetValue( PropertyIDs.ActiveCssClass, string.Empty ); }
			set { this.SetValue( PropertyIDs.ActiveCssClass, value ); }
		}

		#endregion //ActiveCssClass

		#region HoverCssClass

		/// <summary>
		/// Specifies the stylesheet from which mouse-over visual properties are taken for the node.
		/// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DT_NS_P_HoverCssClass")]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string HoverCssClass
		{
			get { return (string)this.GetValue( PropertyIDs.HoverCssClass, string.Empty ); }
			set { this.SetValue( PropertyIDs.HoverCssClass, value ); }
		}

		#endregion //HoverCssClass

        #region ImageCssClass
        
        /// <summary>
        /// Specifies the css class to be applied to the image addin to the nodes that have that property defined.
        /// </summary>
        [LocalizedCategory( "LC_Appearance" )]
        [LocalizedDescription( "LD_DT_NS_P_ImageCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty( true )]
        public string ImageCssClass
        {
            get { return (string)this.GetValue( PropertyIDs.ImageCssClass, string.Empty ); }
            set { this.SetValue( PropertyIDs.ImageCssClass, value); }
        }
        #endregion //ImageCssClass

		#region ImageUrl

		/// <summary>
		/// Specifies the default image to be used for nodes that don't specify one.
		/// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DT_NS_P_ImageUrl")]
        [DefaultValue("")]
		[NotifyParentProperty( true )]
		public string ImageUrl
		{
			get { return (string)this.GetValue( PropertyIDs.ImageUrl, string.Empty ); }
			set { this.SetValue( PropertyIDs.ImageUrl, value ); }
		}

        #endregion //ImageUrl

        #region ImageToolTip

        /// <summary>
        /// The tooltip applied to the picutre.
        /// </summary>
        [LocalizedCategory( "LC_Appearance" )]
        [LocalizedDescription( "LD_DT_NS_P_ImageToolTip")]
        [DefaultValue( "" )]
        [NotifyParentProperty( true )]
        public string ImageToolTip
        {
            get { return (string)this.GetValue( PropertyIDs.ImageToolTip, string.Empty ); }
            set { this.SetValue( PropertyIDs.ImageToolTip, value ); }
        }
        #endregion //ImageToolTip

        #region LeafNodeImageUrl

		/// <summary>
		/// Specifies the image that will be displayed in a leaf node's Image property.
		/// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DT_NS_P_LeafNodeImageUrl")]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string LeafNodeImageUrl
		{
			get { return (string)this.GetValue( PropertyIDs.LeafNodeImageUrl, string.Empty ); }
			set { this.SetValue( PropertyIDs.LeafNodeImageUrl, value ); }
		}

		#endregion //LeafNodeImageUrl

        #region LeafNodeImageToolTip

        /// <summary>
        /// Specifies the tooltip for the LeafNodeImageUrl.
        /// </summary>
        [LocalizedCategory( "LC_Appearance" )]
        [LocalizedDescription( "LD_DT_NS_P_LeafNodeImageToolTip")]
        [DefaultValue( "" )]
        [NotifyParentProperty( true )]
        public string LeafNodeImageToolTip
        {
            get { return (string)this.GetValue( PropertyIDs.LeafNodeImageToolTip, string.Empty ); }
            set { this.SetValue( PropertyIDs.LeafNodeImageToolTip, value ); }
        }
        #endregion //LeafNodeImageToolTip

		#region Target

		/// <summary>
		/// Specifies the target for the link when the <see cref="NavigateUrl"/> property is set.
		/// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DT_NS_P_Target")]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string Target
		{
			get { return (string)this.GetValue( PropertyIDs.Target, string.Empty ); }
			set { this.SetValue( PropertyIDs.Target, value ); }
		}

		#endregion //Target

		#region NavigateUrl

		/// <summary>
		/// Indicates the default url to navigate to when a <see cref="DataTreeNode"/> is clicked.
		/// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DT_NS_P_NavigateUrl")]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string NavigateUrl
		{
			get { return (string)this.GetValue( PropertyIDs.NavigateUrl, string.Empty ); }
			set { this.SetValue( PropertyIDs.NavigateUrl, value ); }
		}


		/// <summary>
		/// Resolves the <see cref="DataTreeNode.NavigateUrl"/> setting from its raw
		/// style (i.e. ~/).
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), Browsable( false )]
		protected internal string ResolvedNavigateUrl
		{
			get
			{
				// Only paths starting with "~/" after trimming are made application-absolute; for
				// example, "~/a.aspx" at the app path /app gives "/app/a.aspx", and other values
				// pass through unchanged.
				if ( this.NavigateUrl != null && this.NavigateUrl.Trim().IndexOf( "~/" ) == 0 )
					return System.Web.VirtualPathUtility.ToAbsolute( this.NavigateUrl );
				else
					return this.NavigateUrl;
			}
		}

		#endregion //NavigateUrl

		#region ParentNodeImageUrl

		/// <summary>
		/// Specifies the default image used for nodes that have children.
		/// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DT_NS_P_ParentNodeImageUrl")]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string ParentNodeImageUrl
		{
			get { return (string)this.GetValue( PropertyIDs.ParentNodeImageUrl, string.Empty ); }
			set { this.SetValue( PropertyIDs.ParentNodeImageUrl, value ); }
		}

        #endregion //ParentNodeImageUrl

        #region ParentNodeImageToolTip

		/// <summary>
		/// Indicates the tooltip to use if the image used for the parent node is defined.
		/// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DT_NS_P_ParentNodeImageToolTip")]
        [DefaultValue("")]
		[NotifyParentProperty(true)]
		public string ParentNodeImageToolTip
		{
            get { return (string)this.GetValue(PropertyIDs.ParentNodeImageToolTip, string.Empty); }
			set { this.SetValue( PropertyIDs.ParentNodeImageToolTip, value ); }
		}

		#endregion //ParentNodeImageToolTip

		#region SelectedCssClass

		/// <summary>
		/// Specifies the CSS class to apply when a node is selected.
		/// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DT_NS_P_SelectedCssClass")]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string SelectedCssClass
		{
			get { return (string)this.GetValue( PropertyIDs.SelectedCssClass, string.Empty ); }
			set { this.SetValue( PropertyIDs.SelectedCssClass, value ); }
		}

		#endregion //SelectedCssClass

        #region HolderCssClass

        /// <summary>
        /// Specifies the HolderCssClass.
        /// </summary>
        [LocalizedCategory( "LC_Appearance" )]
        [LocalizedDescription( "LD_DT_NS_P_HolderCssClass")]
        [DefaultValue( "" )]
        [NotifyParentProperty( true )]
        public string HolderCssClass
        {
            get { return (string)this.GetValue( PropertyIDs.HolderCssClass, string.Empty ); }
            set { this.SetValue( PropertyIDs.HolderCssClass, value ); }
        }
        #endregion //HolderCssClass

        #region GroupCssClass

        /// <summary>
        /// Specifies the GroupCssClass.
        /// </summary>
        [LocalizedCategory( "LC_Appearance" )]
        [LocalizedDescription( "LD_DT_NS_P_GroupCssClass")]
        [DefaultValue( "" )]
        [NotifyParentProperty( true )]
        public string GroupCssClass
        {
            get { return (string)this.GetValue( PropertyIDs.GroupCssClass, string.Empty ); }
            set { this.SetValue( PropertyIDs.GroupCssClass, value ); }
        }
        #endregion //GroupCssClass
		

        #region Base Class Overrides

        #region PropCount


        /// <summary>
        /// Retrieves the number of properties stored for the object.
        /// </summary>
        protected override int PropCount
        {
            get { return 20; }
        }

        #endregion //PropCount

        #endregion //Base Class Overrides
    }
}
