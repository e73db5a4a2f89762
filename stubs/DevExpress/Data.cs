// Stand-in for DevExpress ASP.NET controls (DevExpress.Data, .Data.Filtering, .Utils, .Export: summaries, criteria, shared enums): only the members Mohaseb calls; see README.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DevExpress.Data
{
    public enum CustomSummaryProcess { Start, Calculate, Finalize }

    public enum SummaryItemType { Sum, Min, Max, Count, Average, Custom, None }

    public enum ColumnSortOrder { None, Ascending, Descending }

    public delegate void CustomSummaryEventHandler(object sender, CustomSummaryEventArgs e);

    public class CustomSummaryEventArgs : EventArgs
    {
        private readonly Func<string, object> rowValue;

        public CustomSummaryEventArgs(CustomSummaryProcess summaryProcess, object item, bool isGroupSummary, int rowHandle,
            object fieldValue, Func<string, object> rowValue)
        {
            SummaryProcess = summaryProcess;
            Item = item;
            IsGroupSummary = isGroupSummary;
            RowHandle = rowHandle;
            FieldValue = fieldValue;
            this.rowValue = rowValue;
        }

        public CustomSummaryProcess SummaryProcess { get; }
        public object Item { get; }
        public bool IsGroupSummary { get; }
        public bool IsTotalSummary => !IsGroupSummary;
        public int RowHandle { get; }
        public object FieldValue { get; }
        public object TotalValue { get; set; }
        public bool TotalValueReady { get; set; }
        public object GetValue(string fieldName) => rowValue?.Invoke(fieldName);
    }
}

namespace DevExpress.Data.Filtering
{
    /// <summary>
    /// This stub lists only three function types, while the DevExpress enum has many more, so these
    /// members' underlying numbers can differ from the library's.
    /// </summary>
    public enum FunctionOperatorType { Contains, StartsWith, EndsWith }

    public enum GroupOperatorType { And, Or }

    public abstract class CriteriaOperator
    {
        public static CriteriaOperator And(IEnumerable<CriteriaOperator> operands) => GroupOperator.Combine(GroupOperatorType.And, operands);
        public static CriteriaOperator And(params CriteriaOperator[] operands) => GroupOperator.Combine(GroupOperatorType.And, operands);
        public static CriteriaOperator Or(IEnumerable<CriteriaOperator> operands) => GroupOperator.Combine(GroupOperatorType.Or, operands);
        public static CriteriaOperator Or(params CriteriaOperator[] operands) => GroupOperator.Combine(GroupOperatorType.Or, operands);

        public static implicit operator CriteriaOperator(string value) => new OperandValue(value);

        public static string ToString(CriteriaOperator criteria) => criteria?.ToString() ?? string.Empty;

        public abstract override string ToString();
    }

    public class OperandProperty : CriteriaOperator
    {
        public OperandProperty() { }
        public OperandProperty(string propertyName) { PropertyName = propertyName; }
        public string PropertyName { get; set; }
        public override string ToString() => "[" + PropertyName + "]";
    }

    public class OperandValue : CriteriaOperator
    {
        public OperandValue() { }
        public OperandValue(object value) { Value = value; }
        public object Value { get; set; }

        public override string ToString()
        {
            switch (Value)
            {
                case null: return "null";
                case string s: return "'" + s.Replace("'", "''") + "'";
                case bool b: return b ? "True" : "False";
                case DateTime d: return "#" + d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "#";
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return "'" + Value.ToString().Replace("'", "''") + "'";
            }
        }
    }

    public class FunctionOperator : CriteriaOperator
    {
        public FunctionOperator(FunctionOperatorType operatorType, params CriteriaOperator[] operands)
        {
            OperatorType = operatorType;
            Operands = new List<CriteriaOperator>(operands ?? new CriteriaOperator[0]);
        }

        public FunctionOperator(FunctionOperatorType operatorType, IEnumerable<CriteriaOperator> operands)
            : this(operatorType, operands?.ToArray()) { }

        public FunctionOperatorType OperatorType { get; set; }
        public List<CriteriaOperator> Operands { get; }

        public override string ToString() =>
            OperatorType + "(" + string.Join(", ", Operands.Select(o => o?.ToString() ?? "null")) + ")";
    }

    public class GroupOperator : CriteriaOperator
    {
        public GroupOperator(GroupOperatorType operatorType, IEnumerable<CriteriaOperator> operands)
        {
            OperatorType = operatorType;
            Operands = new List<CriteriaOperator>(operands);
        }

        public GroupOperatorType OperatorType { get; set; }
        public List<CriteriaOperator> Operands { get; }

        public static CriteriaOperator Combine(GroupOperatorType operatorType, IEnumerable<CriteriaOperator> operands)
        {
            List<CriteriaOperator> list = (operands ?? Enumerable.Empty<CriteriaOperator>()).Where(o => !ReferenceEquals(o, null)).ToList();
            if (list.Count == 0) return null;
            if (list.Count == 1) return list[0];
            return new GroupOperator(operatorType, list);
        }

        public override string ToString() =>
            string.Join(" " + OperatorType + " ", Operands.Select(o => o is GroupOperator ? "(" + o + ")" : o.ToString()));
    }
}

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }
    public enum AutoBoolean { Auto, True, False }
}

namespace DevExpress.Export
{
    public enum ExportType { Default, DataAware, WYSIWYG }
}
