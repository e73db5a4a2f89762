// Stand-in for DevExpress ASP.NET controls (grid view, vertical grid, columns, summaries, toolbars, templates, exporter): only the members Mohaseb calls; see README.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Web.Data;
using DevExpress.XtraPrinting;

namespace DevExpress.Web
{
    // ---- edit properties of data columns ----

    [ParseChildren(true)]
    public class EditPropertiesBase
    {
        public string DisplayFormatString { get; set; }
        public string NullText { get; set; }
        public string ClientInstanceName { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public EditClientSideEvents ClientSideEvents { get; } = new EditClientSideEvents();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ValidationSettings ValidationSettings { get; } = new ValidationSettings();
    }

    public class TextBoxProperties : EditPropertiesBase
    {
        public int MaxLength { get; set; }
    }

    public class SpinEditProperties : EditPropertiesBase
    {
        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }
        public decimal Increment { get; set; } = 1m;
        public int DecimalPlaces { get; set; }
        public SpinEditNumberType NumberType { get; set; }
        public bool AllowNull { get; set; } = true;
    }

    public class DateEditProperties : EditPropertiesBase
    {
        public EditFormat EditFormat { get; set; }
        public string EditFormatString { get; set; }
    }

    public class CheckBoxProperties : EditPropertiesBase
    {
        [TypeConverter(typeof(ValueTypeTypeConverter))]
        public Type ValueType { get; set; } = typeof(bool);
        [TypeConverter(typeof(StringConverter))]
        public object ValueChecked { get; set; } = true;
        [TypeConverter(typeof(StringConverter))]
        public object ValueUnchecked { get; set; } = false;
    }

    public class ComboBoxProperties : EditPropertiesBase
    {
        public object DataSource { get; set; }
        public string DataSourceID { get; set; }
        public string TextField { get; set; }
        public string ValueField { get; set; }
        public string TextFormatString { get; set; }
        [TypeConverter(typeof(ValueTypeTypeConverter))]
        public Type ValueType { get; set; } = typeof(string);
        public IncrementalFilteringMode IncrementalFilteringMode { get; set; } = IncrementalFilteringMode.StartsWith;
        public DropDownStyle DropDownStyle { get; set; }
        public bool EnableCallbackMode { get; set; }
        public int CallbackPageSize { get; set; } = 100;
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ListEditItemCollection Items { get; } = new ListEditItemCollection();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ListBoxColumnCollection Columns { get; } = new ListBoxColumnCollection();
    }

    // ---- columns ----

    [ParseChildren(true)]
    public class GridViewColumn
    {
        public GridViewColumn() { Columns = new GridViewColumnCollection(this); }

        public string Name { get; set; }
        public string Caption { get; set; }
        public bool Visible { get; set; } = true;
        public int VisibleIndex { get; set; } = -1;
        public Unit Width { get; set; }
        public string ToolTip { get; set; }
        public GridViewColumn ParentBand { get; internal set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridViewColumnCollection Columns { get; }
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridViewHeaderTemplateContainer))]
        public ITemplate HeaderTemplate { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridViewFooterCellTemplateContainer))]
        public ITemplate FooterTemplate { get; set; }
        public override string ToString() => Caption ?? Name ?? string.Empty;
    }

    public class GridViewDataColumn : GridViewColumn
    {
        public GridViewDataColumn() { }
        public GridViewDataColumn(string fieldName) { FieldName = fieldName; }
        public GridViewDataColumn(string fieldName, string caption) { FieldName = fieldName; Caption = caption; }

        public string FieldName { get; set; }
        public bool ReadOnly { get; set; }
        public int GroupIndex { get; set; } = -1;
        public int SortIndex { get; set; } = -1;
        public ColumnSortOrder SortOrder { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridViewDataItemTemplateContainer))]
        public ITemplate DataItemTemplate { get; set; }
        // the editor of the column in edited rows: the first editor of the template (with its own server and client events)
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridViewEditItemTemplateContainer))]
        public ITemplate EditItemTemplate { get; set; }
        public override string ToString() => Caption ?? FieldName ?? Name ?? string.Empty;
    }

    public class GridViewDataTextColumn : GridViewDataColumn
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TextBoxProperties PropertiesTextEdit { get; } = new TextBoxProperties();
    }

    public class GridViewDataSpinEditColumn : GridViewDataColumn
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public SpinEditProperties PropertiesSpinEdit { get; } = new SpinEditProperties();
    }

    public class GridViewDataDateColumn : GridViewDataColumn
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public DateEditProperties PropertiesDateEdit { get; } = new DateEditProperties();
    }

    public class GridViewDataCheckColumn : GridViewDataColumn
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public CheckBoxProperties PropertiesCheckEdit { get; } = new CheckBoxProperties();
    }

    public class GridViewDataComboBoxColumn : GridViewDataColumn
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ComboBoxProperties PropertiesComboBox { get; } = new ComboBoxProperties();
    }

    public class GridViewBandColumn : GridViewColumn { }

    public class GridViewCommandColumnCustomButton
    {
        public string ID { get; set; }
        public string Text { get; set; }
        public bool Visible { get; set; } = true;
    }

    public class GridViewCommandColumnCustomButtonCollection : Collection<GridViewCommandColumnCustomButton>
    {
        public GridViewCommandColumnCustomButton this[string id]
        {
            get
            {
                foreach (GridViewCommandColumnCustomButton b in this) if (b.ID == id) return b;
                return null;
            }
        }
    }

    public class GridViewCommandColumn : GridViewColumn
    {
        public bool ShowNewButton { get; set; }
        public bool ShowNewButtonInHeader { get; set; }
        public bool ShowEditButton { get; set; }
        public bool ShowDeleteButton { get; set; }
        public bool ShowUpdateButton { get; set; }
        public bool ShowCancelButton { get; set; }
        public GridCommandButtonRenderMode ButtonRenderMode { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridViewCommandColumnCustomButtonCollection CustomButtons { get; } = new GridViewCommandColumnCustomButtonCollection();
    }

    public enum GridCommandButtonRenderMode { Default, Link, Image, Button }

    public class GridViewColumnCollection : Collection<GridViewColumn>
    {
        private readonly GridViewColumn band;
        public GridViewColumnCollection() { }
        public GridViewColumnCollection(GridViewColumn band) { this.band = band; }

        public GridViewColumn this[string name] => Find(this, name);

        protected override void InsertItem(int index, GridViewColumn item)
        {
            base.InsertItem(index, item);
            item.ParentBand = band;
        }

        private static GridViewColumn Find(GridViewColumnCollection columns, string name)
        {
            foreach (GridViewColumn c in columns) if (c.Name == name) return c;
            foreach (GridViewColumn c in columns) if (c is GridViewDataColumn d && d.FieldName == name) return c;
            foreach (GridViewColumn c in columns) if (c.Caption == name) return c;
            foreach (GridViewColumn c in columns)
            {
                GridViewColumn nested = Find(c.Columns, name);
                if (nested != null) return nested;
            }
            return null;
        }
    }

    // ---- summaries and format conditions ----

    public class ASPxSummaryItem
    {
        public ASPxSummaryItem() { }
        public ASPxSummaryItem(string fieldName, SummaryItemType summaryType) { FieldName = fieldName; SummaryType = summaryType; }

        public string FieldName { get; set; }
        public SummaryItemType SummaryType { get; set; } = SummaryItemType.Sum;
        public string DisplayFormat { get; set; }
        public string ValueDisplayFormat { get; set; }
        public string Tag { get; set; }
        public string ShowInColumn { get; set; }
        public string ShowInGroupFooterColumn { get; set; }
        public bool Visible { get; set; } = true;
    }

    public class ASPxSummaryItemCollection : Collection<ASPxSummaryItem>
    {
        public ASPxSummaryItem Add(SummaryItemType summaryType, string fieldName)
        {
            ASPxSummaryItem item = new ASPxSummaryItem(fieldName, summaryType);
            Add(item);
            return item;
        }
    }

    public enum GridConditionHighlightFormat
    {
        Custom, LightRedFillWithDarkRedText, LightRedFill, LightGreenFill, GreenFillWithDarkGreenText,
        YellowFillWithDarkYellowText, RedText, GreenText, BoldText, ItalicText, GreenFillWhiteText
    }

    public enum GridConditionIconSetFormat { Custom, Arrows3Colored, Arrows3Gray, Flags3, Ratings3, Style20 }

    [ParseChildren(true)]
    public class GridFormatConditionBase
    {
        public string FieldName { get; set; }
        public string ShowInColumn { get; set; }
        public bool Enabled { get; set; } = true;
    }

    public class GridViewFormatConditionHighlight : GridFormatConditionBase
    {
        public string Expression { get; set; }
        public bool ApplyToRow { get; set; }
        public GridConditionHighlightFormat Format { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public Style RowStyle { get; } = new Style();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public Style CellStyle { get; } = new Style();
    }

    public class GridViewFormatConditionIconSet : GridFormatConditionBase
    {
        public GridConditionIconSetFormat Format { get; set; }
    }

    public class GridFormatConditionCollection : Collection<GridFormatConditionBase> { }

    // ---- toolbars ----

    public enum GridViewToolbarCommand
    {
        Custom, New, Edit, Delete, Update, Cancel, Refresh, ExportToPdf, ExportToXls, ExportToXlsx
    }

    public class GridToolbarItem : MenuItem
    {
        public GridViewToolbarCommand Command { get; set; }
    }

    public class GridViewToolbarItem : GridToolbarItem { }

    public class GridViewToolbarItemCollection : Collection<GridToolbarItem>
    {
        public GridToolbarItem FindByName(string name)
        {
            foreach (GridToolbarItem i in this) if (i.Name == name) return i;
            return null;
        }
    }

    [ParseChildren(true)]
    public class GridViewToolbar
    {
        public string Name { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public GridToolbarPosition Position { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridViewToolbarItemCollection Items { get; } = new GridViewToolbarItemCollection();
    }

    public enum GridToolbarPosition { Top, Bottom }

    public class GridViewToolbarCollection : Collection<GridViewToolbar>
    {
        public GridViewToolbar FindByName(string name)
        {
            foreach (GridViewToolbar t in this) if (t.Name == name) return t;
            return null;
        }
    }

    // ---- settings ----

    public class ASPxGridViewBehaviorSettings
    {
        public bool AllowFocusedRow { get; set; }
        public bool AllowSort { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
        public bool ConfirmDelete { get; set; }
        public bool AutoExpandAllGroups { get; set; }
        public bool ProcessFocusedRowChangedOnServer { get; set; }
    }

    public enum GridViewPagerMode { ShowPager, ShowAllRecords, EndlessPaging }

    public class ASPxGridViewPagerSettings
    {
        public PagerPosition Position { get; set; } = PagerPosition.Bottom;
        public int PageSize { get; set; } = 10;
        public GridViewPagerMode Mode { get; set; }
        public bool AlwaysShowPager { get; set; }
        public bool Visible { get; set; } = true;
        public bool EnableAdaptivity { get; set; }
    }

    public class ASPxGridViewDetailSettings
    {
        public bool ShowDetailRow { get; set; }
        public bool ShowDetailButtons { get; set; } = true;
        public bool AllowOnlyOneMasterRowExpanded { get; set; }
    }

    public enum GridViewEditingMode { Inline, EditForm, EditFormAndDisplayRow, PopupEditForm, Batch }
    public enum GridViewNewItemRowPosition { Top, Bottom }
    public enum GridViewBatchEditMode { Cell, Row }
    public enum GridViewBatchStartEditAction { Click, DblClick, FocusedCellClick }

    public class GridViewBatchEditSettings
    {
        public GridViewBatchEditMode EditMode { get; set; }
        public GridViewBatchStartEditAction StartEditAction { get; set; }
        public bool ShowConfirmOnLosingChanges { get; set; } = true;
        public bool HighlightDeletedRows { get; set; } = true;
    }

    [ParseChildren(true)]
    public class ASPxGridViewEditingSettings
    {
        public GridViewEditingMode Mode { get; set; } = GridViewEditingMode.Inline;
        public GridViewNewItemRowPosition NewItemRowPosition { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridViewBatchEditSettings BatchEditSettings { get; } = new GridViewBatchEditSettings();
    }

    public class ASPxGridDataSecuritySettings
    {
        public bool AllowInsert { get; set; } = true;
        public bool AllowEdit { get; set; } = true;
        public bool AllowDelete { get; set; } = true;
    }

    public enum GridViewStatusBarMode { Auto, Hidden, Visible }
    public enum GridViewGroupFooterMode { Hidden, VisibleIfExpanded, VisibleAlways }

    public class ASPxGridViewSettings
    {
        public bool ShowFooter { get; set; }
        public bool ShowGroupPanel { get; set; }
        public bool ShowFilterRow { get; set; }
        public bool ShowTitlePanel { get; set; }
        public bool ShowColumnHeaders { get; set; } = true;
        public GridViewStatusBarMode ShowStatusBar { get; set; }
        public GridViewGroupFooterMode ShowGroupFooter { get; set; }
    }

    public class ASPxGridViewTextSettings
    {
        public string Title { get; set; }
        public string EmptyDataRow { get; set; }
        public string ConfirmDelete { get; set; }
    }

    [ParseChildren(true)]
    public class GridViewTemplates
    {
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridViewDetailRowTemplateContainer))]
        public ITemplate DetailRow { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridViewStatusBarTemplateContainer))]
        public ITemplate StatusBar { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridViewTitleTemplateContainer))]
        public ITemplate TitlePanel { get; set; }
    }

    public class GridViewDetailRows
    {
        // the keys as invariant text, as the grid's view state keeps them
        internal List<string> ExpandedKeys { get; } = new List<string>();
        public void ExpandRowByKey(object keyValue) { string key = System.Convert.ToString(keyValue, System.Globalization.CultureInfo.InvariantCulture); if (!ExpandedKeys.Contains(key)) ExpandedKeys.Add(key); }
        public void CollapseRowByKey(object keyValue) => ExpandedKeys.Remove(System.Convert.ToString(keyValue, System.Globalization.CultureInfo.InvariantCulture));
        public void CollapseAllRows() => ExpandedKeys.Clear();
    }

    public class GridViewClientSideEvents : CallbackClientSideEvents
    {
        public string FocusedRowChanged { get; set; }
        public string RowClick { get; set; }
        public string RowDblClick { get; set; }
        public string ToolbarItemClick { get; set; }
        public string CustomButtonClick { get; set; }
        public string SelectionChanged { get; set; }
        public string BatchEditStartEditing { get; set; }
        public string BatchEditEndEditing { get; set; }
        public string BatchEditRowValidating { get; set; }
        public string BatchEditChangesSaving { get; set; }
        public string BatchEditRowInserting { get; set; }
        public string BatchEditRowDeleting { get; set; }
        public string DetailRowExpanding { get; set; }
    }

    // ---- template containers ----

    public class GridViewBaseTemplateContainer : Control, INamingContainer, IDataItemContainer
    {
        public GridViewBaseTemplateContainer(ASPxGridView grid, int visibleIndex, object keyValue, object dataItem)
        {
            Grid = grid;
            VisibleIndex = visibleIndex;
            KeyValue = keyValue;
            DataItem = dataItem;
        }

        public ASPxGridView Grid { get; }
        public int VisibleIndex { get; }
        public object KeyValue { get; }
        public object DataItem { get; }
        int IDataItemContainer.DataItemIndex => VisibleIndex;
        int IDataItemContainer.DisplayIndex => VisibleIndex;
    }

    public class GridViewDataItemTemplateContainer : GridViewBaseTemplateContainer
    {
        public GridViewDataItemTemplateContainer(ASPxGridView grid, int visibleIndex, object keyValue, object dataItem, GridViewDataColumn column, string text)
            : base(grid, visibleIndex, keyValue, dataItem) { Column = column; Text = text; }
        public GridViewDataColumn Column { get; }
        public string Text { get; }
    }

    public class GridViewEditItemTemplateContainer : GridViewBaseTemplateContainer
    {
        public GridViewEditItemTemplateContainer(ASPxGridView grid, int visibleIndex, object keyValue, object dataItem, GridViewDataColumn column)
            : base(grid, visibleIndex, keyValue, dataItem) { Column = column; }
        public GridViewDataColumn Column { get; }
    }

    public class GridViewDetailRowTemplateContainer : GridViewBaseTemplateContainer
    {
        public GridViewDetailRowTemplateContainer(ASPxGridView grid, int visibleIndex, object keyValue, object dataItem)
            : base(grid, visibleIndex, keyValue, dataItem) { }
    }

    public class GridViewFooterCellTemplateContainer : GridViewBaseTemplateContainer
    {
        public GridViewFooterCellTemplateContainer(ASPxGridView grid, GridViewColumn column) : base(grid, -1, null, null) { Column = column; }
        public GridViewColumn Column { get; }
    }

    public class GridViewHeaderTemplateContainer : GridViewBaseTemplateContainer
    {
        public GridViewHeaderTemplateContainer(ASPxGridView grid, GridViewColumn column) : base(grid, -1, null, null) { Column = column; }
        public GridViewColumn Column { get; }
    }

    public class GridViewStatusBarTemplateContainer : GridViewBaseTemplateContainer
    {
        public GridViewStatusBarTemplateContainer(ASPxGridView grid) : base(grid, -1, null, null) { }
    }

    public class GridViewTitleTemplateContainer : GridViewBaseTemplateContainer
    {
        public GridViewTitleTemplateContainer(ASPxGridView grid) : base(grid, -1, null, null) { }
    }

    // ---- grids ----

    public class ASPxGridBase : ASPxDataWebControlBase
    {
        public string KeyFieldName { get; set; }
        public int PageIndex { get; set; }
        public bool EnableRowsCache { get; set; } = true;

        public int PageCount => GetPageCount();
        protected virtual int GetPageCount() => 1;
        protected void OnCustomCallback(string parameters) => CustomCallback?.Invoke(this, new ASPxGridViewCustomCallbackEventArgs(parameters));
        protected void OnBatchUpdate(ASPxDataBatchUpdateEventArgs e) => BatchUpdate?.Invoke(this, e);

        // True when the current request is an ASP.NET client callback addressed to this grid (DESIGN: __CALLBACKID).
        public bool IsCallback =>
            Page != null && Page.IsCallback && Page.Request.Params["__CALLBACKID"] == UniqueID;

        public event EventHandler BeforePerformDataSelect;
        public event ASPxGridViewCustomCallbackEventHandler CustomCallback;
        public event ASPxDataBatchUpdateEventHandler BatchUpdate;
    }

    public partial class ASPxGridView : ASPxGridBase, IBasePrintable
    {
        public ASPxGridView() { Columns = new GridViewColumnCollection(); }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridViewColumnCollection Columns { get; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ASPxSummaryItemCollection TotalSummary { get; } = new ASPxSummaryItemCollection();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ASPxSummaryItemCollection GroupSummary { get; } = new ASPxSummaryItemCollection();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridFormatConditionCollection FormatConditions { get; } = new GridFormatConditionCollection();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridViewToolbarCollection Toolbars { get; } = new GridViewToolbarCollection();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridViewTemplates Templates { get; } = new GridViewTemplates();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ASPxGridViewSettings Settings { get; } = new ASPxGridViewSettings();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ASPxGridViewBehaviorSettings SettingsBehavior { get; } = new ASPxGridViewBehaviorSettings();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ASPxGridViewPagerSettings SettingsPager { get; } = new ASPxGridViewPagerSettings();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ASPxGridViewDetailSettings SettingsDetail { get; } = new ASPxGridViewDetailSettings();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ASPxGridViewEditingSettings SettingsEditing { get; } = new ASPxGridViewEditingSettings();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ASPxGridDataSecuritySettings SettingsDataSecurity { get; } = new ASPxGridDataSecuritySettings();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ASPxGridViewTextSettings SettingsText { get; } = new ASPxGridViewTextSettings();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridViewClientSideEvents ClientSideEvents { get; } = new GridViewClientSideEvents();
        public GridViewDetailRows DetailRows { get; } = new GridViewDetailRows();

        public bool AutoGenerateColumns { get; set; } = true;
        public string Caption { get; set; }
        public AutoBoolean EnablePagingGestures { get; set; }

        public void BeginUpdate() { }
        public void EndUpdate() { }
        public void ExpandAll() { }
        public void CollapseAll() { }

        public void ClearSort()
        {
            foreach (GridViewColumn c in AllColumns(Columns))
                if (c is GridViewDataColumn d) { d.GroupIndex = -1; d.SortIndex = -1; d.SortOrder = ColumnSortOrder.None; }
        }

        public int GroupBy(GridViewColumn column)
        {
            if (!(column is GridViewDataColumn d)) return -1;
            if (d.GroupIndex < 0)
            {
                int next = 0;
                foreach (GridViewColumn c in AllColumns(Columns))
                    if (c is GridViewDataColumn g && g.GroupIndex >= next) next = g.GroupIndex + 1;
                d.GroupIndex = next;
            }
            return d.GroupIndex;
        }

        // Key of the master row whose detail row holds this grid (the grid sits inside a DetailRow template).
        public object GetMasterRowKeyValue() => GetDetailRowKeyValue(this);

        public static object GetDetailRowKeyValue(Control control)
        {
            for (Control c = control; c != null; c = c.NamingContainer)
                if (c is GridViewDetailRowTemplateContainer container) return container.KeyValue;
            return null;
        }

        internal static IEnumerable<GridViewColumn> AllColumns(GridViewColumnCollection columns)
        {
            foreach (GridViewColumn c in columns)
            {
                yield return c;
                foreach (GridViewColumn n in AllColumns(c.Columns)) yield return n;
            }
        }

        public event EventHandler FocusedRowChanged;
        public event EventHandler PageIndexChanged;
        public event ASPxGridViewColumnDisplayTextEventHandler CustomColumnDisplayText;
        public event ASPxGridViewToolbarItemClickEventHandler ToolbarItemClick;
        public event ASPxDataInitNewRowEventHandler InitNewRow;
        public event ASPxGridViewEditorEventHandler CellEditorInitialize;
        public event ASPxStartRowEditingEventHandler StartRowEditing;
        public event ASPxParseValueEventHandler ParseValue;
        public event ASPxDataValidationEventHandler RowValidating;
        public event ASPxDataInsertingEventHandler RowInserting;
        public event ASPxDataUpdatingEventHandler RowUpdating;
        public event ASPxDataDeletingEventHandler RowDeleting;
        public event ASPxDataInsertedEventHandler RowInserted;
        public event ASPxDataUpdatedEventHandler RowUpdated;
        public event ASPxDataDeletedEventHandler RowDeleted;
        public event CustomSummaryEventHandler CustomSummaryCalculate;
        public event ASPxGridViewSummaryDisplayTextEventHandler SummaryDisplayText;
        public event ASPxGridViewCustomButtonEventHandler CustomButtonInitialize;
        public event ASPxGridViewCommandButtonEventHandler CommandButtonInitialize;
        public event ASPxGridViewDetailRowButtonEventHandler DetailRowGetButtonVisibility;
        public event ASPxGridViewDetailRowEventHandler DetailRowExpandedChanged;
        public event ASPxGridViewTableRowEventHandler HtmlRowCreated;
        public event ASPxGridViewTableRowEventHandler HtmlRowPrepared;
        public event ASPxGridViewTableDataCellEventHandler HtmlDataCellPrepared;
    }

    // ---- vertical grid (detail of roles) ----

    [ParseChildren(true)]
    public class VerticalGridRow
    {
        public VerticalGridRow() { Rows = new VerticalGridRowCollection(); }
        public string Name { get; set; }
        public string Caption { get; set; }
        public bool Visible { get; set; } = true;
        public int VisibleIndex { get; set; } = -1;
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public VerticalGridRowCollection Rows { get; }
    }

    public class VerticalGridDataRow : VerticalGridRow
    {
        public string FieldName { get; set; }
        public bool ReadOnly { get; set; }
    }

    public class VerticalGridCheckRow : VerticalGridDataRow
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public CheckBoxProperties PropertiesCheckEdit { get; } = new CheckBoxProperties();
    }

    public class VerticalGridRowCollection : Collection<VerticalGridRow>
    {
        public VerticalGridRow this[string name]
        {
            get
            {
                foreach (VerticalGridRow r in this)
                    if (r.Name == name || (r is VerticalGridDataRow d && d.FieldName == name)) return r;
                return null;
            }
        }
    }

    public class ASPxVerticalGrid : ASPxGridBase
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public VerticalGridRowCollection Rows { get; } = new VerticalGridRowCollection();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ASPxGridViewEditingSettings SettingsEditing { get; } = new ASPxGridViewEditingSettings();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridViewClientSideEvents ClientSideEvents { get; } = new GridViewClientSideEvents();
        public event ASPxDataUpdatingEventHandler RecordUpdating;
    }

    public class ASPxGridViewExporter : ASPxWebControl, IBasePrintable
    {
        public string GridViewID { get; set; }
        public string FileName { get; set; }
        public bool Landscape { get; set; }
    }
}
