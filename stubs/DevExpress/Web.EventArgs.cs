// Stand-in for DevExpress ASP.NET controls (event args and delegates of DevExpress.Web): only the members Mohaseb calls; see README.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI.WebControls;
using DevExpress.Utils;

namespace DevExpress.Web
{
    public delegate void CallbackEventHandlerBase(object sender, CallbackEventArgsBase e);
    public delegate void ASPxGridViewCustomCallbackEventHandler(object sender, ASPxGridViewCustomCallbackEventArgs e);
    public delegate void ASPxGridViewColumnDisplayTextEventHandler(object sender, ASPxGridViewColumnDisplayTextEventArgs e);
    public delegate void ASPxGridViewEditorEventHandler(object sender, ASPxGridViewEditorEventArgs e);
    public delegate void ASPxGridViewSummaryDisplayTextEventHandler(object sender, ASPxGridViewSummaryDisplayTextEventArgs e);
    public delegate void ASPxGridToolbarItemClickEventHandler(object sender, ASPxGridToolbarItemClickEventArgs e);
    public delegate void ASPxGridViewCustomButtonEventHandler(object sender, ASPxGridViewCustomButtonEventArgs e);
    public delegate void ASPxGridViewCommandButtonEventHandler(object sender, ASPxGridViewCommandButtonEventArgs e);
    public delegate void ASPxGridViewDetailRowButtonEventHandler(object sender, ASPxGridViewDetailRowButtonEventArgs e);
    public delegate void ASPxGridViewDetailRowEventHandler(object sender, ASPxGridViewDetailRowEventArgs e);
    public delegate void ASPxGridViewTableRowEventHandler(object sender, ASPxGridViewTableRowEventArgs e);
    public delegate void ASPxGridViewTableDataCellEventHandler(object sender, ASPxGridViewTableDataCellEventArgs e);
    public delegate void ButtonEditClickEventHandler(object source, ButtonEditClickEventArgs e);
    public delegate void ListEditItemsRequestedByFilterConditionEventHandler(object source, ListEditItemsRequestedByFilterConditionEventArgs e);
    public delegate void ListEditItemRequestedByValueEventHandler(object source, ListEditItemRequestedByValueEventArgs e);
    public delegate void ListEditCustomFilteringEventHandler(object sender, ListEditCustomFilteringEventArgs e);
    public delegate void LayoutItemDataBoundEventHandler(object sender, LayoutItemDataBoundEventArgs e);
    public delegate void MenuItemEventHandler(object source, MenuItemEventArgs e);
    public delegate void TreeViewVirtualModeCreateChildrenEventHandler(object source, TreeViewVirtualModeCreateChildrenEventArgs e);
    public delegate void TreeViewNodeCancelEventHandler(object source, TreeViewNodeCancelEventArgs e);
    public delegate void EditValidationEventHandler(object sender, ValidationEventArgs e);
    public delegate void FileUploadCompleteEventHandler(object sender, FileUploadCompleteEventArgs e);
    public delegate void TabControlCancelEventHandler(object source, TabControlCancelEventArgs e);

    public class CallbackEventArgsBase : EventArgs
    {
        public CallbackEventArgsBase(string parameter) { Parameter = parameter; }
        public string Parameter { get; }
    }

    public class ASPxGridViewCustomCallbackEventArgs : EventArgs
    {
        public ASPxGridViewCustomCallbackEventArgs(string parameters) { Parameters = parameters; }
        public string Parameters { get; }
    }

    // Row-bound args take a field-value accessor for the row they describe.
    public class ASPxGridViewColumnDisplayTextEventArgs : EventArgs
    {
        private readonly Func<string, object> rowValue;
        public ASPxGridViewColumnDisplayTextEventArgs(GridViewDataColumn column, int visibleIndex, object value, Func<string, object> rowValue)
        {
            Column = column;
            VisibleIndex = visibleIndex;
            Value = value;
            this.rowValue = rowValue;
        }
        public GridViewDataColumn Column { get; }
        public int VisibleIndex { get; }
        public object Value { get; }
        public string DisplayText { get; set; }
        public bool EncodeHtml { get; set; } = true;
        /// <summary>
        /// The value comes only from the accessor the grid passes to the constructor, so only the
        /// row this event describes can be read. With no accessor it gives null, where the library
        /// reads the field from the grid's own data.
        /// </summary>
        public object GetFieldValue(string fieldName) => rowValue?.Invoke(fieldName);
    }

    public class ASPxGridViewEditorEventArgs : EventArgs
    {
        public ASPxGridViewEditorEventArgs(GridViewDataColumn column, int visibleIndex, ASPxEditBase editor, object keyValue, object value)
        {
            Column = column;
            VisibleIndex = visibleIndex;
            Editor = editor;
            KeyValue = keyValue;
            Value = value;
        }
        public GridViewDataColumn Column { get; }
        public int VisibleIndex { get; }
        public ASPxEditBase Editor { get; }
        public object KeyValue { get; }
        public object Value { get; }
    }

    public class ASPxGridViewSummaryDisplayTextEventArgs : EventArgs
    {
        public ASPxGridViewSummaryDisplayTextEventArgs(ASPxSummaryItem item, object value, string text, int visibleIndex, bool isGroupSummary)
        {
            Item = item;
            Value = value;
            Text = text;
            VisibleIndex = visibleIndex;
            IsGroupSummary = isGroupSummary;
        }
        public ASPxSummaryItem Item { get; }
        public object Value { get; }
        public string Text { get; set; }
        public bool EncodeHtml { get; set; } = true;
        public int VisibleIndex { get; }
        public bool IsGroupSummary { get; }
        public bool IsTotalSummary => !IsGroupSummary;
    }

    // Chain ASPxGridToolbarItemClickEventArgs <- Data.ASPxGridViewToolbarItemClickEventArgs <- Bootstrap args, so a
    // handler written for any of the three binds to the grid's event (delegate parameter contravariance).
    public class ASPxGridToolbarItemClickEventArgs : EventArgs
    {
        public ASPxGridToolbarItemClickEventArgs(GridToolbarItem item) { Item = item; }
        public GridToolbarItem Item { get; }
        public bool Handled { get; set; }
    }

    public class ASPxGridViewCustomButtonEventArgs : EventArgs
    {
        public ASPxGridViewCustomButtonEventArgs(GridViewCommandColumn column, string buttonID, int visibleIndex, bool isEditingRow)
        {
            Column = column;
            ButtonID = buttonID;
            VisibleIndex = visibleIndex;
            IsEditingRow = isEditingRow;
        }
        public GridViewCommandColumn Column { get; }
        public string ButtonID { get; }
        public int VisibleIndex { get; }
        public bool IsEditingRow { get; }
        public DefaultBoolean Visible { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean Enabled { get; set; } = DefaultBoolean.Default;
        public string Text { get; set; }
    }

    /// <summary>
    /// Only these button types exist in this stub. The library's ColumnCommandButtonType also has
    /// others, such as SelectCheckbox, so code that names those does not compile against it.
    /// </summary>
    public enum ColumnCommandButtonType { Edit, New, Delete, Select, Update, Cancel, ClearFilter, ApplyFilter }

    public class ASPxGridViewCommandButtonEventArgs : EventArgs
    {
        public ASPxGridViewCommandButtonEventArgs(GridViewCommandColumn column, ColumnCommandButtonType buttonType, int visibleIndex, bool isEditingRow)
        {
            Column = column;
            ButtonType = buttonType;
            VisibleIndex = visibleIndex;
            IsEditingRow = isEditingRow;
        }
        public GridViewCommandColumn Column { get; }
        public ColumnCommandButtonType ButtonType { get; }
        public int VisibleIndex { get; }
        public bool IsEditingRow { get; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public string Text { get; set; }
    }

    public enum GridViewDetailRowButtonState { Default, Visible, Hidden }

    public class ASPxGridViewDetailRowButtonEventArgs : EventArgs
    {
        public ASPxGridViewDetailRowButtonEventArgs(int visibleIndex, object keyValue, bool isExpanded)
        {
            VisibleIndex = visibleIndex;
            KeyValue = keyValue;
            IsExpanded = isExpanded;
        }
        public int VisibleIndex { get; }
        public object KeyValue { get; }
        public bool IsExpanded { get; }
        public GridViewDetailRowButtonState ButtonState { get; set; }
    }

    public class ASPxGridViewDetailRowEventArgs : EventArgs
    {
        public ASPxGridViewDetailRowEventArgs(int visibleIndex, bool expanded) { VisibleIndex = visibleIndex; Expanded = expanded; }
        public int VisibleIndex { get; }
        public bool Expanded { get; }
    }

    /// <summary>
    /// The library's GridViewRowType has more kinds than these, such as Preview. Code that tests
    /// for them does not compile here.
    /// </summary>
    public enum GridViewRowType { Data, Group, Detail, InlineEdit, EditForm, EditingErrorRow, Footer, GroupFooter, EmptyDataRow, Header }

    public class ASPxGridViewTableRowEventArgs : EventArgs
    {
        private readonly Func<string, object> rowValue;
        public ASPxGridViewTableRowEventArgs(TableRow row, GridViewRowType rowType, int visibleIndex, object keyValue, Func<string, object> rowValue)
        {
            Row = row;
            RowType = rowType;
            VisibleIndex = visibleIndex;
            KeyValue = keyValue;
            this.rowValue = rowValue;
        }
        public TableRow Row { get; }
        public GridViewRowType RowType { get; }
        public int VisibleIndex { get; }
        public object KeyValue { get; }
        /// <summary>
        /// As with GetFieldValue, the value is read only through the accessor given at construction
        /// and is null when none was given.
        /// </summary>
        public object GetValue(string fieldName) => rowValue?.Invoke(fieldName);
    }

    public class ASPxGridViewTableDataCellEventArgs : EventArgs
    {
        private readonly Func<string, object> rowValue;
        public ASPxGridViewTableDataCellEventArgs(TableCell cell, GridViewDataColumn dataColumn, int visibleIndex, object keyValue, object cellValue, Func<string, object> rowValue)
        {
            Cell = cell;
            DataColumn = dataColumn;
            VisibleIndex = visibleIndex;
            KeyValue = keyValue;
            CellValue = cellValue;
            this.rowValue = rowValue;
        }
        public TableCell Cell { get; }
        public GridViewDataColumn DataColumn { get; }
        public int VisibleIndex { get; }
        public object KeyValue { get; }
        public object CellValue { get; }
        public object GetValue(string fieldName) => rowValue?.Invoke(fieldName);
    }

    public class ButtonEditClickEventArgs : EventArgs
    {
        public ButtonEditClickEventArgs(int buttonIndex) { ButtonIndex = buttonIndex; }
        public int ButtonIndex { get; }
    }

    public class ListEditItemsRequestedByFilterConditionEventArgs : EventArgs
    {
        public ListEditItemsRequestedByFilterConditionEventArgs(int beginIndex, int endIndex, string filter)
        {
            BeginIndex = beginIndex;
            EndIndex = endIndex;
            Filter = filter;
        }
        public int BeginIndex { get; }
        public int EndIndex { get; }
        public string Filter { get; }
    }

    public class ListEditItemRequestedByValueEventArgs : EventArgs
    {
        public ListEditItemRequestedByValueEventArgs(object value) { Value = value; }
        public object Value { get; }
    }

    public class ListEditCustomFilteringEventArgs : EventArgs
    {
        public ListEditCustomFilteringEventArgs(string filter) { Filter = filter; }
        public string Filter { get; }
        public string FilterExpression { get; set; }
        public IDictionary<string, string[]> CustomHighlighting { get; set; }
    }

    public class LayoutItemDataBoundEventArgs : EventArgs
    {
        public LayoutItemDataBoundEventArgs(LayoutItem layoutItem, object nestedControlValue)
        {
            LayoutItem = layoutItem;
            NestedControlValue = nestedControlValue;
        }
        public LayoutItem LayoutItem { get; }
        public object NestedControlValue { get; }
    }

    public class MenuItemEventArgs : EventArgs
    {
        public MenuItemEventArgs(MenuItem item) { Item = item; }
        public MenuItem Item { get; }
    }

    public class TreeViewVirtualModeCreateChildrenEventArgs : EventArgs
    {
        public TreeViewVirtualModeCreateChildrenEventArgs(string nodeName) { NodeName = nodeName; }
        public string NodeName { get; }
        public List<TreeViewVirtualNode> Children { get; set; }
    }

    public class TreeViewNodeCancelEventArgs : CancelEventArgs
    {
        public TreeViewNodeCancelEventArgs(TreeViewNode node) { Node = node; }
        public TreeViewNode Node { get; }
    }

    public class ValidationEventArgs : EventArgs
    {
        public ValidationEventArgs(object value) { Value = value; }
        public object Value { get; set; }
        public bool IsValid { get; set; } = true;
        public string ErrorText { get; set; }
    }

    public class FileUploadCompleteEventArgs : EventArgs
    {
        public FileUploadCompleteEventArgs(UploadedFile uploadedFile) { UploadedFile = uploadedFile; IsValid = uploadedFile != null && uploadedFile.IsValid; }
        public UploadedFile UploadedFile { get; }
        public string CallbackData { get; set; }
        public bool IsValid { get; set; }
        public string ErrorText { get; set; }
    }

    public class TabControlCancelEventArgs : CancelEventArgs
    {
        public TabControlCancelEventArgs(TabPage tab) { Tab = tab; }
        public TabPage Tab { get; }
    }

    public enum GridViewContextMenuType { Rows, Columns, Footer, GroupPanel }
    public enum FormLayoutAdaptivityMode { Off, SingleColumnWindowLimit }
}
