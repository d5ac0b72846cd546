// Stand-in for the library's framework core: state-keeping objects and collections, the run and style helpers that render a control.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework.AppStyling;

namespace Infragistics.Web.UI.Framework
{
	/// <summary>An object whose properties live in a StateBag, keyed by property id or name.</summary>
	public partial class ObjectBase : IStateManager, ICollectionObject, IObjectBase
	{
		private StateBag _viewState;
		private bool _tracking;
		private ObjectCollection _collection;

		public ObjectBase() { }
		public ObjectBase(bool trackViewState) { if (trackViewState) TrackViewState(); }

		protected StateBag ViewState
		{
			get
			{
				if (_viewState == null)
				{
					_viewState = new StateBag();
					if (_tracking) ((IStateManager)_viewState).TrackViewState();
				}
				return _viewState;
			}
		}

		internal static string StateKey(object id) { return id is string ? (string)id : "p" + Convert.ToInt32(id, CultureInfo.InvariantCulture); }

		internal static T ConvertValue<T>(object value, T defaultValue)
		{
			if (value == null) return defaultValue;
			if (value is T) return (T)value;
			Type t = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
			if (t.IsEnum) return (T)Enum.ToObject(t, value);
			if (value is Enum) value = System.Convert.ToInt64(value, CultureInfo.InvariantCulture);
			return (T)System.Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
		}

		public T GetValue<T>(object id, T defaultValue) { return ConvertValue(ViewState[StateKey(id)], defaultValue); }
		public void SetValue(object id, object value) { ViewState[StateKey(id)] = value; }
		public void SetValue<T>(object id, T value) { ViewState[StateKey(id)] = value; }
		public bool HasValue(object id) { return _viewState != null && _viewState[StateKey(id)] != null; }
		public T GetValue<T>(object id, T defaultValue, object flagType) { return GetValue(id, defaultValue); }
		public void SetValue(object id, object value, object flagType) { SetValue(id, value); }

		public virtual bool IsEmpty { get { return _viewState == null || _viewState.Count == 0; } }
		public bool IsTrackingViewState { get { return _tracking; } }

		protected virtual void TrackViewState()
		{
			_tracking = true;
			if (_viewState != null) ((IStateManager)_viewState).TrackViewState();
		}
		protected virtual object SaveViewState() { return _viewState == null ? null : ((IStateManager)_viewState).SaveViewState(); }
		protected virtual void LoadViewState(object savedState) { if (savedState != null) ((IStateManager)ViewState).LoadViewState(savedState); }

		bool IStateManager.IsTrackingViewState { get { return _tracking; } }
		void IStateManager.TrackViewState() { TrackViewState(); }
		object IStateManager.SaveViewState() { return SaveViewState(); }
		void IStateManager.LoadViewState(object state) { LoadViewState(state); }

		dynamic IObjectBase.FullAddress { get { return FullAddress; } set { FullAddress = value; } }

		int ICollectionObject.Index { get { return _collection == null ? -1 : _collection.IndexOf(this); } }
		string ICollectionObject.GetObjectType() { return GetType().Name; }
		void ICollectionObject.OnAddedToCollection(ObjectCollection owner) { _collection = owner; }
		void ICollectionObject.OnRemovedFromCollection(ObjectCollection owner) { _collection = null; }
		void ICollectionObject.SetDirty() { if (_viewState != null) _viewState.SetDirty(true); }
	}

	/// <summary>An ordered list of state-keeping objects that saves their states with its own.</summary>
	public partial class ObjectCollection : IStateManager, IList
	{
		private readonly ArrayList _items = new ArrayList();
		private bool _tracking;
		private WebControl _controlMain;
		private Infragistics.Web.UI.GridControls.ViewStateJournal _journal;

		public ObjectCollection() { }
		public ObjectCollection(object controlMain) { _controlMain = controlMain as WebControl; }

		public WebControl ControlMain { get { return _controlMain; } set { _controlMain = value; } }
		public Infragistics.Web.UI.GridControls.ViewStateJournal ViewStateJournal { get { return _journal ?? (_journal = CreateViewStateJournal()); } }
		public int Count { get { return _items.Count; } }
		protected ArrayList List { get { return _items; } }

		public dynamic this[int index] { get { return _items[index]; } set { _items[index] = value; } }
		public dynamic this[string key]
		{
			get
			{
				foreach (object o in _items)
				{
					System.Reflection.PropertyInfo p = o.GetType().GetProperty("Key");
					if (p != null && key == Convert.ToString(p.GetValue(o, null), CultureInfo.InvariantCulture)) return o;
				}
				return null;
			}
		}
		object IList.this[int index] { get { return _items[index]; } set { _items[index] = value; } }
		int IList.Add(object value) { return InternalAdd(value); }
		void IList.Insert(int index, object value) { InternalInsert(index, (ICollectionObject)value); }
		void IList.Remove(object value) { InternalRemove(value); }
		void IList.RemoveAt(int index) { InternalRemoveAt(index); }
		bool IList.IsReadOnly { get { return false; } }
		bool IList.IsFixedSize { get { return false; } }
		bool ICollection.IsSynchronized { get { return false; } }
		object ICollection.SyncRoot { get { return _items.SyncRoot; } }
		void ICollection.CopyTo(Array array, int index) { _items.CopyTo(array, index); }
		public IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
		public int IndexOf(object item) { return _items.IndexOf(item); }
		public bool Contains(object item) { return _items.Contains(item); }

		protected internal virtual int InternalAdd(object item) { return InternalInsert(_items.Count, (ICollectionObject)item); }
		protected internal virtual int InternalInsert(int index, ICollectionObject collectionObject)
		{
			_items.Insert(index, collectionObject);
			collectionObject.OnAddedToCollection(this);
			if (_tracking && collectionObject is IStateManager) ((IStateManager)collectionObject).TrackViewState();
			return index;
		}
		protected internal virtual void InternalRemove(object item) { _items.Remove(item); if (item is ICollectionObject) ((ICollectionObject)item).OnRemovedFromCollection(this); }
		protected internal virtual void InternalRemoveAt(int index) { _items.RemoveAt(index); }
		protected internal virtual void InternalMove(object item, int index) { _items.Remove(item); _items.Insert(Math.Min(index, _items.Count), item); }
		public virtual void Clear() { _items.Clear(); }

		public bool IsTrackingViewState { get { return _tracking; } }
		protected internal virtual void TrackViewState()
		{
			_tracking = true;
			foreach (object o in _items) if (o is IStateManager) ((IStateManager)o).TrackViewState();
		}
		protected virtual object SaveViewState()
		{
			object[] states = new object[_items.Count];
			bool any = false;
			for (int i = 0; i < states.Length; i++)
				if (_items[i] is IStateManager) { states[i] = ((IStateManager)_items[i]).SaveViewState(); any |= states[i] != null; }
			return any ? states : null;
		}
		protected virtual void LoadViewState(object savedState)
		{
			object[] states = savedState as object[];
			if (states == null) return;
			for (int i = 0; i < states.Length && i < _items.Count; i++)
				if (states[i] != null && _items[i] is IStateManager) ((IStateManager)_items[i]).LoadViewState(states[i]);
		}

		bool IStateManager.IsTrackingViewState { get { return _tracking; } }
		void IStateManager.TrackViewState() { TrackViewState(); }
		object IStateManager.SaveViewState() { return SaveViewState(); }
		void IStateManager.LoadViewState(object state) { LoadViewState(state); }
	}

	/// <summary>Server-side helper of a control: keeps its property values, styles and client events and drives its rendering.</summary>
	public partial class RunBot
	{
		private readonly IControlMain _controlMain;
		private StyleBot _styleBot;
		private readonly Hashtable _xAttributes = new Hashtable();
		private readonly List<Pair> _eventList = new List<Pair>();

		public RunBot(IControlMain controlMain) { _controlMain = controlMain; }

		protected IControlMain ControlMain { get { return _controlMain; } }
		public WebControl Control { get { return _controlMain as WebControl; } }
		private StateBag State { get { return (StateBag)typeof(Control).GetProperty("ViewState", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Control, null); } }

		public T GetValue<T>(object id, T defaultValue) { return ObjectBase.ConvertValue(State["rb" + ObjectBase.StateKey(id)], defaultValue); }
		public T GetValue<T>(object id, T defaultValue, bool unused) { return GetValue(id, defaultValue); }
		public object GetValue(object id, object defaultValue) { return State["rb" + ObjectBase.StateKey(id)] ?? defaultValue; }
		public void SetValue(object id, object value) { State["rb" + ObjectBase.StateKey(id)] = value; }
		public bool HasValue(object id) { return State["rb" + ObjectBase.StateKey(id)] != null; }

		public StyleBot StyleBot
		{
			get
			{
				if (_styleBot == null)
				{
					_styleBot = CreateStyleBot() ?? new StyleBot();
					_styleBot.Attach(this, AppStyleInfo());
				}
				return _styleBot;
			}
		}

		public ClientEventsBase ClientEvents { get; set; }
		public bool HasClientEvents { get { return ClientEvents != null; } }
		public List<Pair> EventList { get { return _eventList; } }
		public Hashtable XAttributeHash { get { return _xAttributes; } }
		public bool DesignMode { get { return HttpContext.Current == null; } }
		public bool IsCallback { get { return Control != null && Control.Page != null && Control.Page.IsCallback; } }
		public UserAgent UserAgent { get { return new UserAgent(HttpContext.Current == null ? null : HttpContext.Current.Request.UserAgent); } }

		public void InitializeXAttributes() { _xAttributes.Clear(); }
		public void AddXAttribute(HtmlTextWriter writer, string attribute) { AddXAttribute(writer, attribute, null); }
		public void AddXAttribute(HtmlTextWriter writer, string[] namesAndValues)
		{
			for (int i = 0; i + 1 < namesAndValues.Length; i += 2) AddXAttribute(writer, namesAndValues[i], namesAndValues[i + 1]);
		}
		public void AddXAttribute(HtmlTextWriter writer, string attribute, string value)
		{
			_xAttributes[attribute] = value;
			writer.AddAttribute(attribute, value ?? string.Empty);
		}
		public void AddXAttributeToClassName(HtmlTextWriter writer, string className, string attribute, string value)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Class, className);
			AddXAttribute(writer, attribute, value);
		}
		public string GetXAttributeValue(string attribute) { return _xAttributes[attribute] as string; }
		/// <summary>Names and values joined as "name:value;" pairs, the form written into an element's marker attribute.</summary>
		public string GetXAttributeValue(params string[] namesAndValues)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i + 1 < namesAndValues.Length; i += 2) sb.Append(namesAndValues[i]).Append(':').Append(namesAndValues[i + 1]).Append(';');
			return sb.ToString();
		}

		public virtual void HandleRenderContents(HtmlTextWriter writer, RendererBase renderer)
		{
			if (renderer != null) renderer.RenderContents(writer);
		}

		public virtual void HandleOnInit(HttpContext context) { }

		public virtual IEnumerable<ScriptReference> GetScriptReferences()
		{
			List<ScriptReference> list = new List<ScriptReference>();
			RegisterScripts(list);
			return list;
		}
	}

	/// <summary>Parsed browser name from the request's user agent string.</summary>
	public class UserAgent
	{
		private readonly string _agent;
		public UserAgent(string agent) { _agent = agent ?? string.Empty; }
		public bool IsIE6 { get { return _agent.IndexOf("MSIE 6", StringComparison.Ordinal) >= 0; } }
		public bool IsIE7 { get { return _agent.IndexOf("MSIE 7", StringComparison.Ordinal) >= 0; } }
		public bool IsIE7Compat { get { return IsIE7 && _agent.IndexOf("Trident", StringComparison.Ordinal) >= 0; } }
		public bool IsWebCrawler() { return _agent.IndexOf("bot", StringComparison.OrdinalIgnoreCase) >= 0 || _agent.IndexOf("crawler", StringComparison.OrdinalIgnoreCase) >= 0; }
		public bool IsSafari { get { return _agent.IndexOf("Safari", StringComparison.OrdinalIgnoreCase) >= 0 && _agent.IndexOf("Chrome", StringComparison.OrdinalIgnoreCase) < 0; } }
		public bool IsIE { get { return _agent.IndexOf("MSIE", StringComparison.Ordinal) >= 0 || _agent.IndexOf("Trident", StringComparison.Ordinal) >= 0; } }
		public bool IsFirefox { get { return _agent.IndexOf("Firefox", StringComparison.Ordinal) >= 0; } }
		public bool IsOpera { get { return _agent.IndexOf("Opera", StringComparison.Ordinal) >= 0; } }
	}
}

namespace Infragistics.Web.UI.Framework.AppStyling
{
	/// <summary>A styling role of a control: its name and how it inherits.</summary>
	public partial class RoleInfo
	{
		public RoleInfo(string name, int parentIndex, string baseRole, int flags) { Name = name; ParentIndex = parentIndex; BaseRole = baseRole; Flags = flags; }
		public string Name { get; private set; }
		public int ParentIndex { get; private set; }
		public string BaseRole { get; private set; }
		public int Flags { get; private set; }
	}

	/// <summary>The style set of a control: its name, style sheet, CSS class prefix and roles.</summary>
	public partial class AppStyleInfo
	{
		public AppStyleInfo(string controlName, string cssFile, string cssPrefix, RoleInfo[] roles) { ControlName = controlName; CssFile = cssFile; CssPrefix = cssPrefix; Roles = roles; }
		public string ControlName { get; private set; }
		public string CssFile { get; private set; }
		public string CssPrefix { get; private set; }
		public RoleInfo[] Roles { get; private set; }
	}

	/// <summary>Builds a control's CSS class names from its style roles and resolves its image folder.</summary>
	public partial class StyleBot
	{
		private RunBot _runBot;
		private AppStyleInfo _info;

		internal void Attach(RunBot runBot, AppStyleInfo info) { _runBot = runBot; _info = info; }
		public bool IsDesignMode { get { return _runBot == null || _runBot.DesignMode; } }
		public dynamic StyleInfo { get { return _info; } }

		public string GetStyleClassString(int role) { return GetStyleClassString(role, null); }
		public string GetStyleClassString(int role, string cssClass)
		{
			string s = _info != null && role >= 0 && role < _info.Roles.Length ? _info.CssPrefix + _info.Roles[role].Name : string.Empty;
			if (!string.IsNullOrEmpty(cssClass)) s = s.Length == 0 ? cssClass : s + " " + cssClass;
			return s;
		}

		public string ImageDirectoryResolved()
		{
			string dir = _runBot == null ? null : _runBot.GetValue("ImageDirectory", (string)null);
			if (string.IsNullOrEmpty(dir)) dir = "~/ig_res/Default/images/";
			if (!dir.EndsWith("/")) dir += "/";
			return ResolveImageUrl(dir);
		}

		public string ResolveImageUrl(string url, bool useImageDirectory) { return useImageDirectory && !string.IsNullOrEmpty(url) && url.IndexOf('/') < 0 ? ResolveImageUrl(ImageDirectoryResolved() + url) : ResolveImageUrl(url ?? string.Empty); }
		public string ResolveImageUrl(string url, string defaultName)
		{
			return ResolveImageUrl(string.IsNullOrEmpty(url) ? ImageDirectoryResolved() + defaultName : url);
		}

		public string ResolveImageUrl(string url)
		{
			Control c = _runBot == null ? null : _runBot.Control;
			return c != null && c.Page != null && url.StartsWith("~") ? c.ResolveClientUrl(url) : (url.StartsWith("~") ? url.Substring(1) : url);
		}

		public virtual void HandleOnInit(Control control) { }
		public virtual void HandlePreRender() { }
	}
}

namespace Infragistics.Web.UI.Framework
{
	/// <summary>Reads and writes an object's property by id.</summary>
	public static class IFrameworkHelper
	{
		private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, Hashtable> values = new System.Runtime.CompilerServices.ConditionalWeakTable<object, Hashtable>();

		public static T getProperty<T>(object owner, object id)
		{
			ObjectBase o = owner as ObjectBase;
			return o != null ? o.GetValue(id, default(T)) : ObjectBase.ConvertValue(values.GetOrCreateValue(owner)[ObjectBase.StateKey(id)], default(T));
		}
		public static void setProperty(object owner, object id, object value)
		{
			ObjectBase o = owner as ObjectBase;
			if (o != null) o.SetValue(id, value); else values.GetOrCreateValue(owner)[ObjectBase.StateKey(id)] = value;
		}
	}
}

namespace Infragistics.Web.UI.NavigationControls
{
	/// <summary>Calls the newer menu pieces make on this version's menu renderer.</summary>
	internal static class DataMenuRendererCalls
	{
		/// <summary>Renders a group of items: this version's renderer does that in Renderitems.</summary>
		public static void RenderContainer(this DataMenuRenderer renderer, DataMenuItemCollection items, HtmlTextWriter writer) { renderer.Renderitems(items, writer); }
	}
}

namespace Infragistics.Web.UI.Framework
{
	/// <summary>Which build of the client scripts is referenced: the readable one or the compacted one.</summary>
	internal static class FrameworkAssemblyRef
	{
		internal const bool IsDebug = false;
	}

	/// <summary>Application-wide settings of the controls, read once per request.</summary>
	public static class AppSettings
	{
		[ThreadStatic] private static bool _allowStateChanges;
		public static bool AllowStateChanges { get { return _allowStateChanges; } set { _allowStateChanges = value; } }
		public static void Initialize() { }
		/// <summary>True during a partial-page (asynchronous) postback.</summary>
		public static bool IsAjaxPostBack
		{
			get
			{
				HttpContext c = HttpContext.Current;
				Page p = c == null ? null : c.Handler as Page;
				ScriptManager sm = p == null ? null : ScriptManager.GetCurrent(p);
				return sm != null && sm.IsInAsyncPostBack;
			}
		}
		public static bool IsPageScriptCombiningEnabled(Page page) { return false; }
		public static dynamic AppStylingManager { get { return null; } }
	}
}

namespace Infragistics.Web.UI.Framework.AppStyling
{
	public static class StyleInfoCatalog
	{
		/// <summary>Stands in a selector for the style set name until the style set is known.</summary>
		public const string SelectorStyleSetNamePlaceHolder = "{StyleSetName}";
	}
}
