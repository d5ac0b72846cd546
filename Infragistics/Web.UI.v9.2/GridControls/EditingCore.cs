/*
 * Server-side core of grid editing. It hosts child editing behaviors and turns client "UpdateRow",
 * "DeleteRow" and "AddRow" actions into update, delete and insert calls on the grid's CRUD data
 * view. Around each call it raises the cancellable RowUpdating, RowsDeleting and RowAdding events,
 * and the matching completion events come back through data view callbacks. OnAction builds value
 * hashtables from the row's data record, or from the grid's bound columns when that record yields
 * nothing, and IsInParameters filters them against the view's parameters. The IDs of the rows
 * being worked on are kept in fields. The callbacks, OnCallbackRender and SaveClientProperties
 * read these fields to report results to the client. Event subscriptions are stored in the grid's
 * own event list, so every handler lookup goes through Grid.GridEvents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Data;
using Infragistics.Web.UI.GridControls;
using System.ComponentModel;
using System.Web.Script.Serialization;
using System.Web.UI.WebControls;
using System.Collections.Specialized;
using System.Drawing.Design;
using Infragistics.Web.UI.Framework.Design; 

namespace Infragistics.Web.UI.GridControls
{
	[
	LocalizedDescription("BHVRD_EditingCore"),
	Infragistics.Web.UI.Framework.LocalizedDisplayName("BHVR_EditingCore")
	]
	public class EditingCore : GridBehaviorContainer, IEditingBehavior, IBehaviorInterface, IInheritableBehavior, IHierarchicalBehavior
	{
		#region Constants

		/// <summary>
		/// Value returned by Name; identifies this behavior to the grid's behavior collection.
		/// </summary>
		internal const string BehaviorName = "EditingCore";
		/// <summary>
		/// Property-store key read and written by EnableInheritance, which defaults to false when
		/// the key was never set.
		/// </summary>
		const string EnableInheritanceID = "EC0";

		const string ENABLE_AJAX_EDITING = "EC0";
		/// <summary>
		/// Property-store key for AutoCRUD, which reads as true when never set.
		/// </summary>
		const string AUTO_CRUD			 = "EC1";

		#endregion // Constants

		#region Private Members

		EditingBehaviorCollection _behaviors;
		/// <summary>
		/// Backing list for ExemptedRows, created on first access.
		/// </summary>
		List<string> _exemptedRowIDPairs;

		#endregion // Private Members

		#region OnLoad

		/// <summary>
		/// Used to assing the cached grid instance in the <see cref="EditingClientEvents"/> instance
		/// </summary>
		protected override void OnLoad()
		{
			// The base load runs first, and then the client events object receives the current
			// grid so its later work uses this grid instance.
			base.OnLoad();

			this.EditingClientEvents.Grid = this.Grid; 
		} 
		#endregion

		#region CreateBehaviors

		/// <summary>
		/// Creates an EditingBehaviorCollection.
		/// </summary>
		/// <returns>EditingBehaviorCollection.</returns>
		protected override GridBehaviorCollection CreateBehaviors()
		{
			// When the behavior is not in an owner collection, the child collection is built with
			// a null main control.
			var behaviors = new EditingBehaviorCollection( this, this.OwnerCollection == null ? null: this.OwnerCollection.ControlMain);
			behaviors.Owner = this;

			// A collection created after view-state tracking has begun must start tracking itself,
			// or changes made to it during this request would not be persisted.
			if ( IsTrackingViewState )
				((IStateManager)behaviors).TrackViewState();

			return behaviors;
		}

		#endregion //CreateBehaviors

		#region Name

		/// <summary>
		/// Returns "EditingCore".
		/// </summary>
		public override string Name
		{
			get
			{
				return BehaviorName;
			}
		}
		#endregion //Name

		#region AutoCRUD 
		[LocalizedCategory("LC_Data")]
		[DefaultValue( true )]
		[LocalizedDescription( "LD_WDG_P_AutoCrud" )]
		[NotifyParentProperty( true )]
		public bool AutoCRUD
		{
			get
			{
				// Falls back to true, so data source operations run unless the page turns them
				// off.
				return this.GetValue( AUTO_CRUD, true );
			}
			set
			{
				this.SetValue( AUTO_CRUD, value );
			}
		}
		#endregion //AutoCRUD

		#region ExemptedRows

		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		protected List<string> ExemptedRows
		{
			get
			{
				// Lazily created, so callers never see null; the list starts empty on each new
				// instance.
				if ( this._exemptedRowIDPairs == null )
					this._exemptedRowIDPairs = new List<string>();
				return this._exemptedRowIDPairs;
			}
		}
		#endregion //ExemptedRows

		#region RegisterScripts
		protected override void RegisterScripts(List<ScriptReference> scriptReferences)
		{
			base.RegisterScripts(scriptReferences);

			// The editing script is registered after the base scripts. The debug or release
			// resource name is chosen by FrameworkAssemblyRef.IsDebug.
			ScriptReference editing = new ScriptReference();
			editing.Assembly = GetType().Assembly.FullName;
			editing.Name = FrameworkAssemblyRef.IsDebug ? "Infragistics.Web.UI.GridControls.WebDataGrid.js.igWebDataGridEditing.js" : "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf.igWebDataGridEditing.js";
			scriptReferences.Add(editing);

			// Binding all other behavior scripts, just in case a custom behavior is loaded
			// and has direct dependencies on this behavior
			foreach(IGridBehavior behavior in this.Behaviors)
			{
				behavior.RegisterScripts(scriptReferences);
			}
		}
		#endregion

		#region EditingCore members

		/// <summary>
		/// Rows whose delete did not happen in this round trip; sent to the client as "der" by
		/// SaveClientProperties.
		/// </summary>
		List<IDPair> _deletionExemptRowIDs;
		/// <summary>
		/// Rows updated during a full postback; sent to the client as "urp". AJAX callbacks do not
		/// add to it.
		/// </summary>
		List<IDPair> _updatedRowIDs;
		/// <summary>
		/// Row of the most recent UpdateRow action. It is read by UpdatingComplete and
		/// OnCallbackRender, and it is cleared when a handler cancels the update.
		/// </summary>
		IDPair _updatedRowID;
		/// <summary>
		/// ID built for the row being inserted, from its data key values and the current row count;
		/// reported by AddingComplete and sent as "rai".
		/// </summary>
		IDPair _addedRowID;
		/// <summary>
		/// Row of the most recent delete inside the DeleteRow loop; DeletingComplete reports it.
		/// </summary>
		IDPair _deletedRowID;

		/// <summary>
		/// Lazily creates the exempt list. SaveClientProperties checks the field rather than this
		/// property, so an untouched list is never created just to be serialized.
		/// </summary>
		private List<IDPair> DeletionExemptRowIDs
		{
			get
			{
				if (_deletionExemptRowIDs == null)
				{
					_deletionExemptRowIDs = new List<IDPair>();
				}
				return _deletionExemptRowIDs;
			}
		}
		private List<IDPair> UpdatedRowIDs
		{
			get
			{
				if (_updatedRowIDs == null)
				{
					_updatedRowIDs = new List<IDPair>();
				}
				return _updatedRowIDs;
			}
		}
		/// <summary>
		/// Set for each row found in a DeleteRow action, whether or not the delete ran; when set,
		/// the flag is sent as "fcde".
		/// </summary>
		bool _shouldFireClientSideDeletedEvent = false;
		private bool ShouldFireClientSideDeletedEvent
		{
			get
			{
				return _shouldFireClientSideDeletedEvent && _shouldFireClientSideDeletedEvent;
			}
		}
		/// <summary>
		/// Set after a successful insert call; when set, it is sent as "wri" together with the
		/// added row ID.
		/// </summary>
		bool _shouldFireClientSideAddedEvent = false;
		private bool ShouldFireClientSideAddedEvent
		{
			get
			{
				return _shouldFireClientSideAddedEvent && _shouldFireClientSideAddedEvent;
			}
		}
		/// <summary>
		/// Set by OnCallbackCreated. While it is true, UpdateRow stops collecting IDs in
		/// UpdatedRowIDs, so it only has effect when the callback is created before the action
		/// runs.
		/// </summary>
		bool _isAjaxPostback;
		#endregion //EditingCore members

		#region PrepareDataForDataSource

		/// <summary>
		/// Allows replacing of values of data source parameters with new ones, e.g. Guid with a String For example.
		/// </summary>
		/// <param name="dataSourceView">
		/// Source data view which will be inspected to get the current datasource
		/// </param>
		/// <param name="parameters">
		/// Parameter collection that belongs to the source data view
		/// </param>
		/// <param name="dataFieldName">
		/// Name of the original parameter whose value will be eventually overriden with the returned value
		/// </param>
		/// <param name="data">
		/// Current value of the parameter
		/// </param>
		/// <returns>
		/// Value which will be eventually asigned to the specified data source parameter
		/// </returns>
		protected virtual object PrepareDataForDataSource(DataSourceObjectView dataSourceView, System.Web.UI.WebControls.ParameterCollection parameters, string dataFieldName, object data)
		{
			// The conversion applies only when the view's adapter source is an AccessDataSource
			// and a parameter name is given. For example, a Guid value for a listed parameter is
			// returned as its string form. Any other value, and any other source, passes through
			// unchanged.
			if (dataSourceView != null && dataSourceView.DataAdapter != null && parameters != null && !string.IsNullOrEmpty(dataFieldName) && dataSourceView.DataAdapter.Source is AccessDataSource)
			{
				// AccessDataSource is causing a problem when passing Guid objects as parameters, thus we need to 
				// convert it into a string
				Parameter param = parameters[dataFieldName];
				// If a MissingMemberException is thrown, the value is still turned into a string,
				// or null is returned for a null value.
				try
				{
					if (param != null && data != null && data is Guid)
					{
						return data.ToString();
					}
				}
				catch (MissingMemberException)
				{
					// Note: Safeguard only. Thought it shouldn't be naturally thrown at this particular code path
					return data == null ? data : data.ToString();
				}
			}
			return data;
		}
		#endregion //PrepareDataForDataSource

		#region OnAction
		protected override void OnAction(string actionType, object id, object value, object tag)
		{
			// AutoCRUD is read once, so all three branches use the same setting for the whole
			// action.
			bool isClientAutoCRUD = this.AutoCRUD;

			if (actionType == "UpdateRow")
			{
				// With AutoCRUD on, the data source keys are built from DataKeyFields, so an empty
				// DataKeyFields stops the update with NotSupportedException before any data is
				// touched.
				if ( isClientAutoCRUD && string.IsNullOrEmpty( this.Grid.DataKeyFields ) )
				{
					throw new NotSupportedException( SR.GetString( "WDG_UpdatesNotSupported" ) );
				}

				DataSourceObjectView dataView = this.Grid.GetCrudDataView();

				// The id arrives from the client as a deserialized dictionary. A row that cannot
				// be found in Grid.Rows is skipped silently.
				IDPair cellIDPair = new IDPair((Dictionary<string, object>)id);
				GridRecord row = this.Grid.Rows.FromIDPair(cellIDPair);

				if (row != null)
				{
					_updatedRowID = cellIDPair;

					if ( !_isAjaxPostback )
						this.UpdatedRowIDs.Add( cellIDPair );

					// Changes are expected as an array of dictionaries with "colIdPair" and
					// "value" entries. Any other payload leaves the row without a data source
					// call.
					object[] changes = value as object[];

					if (changes != null)
					{
						Hashtable updatedValues = new Hashtable( this.Grid.Fields.Count );
						ParameterCollection dataParameters = dataView.UpdateParameters;
						// Current values come first from the row's data record, limited to update
						// parameter names when AutoCRUD is on.
						FillValuesOffDataItem(dataView, dataParameters, row, ref updatedValues);

						if (updatedValues.Count == 0)
						{
							///when DataSource is set before DataBind, there are no DataItems yet, so get grid fields instead
							FillValuesOffColumns(dataView, dataParameters, row, ref updatedValues);
						}

						// Shallow copy taken before any change is applied, so oldValues keeps the
						// pre-edit values while updatedValues receives the edits.
						Hashtable oldValues = updatedValues.Clone() as Hashtable;

						for (int i = 0; i < changes.Length; i++)
						{
							Dictionary<string, object> change = changes[i] as Dictionary<string, object>;

							if (change != null)
							{
								//Get the id of the column and get it from the grid, rather than the "columnElement" because the
								//columns could be swithed around due to column moving
								IDPair columnIDPair = new IDPair((Dictionary<string, object>)change["colIdPair"]);
								ControlDataField column = Grid.Fields.FromIDPair(columnIDPair);

								// Only bound columns whose data field matches an update parameter
								// are written, either by its plain name or by its old-values
								// formatted name.
								if (column != null && column is BoundDataField && IsInParameters( ((BoundDataField)column).DataFieldName, dataParameters, dataView.DataAdapter.OldValuesParameterFormatString ))
								{
									// An empty string sent for a non-string column becomes null
									// instead of going through type conversion; for example, ""
									// for an int column is stored as null.
									if (column.Type != typeof(string) && change["value"] is string && ((string)change["value"]) == string.Empty)
									{
										change["value"] = null;
									}
									object value2 = change["value"];
									if (value2 is DateTime)
									{
										DateTime dt = (DateTime)value2;
										// DateTime values from the client are converted to local
										// time before they are stored.
										value2 = dt.ToLocalTime();
									}

									// The value is converted to the column's type. If the cast
									// fails, the raw client value is stored so the data source can
									// still receive it.
									try
									{
										updatedValues[((BoundDataField)column).DataFieldName] = DataBot.ChangeType(value2, column.Type);
									}
									catch (InvalidCastException)
									{
										updatedValues[((BoundDataField)column).DataFieldName] = value2;
									}
								}

							}
						}

						// Handlers see both hashtables and may change the new values or set
						// Cancel.
						bool rowUpdatedCancelled = this.OnRowUpdating(row, updatedValues, oldValues);

						// Don't perform an update if CRUD is turned off
						if (!rowUpdatedCancelled && isClientAutoCRUD != false && dataView.CanUpdate)
						{
							// Key names are split on commas, trimmed, and paired by position with
							// row.DataKey. For example, "OrderID, LineNo" with DataKey [10, 2]
							// gives {OrderID: 10, LineNo: 2}.
							string[] dataKeys = this.Grid.DataKeyFields.Split(new char[] { ',' });
							OrderedDictionary keys = new OrderedDictionary(row.DataKey.Length);
							for (int i = 0; i < row.DataKey.Length; i++)
							{
								keys[dataKeys[i].Trim()] = row.DataKey[i];
							}
							dataView.Update(row.DataItem, keys, updatedValues, oldValues, new DataSourceViewOperationCallback(UpdatingComplete));
						}
						else if ( ! isClientAutoCRUD )
						{
							this.Grid.RequireRecordsClear = true;
						}

						// After a cancel, the row is taken out of the updated list and
						// _updatedRowID is cleared, so OnCallbackRender sends no row values for
						// it.
						if (rowUpdatedCancelled)
						{
							this.UpdatedRowIDs.Remove(_updatedRowID);
							_updatedRowID = null;
						}

						// rebind in order to reapply sorting if sorting is performed on an edited column
						ISorting sortingBehavior = this.Grid.Behaviors.GetBehaviorByInterface<ISorting>();
						if ( sortingBehavior != null && sortingBehavior.SortedColumns.Count > 0)
						{
							this.Grid.DataBind();
							this.Grid.RequestFullAsyncRender();
						}
					}
				}
			}

			if (actionType == "DeleteRow")
			{
				// Same key requirement as for updates, because keys for each deleted row are built
				// from DataKeyFields.
				if ( isClientAutoCRUD && string.IsNullOrEmpty( this.Grid.DataKeyFields ) )
				{
					throw new NotSupportedException( SR.GetString( "WDG_UpdatesNotSupported" ) );
				}

				DataSourceObjectView dataView = this.Grid.GetCrudDataView();

				GridRecord dataRow;
				//We may have multiple rowIDs
				foreach (Dictionary<string, object> item in (object[])value)
				{
					IDPair rowIDs = new IDPair(item);
					dataRow = this.Grid.Rows.FromIDPair(rowIDs);
					if (dataRow != null)
					{
						_deletedRowID = dataRow.IDPair;


						Hashtable dataItems = new Hashtable(this.Grid.Fields.Count);
						// Builds keys the same way as for updates, by position from row.DataKey.
						string[] dataKeyFieldsArray = this.Grid.DataKeyFields.Split(new char[] { ',' });
						Hashtable keys = new Hashtable(dataRow.DataKey.Length);
						for (int j = 0; j < dataRow.DataKey.Length; j++)
						{
							keys[dataKeyFieldsArray[j].Trim()] = dataRow.DataKey[j];
						}

						ParameterCollection dataParameters = dataView.DeleteParameters;
						// Values are filled from the data record, or from the columns when the
						// record gives none, and limited to delete parameter names when AutoCRUD
						// is on.
						FillValuesOffDataItem(dataView, dataParameters, dataRow, ref dataItems);

						if (dataItems.Count == 0)
						{
							///when DataSource is set before DataBind, there are no DataItems yet, so get grid fields instead
							FillValuesOffColumns(dataView, dataParameters, dataRow, ref dataItems);
						}

						bool deleted = false;

						// A handler can cancel through RowsDeleting. Otherwise the delete runs
						// when AutoCRUD or EnableDataViewState is on and the view supports
						// deletes.
						if (!this.OnRowDeleting(dataRow))
						{
							if (isClientAutoCRUD || this.Grid.EnableDataViewState )
							{
								if (dataView.CanDelete)
								{
									// Template containers of the row and its cells are removed
									// from the grid's controls before the row goes away.
									this.RemoveTemplates(ref dataRow);

									if ( this.Grid.Behaviors.Selection.Enabled )
										this.Grid.Behaviors.Selection.SelectedRows.Remove( dataRow );

									dataView.Delete(keys, dataItems, new DataSourceViewOperationCallback(DeletingComplete));
									deleted = true;

									// When the data is kept in view state, the row is also removed
									// from the grid's own row collection.
									if ( this.Grid.EnableDataViewState )
										this.Grid.Rows.RemoveAt( dataRow.Index );
								}
							}
						}

						// deletion is not done in this roundtrip before datapresenter kills us with datasource set error
						if (deleted == false)
						{
							this.DeletionExemptRowIDs.Add(_deletedRowID);
						}

						 _shouldFireClientSideDeletedEvent = true;
					}
				}

				// The records are cleared, the grid is rebound and a full render is requested
				// once, after all rows have been handled.
				this.Grid.RequireRecordsClear = true;

				this.Grid.DataBind();
				this.Grid.RequestFullAsyncRender();

				if (this.DeletionExemptRowIDs.Count > 0)
				{
					// The exempt list is reversed in place, so it is sent in the opposite order to
					// the order the rows were processed.
					this.DeletionExemptRowIDs.Reverse();
				}
			}

			if (actionType == "AddRow")
			{
				DataSourceObjectView dataView = this.Grid.GetCrudDataView();

				ParameterCollection dataParameters = dataView.InsertParameters;
				// A fresh record is created so that the text of positional values can be placed in
				// its cells.
				GridRecord row = this.Grid.Records.CreateRecord() as GridRecord;
				Hashtable data = new Hashtable(((object[])value).Length);

				// Each entry is either a dictionary with "Value" and "DataKeyField" entries, or a
				// plain value whose index matches Grid.Fields.
				for (int i = 0; i < ((object[])value).Length; i++)
				{
					if (((object[])value)[i] != null && ((object[])value)[i] is Dictionary<string, object>)
					{
						object insertedValue = ((Dictionary<string, object>)((object[])value)[i])["Value"];
						if (insertedValue is DateTime)
						{
							DateTime dt = (DateTime)insertedValue;
							insertedValue = dt.ToLocalTime();
						}

						string dataKeyField = ((Dictionary<string, object>)((object[])value)[i])["DataKeyField"] as string;
						// The key is turned into a data field name through the matching bound grid
						// field. If no such field exists, the key itself is used as the data field
						// name.
						BoundDataField dataKeyColumn =  this.Grid.Fields.FromKey(dataKeyField) as BoundDataField;
						string dataKeyFieldName = null;
						if (dataKeyColumn != null) // will be null if the data key is not a field in the grid's fields
						{
							dataKeyFieldName = dataKeyColumn.DataFieldName;
						}

						if (string.IsNullOrEmpty(dataKeyFieldName))
						{
							dataKeyFieldName = dataKeyField;
						}

						// The value is stored when the insert parameters are empty or one has this
						// exact name; the old-values format is not checked here.
						if (dataParameters == null || dataParameters.Count == 0 || dataParameters[dataKeyFieldName] != null)
						{
							data[dataKeyFieldName] = insertedValue;
						}
					}
					else if (((object[])value)[i] != null)
					{
						// Plain values are positional, so entry i belongs to Grid.Fields[i].
						ControlDataField col = this.Grid.Fields[i];

						if (((object[])value)[i] != null)
						{
							row.Items[i].Text = ((object[])value)[i].ToString();
							if (col is BoundDataField)
							{
								object v = ((object[])value)[i];
								if (v is DateTime)
								{
									v = ((DateTime)v).ToLocalTime();
								}
								// Bound columns add their value only when it matches an insert
								// parameter, converted to the column type where the cast succeeds.
								if ( this.IsInParameters( ( (BoundDataField)col ).DataFieldName, dataParameters, dataView.DataAdapter.OldValuesParameterFormatString ) )
								{
									try
									{
										data[((BoundDataField)col).DataFieldName] = DataBot.ChangeType(v, col.Type);
									}
									catch (InvalidCastException)
									{
										data[((BoundDataField)col).DataFieldName] = v;
									}
								}
							}

						}
					}
				}

				// We don't have an index yet(that comes from the database) but we do have the primary 
				// key values that we want to store in the layout.  if the primary key is made up of
				// multiple columns, we should automatically fill out the values for those columns.

				object[] dataKeyArray = null;
				// The key array is read from the inserted values by trimmed key name, and a
				// missing key gives null. For example, DataKeyFields "ID" with data {ID: 5} gives
				// [5].
				if (!string.IsNullOrEmpty(this.Grid.DataKeyFields))
				{
					string[] keyList = this.Grid.DataKeyFields.Split(new char[] { ',' });

					dataKeyArray = new object[keyList.Length];
					for (int i = 0; i < keyList.Length; i++)
					{
						dataKeyArray[i] = data[keyList[i].Trim()];
					}
				}
				// RowAdding handlers receive the value hashtable and may edit it or cancel the
				// insert.
				bool rowAddedCancelled = this.OnRowAdding(data);

				if (!rowAddedCancelled)
				{
					//Don't attempt to Add anything, if the CRUD is set to False.
					if ( isClientAutoCRUD && dataView.CanInsert )
					{
						// The new row's ID takes the current row count as its index, because the
						// real position is only known after the data source has inserted it.
						_addedRowID = new IDPair(dataKeyArray, this.Grid.Rows.Count);
						dataView.Insert(data, new DataSourceViewOperationCallback(AddingComplete));
						_shouldFireClientSideAddedEvent = true;

						this.Grid.RequireRecordsClear = true;
						this.Grid.DataBind();
						this.Grid.RequestFullAsyncRender();
					}
				}
			}
		}
		#endregion
		/// <summary>
		/// Returns true when there are no parameters to filter by, or when a parameter exists under
		/// the field name or the old-values formatted name. For example, format "original_{0}" with
		/// "Price" matches "original_Price". An empty format falls back to "{0}", which is just the
		/// name again.
		/// </summary>
		private bool IsInParameters(string fieldName, System.Web.UI.WebControls.ParameterCollection paramCollection, string oldValueFormat)
		{
			if (string.IsNullOrEmpty(oldValueFormat))
				oldValueFormat = "{0}";

			if (paramCollection == null || paramCollection.Count == 0 ||
				paramCollection[fieldName] != null ||
				paramCollection[string.Format(oldValueFormat,fieldName)] != null)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Adds nothing when the row has no data record, which leaves the hashtable empty and makes
		/// callers fall back to FillValuesOffColumns.
		/// </summary>
		private void FillValuesOffDataItem(DataSourceObjectView dataSourceView, ParameterCollection paramCollection, GridRecord row, ref Hashtable values)
		{
			if (row.DataSourceRecord == null)
			{
				return;
			}
			foreach (string key in row.DataSourceRecord.GetFieldNames())
			{
				//  if we're performing client auto-crud, only select fields in the data source params
				if ( !AutoCRUD || paramCollection == null || paramCollection.Count == 0 || paramCollection[key] != null )
				{

					object value2 = row.DataSourceRecord.GetValue(key);

					// DBNull is stored as null; other values go through PrepareDataForDataSource.
					if (value2 is DBNull)
					{
						values[key] = null;
					}
					else
					{
						values[key] = this.PrepareDataForDataSource(dataSourceView, paramCollection, key, value2);
					}
				}
			}
		}

		/// <summary>
		/// Reads from bound grid fields only and keys the result by each field's DataFieldName, not
		/// by the column key.
		/// </summary>
		private void FillValuesOffColumns(DataSourceObjectView dataSourceView, ParameterCollection paramCollection, GridRecord row, ref Hashtable values)
		{
			for (int i = 0; i < Grid.Fields.Count; i++)
			{
				ControlDataField field = Grid.Fields[i];
				if (field is BoundDataField)
				{
					// Only select fields in the data source params, if available
					if ( !AutoCRUD || paramCollection == null || paramCollection.Count == 0 || paramCollection[((BoundDataField)field).DataFieldName] != null )
					{
						object value2 = row.GetValue(field);

						// DBNull becomes null only for non-string fields. For a string field it
						// goes on through preparation and type conversion.
						if (field.Type != typeof(string) && value2 is DBNull)
						{
							values[((BoundDataField)field).DataFieldName] = null;
						}
						else
						{
							object value3 = this.PrepareDataForDataSource(dataSourceView, paramCollection, ((BoundDataField)field).DataFieldName, value2);
							try
							{
								values[((BoundDataField)field).DataFieldName] = DataBot.ChangeType(value3, field.Type);
							}
							catch (InvalidCastException)
							{
								values[((BoundDataField)field).DataFieldName] = value3;
							}
						}
					}
				}
			}
		}

		#region OnCallbackCreated
		protected override void OnCallbackCreated(CallbackObject callbackObject)
		{
			base.OnCallbackCreated(callbackObject);
			// Marks this request as an AJAX callback, which stops UpdateRow from collecting IDs in
			// UpdatedRowIDs.
			this._isAjaxPostback = true;
		}
		#endregion //OnCallbackCreated

		#region OnCallbackRender
		protected override void OnCallbackRender(CallbackObject callbackObject, StringBuilder responseJSONString)
		{
			base.OnCallbackRender(callbackObject, responseJSONString);
			// Row values are sent back only when an update was kept and the row can still be found
			// after any rebind.
			if (_updatedRowID != null)
			{
				GridRecord row = Grid.Rows.FromIDPair(_updatedRowID);
				if (row != null)
				{
					responseJSONString.Append("\"updatedRowIdPair\":");
					responseJSONString.Append(BaseGrid.JavaScriptSerializer.Serialize(_updatedRowID));
					responseJSONString.Append(",\"updatedRowValues\":");
					Dictionary<string, object> values = new Dictionary<string, object>();
					for (int i = 0; i < row.Items.Count; i++)
					{
						GridRecordItem cell = row.Items[i];
						object value = cell.Value;
						// Each column key maps to a pair of the raw value and the column's
						// formatted string for it.
						values[row.Items[i].Column.Key] = new object[] { cell.Value, cell.Column.FormattedString(cell.Value) };
					}
					responseJSONString.Append(BaseGrid.JavaScriptSerializer.Serialize(values));
				}
			}
		}
		#endregion //OnCallbackRender

		#region SaveClientProperties
		protected override void SaveClientProperties()
		{
			base.SaveClientProperties();
			// Checks the fields rather than the lazy properties, so only data actually produced
			// during this request is written.
			if (_updatedRowIDs != null)
			{
				WriteClientOnlyProperty("urp", BaseGrid.JavaScriptSerializer.Serialize(UpdatedRowIDs));
			}
			if (_deletionExemptRowIDs != null)
			{
				WriteClientOnlyProperty("der", BaseGrid.JavaScriptSerializer.Serialize(DeletionExemptRowIDs));
			}
			if (this._shouldFireClientSideDeletedEvent)
			{
				WriteClientOnlyProperty("fcde", BaseGrid.JavaScriptSerializer.Serialize(ShouldFireClientSideDeletedEvent));
			}
			if (this._shouldFireClientSideAddedEvent)
			{
				WriteClientOnlyProperty("wri", BaseGrid.JavaScriptSerializer.Serialize(ShouldFireClientSideAddedEvent));
				WriteClientOnlyProperty("rai", BaseGrid.JavaScriptSerializer.Serialize(_addedRowID));
			}
		}
		#endregion

		#region Data Source Operation Callbacks

		/// <summary>
		/// The callback reports the stored row ID and any exception. It returns the handler's
		/// ExceptionHandled, or false when no handler exists.
		/// </summary>
		private bool UpdatingComplete(int recordsAffected, Exception exception)
		{
			return this.OnRowUpdated(_updatedRowID, exception);
		}

		/// <summary>
		/// Same pattern as UpdatingComplete, using the last deleted row ID.
		/// </summary>
		private bool DeletingComplete(int affectedRecords, Exception exception)
		{
			return this.OnRowDeleted(_deletedRowID, exception);
		}

		/// <summary>
		/// Same pattern, using the ID built for the inserted row.
		/// </summary>
		private bool AddingComplete(int affectedRecords, Exception exception)
		{
			return this.OnRowAdded(_addedRowID, exception);
		}

		#endregion //Data Source Operation Callbacks

		#region Base Member Overrides

		#region CreateClientEvents
		protected override ClientEventsBase CreateClientEvents()
		{
			// The client events receive the current grid and begin tracking view state if this
			// behavior already does.
			return new EditingClientEvents(this.Grid, this.IsTrackingViewState);
		}
		#endregion //CreateClientEvents

		#region Behaviors

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedDescription("LD_P_EditingCore_Behaviors")]
		[LocalizedCategory("LC_Behavior")]
		[NotifyParentProperty(true)]
		[DefaultValue(null)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter("Infragistics.Web.UI.Design.ExpandableCollectionConverter,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
		[Editor(typeof(UITypeEditor), typeof(UITypeEditor))]
		[MergableProperty(false)]
		public EditingBehaviorCollection Behaviors
		{
			get
			{
				// CreateBehaviors builds an EditingBehaviorCollection, so this cast returns that
				// collection.
				return this.GetBehaviors() as EditingBehaviorCollection;
			}
		}
		#endregion
		#endregion

		#region ClientEvents

		#region EditingClientEvents

		/// <summary>
		/// Returns the <see cref="EditingClientEvents"/>.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedDescription("LD_P_ClientEvents")]
		[LocalizedCategory("LC_Behavior")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public EditingClientEvents EditingClientEvents
		{
			get
			{
				return this.ClientEvents as EditingClientEvents;
			}
		}
		#endregion //EditingClientEvents
		#endregion //ClientEvents

		#region Row Editing (RowUpdating/RowUpdated)

		#region RowUpdating

		/// <summary>
		/// Fires before a row is about to be updated.
		/// </summary>
		[Browsable( false )]
		[LocalizedDescription("LD_WDG_Updated_E_RowUpdating")]
		public event RowUpdatingHandler RowUpdating
		{
			// Subscriptions are stored in the grid's own event, so the grid must be set when
			// handlers are added or removed.
			add { this.Grid.RowUpdating += value; }
			remove { this.Grid.RowUpdating -= value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasRowUpdatingHandled
		{
			get
			{
				// Looks first at the grid's event list. Without a grid, it checks the owner, which
				// must be exactly a WebHierarchicalDataGrid or a Band, because GetType is compared
				// directly. Any other owner gives false.
				if (this.Grid != null)
				{
					return (this.Grid.GridEvents[WebDataGrid.EventRowUpdatingID] != null);
				}
				else if (OwnerCollection != null)
				{
					if (OwnerCollection.Owner.GetType() == typeof(WebHierarchicalDataGrid))

					{
						return (((WebHierarchicalDataGrid)OwnerCollection.Owner).GridView.GridEvents[WebDataGrid.EventRowUpdatingID] != null);
					}

					else if (OwnerCollection.Owner.GetType() == typeof(Band))
					{
						return (((Band)OwnerCollection.Owner).BehaviorEvents[Band.EventRowUpdatingID] != null);
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Builds the event args and calls the combined handler taken from the grid's event list.
		/// It returns Cancel, or false when no handler is registered.
		/// </summary>
		public bool OnRowUpdating(GridRecord row, Hashtable values, Hashtable oldValues)
		{
			if (this.HasRowUpdatingHandled)
			{
				RowUpdatingEventArgs arg = new RowUpdatingEventArgs(row, values, oldValues);

				((RowUpdatingHandler)this.Grid.GridEvents[WebDataGrid.EventRowUpdatingID])(this.Grid, arg);

				return arg.Cancel;
			}

			return false;
		}

		#endregion //RowUpdating

		#region RowUpdated

		/// <summary>
		/// Fires after a row has been updated.
		/// </summary>
		[Browsable( false )]
		[LocalizedDescription("LD_WDG_Updated_E_RowUpdated")]
		public event RowUpdatedHandler RowUpdated
		{
			add { this.Grid.RowUpdated += value; }
			remove { this.Grid.RowUpdated -= value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasRowUpdatedHandled
		{
			get
			{
				if (this.Grid != null)
				{
					return (this.Grid.GridEvents[WebDataGrid.EventRowUpdatedID] != null);
				}
				else if (OwnerCollection != null)
				{
					if (OwnerCollection.Owner.GetType() == typeof(WebHierarchicalDataGrid))
					{
						return (((WebHierarchicalDataGrid)OwnerCollection.Owner).GridView.GridEvents[WebDataGrid.EventRowUpdatedID] != null);
					}

					else if (OwnerCollection.Owner.GetType() == typeof(Band))
					{
						return (((Band)OwnerCollection.Owner).BehaviorEvents[Band.EventRowUpdatedID] != null);
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Returns the handler's ExceptionHandled, so the data source callback learns whether the
		/// exception was dealt with.
		/// </summary>
		public bool OnRowUpdated(IDPair rowID, Exception exception)
		{
			if (this.HasRowUpdatedHandled)
			{
				RowUpdatedEventArgs arg = new RowUpdatedEventArgs(rowID, exception);

				((RowUpdatedHandler)this.Grid.GridEvents[WebDataGrid.EventRowUpdatedID])(this.Grid, arg);

				return arg.ExceptionHandled;
			}

			return false;
		}

		#endregion //RowUpdated

		#endregion //Row Editing(RowUpdating/RowUpdated)

		#region Row Deletion (RowDeleting/RowDeleted)

		#region RowsDeleting

		/// <summary>
		/// Fires before row or rows are about to be deleted.
		/// </summary>
		[Browsable( false )]
		[LocalizedDescription("LD_WDG_Deleting_E_RowDeleting")]
		public event RowDeletingHandler RowsDeleting
		{
			add { this.Grid.RowsDeleting += value; }
			remove { this.Grid.RowsDeleting -= value; }
		}


		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasRowsDeletingHandled
		{
			get
			{
				if (this.Grid != null)
				{
					return (this.Grid.GridEvents[WebDataGrid.EventRowDeletingID] != null);
				}
				else if (OwnerCollection != null)
				{
					if (OwnerCollection.Owner.GetType() == typeof(WebHierarchicalDataGrid))

					{
						return (((WebHierarchicalDataGrid)OwnerCollection.Owner).GridView.GridEvents[WebDataGrid.EventRowDeletingID] != null);
					}

					else if (OwnerCollection.Owner.GetType() == typeof(Band))
					{
						return (((Band)OwnerCollection.Owner).BehaviorEvents[Band.EventRowDeletingID] != null);
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Returns Cancel from the handler, or false when no handler is registered. A true result
		/// stops the delete for this row only.
		/// </summary>
		public bool OnRowDeleting(GridRecord row)
		{
			if (this.HasRowsDeletingHandled)
			{
				RowDeletingEventArgs arg = new RowDeletingEventArgs(row);

				((RowDeletingHandler)this.Grid.GridEvents[WebDataGrid.EventRowDeletingID])(this.Grid, arg);

				return arg.Cancel;
			}

			return false;
		}

		/// <summary>
		/// Removes the row's template container and any cell template containers from
		/// Grid.Controls. Null cells are skipped.
		/// </summary>
		private void RemoveTemplates(ref GridRecord r)
		{
			if (r.HasTemplate)
			{
				Grid.Controls.Remove(r.TemplateContainer);
			}
			foreach (GridRecordItem c in r.Items)
			{
				if (c != null && c.HasTemplate)
				{
					Grid.Controls.Remove(c.TemplateContainer);
				}
			}
		}
		#endregion //RowsDeleting

		#region RowDeleted

		/// <summary>
		/// Fires after a row or rows have been deleted.
		/// </summary>
		[Browsable( false )]
		[LocalizedDescription("LD_WDG_Deleted_E_RowsDeleted")]
		public event RowDeletedHandler RowDeleted
		{
			add { this.Grid.RowDeleted += value; }
			remove { this.Grid.RowDeleted -= value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasRowDeletedHandled
		{
			get
			{
				if (this.Grid != null)
				{
					return (this.Grid.GridEvents[WebDataGrid.EventRowDeletedID] != null);
				}
				else if (OwnerCollection != null)
				{
					if (OwnerCollection.Owner.GetType() == typeof(WebHierarchicalDataGrid))
					{
						return (((WebHierarchicalDataGrid)OwnerCollection.Owner).GridView.GridEvents[WebDataGrid.EventRowDeletedID] != null);
					}

					else if (OwnerCollection.Owner.GetType() == typeof(Band))
					{
						return (((Band)OwnerCollection.Owner).BehaviorEvents[Band.EventRowDeletedID] != null);
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Raises the completion event with the deleted row ID and any exception, and returns
		/// ExceptionHandled.
		/// </summary>
		public bool OnRowDeleted(IDPair rowID, Exception exception)
		{
			if (this.HasRowDeletedHandled)
			{
				RowDeletedEventArgs arg = new RowDeletedEventArgs(rowID, exception);

				((RowDeletedHandler)this.Grid.GridEvents[WebDataGrid.EventRowDeletedID])(this.Grid, arg);

				return arg.ExceptionHandled;
			}

			return false;
		}

		#endregion //RowDeleted

		#endregion //Row Deletion (RowDeleting/RowDeleted)

		#region Row Activation (RowAdding/RowAdded)

		#region RowAdding

		/// <summary>
		/// Fires before a new row is about to be added.
		/// </summary>
		[Browsable( false )]
		[LocalizedDescription("LD_WDG_Added_E_RowAdding")]
		public event RowAddingHandler RowAdding
		{
			add { this.Grid.RowAdding += value; }
			remove { this.Grid.RowAdding -= value; }
		}


		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasRowAddingHandled
		{
			get
			{
				if (this.Grid != null)
				{
					return (this.Grid.GridEvents[WebDataGrid.EventRowAddingID] != null);
				}
				else if (OwnerCollection != null)
				{
					if (OwnerCollection.Owner.GetType() == typeof(WebHierarchicalDataGrid))
					{
						return (((WebHierarchicalDataGrid)OwnerCollection.Owner).GridView.GridEvents[WebDataGrid.EventRowAddingID] != null);
					}

					else if (OwnerCollection.Owner.GetType() == typeof(Band))
					{
						return (((Band)OwnerCollection.Owner).BehaviorEvents[Band.EventRowAddingID] != null);
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Handlers receive only the value hashtable, because no grid row exists yet. The method
		/// returns Cancel.
		/// </summary>
		public bool OnRowAdding(Hashtable values)
		{
			if (this.HasRowAddingHandled)
			{
				RowAddingEventArgs arg = new RowAddingEventArgs(values);

				((RowAddingHandler)this.Grid.GridEvents[WebDataGrid.EventRowAddingID])(this.Grid, arg);

				return arg.Cancel;
			}

			return false;
		}
		#endregion //RowAdding

		#region RowAdded

		/// <summary>
		/// Fires after a new row has been added
		/// </summary>
		[Browsable( false )]
		[LocalizedDescription("LD_WDG_Added_E_RowAdded")]
		public event RowAddedHandler RowAdded
		{
			add { this.Grid.RowAdded += value; }
			remove { this.Grid.RowAdded -= value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasRowAddedHandled
		{
			get
			{
				if (this.Grid != null)
				{
					return (this.Grid.GridEvents[WebDataGrid.EventRowAddedID] != null);
				}
				else if (OwnerCollection != null)
				{
					if (OwnerCollection.Owner.GetType() == typeof(WebHierarchicalDataGrid))
					{
						return (((WebHierarchicalDataGrid)OwnerCollection.Owner).GridView.GridEvents[WebDataGrid.EventRowAddedID] != null);
					}

					else if (OwnerCollection.Owner.GetType() == typeof(Band))
					{
						return (((Band)OwnerCollection.Owner).BehaviorEvents[Band.EventRowAddedID] != null);
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Raises the completion event with the ID built for the added row, and returns
		/// ExceptionHandled.
		/// </summary>
		public bool OnRowAdded(IDPair rowID, Exception exception)
		{
			if (this.HasRowAddedHandled)
			{
				RowAddedEventArgs arg = new RowAddedEventArgs(rowID, exception);

				((RowAddedHandler)this.Grid.GridEvents[WebDataGrid.EventRowAddedID])(this.Grid, arg);

				return arg.ExceptionHandled;
			}

			return false;
		}
		#endregion //RowAdded

		#endregion //Row Activation (RowAdding/RowAdded)

		#region EnableInheritance

		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		[LocalizedDescription( "LD_WHDG_HB_P_EnableInheritance" )]
		public bool EnableInheritance
		{
			get
			{
				return this.GetValue( EnableInheritanceID, false );
			}
			set
			{
				this.SetValue( EnableInheritanceID, value );
			}
		}

		#region IInheritableBehavior Members

		/// <summary>
		/// Copies each editing handler registered on the band into the grid's event list.
		/// AddHandler combines delegates, so calling this twice attaches each handler twice.
		/// </summary>
		void IInheritableBehavior.CopyBandEvents(Band band)
		{
			if (band == null || this.Grid == null)
			{
				return;
			}
			EventHandlerList bandEvents = band.BehaviorEvents;
			EventHandlerList gridEvents = this.Grid.GridEvents;
			if (bandEvents == null || gridEvents == null)
				return;
			if (bandEvents[Band.EventRowAddingID] != null)
				gridEvents.AddHandler(WebDataGrid.EventRowAddingID, bandEvents[Band.EventRowAddingID]);

			if (bandEvents[Band.EventRowAddedID] != null)
				gridEvents.AddHandler(WebDataGrid.EventRowAddedID, bandEvents[Band.EventRowAddedID]);

			if (bandEvents[Band.EventRowDeletingID] != null)
				gridEvents.AddHandler(WebDataGrid.EventRowDeletingID, bandEvents[Band.EventRowDeletingID]);

			if (bandEvents[Band.EventRowDeletedID] != null)
				gridEvents.AddHandler(WebDataGrid.EventRowDeletedID, bandEvents[Band.EventRowDeletedID]);

			if (bandEvents[Band.EventRowUpdatingID] != null)
				gridEvents.AddHandler(WebDataGrid.EventRowUpdatingID, bandEvents[Band.EventRowUpdatingID]);

			if (bandEvents[Band.EventRowUpdatedID] != null)
				gridEvents.AddHandler(WebDataGrid.EventRowUpdatedID, bandEvents[Band.EventRowUpdatedID]);
		}

		#endregion

		/// <summary>
		/// After the base copy, this grid's registered editing handlers are added to the target
		/// grid's event list. Nothing is copied when either grid or either event list is missing.
		/// </summary>
		public override void CopyTo(ObjectBase obj, bool deep)
		{
			base.CopyTo(obj, deep);

			var sf = obj as EditingCore;

			if (sf == null || sf.Grid == null || this.Grid == null)
			{
				return;
			}

			EventHandlerList destEvents = sf.Grid.GridEvents;
			EventHandlerList sourceEvents = this.Grid.GridEvents;

			if (destEvents == null || sourceEvents == null)
				return;

			if (this.HasRowAddingHandled)
				destEvents.AddHandler(WebDataGrid.EventRowAddingID, sourceEvents[WebDataGrid.EventRowAddingID]);

			if (this.HasRowAddedHandled)
				destEvents.AddHandler(WebDataGrid.EventRowAddedID, sourceEvents[WebDataGrid.EventRowAddedID]);

			if (this.HasRowsDeletingHandled)
				destEvents.AddHandler(WebDataGrid.EventRowDeletingID, sourceEvents[WebDataGrid.EventRowDeletingID]);

			if (this.HasRowDeletedHandled)
				destEvents.AddHandler(WebDataGrid.EventRowDeletedID, sourceEvents[WebDataGrid.EventRowDeletedID]);

			if (this.HasRowUpdatingHandled)
				destEvents.AddHandler(WebDataGrid.EventRowUpdatingID, sourceEvents[WebDataGrid.EventRowUpdatingID]);
			if (this.HasRowUpdatedHandled)
				destEvents.AddHandler(WebDataGrid.EventRowUpdatedID, sourceEvents[WebDataGrid.EventRowUpdatedID]);
		}

		#endregion
	}
}
