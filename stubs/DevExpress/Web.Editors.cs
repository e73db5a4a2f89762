// Stand-in for DevExpress ASP.NET controls (editors: text, combo, spin, date, check, radio list, calendar): only the members Mohaseb calls; see README.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web
{
    // Lets markup write ValueType="System.Int32": parses the name and gives page compilers an InstanceDescriptor.
    public class ValueTypeTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) => destinationType == typeof(InstanceDescriptor) || destinationType == typeof(string) || base.CanConvertTo(context, destinationType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string name)) return base.ConvertFrom(context, culture, value);
            name = name.Trim();
            return Type.GetType(name) ?? Type.GetType("System." + name) ?? throw new FormatException("unknown type " + name);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value is Type type)
            {
                string name = type.Assembly == typeof(object).Assembly ? type.FullName : type.AssemblyQualifiedName;
                if (destinationType == typeof(string)) return name;
                if (destinationType == typeof(InstanceDescriptor))
                    return new InstanceDescriptor(typeof(Type).GetMethod("GetType", new[] { typeof(string) }), new object[] { name });
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    public class EditClientSideEvents : CallbackClientSideEvents
    {
        public string ValueChanged { get; set; }
        public string TextChanged { get; set; }
        public string KeyDown { get; set; }
        public string KeyPress { get; set; }
        public string KeyUp { get; set; }
        public string GotFocus { get; set; }
        public string LostFocus { get; set; }
        public string Validation { get; set; }
        public string ButtonClick { get; set; }
        public string SelectedIndexChanged { get; set; }
        public string DropDown { get; set; }
        public string CloseUp { get; set; }
        public string DateChanged { get; set; }
        public string NumberChanged { get; set; }
        public string CheckedChanged { get; set; }
    }

    [ParseChildren(true)]
    public class ValidationSettings
    {
        public string ValidationGroup { get; set; }
        public bool CausesValidation { get; set; }
        public string ErrorText { get; set; }
        public ErrorDisplayMode ErrorDisplayMode { get; set; } = ErrorDisplayMode.ImageWithTooltip;
        public bool SetFocusOnError { get; set; }
        public RequiredFieldValidationPattern RequiredField { get; } = new RequiredFieldValidationPattern();
    }

    public class RequiredFieldValidationPattern
    {
        public bool IsRequired { get; set; }
        public string ErrorText { get; set; }
    }

    public enum ErrorDisplayMode { None, Text, ImageWithText, ImageWithTooltip }

    public class ASPxEditBase : ASPxDataWebControlBase
    {
        public virtual object Value { get; set; }
        internal bool FocusRequested { get; private set; }

        public override void Focus()
        {
            FocusRequested = true;
            if (Page != null) base.Focus();
        }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public EditClientSideEvents ClientSideEvents { get; } = new EditClientSideEvents();
    }

    public class ASPxEdit : ASPxEditBase
    {
        public bool ReadOnly { get; set; }
        public bool AutoPostBack { get; set; }
        public bool IsValid { get; set; } = true;
        public string ErrorText { get; set; }
        public string NullText { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ValidationSettings ValidationSettings { get; } = new ValidationSettings();
        public event EditValidationEventHandler Validation;
        public event EventHandler ValueChanged;

        public void Validate()
        {
            ValidationEventArgs e = new ValidationEventArgs(Value);
            if (ValidationSettings.RequiredField.IsRequired && (Value == null || Value.ToString().Length == 0))
            {
                e.IsValid = false;
                e.ErrorText = ValidationSettings.RequiredField.ErrorText;
            }
            Validation?.Invoke(this, e);
            IsValid = e.IsValid;
            ErrorText = e.ErrorText;
        }
    }

    public class ASPxTextEdit : ASPxEdit
    {
        public virtual string Text { get; set; } = string.Empty;
        public override object Value { get => Text; set => Text = value?.ToString() ?? string.Empty; }
        public string DisplayFormatString { get; set; }
        public int MaxLength { get; set; }
    }

    public class ASPxTextBox : ASPxTextEdit
    {
        public bool Password { get; set; }
    }

    public enum ButtonsPosition { Right, Left }

    public class EditButton
    {
        public EditButton() { }
        public EditButton(string text) { Text = text; }
        public string Text { get; set; }
        public string ToolTip { get; set; }
        public bool Visible { get; set; } = true;
        public bool ClientVisible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public ButtonsPosition Position { get; set; }
        public string IconCssClass { get; set; }
    }

    public class EditButtonCollection : Collection<EditButton>
    {
        public EditButton Add(string text) { EditButton b = new EditButton(text); Add(b); return b; }
    }

    public class ASPxButtonEditBase : ASPxTextEdit
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public EditButtonCollection Buttons { get; } = new EditButtonCollection();
        public event ButtonEditClickEventHandler ButtonClick;
    }

    public class ASPxButtonEdit : ASPxButtonEditBase { }

    public class ListEditItem
    {
        public ListEditItem() { }
        public ListEditItem(string text) { Text = text; Value = text; }
        public ListEditItem(string text, object value) { Text = text; Value = value; }
        public string Text { get; set; }
        [TypeConverter(typeof(StringConverter))]
        public object Value { get; set; }
        public override string ToString() => Text;
    }

    public class ListEditItemCollection : Collection<ListEditItem>
    {
        public ListEditItem Add(string text) { ListEditItem i = new ListEditItem(text); Add(i); return i; }
        public ListEditItem Add(string text, object value) { ListEditItem i = new ListEditItem(text, value); Add(i); return i; }
        public ListEditItem FindByText(string text)
        {
            foreach (ListEditItem i in this) if (i.Text == text) return i;
            return null;
        }
        public ListEditItem FindByValue(object value) { int i = IndexOfValue(value); return i < 0 ? null : this[i]; }
        public int IndexOfValue(object value)
        {
            for (int i = 0; i < Count; i++)
                if (Equals(this[i].Value, value) || (this[i].Value != null && value != null && this[i].Value.ToString() == value.ToString())) return i;
            return -1;
        }
    }

    public class ListBoxColumn
    {
        public ListBoxColumn() { }
        public ListBoxColumn(string fieldName) { FieldName = fieldName; }
        public ListBoxColumn(string fieldName, string caption) { FieldName = fieldName; Caption = caption; }
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public Unit Width { get; set; }
        public bool Visible { get; set; } = true;
    }

    public class ListBoxColumnCollection : Collection<ListBoxColumn>
    {
        public ListBoxColumn Add(string fieldName) { ListBoxColumn c = new ListBoxColumn(fieldName); Add(c); return c; }
        public ListBoxColumn Add(string fieldName, string caption) { ListBoxColumn c = new ListBoxColumn(fieldName, caption); Add(c); return c; }
    }

    public enum IncrementalFilteringMode { None, StartsWith, Contains }
    public enum DropDownStyle { DropDownList, DropDown }

    public class ASPxComboBox : ASPxButtonEditBase
    {
        private int selectedIndex = -1;
        private object value;

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ListEditItemCollection Items { get; } = new ListEditItemCollection();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ListBoxColumnCollection Columns { get; } = new ListBoxColumnCollection();
        public string TextField { get; set; }
        public string ValueField { get; set; }
        public string TextFormatString { get; set; }
        [TypeConverter(typeof(ValueTypeTypeConverter))]
        public Type ValueType { get; set; } = typeof(string);
        public int FilterMinLength { get; set; }
        public IncrementalFilteringMode IncrementalFilteringMode { get; set; } = IncrementalFilteringMode.StartsWith;
        public DropDownStyle DropDownStyle { get; set; }
        public bool EnableCallbackMode { get; set; }
        public int CallbackPageSize { get; set; } = 100;

        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                selectedIndex = value;
                if (value >= 0 && value < Items.Count) { this.value = Items[value].Value; base.Text = Items[value].Text; }
                else if (value < 0) { this.value = null; base.Text = string.Empty; }
            }
        }

        public ListEditItem SelectedItem
        {
            get => selectedIndex >= 0 && selectedIndex < Items.Count ? Items[selectedIndex] : null;
            set => SelectedIndex = value == null ? -1 : Items.IndexOf(value);
        }

        public override object Value
        {
            get => value;
            set
            {
                this.value = value;
                selectedIndex = value == null ? -1 : Items.IndexOfValue(value);
                base.Text = selectedIndex >= 0 ? Items[selectedIndex].Text : value?.ToString() ?? string.Empty;
            }
        }

        public override string Text
        {
            get => base.Text;
            set
            {
                base.Text = value ?? string.Empty;
                ListEditItem item = Items.FindByText(base.Text);
                selectedIndex = item == null ? -1 : Items.IndexOf(item);
                if (item != null) this.value = item.Value;
            }
        }

        public event EventHandler SelectedIndexChanged;
        public event ListEditItemsRequestedByFilterConditionEventHandler ItemsRequestedByFilterCondition;
        public event ListEditItemRequestedByValueEventHandler ItemRequestedByValue;
        public event ListEditCustomFilteringEventHandler CustomFiltering;
        public event CallbackEventHandlerBase Callback;

        public void DataBindItems() =>
            throw new NotImplementedException("stand-in: ASPxComboBox.DataBindItems, comes with data binding");
    }

    public class ASPxSpinEdit : ASPxButtonEditBase
    {
        private decimal? number;

        public decimal Number { get => number ?? 0m; set => number = value; }
        public override object Value { get => number; set => number = value == null || value is DBNull || value.ToString().Length == 0 ? (decimal?)null : Convert.ToDecimal(value, CultureInfo.InvariantCulture); }
        public override string Text
        {
            get => number?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
            set => number = decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal d) ? d : (decimal?)null;
        }
        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }
        public decimal Increment { get; set; } = 1m;
        public int DecimalPlaces { get; set; }
        public SpinEditNumberType NumberType { get; set; }
        public bool AllowNull { get; set; } = true;
        public event EventHandler NumberChanged;
    }

    public enum SpinEditNumberType { Float, Integer }
    public enum EditFormat { Date, DateTime, Time, Custom }

    public class ASPxDateEdit : ASPxButtonEditBase
    {
        private DateTime? date;

        public DateTime Date { get => date ?? DateTime.MinValue; set => date = value; }
        public override object Value { get => date; set => date = value == null || value is DBNull ? (DateTime?)null : Convert.ToDateTime(value, CultureInfo.InvariantCulture); }
        public override string Text
        {
            get => date?.ToString(TextFormat, CultureInfo.InvariantCulture) ?? string.Empty;
            set => date = DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d) ? d : (DateTime?)null;
        }
        public EditFormat EditFormat { get; set; }
        public string EditFormatString { get; set; }
        public event EventHandler DateChanged;

        private string TextFormat =>
            EditFormat == EditFormat.Custom && !string.IsNullOrEmpty(EditFormatString) ? EditFormatString
            : EditFormat == EditFormat.DateTime ? "yyyy-MM-dd HH:mm"
            : EditFormat == EditFormat.Time ? "HH:mm" : "yyyy-MM-dd";
    }

    public class ASPxCheckBox : ASPxEdit
    {
        public bool Checked { get; set; }
        public string Text { get; set; }
        [TypeConverter(typeof(ValueTypeTypeConverter))]
        public Type ValueType { get; set; } = typeof(bool);
        [TypeConverter(typeof(StringConverter))]
        public object ValueChecked { get; set; } = true;
        [TypeConverter(typeof(StringConverter))]
        public object ValueUnchecked { get; set; } = false;
        public override object Value { get => Checked ? ValueChecked : ValueUnchecked; set => Checked = Equals(value, ValueChecked) || (value != null && ValueChecked != null && value.ToString() == ValueChecked.ToString()); }
        public event EventHandler CheckedChanged;
    }

    public class ASPxCalendar : ASPxEdit
    {
        public DateTime SelectedDate { get; set; }
        public override object Value { get => SelectedDate == DateTime.MinValue ? (object)null : SelectedDate; set => SelectedDate = value == null ? DateTime.MinValue : Convert.ToDateTime(value, CultureInfo.InvariantCulture); }
        public event EventHandler SelectionChanged;
    }

    public class ASPxListEdit : ASPxEdit
    {
        private int selectedIndex = -1;
        private object value;

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ListEditItemCollection Items { get; } = new ListEditItemCollection();
        public string TextField { get; set; }
        public string ValueField { get; set; }
        [TypeConverter(typeof(ValueTypeTypeConverter))]
        public Type ValueType { get; set; } = typeof(string);

        public int SelectedIndex
        {
            get => selectedIndex;
            set { selectedIndex = value; this.value = value >= 0 && value < Items.Count ? Items[value].Value : null; }
        }

        public ListEditItem SelectedItem
        {
            get => selectedIndex >= 0 && selectedIndex < Items.Count ? Items[selectedIndex] : null;
            set => SelectedIndex = value == null ? -1 : Items.IndexOf(value);
        }

        public override object Value
        {
            get => value;
            set { this.value = value; selectedIndex = value == null ? -1 : Items.IndexOfValue(value); }
        }

        public event EventHandler SelectedIndexChanged;
    }

    public class ASPxRadioButtonList : ASPxListEdit
    {
        public RepeatDirection RepeatDirection { get; set; } = RepeatDirection.Vertical;
        public int RepeatColumns { get; set; }
        public RepeatLayout RepeatLayout { get; set; } = RepeatLayout.Table;
    }
}
