/*
 * Specializes the binding manager for hierarchical controls. It chooses data bots that treat
 * DataSets and plain enumerables as trees, and it makes sure at least one NavItemBinding exists
 * before binding starts. The base DataBind calls PopulateDataBindings and then runs the bot
 * returned by CreateDataBindingBot, so both overrides here take part in every bind.
 * GetDefaultBinding returns a freshly built binding when the collection has no catch-all entry.
 */
using System.Web.UI.WebControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.Framework.Data;
namespace Infragistics.Web.UI.Framework.Data
{
    public abstract class HierarchicalBindingManager : DataBindingManager
    {
        public HierarchicalBindingManager( WebControl control ) : base( control )
        {
            
        }

        

        /// <summary>
        /// Every binding this class creates comes from this factory; override it to supply a
        /// NavItemBinding subclass.
        /// </summary>
        protected virtual NavItemBinding CreateNavItemBinding()
        {
            return new NavItemBinding();
        }

        protected override void PopulateDataBindings()
        {
            // A binding is added only when the collection is empty, so bindings the page declares
            // are never replaced. INavigateUIData sources get Title, Description and Url mapped to
            // text, tooltip and link fields; any other source gets a binding with no fields set
            // here. DataBindings must return a collection in the concrete class, because the base
            // getter returns null.
            if ( DataSourceType == DataSourceType.INavigateUIData )
            {
                if ( DataBindings.Count == 0 )
                {
                    NavItemBinding binding = CreateNavItemBinding( );
                    binding.TextField = @"Title";
                    binding.ToolTipField = @"Description";
                    binding.NavigateUrlFields = @"Url";

                    DataBindings.Add( binding );
                }
            }
            else
            {
                if ( DataBindings.Count == 0 )
                {
                    DataBindings.Add( CreateNavItemBinding( ) );
                }
            }

            
        }

        /// <summary>
        /// Creates the databot appropriate to the given datasource object.
        /// </summary>
        /// <param name="control"></param>
        /// <param name="dataSource"></param>
        /// <param name="type"></param>
        /// <returns>A DataBot object</returns>
        protected override DataBot CreateDataBindingBot( WebControl control, object dataSource, DataSourceType type )
        {
            // DataSet and IEnumerable are handled here rather than by the base bots, so they bind
            // hierarchically. DataSourceObject and IListSource still fall through to the base, and
            // unlisted types still end in null there.
            switch ( type )
            {
                case DataSourceType.IHierarchicalEnumerable:
                case DataSourceType.IHierarchicalDataSource:
                case DataSourceType.INavigateUIData:
                    return new HierarchicalDataBot( control, dataSource, this );

                case DataSourceType.DataSet:
                    return new DataSetDataBot( control, dataSource, this );

                case DataSourceType.IEnumerable:
                    return new EnumHierarchicalDataBot( control, dataSource, this );

                default:
                    return base.CreateDataBindingBot( control, dataSource, type );
            } 
            
        }


        public override DataBinding GetDefaultBinding()
        {
            // A binding with Depth -1 and an empty DataMember matches any level and member, so the
            // first such entry counts as the default.
            foreach ( DataBinding binding in DataBindings )
            {
                if ( binding.Depth == -1 && binding.DataMember.Length == 0 )
                {
                    return binding;
                }
            }

            // When no catch-all binding exists, one is built and returned but not added to
            // DataBindings, so each call yields a new object.
            NavItemBinding navItemBinding = CreateNavItemBinding( );

            switch ( DataSourceType )
            {
                case DataSourceType.INavigateUIData:
                    {
                        navItemBinding.TextField = @"Title";
                        navItemBinding.ToolTipField = @"Description";
                        navItemBinding.NavigateUrlFields = @"Url";
                    }
                    break;
                default:
                    {
                        // Non-navigation sources set only TextField; the tooltip and URL fields
                        // stay unset.
                        navItemBinding.TextField = "#Name";
                    }
                    break;
            }
            
            return navItemBinding;
            
        }
    }
}
