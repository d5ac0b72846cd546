/*
 * Keeps a WebSplitter's server state and its browser script in step. On the way out it writes the
 * splitter's settings, its panes, its style roles and the script resources the page needs. On
 * postback it reads what the browser reports about panes and bar moves, and compares pane state
 * before and after to queue Expanded, Collapsed, SizeChanged and BarPosition entries in EventList.
 * It then raises those entries in the order they were queued. The postback argument saved in
 * HandleLoadPostData must be in place before the transaction list is read, so that the pane it
 * names is not reported twice.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using System.Collections.Specialized;
using Infragistics.Web.UI.Framework;
using System.Text;
using Infragistics.Web.UI.Framework.AppStyling;
using System.Collections.Generic;
using System.Globalization;

namespace Infragistics.Web.UI.LayoutControls
{
	internal class SplitterBot : RunBot
    {
        WebSplitter _splitter;
        string[] _postArgs;
        string _collapseImages = string.Empty;

        public SplitterBot(IControlMain iControlMain) : base( iControlMain )
        {
			// Every other member reaches the splitter, its panes and its bar through this field.
			_splitter = iControlMain as WebSplitter;
		}

        protected override void SaveClientCollections(ArrayList collectionList)
        {
            base.SaveClientCollections(collectionList);
            collectionList.Add(_splitter.Panes);
        }

#region More for Load Postdata -- LoadClientCollections

		protected internal override bool HandleLoadPostData( string postDataKey, NameValueCollection postCollection)
		{
            if( postCollection != null )
            {
                // The argument is kept only when this splitter is the postback target and the
                // argument is longer than two characters. For example, an argument such as
                // "Collapse:1" becomes ["Collapse", "1"], which
                // LoadClientCollectionsTransactionList reads later.
                if(_splitter.ClientID.Equals(postCollection[ "__EVENTTARGET" ]))
                {
                    string args = postCollection[ "__EVENTARGUMENT" ];
                    if(args != null && args.Length > 2)
                    {
                        _postArgs = args.Split(':');
                    }
                }

            }
            return base.HandleLoadPostData(postDataKey, postCollection);
		}

        protected override void LoadClientCollections(object[] collections)
        {
            // Only the first entry is read, as a dictionary keyed by pane index. An empty or
            // missing dictionary leaves the panes as they are.
            if (collections == null || collections.Length < 1)
                return;

            Dictionary<string, object> dic = collections[0] as Dictionary<string, object>;
            if (dic == null || dic.Count < 1)
                return;

            SplitterPaneCollection panes = _splitter.Panes;
            int count = panes == null ? 0 : panes.Count;
            if( count < 1 )
            {
                return;
            }
            
            foreach (KeyValuePair<string, object> kvp in dic)
            {
                string key = kvp.Key;
                // Keys that start with a digit are parsed as pane indices. Indices at or beyond
                // the pane count are skipped, so stale client data cannot reach past the
                // collection.
                if (key.Length >= 0 && Char.IsDigit(key[0]))
                {
					int ndx = int.Parse(key, CultureInfo.InvariantCulture );
					if( ndx < count )
					{
						(panes[ndx] as IClientState).LoadClientProperties(kvp.Value as object[]);
					}
				}
            }

		}
        #endregion More for LoadClientCollection

        #region OverWrite: LoadClientCollectionsEvts.......
        protected override void LoadClientCollectionsTransactionList(object[] collections)
        {
            if (collections == null || collections.Length < 1)
                return;

            Dictionary<string, object> dic = collections[0] as Dictionary<string, object>;
            SplitterPaneCollection panes = _splitter.Panes;
            int count = panes == null ? 0 : panes.Count;
            if( count < 1 )
            {
                return;
            }
            // postNdx stays -1 unless the postback argument names a pane. The per-pane loop below
            // uses it to skip the pane that was already reported here.
            int postNdx = -1;
            bool expanded = false;
            if (_postArgs != null && _postArgs.Length == 2)
            {
                // Any first part that contains "ollaps" counts as a collapse, and anything else
                // counts as an expand. For example, "Collapse:2" queues Collapsed for pane 2, and
                // "Expand:0" queues Expanded for pane 0.
                expanded = _postArgs[0].IndexOf("ollaps") < 0;
                postNdx = int.Parse(_postArgs[1], CultureInfo.InvariantCulture);
                if( postNdx >= 0 && postNdx < count )
                {
                    EventList.Add(expanded ? 
                                     new Pair("Expanded", new SplitterPaneExpandedEventArgs(panes[postNdx])) :
                                     new Pair("Collapsed", new SplitterPaneCollapsedEventArgs(panes[postNdx])));
                }
            }

            if (dic == null || dic.Count < 1)
                return;

            foreach (KeyValuePair<string, object> kvp in dic)
            {
                object[] parr = kvp.Value as object[];
                // Each transaction is [pane index, property slot, value]. Entries of any other
                // shape are ignored.
                if (parr != null && parr.Length == 3)
                {
                    string key = parr[0] as string;    // index of collection - key
                    if (key != null && key.Length >= 0 && Char.IsDigit(key[0]))
                    {
                        int ndx = int.Parse(key, CultureInfo.InvariantCulture);
                        if (ndx < count)
                        {
                            SplitterPane pane = panes[ndx];
                            if (pane != null)
                            {
                                // The collapsed flag and the size are captured before the client
                                // value is applied, so the comparisons below can tell whether this
                                // transaction changed them.
                                bool wasCollapsed = pane.Collapsed;
                                Unit oldSz = pane.Size;
                                (pane as IClientState).LoadPositionalProperty((int)parr[1], parr[2]);
                                // A pane already reported by the postback argument is not given a
                                // second Collapsed or Expanded entry. A change from collapsed to
                                // not collapsed queues Expanded.
                                if (ndx != postNdx && wasCollapsed != pane.Collapsed)
                                {
                                    EventList.Add(wasCollapsed ?
                                                     new Pair("Expanded", new SplitterPaneExpandedEventArgs(pane)) :
                                                     new Pair("Collapsed", new SplitterPaneCollapsedEventArgs(pane)));

                                }
                                if (!oldSz.Equals(pane.Size))
                                {
                                    EventList.Add(new Pair("SizeChanged", new SplitterPaneSizeChangedEventArgs( pane)));
                                }
                            }
                        }
                    }
                }
            }

        }
        protected override void LoadClientPropsTransactionList(Dictionary<string, object> list)
		{
			if (list == null || list.Count == 0)
				return;
			
			base.LoadClientPropsTransactionList(list);

            // Slot 2 carries the two pane indices on either side of a moved bar, in the form
            // "first:last". It needs a colon after at least one character. For example, "0:1"
            // queues BarPosition for panes 0 and 1.
            string s = GetValue<string>(2, string.Empty);
            if (s == null || s.IndexOf(':') < 1)
                return;
            // Slot 2 is cleared once it has been read, so the consumed pair is not kept as a
            // property value.
            LoadPositionalProperty(2, null);
            string[] args = s.Split(':');
            SplitterPaneCollection panes = _splitter.Panes;
            int count = panes.Count;
            int first = int.Parse(args[0], CultureInfo.InvariantCulture);
            int last = int.Parse(args[1], CultureInfo.InvariantCulture);
            // The event is queued only if both indices fall inside the pane collection.
            if (first < count && last < count)
            {
                EventList.Add(new Pair("BarPosition", new SplitterBarPositionChangedEventArgs(panes[first], panes[last])));
            }


        }
        #endregion OverWrite: LoadClientCollectionsEvts.......

        protected internal override void PopulateScriptDescriptor(ScriptBehaviorDescriptor descriptor)
        {
            base.PopulateScriptDescriptor(descriptor);

            descriptor.Name = "ControlBehavior";
            descriptor.Type = "Infragistics.Web.UI.WebSplitter";

        }

        protected override void RegisterScripts(List<ScriptReference> scriptReferences)
        {
            ScriptReference sr1 = new ScriptReference();
            ScriptReference sr2 = new ScriptReference();

            string framework = typeof(Infragistics.Web.UI.Framework.ControlMain).Assembly.FullName;

            sr1.Assembly = framework;
            sr2.Assembly = framework;

            // Debug builds load the readable script resources, and other builds load the alternate
            // resource names. Both come from the framework assembly.
            sr1.Name = FrameworkAssemblyRef.IsDebug ? 
                "Infragistics.Web.UI.SharedScripts.igLayoutPane.js" : 
                "Infragistics.Web.UI.SharedScripts_obf.igLayoutPane.js";
            sr2.Name = FrameworkAssemblyRef.IsDebug ?
                "Infragistics.Web.UI.LayoutControls.WebSplitter.js.igSplitter.js" :
                "Infragistics.Web.UI.LayoutControls.WebSplitter.js_obf.igSplitterCore.js";

            scriptReferences.Add(sr1);
            scriptReferences.Add(sr2);
        }

        #region Client Props - Impl

		protected override int PropCount
        {
            // Slots 0 to 2 are used. Slot 2 is the bar-position pair read in
            // LoadClientPropsTransactionList.
            get { return 3; }
        }

		protected override void SaveClientProperties()
		{
			SplitterBar bar = _splitter.SplitterBar;
			// vert is true for a Horizontal orientation. The role numbers chosen below match the
			// positions in AppStyleInfo's role list: 6, 7, 10 and 11 are the HSplitBar roles, and
			// 3, 4, 8 and 9 are the VSplitBar roles.
			bool vert = _splitter.Orientation == Orientation.Horizontal;

			StringBuilder sb = new StringBuilder();
			CssStyleCollection css = _splitter.Attributes.CssStyle;
			int visibility = 1; // visible
			// Visibility is 2 when the app stylist flag is set. Otherwise it is 0 when an inline
			// visibility style is exactly "hidden" or "HIDDEN" under the key "visibility" or
			// "VISIBILITY", and 1 in every other case.
			if(_splitter._appStylist)
			{
				// personalized
				visibility = 2;
			}
			else
			{
				foreach( string key in css.Keys)
				{
					if (key == "visibility" || key == "VISIBILITY")
					{
						if (css[key] == "hidden" || css[key] == "HIDDEN")
							visibility = 0;
					}
				}
			}
			// The "ow" value starts with orientation, then four one-digit flags in a fixed order.
			// After that come four '|'-separated class attributes for the hover, pressed, shadow
			// and shadow-limit states.
			sb.Append((int)_splitter.Orientation);
			sb.Append(_splitter.ResizeWithBrowser ? 1 : 0);
			sb.Append(_splitter.Enabled ? 1 : 0);
			sb.Append(_splitter.UpdateChildControlsByAsyncPostBack ? 1 : 0);
			sb.Append(visibility);
			sb.Append('|').Append(StyleBot.GetCssClassAttribute(bar.HoverCssClass, vert ? 6 : 3));
			sb.Append('|').Append(StyleBot.GetCssClassAttribute(bar.PressedCssClass, vert ? 7 : 4));
			sb.Append('|').Append(StyleBot.GetCssClassAttribute(bar.ShadowCssClass, vert ? 10 : 8));
			sb.Append('|').Append(StyleBot.GetCssClassAttribute(bar.ShadowLimitCssClass, vert ? 11 : 9));
			WriteClientOnlyProperty("ow", sb.ToString());

			// The images string is sent only when it is longer than one character. SaveExtraValues
			// must have been called before this for anything to be sent.
			if (_collapseImages.Length > 1)
			{
                WriteClientOnlyProperty("imgs", _collapseImages);
			}

			base.SaveClientProperties();
		}

		internal void SaveExtraValues(string images)
		{
			_collapseImages = images;
		}

		protected override AppStyleInfo AppStyleInfo()
		{
			RoleInfo[] roles = new RoleInfo[]{
				new RoleInfo("Control", 0, null, 0),
				new RoleInfo("Pane", -1, null, 0),
				new RoleInfo("VSplitBar", -1, null, 0),
				new RoleInfo("VSplitBarHover", -1, null, 4),
				new RoleInfo("VSplitBarPressed", -1, null, 8),
				new RoleInfo("HSplitBar", -1, null, 0),
				new RoleInfo("HSplitBarHover", -1, null, 4),
				new RoleInfo("HSplitBarPressed", -1, null, 8),
				new RoleInfo("VSplitBarShadow", -1, null, 0),
				new RoleInfo("VSplitBarShadowLimit", -1, null, 4),
				new RoleInfo("HSplitBarShadow", -1, null, 0),
				new RoleInfo("HSplitBarShadowLimit", -1, null, 4),
				new RoleInfo("CollapseSplitBarButton", -1, null, 10),
				new RoleInfo("VSplitBarWidth", -1, null, 0),
				new RoleInfo("HSplitBarHeight", -1, null, 0)
			};
			return new AppStyleInfo("WebSplitter", "ig_splitter.css", "igspl_", roles);
		}

        protected override void RaisePostDataChangedEvent()
        {
            string key;
            // Queued entries are raised in the order they were added. Keys other than the four
            // handled ones are ignored.
            foreach (Pair pr in EventList)
            {
                key = pr.First as string;
                switch (key)
                {
                    case "Collapsed": _splitter.OnCollapsed(pr.Second as SplitterPaneCollapsedEventArgs); break;
                    case "Expanded": _splitter.OnExpanded(pr.Second as SplitterPaneExpandedEventArgs); break;
                    case "SizeChanged": _splitter.OnSplitterPaneSizeChanged(pr.Second as SplitterPaneSizeChangedEventArgs); break;
                    case "BarPosition": _splitter.OnSplitterBarPositionChanged(pr.Second as SplitterBarPositionChangedEventArgs); break;
                }
            }
        }
		protected override bool DeferLoadPostDataProcessing
		{
			// Post-data processing is deferred until view state has been loaded, so pane indices
			// refer to the restored panes.
			get { return !LoadViewStateCalled; }
		}
		#endregion Client Props - Impl;

    }
}
