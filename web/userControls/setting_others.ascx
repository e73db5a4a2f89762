<%@ Control Language="C#" Inherits="userControls_setting_others" %>
<%-- the settings of sys_conf: each editor shows one row's value_, the save button stores them all --%>
<dx:BootstrapFormLayout ID="ASPxFormLayout1" runat="server" ColCount="3">
    <Items>
        <dx:BootstrapLayoutItem Caption="طريقة الطباعة">
            <ContentCollection><dx:ContentControl>
                <dx:BootstrapComboBox ID="printer_type" runat="server">
                    <ValidationSettings RequiredField-IsRequired="true" />
                    <Items>
                        <dx:ListEditItem Value="0" Text="صفحة PDF" />
                        <dx:ListEditItem Value="1" Text="طابعة حرارية على الخادم" />
                        <dx:ListEditItem Value="2" Text="طباعة حرارية من المتصفح" />
                    </Items>
                </dx:BootstrapComboBox>
            </dx:ContentControl></ContentCollection>
        </dx:BootstrapLayoutItem>
        <dx:BootstrapLayoutItem Caption="اسم الطابعة الحرارية">
            <ContentCollection><dx:ContentControl>
                <dx:BootstrapComboBox ID="thermal_printer_name" runat="server" DropDownStyle="DropDown" />
            </dx:ContentControl></ContentCollection>
        </dx:BootstrapLayoutItem>
        <dx:BootstrapLayoutItem Caption="طريقة حساب متوسط التكلفة">
            <ContentCollection><dx:ContentControl>
                <dx:BootstrapComboBox ID="avg_type" runat="server">
                    <ValidationSettings RequiredField-IsRequired="true" />
                    <Items>
                        <dx:ListEditItem Value="0" Text="متوسط واحد لكل الفروع" />
                        <dx:ListEditItem Value="1" Text="متوسط لكل فرع" />
                    </Items>
                </dx:BootstrapComboBox>
            </dx:ContentControl></ContentCollection>
        </dx:BootstrapLayoutItem>
        <dx:BootstrapLayoutItem Caption="حساب النقدية الافتراضي">
            <ContentCollection><dx:ContentControl>
                <dx:BootstrapRadioButtonList ID="cash_type_rl" runat="server" DataSourceID="SqlDataSource_cash" TextField="name" ValueField="id" />
            </dx:ContentControl></ContentCollection>
        </dx:BootstrapLayoutItem>
        <dx:BootstrapLayoutItem Caption="حساب البنك الافتراضي">
            <ContentCollection><dx:ContentControl>
                <dx:BootstrapRadioButtonList ID="bank_type_rl" runat="server" DataSourceID="SqlDataSource_bank" TextField="name" ValueField="id" />
            </dx:ContentControl></ContentCollection>
        </dx:BootstrapLayoutItem>
        <dx:BootstrapLayoutItem Caption="ملاحظة أسفل الفاتورة الحرارية">
            <ContentCollection><dx:ContentControl>
                <dx:BootstrapTextBox ID="thermal_remarks" runat="server" />
            </dx:ContentControl></ContentCollection>
        </dx:BootstrapLayoutItem>
        <dx:BootstrapLayoutItem Caption="ملاحظة كشف الحساب">
            <ContentCollection><dx:ContentControl>
                <dx:BootstrapTextBox ID="account_remarks" runat="server" />
            </dx:ContentControl></ContentCollection>
        </dx:BootstrapLayoutItem>
        <dx:BootstrapLayoutItem Caption="خيارات" ColSpan="3">
            <ContentCollection><dx:ContentControl>
                <dx:BootstrapCheckBox ID="qty_nevgative" runat="server" Text="السماح بالكمية السالبة" />
                <dx:BootstrapCheckBox ID="cost_price" runat="server" Text="عرض التكلفة" />
                <dx:BootstrapCheckBox ID="doc_negative" runat="server" Text="منع حفظ الفاتورة عند وجود كمية سالبة" />
                <dx:BootstrapCheckBox ID="item_price_edit" runat="server" Text="منع تعديل السعر في مستندات المبيعات" />
                <dx:BootstrapCheckBox ID="paid_amount" runat="server" Text="إظهار جدول المبالغ المسددة" />
                <dx:BootstrapCheckBox ID="bill_type" runat="server" Text="إظهار نوع الفاتورة" />
                <dx:BootstrapCheckBox ID="qr_bill" runat="server" Text="الفاتورة الضريبية المبسطة (QR)" />
                <dx:BootstrapCheckBox ID="print_bill" runat="server" Text="الطباعة التلقائية" />
                <dx:BootstrapCheckBox ID="cost_center" runat="server" Text="إظهار جدول مراكز التكلفة" />
                <dx:BootstrapCheckBox ID="end_date" runat="server" Text="طلب إدخال تاريخ الإنتاج والانتهاء" />
            </dx:ContentControl></ContentCollection>
        </dx:BootstrapLayoutItem>
        <dx:BootstrapLayoutItem ShowCaption="false" ColSpan="3">
            <ContentCollection><dx:ContentControl>
                <dx:BootstrapButton ID="ASPxFormLayout1_E2" runat="server" Text="حفظ الإعدادات" OnClick="ASPxFormLayout1_E2_Click" />
            </dx:ContentControl></ContentCollection>
        </dx:BootstrapLayoutItem>
    </Items>
</dx:BootstrapFormLayout>
<dx:BootstrapGridView ID="ASPxGridView1" runat="server" DataSourceID="SqlDataSource_tax" KeyFieldName="id" AutoGenerateColumns="False" Caption="الضرائب"
    OnCellEditorInitialize="ASPxGridView1_CellEditorInitialize" OnInitNewRow="ASPxGridView1_InitNewRow">
    <Columns>
        <dx:BootstrapGridViewCommandColumn ShowNewButtonInHeader="true" ShowEditButton="true" ShowDeleteButton="true" />
        <dx:BootstrapGridViewTextColumn FieldName="name" Caption="الضريبة">
            <PropertiesTextEdit>
                <ValidationSettings RequiredField-IsRequired="true" RequiredField-ErrorText="أدخل اسم الضريبة" />
            </PropertiesTextEdit>
        </dx:BootstrapGridViewTextColumn>
        <dx:BootstrapGridViewSpinEditColumn FieldName="per" Caption="النسبة %">
            <PropertiesSpinEdit>
                <ValidationSettings RequiredField-IsRequired="true" RequiredField-ErrorText="أدخل النسبة" />
            </PropertiesSpinEdit>
        </dx:BootstrapGridViewSpinEditColumn>
        <dx:BootstrapGridViewComboBoxColumn FieldName="tax_type_id" Caption="نوع الضريبة">
            <PropertiesComboBox DataSourceID="SqlDataSource_tax_type" TextField="name" ValueField="id" ValueType="System.Int32" />
        </dx:BootstrapGridViewComboBoxColumn>
        <dx:BootstrapGridViewCheckColumn FieldName="is_default" Caption="افتراضية">
            <PropertiesCheckEdit ValueType="System.Int32" ValueChecked="1" ValueUnchecked="0" />
        </dx:BootstrapGridViewCheckColumn>
        <dx:BootstrapGridViewCheckColumn FieldName="is_active" Caption="فعالة">
            <PropertiesCheckEdit ValueType="System.Int32" ValueChecked="1" ValueUnchecked="0" />
        </dx:BootstrapGridViewCheckColumn>
    </Columns>
</dx:BootstrapGridView>
<asp:SqlDataSource ID="SqlDataSource_tax" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name, per, tax_type_id, is_default, is_active FROM tax ORDER BY id"
    InsertCommand="INSERT INTO tax (name, per, tax_type_id, is_default, is_active) VALUES (?, ?, ?, ?, ?)"
    UpdateCommand="UPDATE tax SET name = ?, per = ?, tax_type_id = ?, is_default = ?, is_active = ? WHERE id = ?"
    DeleteCommand="DELETE FROM tax WHERE id = ?">
    <InsertParameters>
        <asp:Parameter Name="name" /><asp:Parameter Name="per" /><asp:Parameter Name="tax_type_id" /><asp:Parameter Name="is_default" /><asp:Parameter Name="is_active" />
    </InsertParameters>
    <UpdateParameters>
        <asp:Parameter Name="name" /><asp:Parameter Name="per" /><asp:Parameter Name="tax_type_id" /><asp:Parameter Name="is_default" /><asp:Parameter Name="is_active" /><asp:Parameter Name="id" />
    </UpdateParameters>
    <DeleteParameters>
        <asp:Parameter Name="id" />
    </DeleteParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource_tax_type" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM tax_type ORDER BY id DESC" />
<%-- the company's cash and bank accounts (under 121) --%>
<asp:SqlDataSource ID="SqlDataSource_cash" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM customers WHERE acc_p_id = 121 AND comp_id = ? ORDER BY id DESC">
    <SelectParameters><asp:SessionParameter Name="comp_id" SessionField="comp_id" /></SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource_bank" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM customers WHERE acc_p_id = 121 AND comp_id = ? ORDER BY id">
    <SelectParameters><asp:SessionParameter Name="comp_id" SessionField="comp_id" /></SelectParameters>
</asp:SqlDataSource>
