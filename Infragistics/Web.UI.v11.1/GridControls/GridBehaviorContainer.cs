using System;
using System.Web.UI;
using System.Collections;
using Infragistics.Web.UI.Framework;
namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// A grid behavior that holds a collection of child behaviors.
	/// </summary>
	[ChildObjectsProperty("Behaviors")]
	public abstract class GridBehaviorContainer : GridBehavior, IGridBehaviorContainer
	{
		#region GridBehaviorContainer variables
		GridBehaviorCollection _behaviors;
		#endregion //GridBehaviorContainer variables

		#region GridBehaviorContainer functions
		/// <summary>
		/// Creates the collection of child behaviors.
		/// </summary>
		protected abstract GridBehaviorCollection CreateBehaviors();

		/// <summary>
		/// Overridden and calls OnLoad on each enabled child behavior.
		/// </summary>
		protected override void OnLoad()
		{
			IGridBehaviorContainer _this = (IGridBehaviorContainer)this;
			_this.Behaviors.ControlMain = this.Grid;
			_this.Behaviors.LoadBehaviors();
		}

		/// <summary>
		/// Overridden and calls OnUnload on each enabled child behavior.
		/// </summary>		
		protected override void OnUnload()
		{
			IGridBehaviorContainer _this = (IGridBehaviorContainer)this;
			for (int i = 0; i < _this.Behaviors.Count; i++)
			{
				if (_this.Behaviors[i].Enabled)
				{
					IColumnSettings columnSettingsBehavior = _this.Behaviors[i] as IColumnSettings;
					if (columnSettingsBehavior != null)
					{
						columnSettingsBehavior.ColumnSettings.DetachEventHandlers();
					}

					((IGridBehavior)_this.Behaviors[i]).OnUnload();
				}
			}
		}

		/// <summary>
		/// Instructs the children of this behavior to do a Partial Clear.
		/// </summary>
		protected override void OnPartialClear()
		{
			IGridBehaviorContainer _this = (IGridBehaviorContainer)this;
			_this.Behaviors.PartiallyClearBehaviors();
		}

		/// <summary>
		/// Copies all properties and child behaviors of this object to the given <paramref name="obj"/>.
		/// </summary>
		/// <param name="obj">The object to copy the properties to.</param>
		/// <param name="deep">Whether the child behaviors are copied deeply.</param>
		public override void CopyTo(ObjectBase obj, bool deep)
		{
			// A missing child of the same type is created on the target before copying, so the
			// target ends up with at least the source's behavior types.
			base.CopyTo(obj, deep);

			IGridBehaviorContainer _to = obj as IGridBehaviorContainer;
			foreach (GridBehavior behavior1 in ((IGridBehaviorContainer)this).Behaviors)
			{
				if (_to.Behaviors.GetBehaviorByType(behavior1.GetType()) == null)
				{
					_to.Behaviors.Add(Activator.CreateInstance(behavior1.GetType()) as GridBehavior);
				}
				GridBehavior behavior2 = _to.Behaviors.GetBehaviorByType(behavior1.GetType());
				
				behavior1.CopyTo(behavior2, deep);
			}
		}

		/// <summary>
		/// Get Behaviors by calling the CreateBehaviors, which is a pure vitual method and EnsuresReferences.
		/// </summary>
		protected virtual GridBehaviorCollection GetBehaviors()
		{
			if (_behaviors == null)
			{
				_behaviors = CreateBehaviors();
				_behaviors.Owner = this;
			}

			EnsureReferences();

			return _behaviors;
		}

		/// <summary>
		/// If the _behaviors variable has no referencest ControlMain, sets the Control to this.Grid. 
		/// </summary>
		protected virtual void EnsureReferences()
		{
			if (_behaviors != null)
			{
				if (_behaviors.ControlMain == null)
				{
					_behaviors.ControlMain = this.Grid;
				}
			}
		}

		/// <summary>
		/// Returns the child behaviors.
		/// </summary>
		GridBehaviorCollection IGridBehaviorContainer.Behaviors
		{
			get
			{				
				return this.GetBehaviors();
			}
		}

		/// <summary>
		/// Overridden and saves the ViewState of any children.
		/// </summary>
		protected override object SaveViewState()
		{
			IGridBehaviorContainer _this = (IGridBehaviorContainer)this;
			return new ArrayList
				{
					base.SaveViewState(),
					_this.Behaviors == null ? null : ((IStateManager)_this.Behaviors).SaveViewState()
				};
		}

		/// <summary>
		/// Overridden and loads the ViewState of the children.
		/// </summary>
		protected override void LoadViewState(object savedState)
		{
			IGridBehaviorContainer _this = (IGridBehaviorContainer)this;
			ArrayList s = savedState as ArrayList;
			if (s != null && s.Count == 2)
			{
				base.LoadViewState(s[0]);
				if (s[1] != null)
				{
					((IStateManager)_this.Behaviors).LoadViewState(s[1]);
				}
			}
		}

		/// <summary>
		/// Overridden and tracks the viewstate of the children, if there are any.
		/// </summary>
		protected override void TrackViewState()
		{
			base.TrackViewState();
			IGridBehaviorContainer _this = (IGridBehaviorContainer)this;
			if (_this.Behaviors != null)
			{
				((IStateManager)_this.Behaviors).TrackViewState();
			}
		}

		/// <summary>
		/// Overridden and saves and client-side objects to the default state of the given <paramref name="propertyObjectList"/>.
		/// </summary>
		protected override void SaveClientObjects(ArrayList propertyObjectList)
		{
			base.SaveClientObjects(propertyObjectList);
			IGridBehaviorContainer _this = (IGridBehaviorContainer)this;
			if (_this.Behaviors == null)
			{
				return;
			}
			for (int i = 0; i < _this.Behaviors.Count; i++)
			{
				if (_this.Behaviors[i].Enabled)
				{
					propertyObjectList.Add(_this.Behaviors[i]);
				}
			}
		}

		/// <summary>
		/// Child entries come after the base's; the return value counts the slots used so callers
		/// can offset. This assumes the base's entries start at index 0 of objects.
		/// </summary>
		protected override int LoadClientObjects(object[] objects)
		{
			int baseRet = base.LoadClientObjects(objects);

			IGridBehaviorContainer _this = (IGridBehaviorContainer)this;
			int i = 0;
			if (_this.Behaviors != null)
			{
				for (int j = 0; j < _this.Behaviors.Count; j++)
				{
					if (_this.Behaviors[j].Enabled)
					{
						((IClientState)_this.Behaviors[j]).LoadClientState(objects[baseRet + i] as object[]);
						i++;
					}
				}
			}
			return baseRet + i;
		}

		protected override void LoadClientObjectsTransactionList()
		{
			IGridBehaviorContainer _this = (IGridBehaviorContainer)this;
			if (_this.Behaviors == null)
			{
				return;
			}
			for (int i = 0; i < _this.Behaviors.Count; i++)
			{
				if (_this.Behaviors[i].Enabled)
				{
					((IClientState)_this.Behaviors[i]).LoadTransationList(false);
				}
			}
		}
		#endregion //GridBehaviorContainer Functions

	}
}
