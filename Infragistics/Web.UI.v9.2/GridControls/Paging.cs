using System.Web.UI;
using System;
using System.ComponentModel;
using System.Web.UI.Design;
using System.Collections.Generic;
using Infragistics.Web.UI.Framework;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using Infragistics.Web.UI.Framework.Data;
using Infragistics.Web.UI.DataSource;
namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// <p class="body">
	/// This behavior adds paging support to the grid.
	/// <br /><br />
	/// An optional navigation bar is rendered on the top, bottom, or both places within the grid (<see cref="PagerAppearance"/>).
	/// This navigation bar can have a different mode (<see cref="PagerMode"/>).
	/// The navigation bar can be also completely customized using templates.
	/// </p>
	/// </summary>
	/// <remarks>
	/// <para class="note"><span>IMPORTANT:</span>
	/// This behavior is enabled by default.
	/// </para>
	/// <para class="note"><span>IMPORTANT:</span>
	/// Paging behavior works only when there is a Data Source set.
	/// </para>
	/// </remarks>
	[Infragistics.Web.UI.Framework.LocalizedDisplayName("BHVR_Paging"), LocalizedDescription("BHVRD_Paging")]
    public class Paging : GridBehavior, IPaging, IBehaviorInterface, ITemplateBehavior, IRecordOffsetIndex, IInheritableBehavior, IHierarchicalBehavior
	{
		#region Constants

		internal const string BehaviorName = "Paging";

		private const string 
			PAGESIZE = "P0" ,
			PAGERMODE = "P1" ,
			CURRENTINDEXCSSCLASS = "P2" ,
			PAGELINKCSSCLASS = "P3" ,
			PAGERCSSCLASS = "P4" ,
			PAGE_INDEX = "P5" ,
			PAGER_APPEARANCE = "P6",
			ENABLE_AJAX_PAGING = "P7" ,
			NEXT_PAGE_TEXT = "P8" , 
			PREVIOUS_PAGE_TEXT = "P9" ,
			FIRST_PAGE_TEXT = "P10" ,
			LAST_PAGE_TEXT = "P11" ,
			QUICK_PAGES = "P12" ,
			ENABLE_INHERITANCE = "P13";

		private const int DefaultPageIndex = 0;
		#endregion //Constants

		#region Member Variables

		private bool _isPageIndexChanged;

		private Infragistics.Web.UI.Framework.AppStyling.StyleBot _styleBot;
		private GridBehaviorEvents.BeforeContentRenderHandler _beforeContentEvent;
		private GridBehaviorEvents.AfterContentRenderHandler _afterContentEvent;
		private GridBehaviorEvents.DataBindingHandler _dataBinding;
		private GridBehaviorEvents.DataBoundHandler _dataBound;
		private GridBehaviorEvents.ResetToDefaultHandler _resetToDefault;

		private DataSourceObjectView _dataView;

        private Delegate _pageIndexChangedDlg;

		#endregion //Member Variables

		# region Role Information

		/// <summary>
		/// Order is fixed: 0 pager, 1 current page link, 2 other page links; the render code uses
		/// these indices directly.
		/// </summary>
		private Infragistics.Web.UI.Framework.AppStyling.RoleInfo[] _roleInfos = new Infragistics.Web.UI.Framework.AppStyling.RoleInfo[] {
			new Infragistics.Web.UI.Framework.AppStyling.RoleInfo (
				"Pager",
				-1,
				null,
				0
				),
			new Infragistics.Web.UI.Framework.AppStyling.RoleInfo (
				"PageCurrent",
				-1,
				null,
				100
				),
			new Infragistics.Web.UI.Framework.AppStyling.RoleInfo (
				"PageLink",
				-1,
				null,
				0
				)
		};

		#endregion // Role Information

		/// <summary>
		/// Initializes a new instance of a <see cref="Paging"/> behavior using a default instance of a <see cref="WebDataGrid"/>.
		/// </summary>
		public Paging() { }

        public override string Name
		{
			get { return BehaviorName; }
		}

		/// <summary>
		/// Gets or sets a value that determines whether the paging behavior is enabled.
		/// </summary>
        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
                if (Grid != null)
                {
                    Grid.RequireDataBinding(true);
                }
            }
        }

        /// <summary>
        /// A page index from a crawler link in the query string overrides the stored one. Values
        /// that do not parse as integers are ignored; a parsed value is not range-checked here.
        /// </summary>
        protected override void OnLoad()
        {
            EnsureHandledEvents();
			// Only handle the query string if we're not in the designer.
			if (!this.Grid.RunBot.DesignMode)
			{
				string id = string.Format("{0}_page", this.Grid.ClientID);
				string val = this.Grid.Page.Request.QueryString[id];

				int pageIndex;

				if (!string.IsNullOrEmpty(val) && int.TryParse(val, out pageIndex))
				{
					this.PageIndex = pageIndex;
				}
			}
        }

        /// <summary>
        /// Hooks render and data events to match PagerAppearance. Each handler is stored so it is
        /// attached only once and can be detached later. Switching to Top or Bottom detaches the
        /// render handler for the other side. This does nothing before the grid is initialized
        /// (except in the designer) or while the behavior is disabled.
        /// </summary>
        private void EnsureHandledEvents()
        {
            // The operator precedence reads as: no grid, or (not initialized and not in the
            // designer), or disabled.
            if (Grid == null || !Grid.IsInitialized && !Grid.RunBot.DesignMode || !this.Enabled)
                return;

            if (this.PagerAppearance == PagerAppearance.Top || this.PagerAppearance == PagerAppearance.Both)
            {
                if (_beforeContentEvent == null)
                {
                    _beforeContentEvent = new GridBehaviorEvents.BeforeContentRenderHandler(RenderTop);
                    this.Grid.BehaviorEvents.BeforeContentRender += _beforeContentEvent;
                }

                if (this.PagerAppearance == PagerAppearance.Top && _afterContentEvent != null)
                {
                    this.Grid.BehaviorEvents.AfterContentRender -= _afterContentEvent;
                    _afterContentEvent = null;
                }
            }

            if (this.PagerAppearance == PagerAppearance.Bottom || this.PagerAppearance == PagerAppearance.Both)
            {
                if (_afterContentEvent == null)
                {
                    _afterContentEvent = new GridBehaviorEvents.AfterContentRenderHandler(RenderBottom);
                    this.Grid.BehaviorEvents.AfterContentRender += _afterContentEvent;
                }

                if (this.PagerAppearance == PagerAppearance.Bottom && _beforeContentEvent != null)
                {
                    this.Grid.BehaviorEvents.BeforeContentRender -= _beforeContentEvent;
                    _beforeContentEvent = null;
                }
            }

            if (_dataBinding == null)
            {
                _dataBinding = new GridBehaviorEvents.DataBindingHandler(this.DataBinding);
                this.Grid.BehaviorEvents.DataBinding += _dataBinding;
            }

            if (_dataBound == null)
            {
                _dataBound = new GridBehaviorEvents.DataBoundHandler(this.DataBound);
                this.Grid.BehaviorEvents.DataBound += _dataBound;
            }

            if (_resetToDefault == null)
            {
                _resetToDefault = new GridBehaviorEvents.ResetToDefaultHandler(BehaviorEvents_ResetToDefault);
                this.Grid.BehaviorEvents.ResetToDefault += _resetToDefault;
            }
        }

        /// <summary>
        /// Releases every handler that EnsureHandledEvents attached and clears the field, so a
        /// later EnsureHandledEvents can attach it again.
        /// </summary>
        private void DisconnectEvents()
        {
            if (_beforeContentEvent != null)
            {
                this.Grid.BehaviorEvents.BeforeContentRender -= _beforeContentEvent;
                _beforeContentEvent = null;
            }

            if (_afterContentEvent != null)
            {
                this.Grid.BehaviorEvents.AfterContentRender -= _afterContentEvent;
                _afterContentEvent = null;
            }

            if (_dataBinding != null)
            {
                this.Grid.BehaviorEvents.DataBinding -= _dataBinding;
                _dataBinding = null;
            }

            if (_resetToDefault != null)
            {
                this.Grid.BehaviorEvents.ResetToDefault -= _resetToDefault;
                _resetToDefault = null;
            }

            if (_dataBound != null)
            {
                this.Grid.BehaviorEvents.DataBound -= _dataBound;
                _dataBound = null;
            }
        }

        protected override void RegisterScripts(List<ScriptReference> scriptReferences)
        {
            base.RegisterScripts(scriptReferences);

            ScriptReference script = new ScriptReference();
            script.Assembly = this.GetType().Assembly.FullName;
            script.Name = FrameworkAssemblyRef.IsDebug 
                ? "Infragistics.Web.UI.GridControls.WebDataGrid.js.igWebDataGridPaging.js"
                : "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf.igWebDataGridPaging.js";

            scriptReferences.Add(script);
        }

        protected override void OnUnload()
        {
            DisconnectEvents();
        }

		#region Roles

        /// <summary>
        /// Must match the length of _roleInfos, since GetRoleInfo indexes that array after checking
        /// against this count.
        /// </summary>
        protected override int GetRoleCount()
		{
			return 3;
		}

        protected override Infragistics.Web.UI.Framework.AppStyling.RoleInfo GetRoleInfo(int index)
		{
			if (index < 0 || index >= this.GetRoleCount())
				return null;

			return _roleInfos[index];
		}
		#endregion //Roles

		#region Enabled

        /// <summary>
        /// Gets or sets a value that determines whether the paging behavior requires for the data binding.
        /// </summary>
        protected override bool RequiresDataBinding
        {
            get
            {
                return true;
            }
        }        

		#endregion //Enabled
        
		#region PageSize

        /// <summary>
        /// Gets or sets a value that indicates how many records are rendered per page.
        /// </summary>
        [DefaultValue(8)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_WDG_PAGER_P_PageSize")]
        public int PageSize
        {
            get { return GetValue<int>(PAGESIZE, 8); }
            set
            {
               // Zero or negative sizes are ignored silently, which keeps CalculatePageCount from
               // dividing by zero.
               if ( value <= 0)
                    return;

                 SetValue(PAGESIZE, value);

                 if (this.Enabled && this.Grid != null)
                    Grid.RequireDataBinding(true);
            }
        }

		#endregion //PageSize

		#region CurrentPageSize

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int CurrentPageSize
		{
			get
			{
				int pageCount = this.PageCount;

				// The last page may be partial. Example: 20 records, PageSize 8 gives 3 pages, and
				// on page index 2 this returns 20 - 2*8 = 4. An index past the last page takes the
				// same branch.
				if (this.PageIndex >= pageCount - 1 && this.DataView != null)
					return DataView.DataAdapter.GetRecordCount() - (pageCount - 1) * this.PageSize;

				return this.PageSize;
			}
		}

		#endregion //CurrentPageSize

		#region PagerAppearance

        /// <summary>
        /// Gets or sets a value that indicates where the navigational pager bar is rendered, if enabled.
        /// </summary>
		[LocalizedCategory("LC_Appearance"), NotifyParentProperty(true), DefaultValue(PagerAppearance.Bottom)]
        [LocalizedDescription("LD_WDG_PAGER_P_PagerAppearance")]
		public PagerAppearance PagerAppearance
		{
			get { return (PagerAppearance)GetValue<int>(PAGER_APPEARANCE, (int)PagerAppearance.Bottom); }
			set 
			{
                // Re-wires the render handlers at once, so a change of side takes effect without
                // waiting for OnLoad.
                this.SetValue(PAGER_APPEARANCE, (int)value);
                this.EnsureHandledEvents();
			}
		}

		#endregion //PagerAppearance
        
		#region PagerMode

        /// <summary>
        /// Gets or sets a value that indicates the appearance of the navigational bar if it is enabled.
        /// </summary>
        [LocalizedCategory("LC_Appearance"), NotifyParentProperty(true), DefaultValue(PagerMode.Numeric)]
        [LocalizedDescription("LD_WDG_PAGER_P_PagerMode")]
		public PagerMode PagerMode
		{
            get { return (PagerMode)GetValue<int>(PAGERMODE, (int)PagerMode.Numeric); }
            set { SetValue(PAGERMODE, (int)value); }
		}

		#endregion //PagerMode

		#region PageIndex

        /// <summary>
        /// Gets or sets a value that identifies the index of the query page.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(DefaultPageIndex)]
        [LocalizedDescription("LD_WDG_PAGER_P_PageIndex")]
        public int PageIndex
        {
            get { return GetValue<int>(PAGE_INDEX, DefaultPageIndex); }
            // Changing to a different page clears the active cell, since that cell may not exist
            // on the new page. Without a grid there is no active cell to clear.
            set
            {
                var activation = Grid != null ? Grid.Behaviors.GetBehavior<Activation>() : null;
                if (activation != null)
                {
                    if (value != this.PageIndex)
                    {
                        activation.ActiveCell = null;
                    }
                }

                SetValue(PAGE_INDEX, value);

                if (Enabled && Grid != null)
                {
                    // Records are cleared and rebound so the rows of the old page are not kept.
                    Grid.RequireRecordsClear = true;
                    Grid.RequireDataBinding(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of page indices that will be rendered in the pager control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [LocalizedDescription("LD_WDG_PAGER_P_PageCount")]
        public int PageCount
        {
            get { return this.CalculatePageCount(); }
        }

        /// <summary>
        /// Gets the DataSourceObjectView for the WebDataGrid and is used when Paging enabled.
        /// This is useful for scenarios where paging is enabled to determine the maximum rows
        /// that the grid will display when paging is used.
        /// </summary>
        private DataSourceObjectView DataView
        {
            get
            {
                if (_dataView == null)
                {
                    if (Grid == null)
                        return null;

                    _dataView = Grid.GetDataView(); 
                }

                return _dataView;
            }
        }
        
		#endregion //PageCount

		#region PagerCssClass

        /// <summary>
        /// Gets or sets the css class that is rendered around the pager object.
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_WDG_PAGER_P_PagerCssClass")]
        public string PagerCssClass
        {
            get { return GetValue<string>(PAGERCSSCLASS, string.Empty); }
            set { SetValue(PAGERCSSCLASS, value); }
        }		

		#endregion //PagerCssClass

		#region CurrentPageLinkCssClass

        /// <summary>
        /// Gets or sets a value that determines the css class that is applied to the current page link.
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_WDG_PAGER_P_CurrentPageLinkCssClass")]
        public string CurrentPageLinkCssClass
        {
            get { return GetValue<string>(CURRENTINDEXCSSCLASS, string.Empty); }
            set { SetValue(CURRENTINDEXCSSCLASS, value); }
        }

		#endregion //CurrentPageLinkCssClass

		#region PageLinkCssClass

        /// <summary>
        /// Gets or sets the css class applied to the page links rendered in the pager control.
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_WDG_PAGER_P_PageLinkCssClass")]
        public string PageLinkCssClass
        {
            get { return GetValue<string>(PAGELINKCSSCLASS, string.Empty); }
            set { SetValue(PAGELINKCSSCLASS, value); }
        }
        
		#endregion //PageLinkCssClass

		#region NextPageText

        /// <summary>
        /// Gets or sets the text for the link that points to next page.
        /// </summary>
        [DefaultValue("&gt;")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_WDG_PAGER_P_NextPageText")]
        public string NextPageText
        {
            get { return GetValue<string>(NEXT_PAGE_TEXT, "&gt;"); }
            set { SetValue(NEXT_PAGE_TEXT, value); }
        }
        
		#endregion //NextPageText

		#region PreviousPageText

        /// <summary>
        /// Gets or sets the text for the link that points to previous page.
        /// </summary>
        [DefaultValue("&lt;")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_WDG_PAGER_P_PreviousPageText")]
        public string PreviousPageText
        {
            get { return GetValue<string>(PREVIOUS_PAGE_TEXT, "&lt;"); }
            set { SetValue(PREVIOUS_PAGE_TEXT, value); }
        }
        
		#endregion //PreviousPageText

		#region FirstPageText

        /// <summary>
        /// Gets or sets the text for the link that points to first page.
        /// </summary>
        [DefaultValue("&lt;&lt;")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_WDG_PAGER_P_FirstPageText")]
        public string FirstPageText
        {
            get { return GetValue<string>(FIRST_PAGE_TEXT, "&lt;&lt;"); }
            set { SetValue(FIRST_PAGE_TEXT, value); }
        }
        
		#endregion //FirstPageText

		#region LastPageText

        /// <summary>
        /// Gets or sets the text for the link that points to last page.
        /// </summary>
        [DefaultValue("&gt;&gt;")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_WDG_PAGER_P_LastPageText")]
        public string LastPageText
        {
            get { return GetValue<string>(LAST_PAGE_TEXT, "&gt;&gt;"); }
            set { SetValue(LAST_PAGE_TEXT, value); }
        }
        
		#endregion //LastPageText

		#region QuickPages

        /// <summary>
        /// Gets or sets the margin around the current index for which the index links are rendered in the numeric pager mode.
        /// </summary>
        [DefaultValue(0)]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_WDG_PAGER_P_QuickPages")]
        public int QuickPages
        {
            get { return GetValue<int>(QUICK_PAGES, 0); }
            set { SetValue(QUICK_PAGES, value); }		
        }

		#endregion //QuickPages

		#region EnableInheritance 

        /// <summary>
        /// Gets or sets a value that determines whether column inheritance is enabled for child data in hierarchical bands.
        /// </summary>
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_WHDG_HB_P_EnableInheritance")]
        public bool EnableInheritance
        {
            get { return GetValue<bool>(ENABLE_INHERITANCE, false); }
            set { SetValue(ENABLE_INHERITANCE, value); }
        }

		#endregion //EnableInheritance

		#region Base Class Overrides

		/// <summary>
		/// Rebinds without reinitializing the data source, so the PageIndex and PageSize already
		/// set are what DataBinding applies.
		/// </summary>
		protected void RebindGrid()
		{
			// We shouldn't be calling DataSourceInit since that will reload the data from the DS
			// which isn't a good thing after we've already modified the PageIndex and PageSize
			this.Grid.RequireRecordsClear = true;
			this.Grid.DataBind();
		}

		#endregion //Base Class Overrides

		#region Rendering

		protected virtual void RenderTop(object sender, RenderEventArgs e)
		{
			var writer = e.Writer;

            this.Grid.RunBot.AddXAttribute(writer, "mkr", "pager_top");
			RenderPager(e.Writer);
		}

		protected virtual void RenderBottom(object sender, RenderEventArgs e)
		{
			var writer = e.Writer;

			this.Grid.RunBot.AddXAttribute(writer, "mkr", "pager_bottom");
			RenderPager(e.Writer);
		}

		/// <summary>
		/// Writes the pager div. Outside the designer, a missing data view or one that cannot page
		/// shows a localized message in place of the pager. Crawlers get plain links; a pager
		/// template, when one has been instantiated, replaces the built-in modes.
		/// </summary>
		protected virtual void RenderPager(HtmlTextWriter writer)
		{
			// Cached here because RenderPageLink reads _styleBot, so it must be set before any
			// link is drawn.
			this._styleBot = this.Grid.RunBot.StyleBot;

			if (!this.Grid.RunBot.DesignMode)
			{
				if (this.DataView == null || !this.DataView.CanPage)
				{
					writer.Write(SR.GetString("WDG_B_P_PagingNotSupported"));
					return;
				}
			}

			var pagerRole = this.GetRoleInfo(0);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, _styleBot.GetStyleClassString(pagerRole.Index, this.PagerCssClass));
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			// Crawlers get real href links built from the query string, since the regular pager
			// spans rely on client script. OnLoad reads the same "<ClientID>_page" key back.
			if (this.Grid.RunBot.UserAgent.IsWebCrawler())
			{
				RenderSeoPager(writer);
			}
			else
			{
				if (this.HasPagerTemplate)
				{
					this.PagerTemplateContainer.RenderControl(writer);
				}
				else
				{
					switch (PagerMode)
					{
						case PagerMode.Numeric:
							RenderNumericPager(writer);
							break;
						case PagerMode.NumericFirstLast:
							RenderNumericFirstLastPager(writer);
							break;
						case PagerMode.NextPrevious:
							RenderNextPreviousPager(writer, false);
							break;
						case PagerMode.NextPreviousFirstLast:
							RenderNextPreviousPager(writer, true);
							break;
					}
				}
			}
			
			writer.RenderEndTag();
		}

		protected virtual void RenderSeoPager(HtmlTextWriter writer)
		{
			int start = 0;
			int last = CalculatePageCount() - 1;
			int i;
			int index = PageIndex;
			for (i = start; i <= last; i++)
			{
				RenderSeoPageLink(writer, i, (i == index));
				if (i < last)
					writer.Write("&#xa0;");
			}
		}

        protected virtual void RenderNumericPager(HtmlTextWriter writer)
        {
            var quickPages = QuickPages;
            var pageCount = CalculatePageCount();
            var index = PageIndex;

			// With QuickPages set, only indices within that margin of the current page are drawn.
			// Example: index 5, QuickPages 2, 10 pages draws 3..7, with "..." links to 2 and 8 on
			// either side. With QuickPages 0 every page is drawn.
			int start = quickPages > 0 && quickPages < index ? index - quickPages : 0;
			// The upper bound is clamped to the last page, so a margin reaching past the end draws
			// through the final index without a trailing "...".
			int last = quickPages > 0 && index + quickPages < pageCount - 1 ? index + quickPages : pageCount - 1;
			int i;

			if (start > 0)
			{
				RenderPageLink(writer, "...", start - 1, false);
				writer.Write("&#xa0;");
			}
			for (i = start; i <= last; i++)
			{
                RenderPageLink(writer, i, (i == index));
				// The separator is skipped only after the very last page; when a trailing "..."
				// follows, the separator is still written here, and another is written before the
				// "..." link.
				if (i < pageCount - 1)
					writer.Write("&#xa0;");
			}
			if (last < pageCount - 1)
			{
				writer.Write("&#xa0;");				
				RenderPageLink(writer, "...", last + 1, false);
			}
        }

        protected virtual void RenderNumericFirstLastPager(HtmlTextWriter writer)
        {
            int pageCount = CalculatePageCount();
            int index = this.PageIndex;
			// First and Last are omitted on the first and last page respectively; the numeric
			// links in between are always drawn.
			bool renderFirst = index > 0;
			bool renderLast = index < pageCount - 1;
			if (renderFirst)
			{
				RenderPageLink(writer, this.FirstPageText, 0, false);
				writer.Write("&#xa0;");
			}
			RenderNumericPager(writer);
			if (renderLast)
			{
				writer.Write("&#xa0;");
				RenderPageLink(writer, this.LastPageText, pageCount - 1, false);
			}
        }

        protected virtual void RenderNextPreviousPager(HtmlTextWriter writer, bool renderFirstLast)
        {
			int pageCount = CalculatePageCount();

			// With fewer than two pages there is nowhere to go, so nothing is rendered.
			if (pageCount < 2)
				return;

			int index = this.PageIndex;
			// Previous (and First) appear only when a page exists before the current one; Next
			// (and Last) only when one exists after it. The separator between Previous and Next is
			// written only when both are present.
			bool renderNextPrev = index > 0;
			bool renderPrevNext = index < pageCount - 1;
			if (renderNextPrev)
			{
				if (renderFirstLast)
				{
					RenderPageLink(writer, this.FirstPageText, 0, false);
					writer.Write("&#xa0;");
				}
				RenderPageLink(writer, this.PreviousPageText, index - 1, false);
				if (renderPrevNext)
				{
					writer.Write("&#xa0;");
				}
			}
			if (renderPrevNext)
			{
				RenderPageLink(writer, this.NextPageText, index + 1, false);
				if (renderFirstLast)
				{
					writer.Write("&#xa0;");
					RenderPageLink(writer, this.LastPageText, pageCount - 1, false);
				}
			}
        }

		protected virtual void RenderSeoPageLink(HtmlTextWriter writer, int index, bool current)
		{
			if (current)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Span);
				writer.Write(index + 1);
				writer.RenderEndTag();
			}
			else
			{
				// The key format must match the one parsed in OnLoad, otherwise crawler links
				// would not change the page.
				string url = string.Format("{0}?{1}_page={2}", this.Grid.Page.Request.Url.AbsolutePath, this.Grid.ClientID, index);
				writer.AddAttribute(HtmlTextWriterAttribute.Href, url);
				writer.RenderBeginTag(HtmlTextWriterTag.A);
				writer.Write(index + 1);
				writer.RenderEndTag();
			}
		}

        protected virtual void RenderPageLink(HtmlTextWriter writer, string text, int index, bool current)
        {
            int roleIdx;
            string cssClass;
			if (current)
			{
				roleIdx = 1;
				cssClass = this.CurrentPageLinkCssClass;
			}
			else
			{
				roleIdx = 2;
				cssClass = this.PageLinkCssClass;
			}

			// The "idx" attribute carries the target page index for the client script. "..." links
			// point one page past the drawn range, not to the page they stand next to.
			this.Grid.RunBot.AddXAttribute(writer, "idx", index.ToString());
			var curPageLinkRole = this.GetRoleInfo(roleIdx);
			cssClass = _styleBot.GetStyleClassString(curPageLinkRole.Index, cssClass); ;
			writer.AddAttribute(HtmlTextWriterAttribute.Class, cssClass);
			writer.RenderBeginTag(HtmlTextWriterTag.Span);
			writer.Write(text);
			writer.RenderEndTag();
        }

        protected virtual void RenderPageLink(HtmlTextWriter writer, int index, bool current)
        {
            int roleIdx;
			string cssClass;
			if (current)
			{
				roleIdx = 1;
				cssClass = this.CurrentPageLinkCssClass;
			}
			else
			{
				roleIdx = 2;
				cssClass = this.PageLinkCssClass;
			}

			this.Grid.RunBot.AddXAttribute(writer, "idx", index.ToString());
			var curPageLinkRole = this.GetRoleInfo(roleIdx);
			cssClass = _styleBot.GetStyleClassString(curPageLinkRole.Index, cssClass); ;
			writer.AddAttribute(HtmlTextWriterAttribute.Class, cssClass);
			writer.RenderBeginTag(HtmlTextWriterTag.Span);
			writer.Write(index + 1);
			writer.RenderEndTag();
        }

		#region SaveClientProperties

        protected override void WriteClientOnlyProperty(string name, object prop)
        {
            base.WriteClientOnlyProperty(name, prop);
        }

		#endregion //SaveClientProperties


		
		#endregion //Rendering

		#region Private Methods

        /// <summary>
        /// Number of pages for the current data; never less than 1 once a data adapter is present,
        /// so an empty source still gets one (empty) page. Returns 0 with no grid, no data view or
        /// a negative record count, and a fixed 5 in the designer so the pager has something to
        /// draw.
        /// </summary>
        private int CalculatePageCount()
        {
            var grid = this.Grid;
            if (grid == null)
                return 0;

			if (grid.RunBot.DesignMode)
                return 5;

            var dataView = grid.GetDataView();
            if (dataView == null || dataView.DataAdapter == null)
                return 0;

            int totalRecordCount = dataView.DataAdapter.GetRecordCount();
            if (totalRecordCount < 0)
				return 0;

			// Rounds up: 20 records at PageSize 8 gives 2 whole pages plus a remainder of 4, so 3
			// pages; 0 records gives 0 and is bumped to 1.
			int pageCount = totalRecordCount / this.PageSize;
			if (pageCount <= 0 ||  totalRecordCount % this.PageSize > 0)
				pageCount++;

			return pageCount;
        }
        
		#endregion //Private Methods

		#region Event Subscriptions

		/// <summary>
		/// Runs after binding. An empty result on a page past the first means the page no longer
		/// exists, for example after records were deleted, so the index is moved to the last page,
		/// which rebinds through the PageIndex setter.
		/// </summary>
		private void DataBound(object sender, EventArgs e)
		{
			// This ensures it updates if records are deleted and the pageindex
			// no longer exists.
			if (this.Grid.Rows.Count == 0 && this.PageIndex > 0)
			{
				this.PageIndex = this.PageCount - 1;
			}
		}

		/// <summary>
		/// Narrows the data source to the current page before the grid binds. StartRowIndex is
		/// offset rather than replaced, so any start the source already had is kept and the page
		/// window is added on top.
		/// </summary>
		private void DataBinding(object sender, EventArgs e)
		{
			if (Enabled)
			{
				DataSourceObject ds = DataView.OwnerDataSource;
				int oldStart = ds.StartRowIndex;

				// Example: PageIndex 2, PageSize 8 and an existing start of 0 moves the start to
				// row 16.
				ds.StartRowIndex += PageIndex * PageSize;

				// A positive MaximumRows means the source already limits rows; the page may only
				// shrink that window, never widen it. Zero or less means no limit, so one page's
				// worth is requested.
				if (ds.MaximumRows > 0)
				{
					// The page ends before the existing window does, so the row count is cut to
					// reach just the end of the page. Example: start 0, max 100, PageIndex 2,
					// PageSize 8: the end row is 24 and the new start is 16, so 8 rows are
					// requested.
					if ((PageIndex + 1) * PageSize < oldStart + ds.MaximumRows)
					{

						ds.MaximumRows = (PageIndex + 1) * PageSize - ds.StartRowIndex;

					}
					else if (oldStart == 0 && ds.MaximumRows > PageSize)
					{
						ds.MaximumRows = PageSize;
					}

				}
				else
				{
					ds.MaximumRows = PageSize;
				}
			}
		}

		private void BehaviorEvents_ResetToDefault(object sender, EventArgs e)
		{
			this.PageIndex = DefaultPageIndex;
		}

		#endregion //Event Subscriptions

		#region SaveClientProperties

		protected override void SaveClientProperties()
		{
			base.SaveClientProperties();

            WriteClientOnlyProperty("pi", PageIndex);
			WriteClientOnlyProperty("pc", PageCount);
			WriteClientOnlyProperty("ps", PageSize);
			WriteClientOnlyProperty("pa", this.PagerAppearance);
			WriteClientOnlyProperty("pic", this._isPageIndexChanged);
		}

		#endregion //SaveClientProperties

		#region IPaging Members

        /// <summary>
        /// Occurs when PageIndex has changed after the grid has been rendered.
        /// </summary>
        public event PageIndexChangedHandler PageIndexChanged
        {
            add { Grid.PageIndexChanged += value; }
            remove { Grid.PageIndexChanged -= value; }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the pager index has changed. 
        /// Note that the value of this property is only valid in a server click event handler.
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasPageIndexChanged
		{
			// True when a PageIndexChanged handler is registered: on the grid when there is one,
			// otherwise on an owning hierarchical grid or band. Exact type checks mean subclasses
			// of those owners are not matched.
			get 
			{
                if (Grid != null)
                {
                    return Grid.GridEvents[WebDataGrid.EventPageChangedID] != null;
                }

			    var oc = this.OwnerCollection;
                if (oc != null)
                {
                    if (oc.Owner.GetType() == typeof(WebHierarchicalDataGrid))
                    {
                        return ((WebHierarchicalDataGrid) oc.Owner).GridView.GridEvents[
                            WebDataGrid.EventPageChangedID] != null;
                    }


                    if (oc.Owner.GetType() == typeof(Band))
                    {
                        return ((Band) oc.Owner).BehaviorEvents[Band.EventPageChangedID] != null;
                    }
                }
                return false;
			}
		}

        /// <summary>
        /// Used to raise the event from outside behavior
        /// </summary>
        /// <param name="oldIndex"></param>
        public void OnPageIndexChanged(int oldIndex)
        {
            // The flag is set even without a handler, because the client receives it through
            // SaveClientProperties.
            if (HasPageIndexChanged)
            {
                PagingEventArgs e = new PagingEventArgs(oldIndex);
                ((PageIndexChangedHandler)Grid.GridEvents[WebDataGrid.EventPageChangedID])(Grid, e);
            }

            _isPageIndexChanged = true;
        }

		#endregion //IPaging Members

		#region OnAction

		protected override void OnAction(string actionType, object id, object value, object tag)
		{
			base.OnAction(actionType, id, value, tag);

			if (actionType == "PageChange")
			{
				int oldIndex = this.PageIndex;
				int newIndex = 0;
				// A null value means a request for page 0.
				if (value != null)
					newIndex = (int)value;

				// Only a real change rebinds and raises events. Order matters: PageIndexChanging
				// is raised before the rebind, so handlers run before the new page's data is
				// loaded, and PageIndexChanged is raised after it.
				if (oldIndex != newIndex)
				{
					this.PageIndex = newIndex;

					// With data view state on, the cached data would otherwise be reused, so it is
					// invalidated to force a fresh load for the new page.
					if (this.Grid.EnableDataViewState)
						this.Grid.InvalidateDataSource();

					this.OnPageIndexChanging(oldIndex);
					RebindGrid();

					this.OnPageIndexChanged(oldIndex);
                }
			}
		}

		#endregion //OnAction

        #region OnCallbackCreated

		/// <summary>
		/// Requests a full async render on every callback so page index changes are sent back to
		/// the parent grid.
		/// </summary>
		protected override void OnCallbackCreated(CallbackObject callbackObject)
        {
            base.OnCallbackCreated(callbackObject);

            // Always ensure PageIndex changes are passed back to the parent grid
            // when it e.g. expands another master-record
			this.Grid.RequestFullAsyncRender();
		}
		
		#endregion //OnCallbackCreated

		#region OnItemCommand
		protected override bool OnItemCommand(object source, HandleCommandEventArgs args)
		{
			if (args.CommandName == "Page")
			{
				args.Handled = true;

				if (args.CommandArgument is string)
				{
					if (this.Grid.EnableDataViewState)
						this.Grid.InvalidateDataSource();

					switch ((string)args.CommandArgument)
					{
						case "Next":
						{
							// Next and Prev stop at the bounds; Last and First are set without a
							// check, and Last with zero pages gives -1.
							if (PageIndex >= PageCount - 1)
								break;

							PageIndex++;
							RebindGrid();
							break;
						}
						case "Prev":
							if (PageIndex <= 0)
								break;

							PageIndex--;
							RebindGrid();
							break;

						case "Last":
							PageIndex = PageCount - 1;
							RebindGrid();
							break;

						case "First":
							PageIndex = 0;
							RebindGrid();
							break;

						default:
							// Non-numeric or out-of-range arguments are ignored. A string "Page"
							// command is still reported as handled.
							int newIndex = -1;
							int.TryParse((string)args.CommandArgument, out newIndex);

							if (newIndex >= 0 && newIndex < PageCount)
							{
								PageIndex = newIndex;
								RebindGrid();
							}

							break;
					}	

					return true;
				}
			}

			return base.OnItemCommand(source, args);
		}
		#endregion //OnItemCommand

		#region PagingClientEvents
		/// <summary>
		/// Returns paging client events.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [LocalizedDescription("LD_P_ClientEvents")]
        public PagingClientEvents PagingClientEvents
        {
            get
            {
                return this.ClientEvents as PagingClientEvents;
            }
        }

        /// <summary>
        /// Called when a client events object is created using lazy loading.
        /// </summary>
        /// <returns></returns>
        protected override ClientEventsBase CreateClientEvents()
        {
            return new PagingClientEvents(this.Grid, this, this.IsTrackingViewState);
        }
		#endregion

		#region IPaging Members


        private event PageIndexChangingHandler _pageIndexChanging;

		event PageIndexChangingHandler IPaging.PageIndexChanging
		{
            add { _pageIndexChanging += value; }
            remove { _pageIndexChanging -= value; }
		}

        private void OnPageIndexChanging(int oldIndex)
        {
            if (this._pageIndexChanging != null)
            {
                this._pageIndexChanging(Grid, new PagingEventArgs(oldIndex));
            }
        }

		#endregion

		#region ITemplatizableBehavior Members

        private ITemplate _pagerTemplate;
        private TemplateContainer _pagerTemplateContainer;

        /// <summary>
        /// Gets or sets the template that is rendered within the group pager if one exists within the group.
        /// </summary>
		[Browsable(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ITemplate PagerTemplate
        {
            get { return _pagerTemplate; }
            set { _pagerTemplate = value; }
        }

		/// <summary>
		/// Gets the PagerTemplate's <see cref="TemplateContainer"/>.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TemplateContainer PagerTemplateContainer
		{
			get 
			{ 
				if (this._pagerTemplateContainer == null)
					this._pagerTemplateContainer = new TemplateContainer(this);

				return this._pagerTemplateContainer;
			}			
		}

        /// <summary>
        /// Gets a value indicating whether the <see cref="PagerTemplateContainer"/>.
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasPagerTemplate
		{
			get
			{
				// True only once the container has been created, not when a template has merely
				// been assigned.
				return this._pagerTemplateContainer != null;
			}
		}

        /// <summary>
        /// Returns a collection of the names of the templates that are used by this object.
        /// </summary>
        /// <returns>An array of template names.</returns>
        public string[] GetTemplateNames()
        {
            return new string[] { "PagerTemplate", SR.GetString("PagerTemplate") };
        }

        /// <summary>
        /// Instantiates all of the templates that are defined in this behavior and its grid column controls.
        /// </summary>
        public void InstantiateTemplates()
        {
            // Instantiates the template once into the container and adds the container to the
            // grid. If the template has since been removed, the old content is cleared.
            if (!this.HasPagerTemplate && this.PagerTemplate != null)
            {
                this.PagerTemplateContainer.Controls.Clear();
                this.PagerTemplate.InstantiateIn(this.PagerTemplateContainer);
                Grid.TemplateContainerControl.Controls.Add(this.PagerTemplateContainer);
                this.PagerTemplateContainer.DataBind();
            }
            else if (HasPagerTemplate && PagerTemplate == null)
            {
                this.PagerTemplateContainer.Controls.Clear();
            }
        }

        #endregion

        #region IRecordOffsetIndex Members

        /// <summary>
        /// Index of the first record on the current page; for example, page 2 at size 8 gives 16.
        /// </summary>
        int IRecordOffsetIndex.RecordOffsetIndex
        {
            get { return PageIndex * PageSize; }
        }

        #endregion

		#region CopyTo

		/// <summary>
		/// Copies the current values of this object to the target object.
		/// </summary>
		/// <param name="obj">The target object.</param>
		/// <param name="deep">Indicates whether only the current values should be copied or the default values as well.</param>
		public override void CopyTo(ObjectBase obj, bool deep)
		{
			base.CopyTo(obj, deep);
            
			Paging target = (Paging)obj;

            // A shallow copy starts the target on the first page instead of carrying over the
            // current index.
            if (!deep)
            {
                target.PageIndex = DefaultPageIndex;
            }

            target.PagerTemplate = this.PagerTemplate;

			// Page-change handlers are carried over to the target grid so copies raise the same
			// event.
			if (target.Grid != null && this.Grid != null && this.HasPageIndexChanged)
			{
				target.Grid.GridEvents.AddHandler(WebDataGrid.EventPageChangedID, this.Grid.GridEvents[WebDataGrid.EventPageChangedID]);
			}
		}
		#endregion //CopyTo

        #region IInheritableBehavior Members

        /// <summary>
        /// Moves page-change handlers registered on a band onto this behavior's grid.
        /// </summary>
        void IInheritableBehavior.CopyBandEvents(Band band)
        {
            if (this.Grid != null && 
                band.BehaviorEvents[Band.EventPageChangedID] != null)
            {
                this.Grid.GridEvents.AddHandler(WebDataGrid.EventPageChangedID, band.BehaviorEvents[Band.EventPageChangedID]);
            }
        }

        #endregion
    }
}
