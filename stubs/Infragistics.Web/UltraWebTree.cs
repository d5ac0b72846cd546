// Stand-in for the classic UltraWebTree of Infragistics.WebUI.UltraWebNavigator (beside its Level/Levels): a
// tree that renders its nodes as nested lists, keeps them across post-backs in view state, and posts back a node's
// check box (NodeChecked), a click on a node (NodeSelectionChanged) and the nodes as the page's scripts edit them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebNavigator
{
	public partial class Leaf
	{
		public object Tag { get; set; }
		public bool Checked { get; set; }
	}

	/// <summary>One node of the tree; its check box follows the tree's CheckBoxes unless CheckBox says True or False.</summary>
	public class Node : Leaf
	{
		private bool _expanded;

		public Node()
		{
			CheckBox = CheckBoxes.NotSet;
			Nodes = new Nodes(this);
			Styles = new Style();
		}

		public string Text { get; set; }
		public string ImageUrl { get; set; }
		public string ToolTip { get; set; }
		public CheckBoxes CheckBox { get; set; }
		public Style Styles { get; private set; }
		public Nodes Nodes { get; private set; }
		public Node Parent { get { return Collection == null ? null : Collection.Owner; } }
		internal Nodes Collection { get; set; }

		public bool Expanded { get { return _expanded; } set { _expanded = value; } }

		public void Expand(bool expandChildren)
		{
			_expanded = true;
			if (expandChildren)
				foreach (Node child in Nodes)
					child.Expand(true);
		}

		/// <summary>Whether this is the selected node of its tree.</summary>
		public bool Selected
		{
			get { UltraWebTree tree = Tree; return tree != null && tree.SelectedNode == this; }
			set
			{
				UltraWebTree tree = Tree;
				if (tree != null && (value || tree.SelectedNode == this))
					tree.SelectedNode = value ? this : null;
			}
		}

		internal UltraWebTree Tree { get { return Collection == null ? null : Collection.Tree; } }

		internal int Level { get { return Parent == null ? 0 : Parent.Level + 1; } }
	}

	public class Nodes : IEnumerable
	{
		private readonly List<Node> _items = new List<Node>();
		private readonly Node _owner;
		private UltraWebTree _tree;

		public Nodes() { }
		internal Nodes(Node owner) { _owner = owner; }
		internal Nodes(UltraWebTree tree) { _tree = tree; }

		internal Node Owner { get { return _owner; } }
		internal UltraWebTree Tree { get { return _owner != null ? _owner.Tree : _tree; } set { _tree = value; } }

		public int Count { get { return _items.Count; } }
		public Node this[int index] { get { return _items[index]; } }

		public Node Add(Node node)
		{
			node.Collection = this;
			_items.Add(node);
			return node;
		}

		public Node Add(string text)
		{
			Node node = new Node();
			node.Text = text;
			return Add(node);
		}

		public void AddRange(Nodes nodes)
		{
			foreach (Node node in new List<Node>(nodes._items))
				Add(node);
		}

		public void Clear() { _items.Clear(); }

		internal int IndexOf(Node node) { return _items.IndexOf(node); }

		public IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
	}

	public class WebTreeNodeEventArgs : EventArgs
	{
		public WebTreeNodeEventArgs(Node node) { Node = node; }
		public Node Node { get; private set; }
	}

	public class WebTreeNodeCheckedEventArgs : WebTreeNodeEventArgs
	{
		public WebTreeNodeCheckedEventArgs(Node node) : base(node) { }
	}

	public delegate void NodeSelectionChangedEventHandler(object sender, WebTreeNodeEventArgs e);
	public delegate void NodeCheckedEventHandler(object sender, WebTreeNodeCheckedEventArgs e);

	/// <summary>
	/// Each node is an item of a nested list: a [+]/[-] link that folds it, its check box (named after the tree and
	/// the node's path of indexes, e.g. uwtFileTree$c0_2), and its text as a link that selects it. A hidden field
	/// named after the tree holds the nodes as [level, tag, text] rows in JSON, with the selected row as
	/// data-selected; the client finds it under the tree's ClientID without underscores, as the library's scripts
	/// find the tree. Rows posted back that differ from the nodes become the tree's nodes.
	/// </summary>
	public class UltraWebTree : WebControl, IPostBackDataHandler, IPostBackEventHandler
	{
		private Nodes _nodes;
		private Levels _levels;
		private Node _selected;
		private readonly List<Node> _checkChanged = new List<Node>();

		public UltraWebTree() : base(HtmlTextWriterTag.Div) { }

		public event NodeSelectionChangedEventHandler NodeSelectionChanged;
		public event NodeCheckedEventHandler NodeChecked;

		public Nodes Nodes { get { return _nodes ?? (_nodes = new Nodes(this)); } }
		public Levels Levels { get { return _levels ?? (_levels = new Levels()); } }
		public Node SelectedNode { get { return _selected; } set { _selected = value; } }

		/// <summary>Whether nodes whose CheckBox is NotSet show a check box.</summary>
		public bool CheckBoxes { get { object o = ViewState["CheckBoxes"]; return o != null && (bool)o; } set { ViewState["CheckBoxes"] = value; } }
		public string DefaultImage { get { return (string)ViewState["DefaultImage"] ?? string.Empty; } set { ViewState["DefaultImage"] = value; } }

		/// <summary>The levels shown unfolded: setting it unfolds the nodes above that level.</summary>
		public int InitialExpandDepth
		{
			get { object o = ViewState["InitialExpandDepth"]; return o == null ? 0 : (int)o; }
			set
			{
				ViewState["InitialExpandDepth"] = value;
				foreach (Node node in AllNodes())
					if (node.Level < value) node.Expanded = true;
			}
		}

		public void ClearAll()
		{
			Nodes.Clear();
			_selected = null;
		}

		public void CollapseAll() { foreach (Node node in AllNodes()) node.Expanded = false; }
		public void ExpandAll() { foreach (Node node in AllNodes()) node.Expanded = true; }

		/// <summary>The first node whose Tag reads as the given text.</summary>
		public Node Find(string tag)
		{
			foreach (Node node in AllNodes())
				if (node.Tag != null && node.Tag.ToString() == tag) return node;
			return null;
		}

		private IEnumerable<Node> AllNodes() { return Walk(Nodes); }

		private static IEnumerable<Node> Walk(Nodes nodes)
		{
			foreach (Node node in nodes)
			{
				yield return node;
				foreach (Node child in Walk(node.Nodes)) yield return child;
			}
		}

		private static string PathOf(Node node)
		{
			string index = node.Collection == null ? "0" : node.Collection.IndexOf(node).ToString();
			return node.Parent == null ? index : PathOf(node.Parent) + "_" + index;
		}

		private Node NodeAt(string path)
		{
			Node node = null;
			Nodes nodes = Nodes;
			foreach (string part in path.Split('_'))
			{
				int i;
				if (!int.TryParse(part, out i) || i < 0 || i >= nodes.Count) return null;
				node = nodes[i];
				nodes = node.Nodes;
			}
			return node;
		}

		private bool ShowsCheckBox(Node node)
		{
			return node.CheckBox == Infragistics.WebUI.UltraWebNavigator.CheckBoxes.True || (node.CheckBox == Infragistics.WebUI.UltraWebNavigator.CheckBoxes.NotSet && CheckBoxes);
		}

		private List<object[]> Rows()
		{
			List<object[]> rows = new List<object[]>();
			foreach (Node node in AllNodes())
				rows.Add(new object[] { node.Level, node.Tag is string || (node.Tag != null && node.Tag.GetType().IsPrimitive) ? node.Tag.ToString() : string.Empty, node.Text ?? string.Empty });
			return rows;
		}

		protected override object SaveViewState()
		{
			return new object[] { base.SaveViewState(), _nodes, _levels, _selected };
		}

		protected override void LoadViewState(object savedState)
		{
			object[] state = (object[])savedState;
			base.LoadViewState(state[0]);
			_nodes = (Nodes)state[1];
			if (_nodes != null) _nodes.Tree = this;
			_levels = (Levels)state[2];
			_selected = (Node)state[3];
		}

		bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			ApplyClientRows(postCollection[postDataKey]);
			foreach (Node node in AllNodes())
			{
				if (!ShowsCheckBox(node)) continue;
				bool posted = postCollection[UniqueID + "$c" + PathOf(node)] != null;
				if (posted == node.Checked) continue;
				node.Checked = posted;
				_checkChanged.Add(node);
			}
			return _checkChanged.Count > 0;
		}

		/// <summary>Rows the page's scripts changed replace the nodes (tags as the text the rows hold).</summary>
		private void ApplyClientRows(string posted)
		{
			if (string.IsNullOrEmpty(posted)) return;
			ArrayList rows = new JavaScriptSerializer().Deserialize<ArrayList>(posted);
			List<object[]> current = Rows();
			bool same = rows.Count == current.Count;
			for (int i = 0; same && i < rows.Count; i++)
			{
				ArrayList row = (ArrayList)rows[i];
				same = Convert.ToInt32(row[0]) == (int)current[i][0] && Convert.ToString(row[1]) == (string)current[i][1] && Convert.ToString(row[2]) == (string)current[i][2];
			}
			if (same) return;
			Nodes.Clear();
			_selected = null;
			List<Node> chain = new List<Node>();
			foreach (ArrayList row in rows)
			{
				int level = Math.Min(Convert.ToInt32(row[0]), chain.Count);
				Node node = new Node();
				node.Tag = Convert.ToString(row[1]).Length == 0 ? null : Convert.ToString(row[1]);
				node.Text = Convert.ToString(row[2]);
				node.Expanded = true;
				(level == 0 ? Nodes : chain[level - 1].Nodes).Add(node);
				chain.RemoveRange(level, chain.Count - level);
				chain.Add(node);
			}
		}

		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
			foreach (Node node in _checkChanged)
				if (NodeChecked != null) NodeChecked(this, new WebTreeNodeCheckedEventArgs(node));
		}

		/// <summary>"s" + path selects a node, "e" + path folds or unfolds it.</summary>
		void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
		{
			if (string.IsNullOrEmpty(eventArgument)) return;
			Node node = NodeAt(eventArgument.Substring(1));
			if (node == null) return;
			if (eventArgument[0] == 'e')
				node.Expanded = !node.Expanded;
			else if (eventArgument[0] == 's' && node != _selected)
			{
				_selected = node;
				if (NodeSelectionChanged != null) NodeSelectionChanged(this, new WebTreeNodeEventArgs(node));
			}
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			int selectedRow = -1, row = 0;
			foreach (Node node in AllNodes())
			{
				if (node == _selected) selectedRow = row;
				row++;
			}
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
			writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
			writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID.Replace("_", string.Empty));
			writer.AddAttribute(HtmlTextWriterAttribute.Value, new JavaScriptSerializer().Serialize(Rows()));
			writer.AddAttribute("data-selected", selectedRow.ToString());
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();
			RenderNodes(writer, Nodes, true);
		}

		private void RenderNodes(HtmlTextWriter writer, Nodes nodes, bool shown)
		{
			if (nodes.Count == 0) return;
			if (!shown) writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
			writer.RenderBeginTag(HtmlTextWriterTag.Ul);
			foreach (Node node in nodes)
			{
				string path = PathOf(node);
				writer.RenderBeginTag(HtmlTextWriterTag.Li);
				if (node.Nodes.Count > 0)
				{
					// Every fold or unfold posts the page back here, while the library's tree
					// folds and unfolds nodes in the browser without a post-back.
					writer.AddAttribute(HtmlTextWriterAttribute.Href, Page.ClientScript.GetPostBackClientHyperlink(this, "e" + path));
					writer.RenderBeginTag(HtmlTextWriterTag.A);
					writer.Write(node.Expanded ? "[-]" : "[+]");
					writer.RenderEndTag();
				}
				if (ShowsCheckBox(node))
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Type, "checkbox");
					writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID + "$c" + path);
					writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_c" + path);
					if (node.Checked) writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
					writer.RenderBeginTag(HtmlTextWriterTag.Input);
					writer.RenderEndTag();
				}
				writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_n" + path);
				writer.AddAttribute(HtmlTextWriterAttribute.Href, Page.ClientScript.GetPostBackClientHyperlink(this, "s" + path));
				if (!string.IsNullOrEmpty(node.ToolTip)) writer.AddAttribute(HtmlTextWriterAttribute.Title, node.ToolTip);
				if (node == _selected) writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, "#c0d8f0");
				node.Styles.AddAttributesToRender(writer, this);
				writer.RenderBeginTag(HtmlTextWriterTag.A);
				string image = !string.IsNullOrEmpty(node.ImageUrl) ? node.ImageUrl : (_levels != null && _levels.item(node.Level) != null ? _levels.item(node.Level).LevelImage : null);
				if (string.IsNullOrEmpty(image)) image = DefaultImage;
				if (!string.IsNullOrEmpty(image))
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveClientUrl(image));
					writer.AddAttribute(HtmlTextWriterAttribute.Alt, string.Empty);
					writer.RenderBeginTag(HtmlTextWriterTag.Img);
					writer.RenderEndTag();
				}
				writer.Write(HttpUtility.HtmlEncode(node.Text));
				writer.RenderEndTag();
				RenderNodes(writer, node.Nodes, node.Expanded);
				writer.RenderEndTag();
			}
			writer.RenderEndTag();
		}
	}
}
