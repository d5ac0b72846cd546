/// <summary>
/// A tab user control that switches a MultiView to a chosen View. On load it adds the tab
/// stylesheet link to the page header if no such link is there yet. Before rendering, it marks
/// itself active when its target View is the MultiView's current view. Clicking its link button
/// makes that View active. The target View is found by ID through a recursive search of the whole
/// page control tree, and its direct parent is treated as the MultiView.
/// </summary>
public class Addons_DeviceManager_tabcontrol : System.Web.UI.UserControl
{
    protected System.Web.UI.HtmlControls.HtmlGenericControl TabText;
    protected System.Web.UI.WebControls.LinkButton LinkButton1;
    
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    
    public string Text
    {
        get
        {
            return TabText.InnerText;
        }
        set
        {
            TabText.InnerText = value;
        }
    }
    
    private bool _UsesRightEnder = true;

	private string _RightEndCssClass = "re";
	
    private string _CssClass = "text";

	private string _ActiveCssClass = "text_on";

	private string _ActiveRightEnderCssClass = "re_on";

	private bool _Active = false;

	private string _Group = null;

	public bool UsesRightEnder 
	{ 
		get
		{
			return _UsesRightEnder;
		}

		set
		{
			_UsesRightEnder = value;
		}
	}

	public string RightEndCssClass 
	{ 
		get
		{
			return _RightEndCssClass;
		}

		set
		{
			_RightEndCssClass = value;
		}
	}

	public string CssClass
    { 
        get
        {
            return _CssClass;
        }

		set 
		{
			_CssClass = value;
		}
    }

	public string ActiveCssClass
    { 
        get
        {
            return _ActiveCssClass;
        }

		set 
		{
			_ActiveCssClass = value;
		}
    }

	public string ActiveRightEnderCssClass
    { 
        get
        {
            return _ActiveRightEnderCssClass;
        }

		set 
		{
			_ActiveRightEnderCssClass = value;
		}
    }

	public bool Active
	{
		get
		{
			return _Active;
		}

		set
		{
			_Active = value;
		}	
	}

	public string Group
	{
		get
		{
			return _Group;
		}

		set
		{
			_Group = value;
		}

	}
	
	
	
	/// <summary>
	/// Each read walks the page tree again and yields null when no control has the ID or the match
	/// is not a View.
	/// </summary>
	private System.Web.UI.WebControls.View MyView
    {
		get
		{
			return FindControlRecursive(this.Page, ViewToActivate) as System.Web.UI.WebControls.View;
		}
	}
    
    public string ViewToActivate { get; set; }	
	
	private System.Web.UI.WebControls.MultiView MultiviewtoWork
    {
		get
		{
			if (MyView != null)
			{
				// The View's direct parent must be a MultiView, or this cast throws
				// InvalidCastException.
				return (System.Web.UI.WebControls.MultiView)MyView.Parent;
			}
			else
			{
				return null;
			}
		}
	}

	/// <summary>
	/// Only an HtmlLink whose Href string is exactly the unresolved ktab path counts, so several
	/// tabs on one page end up adding a single stylesheet link.
	/// </summary>
	private bool EssentialsLoaded
	{
		get
		{
			if (Page.Header == null)
			{
				return false;
			}

			foreach (System.Web.UI.Control head_item in Page.Header.Controls) 
			{ 
				if (head_item.GetType() == typeof(System.Web.UI.HtmlControls.HtmlLink))
				{
					System.Web.UI.HtmlControls.HtmlLink essentials_link = (System.Web.UI.HtmlControls.HtmlLink)head_item;

					if (essentials_link.Href == "~/includes/ktab/ktab.css")
					{
						return true;
					}
				}
					 
			}

			return false;
		}
	}
	
	protected void Page_Load(object sender, System.EventArgs e)
    {
		if (!EssentialsLoaded )
		{
			// Without a server-side head there is nowhere to add the link, so the stylesheet is
			// skipped.
			if (Page.Header == null)
			{
				return;
			}
			System.Web.UI.HtmlControls.HtmlLink link = new System.Web.UI.HtmlControls.HtmlLink();
			link.Attributes["type"] = "text/css";
			link.Attributes["rel"] = "stylesheet";
			link.Href = "~/includes/ktab/ktab.css";
			Page.Header.Controls.Add(link);
		}
	}

	protected void Page_PreRender(object sender, System.EventArgs e)
    {
		resolveActive();
	}

	protected void resolveActive()
	{
		// Active is recomputed from the MultiView here, so any value set through the Active
		// property is replaced at PreRender.
		Active = (MultiviewtoWork != null && MultiviewtoWork.GetActiveView() == MyView) ;

		
		if (Active)
		{
			// The rendered class is fixed to "active" or empty, and comes only from the outcome
			// above.
			LinkButton1.CssClass = "active";
			
		}
		else
		{
			LinkButton1.CssClass = "";
			
		}

	}
	
	protected void LinkButton1_Click(object sender, System.EventArgs e)
    {

		// resolveActive runs before the view switch below, so it still sees the old active view.
		// PreRender calls it again after the switch, and that call sets the final class.
		Active = true;
		resolveActive();

		// A ViewToActivate that is unset or matches no View leaves the click with no effect on the
		// MultiView.
		if (MyView != null)
		{
			MultiviewtoWork.SetActiveView(MyView);
		}

    }

	/// <summary>
	/// The search is depth-first and checks the root before its children. When an ID repeats across
	/// naming containers, the first match in tree order wins.
	/// </summary>
	private System.Web.UI.Control FindControlRecursive(System.Web.UI.Control root, string id) 
	{
		if (root.ID == id) 
		{
			return root;
		}

		foreach (System.Web.UI.Control control in root.Controls) 
		{	
			System.Web.UI.Control foundControl = FindControlRecursive(control, id);

			if (foundControl != null) 
			{
				return foundControl;
			}
		}

		return null;
	}
}
