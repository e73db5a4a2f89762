<%@ Control Language="C#" Inherits="userControls_comp_branch" %>
<dx:BootstrapGridView ID="ASPxGridView1" runat="server" DataSourceID="SqlDataSource_comp" KeyFieldName="id" AutoGenerateColumns="False" Caption="الشركات"
    OnCellEditorInitialize="ASPxGridView1_CellEditorInitialize" OnHtmlRowCreated="ASPxGridView1_HtmlRowCreated">
    <Columns>
        <dx:BootstrapGridViewCommandColumn Name="new" ShowNewButtonInHeader="true" ShowEditButton="true" />
        <dx:BootstrapGridViewTextColumn FieldName="name" Caption="الشركة">
            <PropertiesTextEdit>
                <ValidationSettings RequiredField-IsRequired="true" RequiredField-ErrorText="أدخل اسم الشركة" />
            </PropertiesTextEdit>
        </dx:BootstrapGridViewTextColumn>
        <dx:BootstrapGridViewTextColumn FieldName="gsm" Caption="الهاتف" />
        <dx:BootstrapGridViewTextColumn FieldName="address" Caption="العنوان" />
        <dx:BootstrapGridViewTextColumn FieldName="tax_no" Caption="الرقم الضريبي" />
    </Columns>
</dx:BootstrapGridView>
<dx:BootstrapGridView ID="ASPxGridView2" runat="server" DataSourceID="SqlDataSource_branch" KeyFieldName="id" AutoGenerateColumns="False" Caption="الفروع"
    OnCellEditorInitialize="ASPxGridView2_CellEditorInitialize" OnInitNewRow="ASPxGridView2_InitNewRow">
    <Columns>
        <dx:BootstrapGridViewCommandColumn ShowNewButtonInHeader="true" ShowEditButton="true" />
        <dx:BootstrapGridViewTextColumn FieldName="name" Caption="الفرع">
            <PropertiesTextEdit>
                <ValidationSettings RequiredField-IsRequired="true" RequiredField-ErrorText="أدخل اسم الفرع" />
            </PropertiesTextEdit>
        </dx:BootstrapGridViewTextColumn>
        <dx:BootstrapGridViewComboBoxColumn FieldName="comp_id" Caption="الشركة">
            <PropertiesComboBox DataSourceID="SqlDataSource_comp" TextField="name" ValueField="id" ValueType="System.Int32">
                <ValidationSettings RequiredField-IsRequired="true" RequiredField-ErrorText="اختر الشركة" />
            </PropertiesComboBox>
        </dx:BootstrapGridViewComboBoxColumn>
        <dx:BootstrapGridViewCheckColumn FieldName="is_active" Caption="فعال">
            <PropertiesCheckEdit ValueType="System.Int32" ValueChecked="1" ValueUnchecked="0" />
        </dx:BootstrapGridViewCheckColumn>
    </Columns>
</dx:BootstrapGridView>
<asp:SqlDataSource ID="SqlDataSource_comp" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name, gsm, address, tax_no FROM companies ORDER BY id"
    InsertCommand="INSERT INTO companies (name, gsm, address, tax_no) VALUES (?, ?, ?, ?)"
    UpdateCommand="UPDATE companies SET name = ?, gsm = ?, address = ?, tax_no = ? WHERE id = ?">
    <InsertParameters>
        <asp:Parameter Name="name" /><asp:Parameter Name="gsm" /><asp:Parameter Name="address" /><asp:Parameter Name="tax_no" />
    </InsertParameters>
    <UpdateParameters>
        <asp:Parameter Name="name" /><asp:Parameter Name="gsm" /><asp:Parameter Name="address" /><asp:Parameter Name="tax_no" /><asp:Parameter Name="id" />
    </UpdateParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource_branch" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name, comp_id, is_active FROM branches ORDER BY id"
    InsertCommand="INSERT INTO branches (name, comp_id, is_active) VALUES (?, ?, ?)"
    UpdateCommand="UPDATE branches SET name = ?, comp_id = ?, is_active = ? WHERE id = ?">
    <InsertParameters>
        <asp:Parameter Name="name" /><asp:Parameter Name="comp_id" /><asp:Parameter Name="is_active" />
    </InsertParameters>
    <UpdateParameters>
        <asp:Parameter Name="name" /><asp:Parameter Name="comp_id" /><asp:Parameter Name="is_active" /><asp:Parameter Name="id" />
    </UpdateParameters>
</asp:SqlDataSource>
