// Stand-in for DevExpress ASP.NET controls (editors: text, combo, spin, date, check, radio list, calendar): only the members Mohaseb calls; see README.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Web;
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

    // Editors render their input(s) under their UniqueID and read them back from the posted form (a postback or a
    // callback posts the whole form). A change raises the value events; AutoPostBack posts back on change. Inside a grid
    // row the input carries data-field instead of a name (GridField) and the grid reads it.
    public class ASPxEditBase : ASPxDataWebControlBase, IPostBackDataHandler, IPostBackEventHandler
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

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (GridField == null) Page.RegisterRequiresPostBack(this);
        }

        // the posted text of this editor (null: not posted); true when the value changed
        internal virtual bool LoadPosted(string posted, NameValueCollection form) => false;
        internal virtual void RaiseChanged() { }
        internal virtual void RaisePostBack(string argument) { }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection) =>
            LoadPosted(postCollection[postDataKey], postCollection);
        void IPostBackDataHandler.RaisePostDataChangedEvent() => RaiseChanged();
        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument) => RaisePostBack(eventArgument);

        internal string InputAttributes(string css = "form-control")
        {
            return PostName + " id=\"" + ClientID + "_I\"" + (css == null ? "" : " class=\"" + css + "\"") + (IsEnabled ? "" : " disabled")
                + (this is ASPxEdit edit && edit.ReadOnly ? " readonly" : "") + (FocusRequested ? " autofocus" : "");
        }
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

        internal override bool LoadPosted(string posted, NameValueCollection form)
        {
            if (posted == null || ReadOnly) return false;
            string before = Convert.ToString(Value, CultureInfo.InvariantCulture);
            SetPosted(posted);
            return before != Convert.ToString(Value, CultureInfo.InvariantCulture);
        }

        internal virtual void SetPosted(string posted) => Value = posted;

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            if (AutoPostBack) writer.AddAttribute("data-apb", "1");
        }

        internal override void RaiseChanged() => ValueChanged?.Invoke(this, EventArgs.Empty);

        // the editor's own input; then the error text of the last validation
        protected override void RenderContents(HtmlTextWriter w)
        {
            RenderInput(w);
            if (!IsValid && !string.IsNullOrEmpty(ErrorText)) w.Write("<div class=\"dx-error\">" + HttpUtility.HtmlEncode(ErrorText) + "</div>");
        }

        internal virtual void RenderInput(HtmlTextWriter w) { }

        internal string PlaceHolder => string.IsNullOrEmpty(NullText) ? "" : " placeholder=\"" + Attr(NullText) + "\"";
    }

    public class ASPxTextEdit : ASPxEdit
    {
        public virtual string Text { get; set; } = string.Empty;
        public override object Value { get => Text; set => Text = value?.ToString() ?? string.Empty; }
        /// <summary>
        /// DisplayFormatString is kept but never applied here, so the rendered value is always the
        /// raw Text; DevExpress formats the shown text with it while the editor is not focused.
        /// </summary>
        public string DisplayFormatString { get; set; }
        public int MaxLength { get; set; }
        public event EventHandler TextChanged;

        internal override void RaiseChanged()
        {
            base.RaiseChanged();
            TextChanged?.Invoke(this, EventArgs.Empty);
        }

        internal virtual string InputType => "text";

        internal override void RenderInput(HtmlTextWriter w) =>
            w.Write("<input type=\"" + InputType + "\"" + InputAttributes() + " value=\"" + Attr(Text) + "\"" + PlaceHolder + (MaxLength > 0 ? " maxlength=\"" + MaxLength + "\"" : "") + " />");
    }

    public class ASPxTextBox : ASPxTextEdit
    {
        public bool Password { get; set; }
        internal override string InputType => Password ? "password" : "text";

        internal override void RenderInput(HtmlTextWriter w)
        {
            if (!Password) base.RenderInput(w);
            else w.Write("<input type=\"password\"" + InputAttributes() + " value=\"\"" + PlaceHolder + " />");
        }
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

    // its buttons (data-btn = index) raise the client ButtonClick; without one they post back "btn:<index>"
    public class ASPxButtonEditBase : ASPxTextEdit
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public EditButtonCollection Buttons { get; } = new EditButtonCollection();
        public event ButtonEditClickEventHandler ButtonClick;

        internal override void RaisePostBack(string argument)
        {
            if (argument != null && argument.StartsWith("btn:")) ButtonClick?.Invoke(this, new ButtonEditClickEventArgs(int.Parse(argument.Substring(4))));
        }

        internal override void RenderInput(HtmlTextWriter w)
        {
            if (Buttons.Count == 0) { RenderEditor(w); return; }
            w.Write("<div class=\"input-group\">");
            RenderEditor(w);
            w.Write("<div class=\"input-group-append\">");
            for (int i = 0; i < Buttons.Count; i++)
                if (Buttons[i].Visible)
                    w.Write("<button type=\"button\" class=\"btn btn-outline-secondary\" data-btn=\"" + i + "\"" + (Buttons[i].ClientVisible ? "" : " style=\"display:none\"")
                        + (Buttons[i].Enabled && IsEnabled ? "" : " disabled") + ">" + HttpUtility.HtmlEncode(Buttons[i].Text ?? "…") + "</button>");
            w.Write("</div></div>");
        }

        internal virtual void RenderEditor(HtmlTextWriter w) => base.RenderInput(w);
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

    // A select of its items; with a filter handler (ItemsRequestedByFilterCondition) or DropDownStyle.DropDown also a text
    // input, posted as <UniqueID>$T, whose typing asks the server for the matching items. Items come from the markup or,
    // with DataSource/DataSourceID, from TextField/ValueField (or Columns with TextFormatString) when bound; a combo with
    // DataSourceID binds itself on load. Callbacks: filter:<text>, value:<value>, else the Callback event.
    public class ASPxComboBox : ASPxButtonEditBase
    {
        private object value;
        private string text = string.Empty;
        private bool bound;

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
        /// <summary>
        /// Nothing in this stub reads IncrementalFilteringMode, and the combo never filters its own
        /// items. What is typed only reaches the ItemsRequestedByFilterCondition handler as
        /// FilterText. In DevExpress this mode makes the editor itself narrow its items by prefix
        /// or substring.
        /// </summary>
        public IncrementalFilteringMode IncrementalFilteringMode { get; set; } = IncrementalFilteringMode.StartsWith;
        public DropDownStyle DropDownStyle { get; set; }
        public bool EnableCallbackMode { get; set; }
        public int CallbackPageSize { get; set; } = 100;

        public int SelectedIndex
        {
            get => value == null ? -1 : Items.IndexOfValue(value);
            set => Value = value >= 0 && value < Items.Count ? Items[value].Value : null;
        }

        public ListEditItem SelectedItem
        {
            get => SelectedIndex >= 0 ? Items[SelectedIndex] : null;
            set => SelectedIndex = value == null ? -1 : Items.IndexOf(value);
        }

        public override object Value
        {
            get => value;
            set
            {
                this.value = value is DBNull ? null : value;
                text = SelectedItem?.Text ?? this.value?.ToString() ?? string.Empty;
            }
        }

        public override string Text
        {
            get => SelectedItem?.Text ?? text;
            set
            {
                text = value ?? string.Empty;
                ListEditItem item = Items.FindByText(text);
                if (item != null) this.value = item.Value;
                else if (DropDownStyle == DropDownStyle.DropDown) this.value = text.Length == 0 ? null : text;
            }
        }

        public event EventHandler SelectedIndexChanged;
        public event ListEditItemsRequestedByFilterConditionEventHandler ItemsRequestedByFilterCondition;
        public event ListEditItemRequestedByValueEventHandler ItemRequestedByValue;
        /// <summary>
        /// This stub declares CustomFiltering but never raises it. DevExpress raises it while a
        /// combo filters its items, so a handler attached here does nothing.
        /// </summary>
        public event ListEditCustomFilteringEventHandler CustomFiltering;
        public event CallbackEventHandlerBase Callback;

        internal string FilterText { get; set; }
        private bool HasFilter => ItemsRequestedByFilterCondition != null || DropDownStyle == DropDownStyle.DropDown;

        public override void DataBind()
        {
            DataBindItems();
            base.DataBind();
        }

        // the items from DataSource / DataSourceID, the value kept (or found by a text set before the items came)
        public void DataBindItems()
        {
            DataView view = SelectData();
            bound = true;
            if (view == null) return;
            Items.Clear();
            foreach (DataRowView row in view)
            {
                object itemValue = ValueField != null && view.Table.Columns.Contains(ValueField) ? row[ValueField] : null;
                string itemText;
                if (Columns.Count > 0 && !string.IsNullOrEmpty(TextFormatString))
                    itemText = string.Format(CultureInfo.CurrentCulture, TextFormatString, Columns.Cast<ListBoxColumn>().Select(c => view.Table.Columns.Contains(c.FieldName) ? row[c.FieldName] : null).ToArray());
                else if (TextField != null && view.Table.Columns.Contains(TextField)) itemText = Convert.ToString(row[TextField], CultureInfo.CurrentCulture);
                else itemText = Convert.ToString(itemValue ?? row[0], CultureInfo.CurrentCulture);
                Items.Add(itemText, itemValue is DBNull ? null : itemValue ?? itemText);
            }
            if (value == null && text.Length > 0) value = Items.FindByText(text)?.Value;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!bound && !string.IsNullOrEmpty(DataSourceID)) DataBindItems();
        }

        protected override void OnPreRender(EventArgs e)
        {
            if (!bound && !string.IsNullOrEmpty(DataSourceID)) DataBindItems();
            base.OnPreRender(e);
        }

        // items the code bound from a DataSource stay in view state for the next postback or callback (DataSourceID binds again)
        protected override object SaveViewState() =>
            new Pair(base.SaveViewState(), bound && string.IsNullOrEmpty(DataSourceID) ? Items.SelectMany(i => new[] { i.Text, i.Value }).ToArray() : null);

        protected override void LoadViewState(object savedState)
        {
            Pair state = (Pair)savedState;
            base.LoadViewState(state.First);
            if (state.Second is object[] items && Items.Count == 0)
                for (int i = 0; i < items.Length; i += 2) Items.Add((string)items[i], items[i + 1]);
        }

        internal object Convert2(string posted)
        {
            if (string.IsNullOrEmpty(posted)) return null;
            if (ValueType == null || ValueType == typeof(string) || ValueType == typeof(object)) return posted;
            try { return Convert.ChangeType(posted, ValueType, CultureInfo.InvariantCulture); }
            catch (FormatException) { return posted; }
        }

        internal override bool LoadPosted(string posted, NameValueCollection form)
        {
            if (ReadOnly) return false;
            string typed = form[(GridField ?? UniqueID) + "$T"];
            if (posted == null && typed == null) return false;
            object before = value;
            FilterText = typed;
            value = Convert2(posted);
            if (value != null && SelectedIndex < 0)
            {
                ItemRequestedByValue?.Invoke(this, new ListEditItemRequestedByValueEventArgs(value));
                text = value.ToString();
            }
            else text = SelectedItem?.Text ?? string.Empty;
            if (value == null && !string.IsNullOrEmpty(typed) && DropDownStyle == DropDownStyle.DropDown) Text = typed;
            return Convert.ToString(before, CultureInfo.InvariantCulture) != Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        internal override void RaiseChanged()
        {
            base.RaiseChanged();
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnCallback(string parameter)
        {
            if (parameter.StartsWith("filter:"))
            {
                FilterText = parameter.Substring(7);
                // The range passed is always the first page, from 0 to CallbackPageSize - 1. With
                // the default of 100 that is 0 to 99, on every filter callback. DevExpress asks
                // for later pages with higher begin and end indexes as the list is scrolled.
                if (FilterText.Length >= FilterMinLength)
                    ItemsRequestedByFilterCondition?.Invoke(this, new ListEditItemsRequestedByFilterConditionEventArgs(0, CallbackPageSize - 1, FilterText));
            }
            else if (parameter.StartsWith("value:"))
                ItemRequestedByValue?.Invoke(this, new ListEditItemRequestedByValueEventArgs(Convert2(parameter.Substring(6))));
            else Callback?.Invoke(this, new CallbackEventArgsBase(parameter));
        }

        internal void RaiseCallback(string parameter) => OnCallback(parameter);

        internal override void RenderEditor(HtmlTextWriter w)
        {
            if (value != null && SelectedIndex < 0 && ItemRequestedByValue != null)
                ItemRequestedByValue(this, new ListEditItemRequestedByValueEventArgs(value));
            if (HasFilter)
                w.Write("<input type=\"search\" class=\"form-control dx-combo-filter\" autocomplete=\"off\""
                    + (GridField != null ? " data-filter=\"" + Attr(GridField) + "$T\"" : " name=\"" + Attr(UniqueID) + "$T\"")
                    + " value=\"" + Attr(FilterText ?? (SelectedIndex < 0 ? text : "")) + "\"" + PlaceHolder + (IsEnabled && !ReadOnly ? "" : " disabled") + " />");
            w.Write("<select" + InputAttributes() + ">");
            if (SelectedIndex < 0 || !ValidationSettings.RequiredField.IsRequired) w.Write("<option value=\"\"></option>");
            if (value != null && SelectedIndex < 0 && DropDownStyle == DropDownStyle.DropDownList)
                w.Write("<option value=\"" + Attr(Convert.ToString(value, CultureInfo.InvariantCulture)) + "\" selected>" + HttpUtility.HtmlEncode(text) + "</option>");
            foreach (ListEditItem item in Items)
                w.Write("<option value=\"" + Attr(Convert.ToString(item.Value, CultureInfo.InvariantCulture)) + "\"" + (item == SelectedItem ? " selected" : "") + ">" + HttpUtility.HtmlEncode(item.Text) + "</option>");
            w.Write("</select>");
        }
    }

    public class ASPxSpinEdit : ASPxButtonEditBase
    {
        private decimal? number;

        public decimal Number { get => number ?? 0m; set => number = value; }
        public override object Value { get => number; set => number = value == null || value is DBNull || value.ToString().Length == 0 ? (decimal?)null : Convert.ToDecimal(value, CultureInfo.InvariantCulture); }
        public override string Text
        {
            get => number?.ToString("0.##########", CultureInfo.InvariantCulture) ?? string.Empty;
            set => number = decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal d) ? d : (decimal?)null;
        }
        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }
        public decimal Increment { get; set; } = 1m;
        /// <summary>
        /// DecimalPlaces is stored but never used: Text always gives up to ten decimals in
        /// invariant culture, so 2.5 shows as "2.5" even with DecimalPlaces = 2. In DevExpress it
        /// sets how many decimal digits the editor shows.
        /// </summary>
        public int DecimalPlaces { get; set; }
        public SpinEditNumberType NumberType { get; set; }
        public bool AllowNull { get; set; } = true;
        public event EventHandler NumberChanged;

        internal override void SetPosted(string posted) => Text = posted;
        internal override string InputType => "number\" step=\"any";

        internal override void RaiseChanged()
        {
            base.RaiseChanged();
            NumberChanged?.Invoke(this, EventArgs.Empty);
        }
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

        /// <summary>
        /// These fixed invariant patterns, such as "yyyy-MM-dd" for EditFormat.Date, differ from
        /// DevExpress, which takes the Date and DateTime formats from the current culture.
        /// </summary>
        private string TextFormat =>
            EditFormat == EditFormat.Custom && !string.IsNullOrEmpty(EditFormatString) ? EditFormatString
            : EditFormat == EditFormat.DateTime ? "yyyy-MM-dd HH:mm"
            : EditFormat == EditFormat.Time ? "HH:mm" : "yyyy-MM-dd";

        // a date input (datetime-local with a time) posting ISO text
        internal override void SetPosted(string posted) =>
            date = DateTime.TryParse(posted, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d) ? d : (DateTime?)null;
        private bool WithTime => EditFormat == EditFormat.DateTime || (EditFormat == EditFormat.Custom && (EditFormatString ?? "").Contains("H"));
        internal override string InputType => WithTime ? "datetime-local" : "date";

        internal override void RenderEditor(HtmlTextWriter w) =>
            w.Write("<input type=\"" + InputType + "\"" + InputAttributes() + " value=\"" + (date?.ToString(WithTime ? "yyyy-MM-ddTHH:mm" : "yyyy-MM-dd", CultureInfo.InvariantCulture) ?? "") + "\" />");

        internal override void RaiseChanged()
        {
            base.RaiseChanged();
            DateChanged?.Invoke(this, EventArgs.Empty);
        }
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

        // not posted when unchecked: the page asks for its post data on every postback
        internal override bool LoadPosted(string posted, NameValueCollection form)
        {
            if (ReadOnly) return false;
            bool before = Checked;
            Checked = posted != null;
            return before != Checked;
        }

        internal override void RaiseChanged()
        {
            base.RaiseChanged();
            CheckedChanged?.Invoke(this, EventArgs.Empty);
        }

        internal override void RenderInput(HtmlTextWriter w) =>
            w.Write("<label class=\"dx-check\"><input type=\"checkbox\" value=\"on\"" + InputAttributes(null) + (Checked ? " checked" : "") + " /> " + HttpUtility.HtmlEncode(Text ?? "") + "</label>");
    }

    public class ASPxCalendar : ASPxEdit
    {
        public DateTime SelectedDate { get; set; }
        public override object Value { get => SelectedDate == DateTime.MinValue ? (object)null : SelectedDate; set => SelectedDate = value == null ? DateTime.MinValue : Convert.ToDateTime(value, CultureInfo.InvariantCulture); }
        public event EventHandler SelectionChanged;

        internal override void SetPosted(string posted) => Value = DateTime.TryParse(posted, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d) ? d : (object)null;
        internal override void RaiseChanged()
        {
            base.RaiseChanged();
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// The calendar is a single date input posting ISO text. DevExpress renders a month grid of
        /// selectable days instead.
        /// </summary>
        internal override void RenderInput(HtmlTextWriter w) =>
            w.Write("<input type=\"date\"" + InputAttributes() + " value=\"" + (SelectedDate == DateTime.MinValue ? "" : SelectedDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)) + "\" />");
    }

    public class ASPxListEdit : ASPxEdit
    {
        private object value;

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ListEditItemCollection Items { get; } = new ListEditItemCollection();
        public string TextField { get; set; }
        public string ValueField { get; set; }
        [TypeConverter(typeof(ValueTypeTypeConverter))]
        public Type ValueType { get; set; } = typeof(string);

        public int SelectedIndex
        {
            get => value == null ? -1 : Items.IndexOfValue(value);
            set => this.value = value >= 0 && value < Items.Count ? Items[value].Value : null;
        }

        public ListEditItem SelectedItem
        {
            get => SelectedIndex >= 0 ? Items[SelectedIndex] : null;
            set => SelectedIndex = value == null ? -1 : Items.IndexOf(value);
        }

        public override object Value
        {
            get => value;
            set => this.value = value is DBNull ? null : value;
        }

        public event EventHandler SelectedIndexChanged;

        // the items from DataSource / DataSourceID (TextField, ValueField); a list with DataSourceID binds itself on load
        public override void DataBind()
        {
            BindItems();
            base.DataBind();
        }

        private bool bound;

        private void BindItems()
        {
            DataView view = SelectData();
            bound = true;
            if (view == null) return;
            Items.Clear();
            foreach (DataRowView row in view)
                Items.Add(Convert.ToString(row[TextField ?? ValueField], CultureInfo.CurrentCulture), row[ValueField ?? TextField]);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!bound && !string.IsNullOrEmpty(DataSourceID)) BindItems();
        }

        internal override void SetPosted(string posted)
        {
            value = string.IsNullOrEmpty(posted) ? null : posted;
            if (value != null && ValueType != null && ValueType != typeof(string) && ValueType != typeof(object))
                try { value = Convert.ChangeType(posted, ValueType, CultureInfo.InvariantCulture); } catch (FormatException) { }
        }

        internal override void RaiseChanged()
        {
            base.RaiseChanged();
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ASPxRadioButtonList : ASPxListEdit
    {
        public RepeatDirection RepeatDirection { get; set; } = RepeatDirection.Vertical;
        /// <summary>
        /// RepeatColumns and RepeatLayout are kept but ignored when rendering, which only uses
        /// RepeatDirection for a CSS class. DevExpress lays the items out in that many columns and
        /// in that layout.
        /// </summary>
        public int RepeatColumns { get; set; }
        public RepeatLayout RepeatLayout { get; set; } = RepeatLayout.Table;

        internal override void RenderInput(HtmlTextWriter w)
        {
            w.Write("<div class=\"dx-radio" + (RepeatDirection == RepeatDirection.Horizontal ? " dx-horizontal" : "") + "\">");
            for (int i = 0; i < Items.Count; i++)
                w.Write("<label><input type=\"radio\"" + PostName + " value=\"" + Attr(Convert.ToString(Items[i].Value, CultureInfo.InvariantCulture)) + "\""
                    + (i == SelectedIndex ? " checked" : "") + (IsEnabled && !ReadOnly ? "" : " disabled") + " /> " + HttpUtility.HtmlEncode(Items[i].Text) + "</label>");
            w.Write("</div>");
        }
    }
}
