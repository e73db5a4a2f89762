// Stand-in for DevExpress ASP.NET controls (DevExpress.Web.Data: row editing and batch update event args): only the members Mohaseb calls; see README.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace DevExpress.Web.Data
{
    public delegate void ASPxDataInsertingEventHandler(object sender, ASPxDataInsertingEventArgs e);
    public delegate void ASPxDataUpdatingEventHandler(object sender, ASPxDataUpdatingEventArgs e);
    public delegate void ASPxDataDeletingEventHandler(object sender, ASPxDataDeletingEventArgs e);
    public delegate void ASPxDataInsertedEventHandler(object sender, ASPxDataInsertedEventArgs e);
    public delegate void ASPxDataUpdatedEventHandler(object sender, ASPxDataUpdatedEventArgs e);
    public delegate void ASPxDataDeletedEventHandler(object sender, ASPxDataDeletedEventArgs e);
    public delegate void ASPxDataInitNewRowEventHandler(object sender, ASPxDataInitNewRowEventArgs e);
    public delegate void ASPxDataValidationEventHandler(object sender, ASPxDataValidationEventArgs e);
    public delegate void ASPxDataBatchUpdateEventHandler(object sender, ASPxDataBatchUpdateEventArgs e);
    public delegate void ASPxStartRowEditingEventHandler(object sender, ASPxStartRowEditingEventArgs e);
    public delegate void ASPxParseValueEventHandler(object sender, ASPxParseValueEventArgs e);
    public delegate void ASPxGridViewToolbarItemClickEventHandler(object source, ASPxGridViewToolbarItemClickEventArgs e);

    public class ASPxDataInsertingEventArgs : CancelEventArgs
    {
        public OrderedDictionary NewValues { get; } = new OrderedDictionary();
    }

    public class ASPxDataUpdatingEventArgs : CancelEventArgs
    {
        public OrderedDictionary Keys { get; } = new OrderedDictionary();
        public OrderedDictionary OldValues { get; } = new OrderedDictionary();
        public OrderedDictionary NewValues { get; } = new OrderedDictionary();
    }

    public class ASPxDataDeletingEventArgs : CancelEventArgs
    {
        public OrderedDictionary Keys { get; } = new OrderedDictionary();
        public OrderedDictionary Values { get; } = new OrderedDictionary();
    }

    public class ASPxDataBaseUpdatedEventArgs : EventArgs
    {
        public ASPxDataBaseUpdatedEventArgs(int affectedRecords, Exception exception)
        {
            AffectedRecords = affectedRecords;
            Exception = exception;
        }
        public int AffectedRecords { get; }
        public Exception Exception { get; }
        public bool ExceptionHandled { get; set; }
    }

    public class ASPxDataInsertedEventArgs : ASPxDataBaseUpdatedEventArgs
    {
        public ASPxDataInsertedEventArgs(int affectedRecords, Exception exception) : base(affectedRecords, exception) { }
        public OrderedDictionary NewValues { get; } = new OrderedDictionary();
    }

    public class ASPxDataUpdatedEventArgs : ASPxDataBaseUpdatedEventArgs
    {
        public ASPxDataUpdatedEventArgs(int affectedRecords, Exception exception) : base(affectedRecords, exception) { }
        public OrderedDictionary Keys { get; } = new OrderedDictionary();
        public OrderedDictionary OldValues { get; } = new OrderedDictionary();
        public OrderedDictionary NewValues { get; } = new OrderedDictionary();
    }

    public class ASPxDataDeletedEventArgs : ASPxDataBaseUpdatedEventArgs
    {
        public ASPxDataDeletedEventArgs(int affectedRecords, Exception exception) : base(affectedRecords, exception) { }
        public OrderedDictionary Keys { get; } = new OrderedDictionary();
        public OrderedDictionary Values { get; } = new OrderedDictionary();
    }

    public class ASPxDataInitNewRowEventArgs : EventArgs
    {
        public OrderedDictionary NewValues { get; } = new OrderedDictionary();
    }

    public class ASPxDataValidationEventArgs : EventArgs
    {
        public ASPxDataValidationEventArgs(bool isNewRow) { IsNewRow = isNewRow; }
        public bool IsNewRow { get; }
        public OrderedDictionary Keys { get; } = new OrderedDictionary();
        public OrderedDictionary OldValues { get; } = new OrderedDictionary();
        public OrderedDictionary NewValues { get; } = new OrderedDictionary();
        public Dictionary<GridViewColumn, string> Errors { get; } = new Dictionary<GridViewColumn, string>();
        public Dictionary<GridViewColumn, string> EditorPropertiesErrors { get; } = new Dictionary<GridViewColumn, string>();
        public string RowError { get; set; }
        public bool HasErrors => Errors.Count > 0 || EditorPropertiesErrors.Count > 0 || !string.IsNullOrEmpty(RowError);
    }

    public class ASPxDataInsertValues
    {
        public OrderedDictionary NewValues { get; } = new OrderedDictionary();
    }

    public class ASPxDataUpdateValues
    {
        public OrderedDictionary Keys { get; } = new OrderedDictionary();
        public OrderedDictionary OldValues { get; } = new OrderedDictionary();
        public OrderedDictionary NewValues { get; } = new OrderedDictionary();
    }

    public class ASPxDataDeleteValues
    {
        public OrderedDictionary Keys { get; } = new OrderedDictionary();
        public OrderedDictionary Values { get; } = new OrderedDictionary();
    }

    public class ASPxDataBatchUpdateEventArgs : EventArgs
    {
        public List<ASPxDataInsertValues> InsertValues { get; } = new List<ASPxDataInsertValues>();
        public List<ASPxDataUpdateValues> UpdateValues { get; } = new List<ASPxDataUpdateValues>();
        public List<ASPxDataDeleteValues> DeleteValues { get; } = new List<ASPxDataDeleteValues>();
        public bool Handled { get; set; }
    }

    public class ASPxStartRowEditingEventArgs : CancelEventArgs
    {
        public ASPxStartRowEditingEventArgs(object editingKeyValue) { EditingKeyValue = editingKeyValue; }
        public object EditingKeyValue { get; }
    }

    public class ASPxParseValueEventArgs : EventArgs
    {
        public ASPxParseValueEventArgs(string fieldName, object value) { FieldName = fieldName; Value = value; }
        public string FieldName { get; }
        public object Value { get; set; }
    }

    public class ASPxGridViewToolbarItemClickEventArgs : ASPxGridToolbarItemClickEventArgs
    {
        public ASPxGridViewToolbarItemClickEventArgs(GridToolbarItem item) : base(item) { }
    }
}
