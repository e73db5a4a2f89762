// Stand-in for DevExpress ASP.NET controls (the grid view's data, rendering, postbacks and callbacks): see README.
// The rows come from DataSource or DataSourceID on each request. The client posts the grid's state (focused row,
// page and the columns' visibility, "f|p|v") under its UniqueID. Callback parameters: custom:<p>, focus:<i>, page:<n>, addnew, edit:<i>, cancel,
// insert:<values>, update:{"keys":{},"values":{}}, delete:{"keys":{}}, batch:{"insert":[],"update":[],"delete":[]},
// detail:<i> (expand or collapse a detail row), editor:{"field","keys","param"} (a callback of a row's editor).
// Toolbar items post back with the argument toolbar:<name>. In batch mode every row shows its editors and the client
// keeps the pending changes in <UniqueID>$batch, which UpdateEdit() on the server commits. The expanded detail rows
// post as <UniqueID>$detail; a custom callback while a row is edited sends that row as <UniqueID>$edit.
// Templates (cell, detail row, footer) are instantiated as child controls for the rows of the current page; toolbar
// item templates (editors in the toolbar) from the start. Grouped columns (GroupBy) order the rows and show a row per
// group with its group summaries; band columns show their captions above their columns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using DevExpress.Data;
using DevExpress.Web.Data;

namespace DevExpress.Web
{
    public partial class ASPxGridView : IPostBackDataHandler, IPostBackEventHandler, INamingContainer
    {
        private DataView data;
        private bool loaded, bound;
        private readonly Dictionary<string, Control> templates = new Dictionary<string, Control>();
        private int focusedRowIndex = -1;
        private bool focusedRowSet;
        private int editingRowVisibleIndex = -1;
        private OrderedDictionary editValues;
        private ASPxDataValidationEventArgs editErrors;

        public bool IsEditing { get; private set; }
        public bool IsNewRowEditing { get; private set; }

        internal DataView Data
        {
            get
            {
                if (data == null)
                {
                    // a data source parameter may look for a control in this grid (its toolbar): no templates while selecting
                    selecting = true;
                    try { data = SelectData() ?? new DataView(new DataTable()); }
                    finally { selecting = false; }
                    if (createdWhileSelecting) { createdWhileSelecting = false; RecreateTemplates(); }
                    if (Columns.Count == 0 && AutoGenerateColumns)
                        foreach (DataColumn c in data.Table.Columns) Columns.Add(new GridViewDataTextColumn { FieldName = c.ColumnName, Caption = c.ColumnName });
                    groupedBy = null;
                }
                string by = string.Join(";", GroupColumns().Select(c => c.FieldName));
                if (by != groupedBy)
                {
                    groupedBy = by;
                    grouped = by.Length == 0 ? data : Grouped(data);
                }
                return grouped;
            }
        }

        private DataView grouped;
        private string groupedBy;
        private bool selecting, createdWhileSelecting;

        // the grouped columns (GroupBy), outermost first
        private List<GridViewDataColumn> GroupColumns() => DataColumns().Where(c => c.GroupIndex >= 0).OrderBy(c => c.GroupIndex).ToList();

        // the rows ordered by the grouped columns' values, in their own order within a group
        private DataView Grouped(DataView view)
        {
            List<GridViewDataColumn> groups = GroupColumns();
            DataTable table = view.Table.Clone();
            IEnumerable<DataRowView> rows = view.Cast<DataRowView>();
            IOrderedEnumerable<DataRowView> ordered = rows.OrderBy(r => 0);
            foreach (GridViewDataColumn c in groups)
                ordered = ordered.ThenBy(r => RowValue(r, c.FieldName) is DBNull ? null : RowValue(r, c.FieldName), Comparer<object>.Default);
            foreach (DataRowView r in ordered) table.ImportRow(r.Row);
            return table.DefaultView;
        }

        private string GroupKey(DataRowView row, List<GridViewDataColumn> groups) =>
            string.Join("\u0001", groups.Select(c => Convert.ToString(RowValue(row, c.FieldName), CultureInfo.InvariantCulture)));

        // selects the rows now (the data source's parameters may change before rendering)
        public override void DataBind()
        {
            data = null;
            DataView rows = Data;
            RecreateTemplates();
            bound = true;
            base.DataBind();
        }

        public int FocusedRowIndex
        {
            get => !focusedRowSet && SettingsBehavior.AllowFocusedRow && VisibleRowCount > 0 ? 0 : focusedRowIndex;
            set { focusedRowIndex = value; focusedRowSet = true; }
        }

        /// <summary>
        /// Group rows take no visible index here: VisibleRowCount, paging and every visibleIndex
        /// count data rows only. In the library, group rows have visible indices of their own.
        /// </summary>
        public int VisibleRowCount => Data.Count;

        protected override int GetPageCount() =>
            SettingsPager.Mode == GridViewPagerMode.ShowAllRecords || SettingsPager.PageSize <= 0 ? 1 : Math.Max(1, (VisibleRowCount + SettingsPager.PageSize - 1) / SettingsPager.PageSize);

        private object RowValue(DataRowView row, string field) =>
            row != null && field != null && row.DataView.Table.Columns.Contains(field) ? row[field] : null;

        private DataRowView Row(int visibleIndex) => visibleIndex >= 0 && visibleIndex < Data.Count ? Data[visibleIndex] : null;

        public object GetRowValues(int visibleIndex, params string[] fieldNames)
        {
            DataRowView row = Row(visibleIndex);
            if (row == null) return null;
            if (fieldNames.Length == 1 && fieldNames[0].IndexOf(';') < 0) return RowValue(row, fieldNames[0]);
            return fieldNames.SelectMany(f => f.Split(';')).Select(f => RowValue(row, f)).ToArray();
        }

        private string[] KeyFields => (KeyFieldName ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

        // the key of a row: the key field's value, or the values of a composite key joined with '|'
        private object RowKey(DataRowView row)
        {
            object[] values = KeyFields.Select(f => RowValue(row, f)).ToArray();
            return values.Length == 1 ? values[0] : string.Join("|", values);
        }

        public int FindVisibleIndexByKeyValue(object keyValue)
        {
            for (int i = 0; i < Data.Count; i++)
                if (Convert.ToString(RowKey(Data[i]), CultureInfo.InvariantCulture) == Convert.ToString(keyValue, CultureInfo.InvariantCulture)) return i;
            return -1;
        }

        public object GetRowValuesByKeyValue(object keyValue, params string[] fieldNames)
        {
            int index = FindVisibleIndexByKeyValue(keyValue);
            return index < 0 ? null : GetRowValues(index, fieldNames);
        }

        // ---- summaries ----

        public object GetTotalSummaryValue(ASPxSummaryItem item) => SummaryValue(item, Enumerable.Range(0, Data.Count).ToList(), false);

        // a total summary over all rows, or a group summary over the rows of one group
        private object SummaryValue(ASPxSummaryItem item, List<int> rows, bool group)
        {
            if (item.SummaryType == SummaryItemType.Count) return rows.Count;
            List<object> values = rows.Select(i => RowValue(Data[i], item.FieldName)).ToList();
            List<decimal> numbers = item.SummaryType == SummaryItemType.Custom ? null
                : values.Where(v => v != null && !(v is DBNull) && !(v is string s && s.Length == 0)).Select(v => Convert.ToDecimal(v, CultureInfo.InvariantCulture)).ToList();
            switch (item.SummaryType)
            {
                case SummaryItemType.Sum: return numbers.Sum();
                case SummaryItemType.Min: return numbers.Count == 0 ? (object)null : numbers.Min();
                case SummaryItemType.Max: return numbers.Count == 0 ? (object)null : numbers.Max();
                case SummaryItemType.Average: return numbers.Count == 0 ? (object)null : numbers.Average();
                case SummaryItemType.Custom:
                    object total = null;
                    for (int n = -1; n <= rows.Count; n++)
                    {
                        int i = n < 0 || n == rows.Count ? -1 : rows[n];
                        DataRowView row = Row(i);
                        CustomSummaryEventArgs e = new CustomSummaryEventArgs(n < 0 ? CustomSummaryProcess.Start : n == rows.Count ? CustomSummaryProcess.Finalize : CustomSummaryProcess.Calculate,
                            item, group, i, RowValue(row, item.FieldName), f => RowValue(row, f)) { TotalValue = total };
                        CustomSummaryCalculate?.Invoke(this, e);
                        total = e.TotalValue;
                    }
                    return total;
                default: return null;
            }
        }

        // ---- posted state and postbacks ----

        // what the code sets on the first request and later requests keep: the data security settings
        protected override object SaveViewState() =>
            new Triplet(base.SaveViewState(), new[] { SettingsDataSecurity.AllowInsert, SettingsDataSecurity.AllowEdit, SettingsDataSecurity.AllowDelete },
                DetailRows.ExpandedKeys.Select(k => Convert.ToString(k, CultureInfo.InvariantCulture)).ToArray());

        protected override void LoadViewState(object savedState)
        {
            Triplet state = (Triplet)savedState;
            base.LoadViewState(state.First);
            DetailRows.ExpandedKeys.AddRange((string[])state.Third);
            bool[] security = (bool[])state.Second;
            SettingsDataSecurity.AllowInsert = security[0];
            SettingsDataSecurity.AllowEdit = security[1];
            SettingsDataSecurity.AllowDelete = security[2];
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string[] state = (postCollection[postDataKey] ?? string.Empty).Split('|');
            if (state.Length >= 2 && int.TryParse(state[0], out int focused) && int.TryParse(state[1], out int page))
            {
                FocusedRowIndex = focused;
                PageIndex = page;
            }
            List<GridViewColumn> all = AllColumns(Columns).ToList();   // the columns shown or hidden by the code, as last rendered
            if (state.Length == 3 && state[2].Length == all.Count)
                for (int i = 0; i < all.Count; i++) all[i].Visible = state[2][i] == '1';
            // the detail rows the client shows now (expanded by callbacks, which keep no view state)
            string detail = postCollection[postDataKey + "$detail"];
            if (detail != null)
            {
                DetailRows.ExpandedKeys.Clear();
                DetailRows.ExpandedKeys.AddRange(Json.Deserialize<string[]>(detail));
                ChildControlsCreated = false;
            }
            return false;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent() { }

        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            if (eventArgument != null && eventArgument.StartsWith("toolbar:"))
            {
                string name = eventArgument.Substring(8);
                GridToolbarItem item = Toolbars.SelectMany(t => t.Items).FirstOrDefault(i => i.Name == name);
                if (item != null) OnToolbarItemClick(item);
            }
        }

        protected virtual void OnToolbarItemClick(GridToolbarItem item) => ToolbarItemClick?.Invoke(this, new ASPxGridViewToolbarItemClickEventArgs(item));

        // ---- callbacks and editing ----

        protected override void OnCallback(string parameter)
        {
            int colon = parameter.IndexOf(':');
            string command = colon < 0 ? parameter : parameter.Substring(0, colon);
            string argument = colon < 0 ? string.Empty : parameter.Substring(colon + 1);
            switch (command)
            {
                case "custom": KeepEditRow(); OnCustomCallback(argument); break;
                case "focus": FocusedRowIndex = int.Parse(argument); FocusedRowChanged?.Invoke(this, EventArgs.Empty); break;
                case "page": PageIndex = int.Parse(argument); PageIndexChanged?.Invoke(this, EventArgs.Empty); break;
                case "addnew": Allowed(SettingsDataSecurity.AllowInsert); AddNewRow(); break;
                case "edit": Allowed(SettingsDataSecurity.AllowEdit); StartEdit(int.Parse(argument)); break;
                case "cancel": CancelEdit(); break;
                case "insert": Allowed(SettingsDataSecurity.AllowInsert); InsertRow(Json.Deserialize<Dictionary<string, object>>(argument)); break;
                case "update": Allowed(SettingsDataSecurity.AllowEdit); UpdateRow(Json.Deserialize<Dictionary<string, Dictionary<string, object>>>(argument)); break;
                case "delete": Allowed(SettingsDataSecurity.AllowDelete); DeleteRow(Json.Deserialize<Dictionary<string, Dictionary<string, object>>>(argument)); break;
                case "batch": BatchEdit(Json.Deserialize<Dictionary<string, List<Dictionary<string, object>>>>(argument)); break;
                case "detail": ToggleDetailRow(int.Parse(argument)); break;
                case "editor": EditorCallback(Json.Deserialize<Dictionary<string, object>>(argument)); break;
            }
        }

        // commits the pending edit: the client's batch changes posted with this request, or nothing
        public void UpdateEdit()
        {
            string batch = Page?.Request.Form[UniqueID + "$batch"];
            // Outside batch mode this returns at once and the row open in editors is not saved.
            // The library's UpdateEdit saves the edited row's values and ends editing. Here such a
            // row is saved only by the client's insert or update callback.
            if (SettingsEditing.Mode != GridViewEditingMode.Batch || string.IsNullOrEmpty(batch)) return;
            BatchEdit(Json.Deserialize<Dictionary<string, List<Dictionary<string, object>>>>(batch));
            RenderAgainOnCallback();
        }

        private void ToggleDetailRow(int visibleIndex)
        {
            object key = RowKey(Row(visibleIndex));
            bool expand = !IsExpanded(key);
            if (SettingsDetail.AllowOnlyOneMasterRowExpanded) DetailRows.CollapseAllRows();
            if (expand) DetailRows.ExpandRowByKey(key); else DetailRows.CollapseRowByKey(key);
            RecreateTemplates();
            DetailRowExpandedChanged?.Invoke(this, new ASPxGridViewDetailRowEventArgs(visibleIndex, expand));
        }

        // a row editor's callback (combo filter, value or Callback): the editor made as for rendering, then its callback
        private void EditorCallback(Dictionary<string, object> posted)
        {
            GridViewDataColumn column = DataColumns().First(c => c.FieldName == (string)posted["field"]);
            Dictionary<string, object> keys = posted.TryGetValue("keys", out object k) ? k as Dictionary<string, object> : null;
            int index = keys == null ? -1 : FindRow(keys, new OrderedDictionary(), new OrderedDictionary());
            DataRowView row = Row(index);
            posted.TryGetValue("value", out object value);
            if (!Batch) { IsEditing = true; IsNewRowEditing = index < 0; editingRowVisibleIndex = index; }
            ASPxEditBase editor = CreateEditor(column, index, row, value is string text && text.Length == 0 ? null : value, index < 0 ? "new" : index.ToString(CultureInfo.InvariantCulture));
            if (editor is ASPxComboBox combo) combo.RaiseCallback(Convert.ToString(posted["param"], CultureInfo.InvariantCulture));
            CallbackAnswer = editor;
        }

        private static void Allowed(bool allowed)
        {
            if (!allowed) throw new InvalidOperationException("لا تملك صلاحية هذا التعديل");
        }

        public void AddNewRow()
        {
            IsEditing = IsNewRowEditing = true;
            editingRowVisibleIndex = -1;
            editValues = NewRowValues(null);
            editErrors = null;
        }

        public void StartEdit(int visibleIndex)
        {
            ASPxStartRowEditingEventArgs e = new ASPxStartRowEditingEventArgs(RowKey(Row(visibleIndex)));
            StartRowEditing?.Invoke(this, e);
            if (e.Cancel) return;
            IsEditing = true;
            IsNewRowEditing = false;
            editingRowVisibleIndex = visibleIndex;
            editValues = null;
            editErrors = null;
        }

        // a custom callback while a row is edited: the client sends the row's keys and values (<UniqueID>$edit); the row
        // stays in editing and its editors are made now (CellEditorInitialize), so that the callback's handler can set them
        private Dictionary<GridViewDataColumn, ASPxEditBase> editors;

        private void KeepEditRow()
        {
            string posted = Page?.Request.Form[UniqueID + "$edit"];
            if (string.IsNullOrEmpty(posted)) return;
            Dictionary<string, object> edit = Json.Deserialize<Dictionary<string, object>>(posted);
            Dictionary<string, object> keys = edit["keys"] as Dictionary<string, object>, values = (Dictionary<string, object>)edit["values"];
            int index = keys == null ? -1 : FindRow(keys, new OrderedDictionary(), new OrderedDictionary());
            IsEditing = true;
            IsNewRowEditing = index < 0;
            editingRowVisibleIndex = index;
            editValues = new OrderedDictionary();
            foreach (GridViewDataColumn c in DataColumns())
                if (values.TryGetValue(c.FieldName, out object v)) editValues[c.FieldName] = ParsePosted(c, v);
            editors = VisibleLeafColumns().OfType<GridViewDataColumn>().Where(c => !c.ReadOnly).ToDictionary(c => c,
                c => CreateEditor(c, index, Row(index), editValues[c.FieldName], index < 0 ? "new" : index.ToString(CultureInfo.InvariantCulture)));
        }

        public void CancelEdit()
        {
            editors = null;
            IsEditing = IsNewRowEditing = false;
            editingRowVisibleIndex = -1;
            editValues = null;
            editErrors = null;
        }

        private IEnumerable<GridViewDataColumn> DataColumns() =>
            AllColumns(Columns).OfType<GridViewDataColumn>().Where(c => !string.IsNullOrEmpty(c.FieldName));

        internal IEnumerable<GridViewColumn> VisibleLeafColumns() =>
            AllColumns(Columns).Where(c => c.Visible && c.Columns.Count == 0).Select((c, i) => new { c, i })
                .OrderBy(x => x.c.VisibleIndex < 0 ? int.MaxValue : x.c.VisibleIndex).ThenBy(x => x.i).Select(x => x.c);

        // InitNewRow's values, with the values the client posted over them
        private OrderedDictionary NewRowValues(IDictionary<string, object> posted)
        {
            ASPxDataInitNewRowEventArgs init = new ASPxDataInitNewRowEventArgs();
            InitNewRow?.Invoke(this, init);
            OrderedDictionary values = init.NewValues;
            if (posted != null)
                foreach (GridViewDataColumn c in DataColumns())
                    if (posted.TryGetValue(c.FieldName, out object v)) values[c.FieldName] = ParsePosted(c, v);
            return values;
        }

        private object ParsePosted(GridViewDataColumn column, object posted)
        {
            object value = posted is string s && s.Length == 0 ? null : posted;
            if (column is GridViewDataCheckColumn check)
            {
                CheckBoxProperties p = check.PropertiesCheckEdit;
                value = Convert.ChangeType(posted is bool b && b || "true".Equals(posted as string, StringComparison.OrdinalIgnoreCase) ? p.ValueChecked : p.ValueUnchecked, p.ValueType, CultureInfo.InvariantCulture);
            }
            Type type = column is GridViewDataCheckColumn ? null : (column as GridViewDataComboBoxColumn)?.PropertiesComboBox.ValueType
                ?? (column is GridViewDataSpinEditColumn ? typeof(decimal) : column is GridViewDataDateColumn ? typeof(DateTime) : null);
            if (value != null && type != null && type != typeof(string))
                try { value = Convert.ChangeType(value, type, CultureInfo.InvariantCulture); }
                catch (FormatException) { }   // a text typed into a combo that allows it stays text
            ASPxParseValueEventArgs e = new ASPxParseValueEventArgs(column.FieldName, value);
            ParseValue?.Invoke(this, e);
            return e.Value;
        }

        // RowValidating, after the columns' required fields are checked (EditorPropertiesErrors)
        private ASPxDataValidationEventArgs Validate(bool isNewRow, OrderedDictionary keys, OrderedDictionary oldValues, OrderedDictionary newValues)
        {
            ASPxDataValidationEventArgs e = new ASPxDataValidationEventArgs(isNewRow);
            Copy(keys, e.Keys);
            Copy(oldValues, e.OldValues);
            Copy(newValues, e.NewValues);
            foreach (GridViewDataColumn c in DataColumns())
            {
                RequiredFieldValidationPattern required = EditProperties(c)?.ValidationSettings.RequiredField;
                if (required != null && required.IsRequired && newValues.Contains(c.FieldName) && (newValues[c.FieldName] == null || newValues[c.FieldName].ToString().Length == 0))
                    e.EditorPropertiesErrors[c] = required.ErrorText ?? "مطلوب";
            }
            RowValidating?.Invoke(this, e);
            return e;
        }

        private static EditPropertiesBase EditProperties(GridViewDataColumn c) =>
            (EditPropertiesBase)(c as GridViewDataTextColumn)?.PropertiesTextEdit ?? (c as GridViewDataComboBoxColumn)?.PropertiesComboBox
            ?? (EditPropertiesBase)(c as GridViewDataSpinEditColumn)?.PropertiesSpinEdit ?? (c as GridViewDataDateColumn)?.PropertiesDateEdit;

        private static void Copy(IDictionary from, IDictionary to)
        {
            if (from != null) foreach (DictionaryEntry e in from) to[e.Key] = e.Value;
        }

        // the row the client names by its key fields: its visible index, keys and values
        private int FindRow(IDictionary<string, object> keys, OrderedDictionary keyValues, OrderedDictionary values)
        {
            for (int i = 0; i < Data.Count; i++)
            {
                DataRowView row = Data[i];
                if (!KeyFields.All(f => keys != null && keys.TryGetValue(f, out object k) && Convert.ToString(RowValue(row, f), CultureInfo.InvariantCulture) == Convert.ToString(k, CultureInfo.InvariantCulture))) continue;
                foreach (string f in KeyFields) keyValues[f] = RowValue(row, f);
                foreach (DataColumn c in Data.Table.Columns) values[c.ColumnName] = row[c.ColumnName];
                return i;
            }
            // a row that this request's data does not hold (e.g. a nested grid not bound yet): the keys as posted
            if (keys != null) foreach (string f in KeyFields) keyValues[f] = keys.TryGetValue(f, out object k) ? k : null;
            return -1;
        }

        private void InsertRow(Dictionary<string, object> posted)
        {
            OrderedDictionary values = NewRowValues(posted);
            ASPxDataValidationEventArgs v = Validate(true, null, null, values);
            if (KeepEditing(v, true, -1, v.NewValues)) return;
            ASPxDataInsertingEventArgs e = new ASPxDataInsertingEventArgs();
            Copy(v.NewValues, e.NewValues);
            RowInserting?.Invoke(this, e);
            ExecuteCommand(e.Cancel, view => view.Insert(e.NewValues, Done), (n, ex) =>
            {
                ASPxDataInsertedEventArgs done = new ASPxDataInsertedEventArgs(n, ex);
                Copy(e.NewValues, done.NewValues);
                RowInserted?.Invoke(this, done);
            }, true, -1, e.NewValues);
        }

        private void UpdateRow(Dictionary<string, Dictionary<string, object>> posted)
        {
            OrderedDictionary keys = new OrderedDictionary(), oldValues = new OrderedDictionary(), newValues = new OrderedDictionary();
            int index = FindRow(posted["keys"], keys, oldValues);
            foreach (GridViewDataColumn c in DataColumns())
                if (posted["values"].TryGetValue(c.FieldName, out object value)) newValues[c.FieldName] = ParsePosted(c, value);
            ASPxDataValidationEventArgs v = Validate(false, keys, oldValues, newValues);
            if (KeepEditing(v, false, index, v.NewValues)) return;
            ASPxDataUpdatingEventArgs e = new ASPxDataUpdatingEventArgs();
            Copy(keys, e.Keys);
            Copy(oldValues, e.OldValues);
            Copy(v.NewValues, e.NewValues);
            RowUpdating?.Invoke(this, e);
            ExecuteCommand(e.Cancel, view => view.Update(e.Keys, e.NewValues, e.OldValues, Done), (n, ex) =>
            {
                ASPxDataUpdatedEventArgs done = new ASPxDataUpdatedEventArgs(n, ex);
                Copy(e.Keys, done.Keys);
                Copy(e.OldValues, done.OldValues);
                Copy(e.NewValues, done.NewValues);
                RowUpdated?.Invoke(this, done);
            }, false, index, e.NewValues);
        }

        private void DeleteRow(Dictionary<string, Dictionary<string, object>> posted)
        {
            ASPxDataDeletingEventArgs e = new ASPxDataDeletingEventArgs();
            FindRow(posted["keys"], e.Keys, e.Values);
            RowDeleting?.Invoke(this, e);
            ExecuteCommand(e.Cancel, view => view.Delete(e.Keys, e.Values, Done), (n, ex) =>
            {
                ASPxDataDeletedEventArgs done = new ASPxDataDeletedEventArgs(n, ex);
                Copy(e.Keys, done.Keys);
                Copy(e.Values, done.Values);
                RowDeleted?.Invoke(this, done);
            }, false, -1, null);
        }

        private void BatchEdit(Dictionary<string, List<Dictionary<string, object>>> posted)
        {
            ASPxDataBatchUpdateEventArgs e = new ASPxDataBatchUpdateEventArgs();
            List<Dictionary<string, object>> none = new List<Dictionary<string, object>>();
            foreach (Dictionary<string, object> row in posted.TryGetValue("insert", out var inserted) ? inserted : none)
            {
                ASPxDataInsertValues values = new ASPxDataInsertValues();
                Copy(NewRowValues(row), values.NewValues);
                if (BatchErrors(Validate(true, null, null, values.NewValues))) return;
                e.InsertValues.Add(values);
            }
            foreach (Dictionary<string, object> row in posted.TryGetValue("update", out var updated) ? updated : none)
            {
                ASPxDataUpdateValues values = new ASPxDataUpdateValues();
                FindRow((Dictionary<string, object>)row["keys"], values.Keys, values.OldValues);
                foreach (GridViewDataColumn c in DataColumns())
                    if (((Dictionary<string, object>)row["values"]).TryGetValue(c.FieldName, out object value)) values.NewValues[c.FieldName] = ParsePosted(c, value);
                    else if (values.OldValues.Contains(c.FieldName)) values.NewValues[c.FieldName] = values.OldValues[c.FieldName];
                if (BatchErrors(Validate(false, values.Keys, values.OldValues, values.NewValues))) return;
                e.UpdateValues.Add(values);
            }
            foreach (Dictionary<string, object> row in posted.TryGetValue("delete", out var deleted) ? deleted : none)
            {
                ASPxDataDeleteValues values = new ASPxDataDeleteValues();
                FindRow((Dictionary<string, object>)row["keys"], values.Keys, values.Values);
                e.DeleteValues.Add(values);
            }
            OnBatchUpdate(e);
            if (!e.Handled)
            {
                foreach (ASPxDataInsertValues v in e.InsertValues) ExecuteCommand(false, view => view.Insert(v.NewValues, Done), null, true, -1, v.NewValues);
                foreach (ASPxDataUpdateValues v in e.UpdateValues) ExecuteCommand(false, view => view.Update(v.Keys, v.NewValues, v.OldValues, Done), null, false, -1, v.NewValues);
                foreach (ASPxDataDeleteValues v in e.DeleteValues) ExecuteCommand(false, view => view.Delete(v.Keys, v.Values, Done), null, false, -1, null);
            }
            data = null;
        }

        // a batch row's errors stop the batch; the first is shown above the rows
        private bool BatchErrors(ASPxDataValidationEventArgs v)
        {
            if (!v.HasErrors) return false;
            editErrors = new ASPxDataValidationEventArgs(v.IsNewRow) { RowError = v.RowError ?? v.Errors.Values.Concat(v.EditorPropertiesErrors.Values).First() };
            return true;
        }

        private int affectedRows;
        private Exception commandError;

        private bool Done(int affected, Exception ex)
        {
            affectedRows = affected;
            commandError = ex;
            return true;
        }

        // the data source's command unless cancelled, then the "after" event; an error keeps the row in editing
        private void ExecuteCommand(bool cancel, Action<DataSourceView> command, Action<int, Exception> after, bool isNew, int index, OrderedDictionary values)
        {
            affectedRows = 0;
            commandError = null;
            if (!cancel)
            {
                IDataSource source = FindDataSourceControl() as IDataSource;
                if (source == null) commandError = new NotSupportedException("مصدر البيانات لا يدعم التعديل");
                else command(source.GetView(string.Empty));
            }
            after?.Invoke(affectedRows, commandError);
            data = null;
            if (commandError == null) CancelEdit();
            else
            {
                RaiseCallbackError(this, EventArgs.Empty);
                ASPxDataValidationEventArgs error = new ASPxDataValidationEventArgs(isNew) { RowError = (commandError.InnerException ?? commandError).Message };
                if (values == null) editErrors = error;
                else KeepEditing(error, isNew, index, values);
            }
        }

        private bool KeepEditing(ASPxDataValidationEventArgs errors, bool isNew, int index, OrderedDictionary values)
        {
            if (!errors.HasErrors) return false;
            IsEditing = true;
            IsNewRowEditing = isNew;
            editingRowVisibleIndex = index;
            editValues = values;
            editErrors = errors;
            return true;
        }
    
        // ---- templates ----

        // toolbar item templates (editors in the toolbar) are children from the start, so they read their posted values
        private readonly Dictionary<GridToolbarItem, Control> toolbarTemplates = new Dictionary<GridToolbarItem, Control>();

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            int n = 0;
            foreach (GridToolbarItem item in Toolbars.SelectMany(t => t.Items))
            {
                n++;
                if (item.Template == null) continue;
                MenuItemTemplateContainer container = new MenuItemTemplateContainer(item) { ID = item.Name ?? "tb" + n };
                item.Template.InstantiateIn(container);
                Controls.Add(container);
                toolbarTemplates[item] = container;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            loaded = true;
            if (!bound) RecreateTemplates();
            foreach (GridViewDataComboBoxColumn combo in DataColumns().OfType<GridViewDataComboBoxColumn>()) ComboItems(combo);
        }

        private (int first, int last) PageRows()
        {
            int first = GetPageCount() == 1 ? 0 : Math.Min(PageIndex, GetPageCount() - 1) * SettingsPager.PageSize;
            int last = GetPageCount() == 1 ? Data.Count : Math.Min(Data.Count, first + SettingsPager.PageSize);
            return (first, last);
        }

        // binding the grid binds its rows, not the editors of its toolbar (they keep what was posted)
        protected override void DataBindChildren()
        {
            foreach (Control c in Controls) if (!toolbarTemplates.ContainsValue(c)) c.DataBind();
        }

        // the row templates are made again when next needed (clearing the children); the toolbar's stay
        private void RecreateTemplates()
        {
            ChildControlsCreated = false;
            foreach (Control c in toolbarTemplates.Values) if (c.Parent != this) Controls.Add(c);
        }

        // the templates of the page's rows (HtmlRowCreated per row first), once the page has loaded its parameters
        // (or after the code bound the grid); the toolbar's templates stay
        protected override void CreateChildControls()
        {
            foreach (Control c in toolbarTemplates.Values) if (c.Parent != this) Controls.Add(c);
            foreach (Control c in templates.Values) if (c.Parent == this) Controls.Remove(c);
            templates.Clear();
            if (selecting) createdWhileSelecting = true;
            if (!loaded && !bound || selecting) return;
            List<GridViewColumn> all = AllColumns(Columns).ToList();
            (int first, int last) = PageRows();
            for (int i = first; i < last; i++)
            {
                DataRowView row = Data[i];
                object key = RowKey(row);
                // The TableRow handed to HtmlRowCreated is a new object that is thrown away
                // afterwards. Anything a handler sets on e.Row is not rendered, unlike the
                // library, where it changes the rendered row.
                HtmlRowCreated?.Invoke(this, new ASPxGridViewTableRowEventArgs(new System.Web.UI.WebControls.TableRow(), GridViewRowType.Data, i, key, f => RowValue(row, f)));
                for (int c = 0; c < all.Count; c++)
                    if (all[c] is GridViewDataColumn d && d.DataItemTemplate != null)
                        AddTemplate("cell|" + i + "|" + c, d.DataItemTemplate, new GridViewDataItemTemplateContainer(this, i, key, row, d, DisplayText(d, i, RowValue(row, d.FieldName), row)) { ID = "cell" + i + "_" + c });
                if (Templates.DetailRow != null && IsExpanded(key))
                    AddTemplate("detail|" + i, Templates.DetailRow, new GridViewDetailRowTemplateContainer(this, i, key, row) { ID = "dxdt" + i });
            }
            for (int c = 0; c < all.Count; c++)
                if (all[c].FooterTemplate != null) AddTemplate("footer|" + c, all[c].FooterTemplate, new GridViewFooterCellTemplateContainer(this, all[c]) { ID = "footer" + c });
        }

        private void AddTemplate(string key, ITemplate template, Control container)
        {
            template.InstantiateIn(container);
            Controls.Add(container);
            container.DataBind();
            templates[key] = container;
        }

        private bool IsExpanded(object key) => DetailRows.ExpandedKeys.Contains(Convert.ToString(key, CultureInfo.InvariantCulture));

        private Control FindTemplate(string key, string id)
        {
            EnsureChildControls();
            return templates.TryGetValue(key, out Control container) ? container.FindControl(id) : null;
        }

        public Control FindDetailRowTemplateControl(int visibleIndex, string id) => FindTemplate("detail|" + visibleIndex, id);
        public Control FindRowCellTemplateControl(int visibleIndex, GridViewDataColumn column, string id) =>
            FindTemplate("cell|" + visibleIndex + "|" + AllColumns(Columns).ToList().IndexOf(column), id);
        public Control FindRowCellTemplateControlByKey(object keyValue, GridViewDataColumn column, string id) =>
            FindRowCellTemplateControl(FindVisibleIndexByKeyValue(keyValue), column, id);
        public Control FindFooterCellTemplateControl(GridViewColumn column, string id) =>
            FindTemplate("footer|" + AllColumns(Columns).ToList().IndexOf(column), id);

        // ---- rendering ----

        private bool Batch => SettingsEditing.Mode == GridViewEditingMode.Batch;

        protected override void RenderContents(HtmlTextWriter w)
        {
            EnsureChildControls();
            w.Write("<input type=\"hidden\" name=\"" + UniqueID + "\" value=\"" + FocusedRowIndex + "|" + PageIndex + "|" + string.Concat(AllColumns(Columns).Select(c => c.Visible ? "1" : "0")) + "\" />");
            if (Batch) w.Write("<input type=\"hidden\" name=\"" + UniqueID + "$batch\" value=\"\" />");
            if (Templates.DetailRow != null) w.Write("<input type=\"hidden\" name=\"" + UniqueID + "$detail\" value=\"" + Attr(Json.Serialize(DetailRows.ExpandedKeys)) + "\" />");
            if (!string.IsNullOrEmpty(Caption)) Tag(w, "div", "dx-caption", Caption);
            foreach (GridViewToolbar toolbar in Toolbars.Where(t => t.Visible))
            {
                w.Write("<div class=\"dx-toolbar\">");
                foreach (GridToolbarItem item in toolbar.Items.Where(i => i.Visible))
                    if (toolbarTemplates.TryGetValue(item, out Control template))
                    {
                        w.Write("<span class=\"dx-toolbar-template\"" + (item.ClientVisible ? "" : " style=\"display:none\"") + ">");
                        template.RenderControl(w);
                        w.Write("</span>");
                    }
                    else w.Write("<button type=\"button\" class=\"btn btn-sm btn-light\" data-cmd=\"toolbar:" + Attr(item.Name) + "\"" + (item.Enabled ? "" : " disabled")
                        + (item.ClientVisible ? "" : " style=\"display:none\"") + ">" + HttpUtility.HtmlEncode(item.Text ?? item.Name) + "</button>");
                w.Write("</div>");
            }
            if (editErrors != null && !IsEditing && editErrors.RowError != null) Tag(w, "div", "dx-error", editErrors.RowError);
            List<GridViewColumn> all = AllColumns(Columns).ToList();
            List<GridViewColumn> columns = VisibleLeafColumns().ToList();
            bool details = Templates.DetailRow != null && SettingsDetail.ShowDetailRow;
            int span = columns.Count + (details ? 1 : 0);
            w.Write("<table class=\"table table-sm table-bordered table-hover\">");
            if (Settings.ShowColumnHeaders)
            {
                w.Write("<thead>");
                RenderBandHeaders(w, details);
                w.Write("<tr>" + (details ? "<th></th>" : ""));
                foreach (GridViewColumn c in columns)
                {
                    w.Write("<th>");
                    // ShowNewButton puts the New button in the header here, the same as
                    // ShowNewButtonInHeader. In the library, ShowNewButton shows it in the command
                    // cell of the data rows.
                    if (c is GridViewCommandColumn command && (command.ShowNewButtonInHeader || command.ShowNewButton) && SettingsDataSecurity.AllowInsert)
                        Button(w, "addnew", "جديد");
                    else w.WriteEncodedText(c.Caption ?? (c as GridViewDataColumn)?.FieldName ?? string.Empty);
                    w.Write("</th>");
                }
                w.Write("</tr></thead>");
            }
            w.Write("<tbody>");
            if (IsNewRowEditing) RenderEditRow(w, columns, -1, null);
            if (Batch && SettingsDataSecurity.AllowInsert) RenderBatchRow(w, columns, -1, null, details);
            (int first, int last) = PageRows();
            List<GridViewDataColumn> groups = GroupColumns();
            string group = null;
            for (int i = first; i < last; i++)
            {
                DataRowView row = Data[i];
                object key = RowKey(row);
                if (groups.Count > 0 && GroupKey(row, groups) != group) RenderGroupRow(w, groups, group = GroupKey(row, groups), i, span);
                if (IsEditing && !IsNewRowEditing && i == editingRowVisibleIndex) { RenderEditRow(w, columns, i, row); continue; }
                if (Batch) { RenderBatchRow(w, columns, i, row, details); continue; }
                System.Web.UI.WebControls.TableRow tr = new System.Web.UI.WebControls.TableRow();
                // Only CssClass of the prepared row reaches the output. Styles or attributes a
                // handler sets on e.Row are dropped, while the library renders the row as
                // prepared.
                HtmlRowPrepared?.Invoke(this, new ASPxGridViewTableRowEventArgs(tr, GridViewRowType.Data, i, key, f => RowValue(row, f)));
                w.Write("<tr data-vi=\"" + i + "\" data-keys=\"" + Attr(Json.Serialize(KeyFields.ToDictionary(f => f, f => RowValue(row, f)))) + "\""
                    + " class=\"" + Attr(((i == FocusedRowIndex && SettingsBehavior.AllowFocusedRow ? "dx-focused " : "") + tr.CssClass).Trim()) + "\">");
                if (details) RenderDetailButton(w, i, key);
                for (int c = 0; c < columns.Count; c++)
                {
                    GridViewColumn column = columns[c];
                    if (column is GridViewCommandColumn command)
                    {
                        w.Write("<td>");
                        if (command.ShowEditButton && SettingsDataSecurity.AllowEdit && CommandButton(command, ColumnCommandButtonType.Edit, i)) Button(w, "edit:" + i, "تعديل");
                        if (command.ShowDeleteButton && SettingsDataSecurity.AllowDelete && CommandButton(command, ColumnCommandButtonType.Delete, i)) Button(w, "delete", "حذف");
                        RenderCustomButtons(w, command, i);
                        w.Write("</td>");
                    }
                    else if (column is GridViewDataColumn d)
                    {
                        object value = RowValue(row, d.FieldName);
                        System.Web.UI.WebControls.TableCell cell = Cell(d, i, key, value, row);
                        w.Write("<td" + (string.IsNullOrEmpty(cell.CssClass) ? "" : " class=\"" + Attr(cell.CssClass) + "\"") + ">");
                        if (!cell.Visible) { }
                        else if (templates.TryGetValue("cell|" + i + "|" + all.IndexOf(d), out Control container)) container.RenderControl(w);
                        else w.Write(cell.Text.Length > 0 ? cell.Text : DisplayText(d, i, value, row));
                        w.Write("</td>");
                    }
                    else w.Write("<td></td>");
                }
                w.Write("</tr>");
                if (templates.TryGetValue("detail|" + i, out Control detail))
                {
                    w.Write("<tr class=\"dx-detail\"><td colspan=\"" + span + "\">");
                    detail.RenderControl(w);
                    w.Write("</td></tr>");
                }
            }
            if (Data.Count == 0 && !IsNewRowEditing)
                w.Write("<tr><td colspan=\"" + span + "\">" + HttpUtility.HtmlEncode(SettingsText.EmptyDataRow ?? "لا توجد بيانات") + "</td></tr>");
            w.Write("</tbody>");
            if (Settings.ShowFooter)
            {
                w.Write("<tfoot><tr>" + (details ? "<td></td>" : ""));
                foreach (GridViewColumn c in columns)
                {
                    w.Write("<td>");
                    if (templates.TryGetValue("footer|" + all.IndexOf(c), out Control footer)) footer.RenderControl(w);
                    foreach (ASPxSummaryItem item in TotalSummary.Where(t => t.Visible && (t.ShowInColumn ?? t.FieldName) == ((c as GridViewDataColumn)?.FieldName ?? c.Name)))
                    {
                        object value = GetTotalSummaryValue(item);
                        ASPxGridViewSummaryDisplayTextEventArgs e = new ASPxGridViewSummaryDisplayTextEventArgs(item, value,
                            string.Format(CultureInfo.InvariantCulture, item.DisplayFormat ?? "{0}", value), -1, false);
                        SummaryDisplayText?.Invoke(this, e);
                        Tag(w, "div", "dx-summary", e.Text);
                    }
                    w.Write("</td>");
                }
                w.Write("</tr></tfoot>");
            }
            w.Write("</table>");
            if (Batch && Settings.ShowStatusBar != GridViewStatusBarMode.Hidden && (SettingsDataSecurity.AllowEdit || SettingsDataSecurity.AllowInsert || SettingsDataSecurity.AllowDelete))
            {
                w.Write("<div class=\"dx-statusbar\">");
                Button(w, "save", "حفظ التغييرات", "btn-primary");
                Button(w, "cancel", "إلغاء التغييرات");
                w.Write("</div>");
            }
            if (GetPageCount() > 1)
            {
                w.Write("<div class=\"dx-pager\">");
                for (int p = 0; p < GetPageCount(); p++) Button(w, "page:" + p, (p + 1).ToString(CultureInfo.InvariantCulture), p == PageIndex ? "btn-primary" : "btn-light");
                w.Write("</div>");
            }
        }

        // the rows of band captions above the columns' captions: a band spans its visible columns
        private void RenderBandHeaders(HtmlTextWriter w, bool details)
        {
            int depth = Columns.Where(c => c.Visible).Select(Depth).DefaultIfEmpty(1).Max();
            for (int level = 0; level < depth - 1; level++)
            {
                w.Write("<tr class=\"dx-bands\">" + (details ? "<th></th>" : ""));
                foreach (GridViewColumn c in Columns.Where(c => c.Visible)) RenderBandCells(w, c, 0, level);
                w.Write("</tr>");
            }
        }

        private static int Depth(GridViewColumn c) => c.Columns.Count == 0 ? 1 : 1 + c.Columns.Where(n => n.Visible).Select(Depth).DefaultIfEmpty(0).Max();

        private static int Leaves(GridViewColumn c) => c.Columns.Count == 0 ? 1 : c.Columns.Where(n => n.Visible).Sum(Leaves);

        private static void RenderBandCells(HtmlTextWriter w, GridViewColumn c, int level, int row)
        {
            if (Leaves(c) == 0) return;
            if (c.Columns.Count == 0) w.Write("<th></th>");
            else if (level == row) w.Write("<th colspan=\"" + Leaves(c) + "\">" + HttpUtility.HtmlEncode(c.Caption ?? string.Empty) + "</th>");
            else foreach (GridViewColumn n in c.Columns.Where(n => n.Visible)) RenderBandCells(w, n, level + 1, row);
        }

        // a group's row: the grouped columns' values and the group summaries over the group's rows
        private void RenderGroupRow(HtmlTextWriter w, List<GridViewDataColumn> groups, string group, int visibleIndex, int span)
        {
            List<int> rows = Enumerable.Range(0, Data.Count).Where(i => GroupKey(Data[i], groups) == group).ToList();
            w.Write("<tr class=\"dx-group\"><td colspan=\"" + span + "\">");
            w.WriteEncodedText(string.Join(" - ", groups.Select(c => (c.Caption ?? c.FieldName) + ": " + HttpUtility.HtmlDecode(DisplayText(c, visibleIndex, RowValue(Data[visibleIndex], c.FieldName), Data[visibleIndex])))));
            foreach (ASPxSummaryItem item in GroupSummary.Where(t => t.Visible))
            {
                object value = SummaryValue(item, rows, true);
                ASPxGridViewSummaryDisplayTextEventArgs e = new ASPxGridViewSummaryDisplayTextEventArgs(item, value,
                    string.Format(CultureInfo.CurrentCulture, item.DisplayFormat ?? "{0}", value), visibleIndex, true);
                SummaryDisplayText?.Invoke(this, e);
                w.Write(" ");
                Tag(w, "span", "dx-summary", e.Text);
            }
            w.Write("</td></tr>");
        }

        // the cell as HtmlDataCellPrepared leaves it (Text, CssClass, Visible, Enabled)
        private System.Web.UI.WebControls.TableCell Cell(GridViewDataColumn column, int visibleIndex, object key, object value, DataRowView row)
        {
            System.Web.UI.WebControls.TableCell cell = new System.Web.UI.WebControls.TableCell();
            // Anything a handler sets on the cell beyond Text, CssClass, Visible and Enabled is
            // dropped, such as styles or attributes. The library renders the prepared cell with
            // those settings.
            HtmlDataCellPrepared?.Invoke(this, new ASPxGridViewTableDataCellEventArgs(cell, column, visibleIndex, key, value, f => RowValue(row, f)));
            return cell;
        }

        private void RenderDetailButton(HtmlTextWriter w, int visibleIndex, object key)
        {
            ASPxGridViewDetailRowButtonEventArgs e = new ASPxGridViewDetailRowButtonEventArgs(visibleIndex, key, IsExpanded(key));
            DetailRowGetButtonVisibility?.Invoke(this, e);
            w.Write("<td>");
            if (e.ButtonState != GridViewDetailRowButtonState.Hidden && SettingsDetail.ShowDetailButtons) Button(w, "detail:" + visibleIndex, e.IsExpanded ? "−" : "+");
            w.Write("</td>");
        }

        private bool CommandButton(GridViewCommandColumn command, ColumnCommandButtonType type, int visibleIndex)
        {
            // CommandButtonInitialize is raised here only for the Edit and Delete buttons of data
            // rows, always with IsEditingRow false, and only Visible is applied. The library
            // raises it for its other command buttons too and also applies Enabled and Text.
            ASPxGridViewCommandButtonEventArgs e = new ASPxGridViewCommandButtonEventArgs(command, type, visibleIndex, false);
            CommandButtonInitialize?.Invoke(this, e);
            return e.Visible;
        }

        // custom buttons raise the client CustomButtonClick (e.buttonID, e.visibleIndex)
        private void RenderCustomButtons(HtmlTextWriter w, GridViewCommandColumn command, int visibleIndex)
        {
            foreach (GridViewCommandColumnCustomButton b in command.CustomButtons)
            {
                ASPxGridViewCustomButtonEventArgs e = new ASPxGridViewCustomButtonEventArgs(command, b.ID, visibleIndex, false);
                CustomButtonInitialize?.Invoke(this, e);
                // Only Visible and Text from CustomButtonInitialize are applied, and IsEditingRow
                // is always false here. The library also honours Enabled.
                if (b.Visible && e.Visible != DevExpress.Utils.DefaultBoolean.False)
                    w.Write("<button type=\"button\" class=\"btn btn-sm btn-light\" data-custom=\"" + Attr(b.ID) + "\">" + HttpUtility.HtmlEncode(e.Text ?? b.Text ?? b.ID) + "</button>");
            }
        }

        // a row of editors (new row when row is null), CellEditorInitialize per editor, the errors of the last try
        private void RenderEditRow(HtmlTextWriter w, List<GridViewColumn> columns, int visibleIndex, DataRowView row)
        {
            // Every editing mode but Batch renders this same inline row of editors in place of the
            // data row, including EditForm, EditFormAndDisplayRow and PopupEditForm. The library
            // lays those modes out as an edit form or popup.
            w.Write("<tr class=\"dx-edit\"" + (row == null ? " data-new=\"1\"" : " data-keys=\"" + Attr(Json.Serialize(KeyFields.ToDictionary(f => f, f => RowValue(row, f)))) + "\"") + ">");
            if (Templates.DetailRow != null && SettingsDetail.ShowDetailRow) w.Write("<td></td>");
            foreach (GridViewColumn c in columns)
            {
                w.Write("<td>");
                if (c is GridViewCommandColumn)
                {
                    Button(w, "save", "حفظ", "btn-primary");
                    Button(w, "cancel", "إلغاء");
                }
                else if (c is GridViewDataColumn d && d.ReadOnly)
                    w.Write(DisplayText(d, visibleIndex, row == null ? editValues?[d.FieldName] : RowValue(row, d.FieldName), row));
                else if (c is GridViewDataColumn column)
                {
                    object value = editValues != null ? editValues[column.FieldName] : RowValue(row, column.FieldName);
                    (editors != null && editors.TryGetValue(column, out ASPxEditBase made) ? made : CreateEditor(column, visibleIndex, row, value, row == null ? "new" : visibleIndex.ToString(CultureInfo.InvariantCulture))).RenderControl(w);
                    if (editErrors != null && (editErrors.Errors.TryGetValue(column, out string error) || editErrors.EditorPropertiesErrors.TryGetValue(column, out error)))
                        Tag(w, "div", "dx-error", error);
                }
                w.Write("</td>");
            }
            w.Write("</tr>");
            if (editErrors?.RowError != null) w.Write("<tr><td colspan=\"" + columns.Count + "\" class=\"dx-error\">" + HttpUtility.HtmlEncode(editErrors.RowError) + "</td></tr>");
        }

        // batch mode: every row with its editors (the new-row template is the hidden row with visible index -1)
        private void RenderBatchRow(HtmlTextWriter w, List<GridViewColumn> columns, int visibleIndex, DataRowView row, bool details)
        {
            object key = row == null ? null : RowKey(row);
            OrderedDictionary values = row == null ? NewRowValues(null) : null;
            w.Write("<tr data-vi=\"" + visibleIndex + "\"" + (row == null ? " class=\"dx-batch-new\" style=\"display:none\"" : " class=\"dx-batch\" data-keys=\"" + Attr(Json.Serialize(KeyFields.ToDictionary(f => f, f => RowValue(row, f)))) + "\"") + ">");
            if (details) w.Write("<td></td>");
            foreach (GridViewColumn c in columns)
            {
                System.Web.UI.WebControls.TableCell cell = c is GridViewDataColumn dc && row != null ? Cell(dc, visibleIndex, key, RowValue(row, dc.FieldName), row) : new System.Web.UI.WebControls.TableCell();
                w.Write("<td" + (string.IsNullOrEmpty(cell.CssClass) ? "" : " class=\"" + Attr(cell.CssClass) + "\"") + ">");
                if (c is GridViewCommandColumn command)
                {
                    if (command.ShowDeleteButton && SettingsDataSecurity.AllowDelete) Button(w, "batchdelete", "حذف");
                    if (row != null) RenderCustomButtons(w, command, visibleIndex);
                }
                else if (c is GridViewDataColumn d)
                {
                    object value = row == null ? values[d.FieldName] : RowValue(row, d.FieldName);
                    if (!cell.Visible) { }
                    else if (d.ReadOnly || !cell.Enabled || !SettingsDataSecurity.AllowEdit && row != null)
                        w.Write("<span data-field=\"" + Attr(d.FieldName) + "\" data-value=\"" + Attr(Convert.ToString(value, CultureInfo.InvariantCulture)) + "\">" + DisplayText(d, visibleIndex, value, row) + "</span>");
                    else CreateEditor(d, visibleIndex, row, value, row == null ? "new" : visibleIndex.ToString(CultureInfo.InvariantCulture)).RenderControl(w);
                }
                w.Write("</td>");
            }
            w.Write("</tr>");
        }

        // the editor of a column for one row, as the column's properties describe it, after CellEditorInitialize
        private ASPxEditBase CreateEditor(GridViewDataColumn column, int visibleIndex, DataRowView row, object value, string rowId)
        {
            ASPxEditBase editor;
            // Only the first editor found in an EditItemTemplate is kept and rendered; the
            // template's other controls are not. The library renders the whole template.
            ASPxEditBase templated = column.EditItemTemplate == null ? null : TemplateEditor(column, visibleIndex, row);
            if (templated != null) editor = templated;
            else if (column is GridViewDataComboBoxColumn combo)
            {
                ComboBoxProperties p = combo.PropertiesComboBox;
                ASPxComboBox box = new ASPxComboBox { ValueType = p.ValueType, DropDownStyle = p.DropDownStyle, TextField = p.TextField, ValueField = p.ValueField, TextFormatString = p.TextFormatString,
                    DataSource = p.DataSource ?? FindOutwards(p.DataSourceID) };
                foreach (ListBoxColumn c in p.Columns) box.Columns.Add(c);
                foreach (ListEditItem item in ComboItems(combo)) box.Items.Add(item);
                editor = box;
            }
            else if (column is GridViewDataCheckColumn check)
                editor = new ASPxCheckBox { ValueType = check.PropertiesCheckEdit.ValueType, ValueChecked = check.PropertiesCheckEdit.ValueChecked, ValueUnchecked = check.PropertiesCheckEdit.ValueUnchecked };
            else if (column is GridViewDataSpinEditColumn) editor = new ASPxSpinEdit();
            else if (column is GridViewDataDateColumn date) editor = new ASPxDateEdit { EditFormat = date.PropertiesDateEdit.EditFormat, EditFormatString = date.PropertiesDateEdit.EditFormatString };
            else editor = new ASPxTextBox();
            // Only some edit properties are applied to the editor: the combo's list settings, the
            // check values, the date formats, ClientInstanceName and the client-side events.
            // Others, such as a spin editor's MinValue and MaxValue or a text box's MaxLength,
            // have no effect here, while the library applies them.
            EditPropertiesBase properties = EditProperties(column) ?? (column as GridViewDataCheckColumn)?.PropertiesCheckEdit;
            editor.ID = ClientID + "_DXEditor" + rowId + "_" + column.FieldName;
            editor.GridField = column.FieldName;
            editor.CallbackTarget = UniqueID;
            if (templated == null) editor.ClientInstanceName = properties?.ClientInstanceName;
            if (properties != null && templated == null)
                foreach (System.Reflection.PropertyInfo h in typeof(EditClientSideEvents).GetProperties()) h.SetValue(editor.ClientSideEvents, h.GetValue(properties.ClientSideEvents));
            editor.Value = value is DBNull ? null : value;
            CellEditorInitialize?.Invoke(this, new ASPxGridViewEditorEventArgs(column, visibleIndex, editor, row == null ? null : RowKey(row), value));
            return editor;
        }

        private ASPxEditBase TemplateEditor(GridViewDataColumn column, int visibleIndex, DataRowView row)
        {
            GridViewEditItemTemplateContainer container = new GridViewEditItemTemplateContainer(this, visibleIndex, row == null ? null : RowKey(row), row, column);
            column.EditItemTemplate.InstantiateIn(container);
            return FirstEditor(container);
        }

        private static ASPxEditBase FirstEditor(Control parent)
        {
            foreach (Control c in parent.Controls)
                if ((c as ASPxEditBase ?? FirstEditor(c)) is ASPxEditBase found) return found;
            return null;
        }

        // the items of a combo box column: its Items, or TextField/ValueField of its data source, bound into its Items
        // (the grid binds them on load, so the code reads a value's text from the column's Items during callbacks)
        private IEnumerable<ListEditItem> ComboItems(GridViewDataComboBoxColumn column)
        {
            ComboBoxProperties p = column.PropertiesComboBox;
            if (p.Items.Count > 0 && !p.ItemsBound) return p.Items;
            DataView view = ToDataView(p.DataSource ?? FindOutwards(p.DataSourceID));
            if (view == null) return p.Items;
            p.Items.Clear();
            foreach (DataRowView r in view) p.Items.Add(Convert.ToString(r[p.TextField ?? p.ValueField], CultureInfo.CurrentCulture), r[p.ValueField ?? p.TextField]);
            p.ItemsBound = true;
            return p.Items;
        }

        internal string DisplayText(GridViewDataColumn column, int visibleIndex, object value, DataRowView row)
        {
            string text;
            if (column is GridViewDataComboBoxColumn combo)
                text = ComboItems(combo).FirstOrDefault(i => Convert.ToString(i.Value, CultureInfo.InvariantCulture) == Convert.ToString(value, CultureInfo.InvariantCulture))?.Text ?? Convert.ToString(value, CultureInfo.CurrentCulture);
            else
            {
                string format = EditProperties(column)?.DisplayFormatString;
                text = value == null || value is DBNull ? string.Empty : string.IsNullOrEmpty(format) ? Convert.ToString(value, CultureInfo.CurrentCulture) : string.Format(CultureInfo.CurrentCulture, format.Contains("{") ? format : "{0:" + format + "}", value);
            }
            ASPxGridViewColumnDisplayTextEventArgs e = new ASPxGridViewColumnDisplayTextEventArgs(column, visibleIndex, value, f => RowValue(row, f)) { DisplayText = text };
            CustomColumnDisplayText?.Invoke(this, e);
            return e.EncodeHtml ? HttpUtility.HtmlEncode(e.DisplayText) : e.DisplayText;
        }

        private static void Button(HtmlTextWriter w, string command, string text, string css = "btn-light") =>
            w.Write("<button type=\"button\" class=\"btn btn-sm " + css + "\" data-cmd=\"" + command + "\">" + HttpUtility.HtmlEncode(text) + "</button>");

        private static void Tag(HtmlTextWriter w, string tag, string css, string text) =>
            w.Write("<" + tag + " class=\"" + css + "\">" + HttpUtility.HtmlEncode(text) + "</" + tag + ">");

        private static string Attr(string value) => HttpUtility.HtmlAttributeEncode(value ?? string.Empty);
    }
}
