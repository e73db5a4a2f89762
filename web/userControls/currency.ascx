<%@ Control Language="C#" Inherits="userControls_currency" %>
<div class="row">
<div class="col-md-5">
<dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="grid" DataSourceID="SqlDataSource1" KeyFieldName="id" AutoGenerateColumns="False" Caption="العملات"
    OnCellEditorInitialize="ASPxGridView1_CellEditorInitialize" OnFocusedRowChanged="ASPxGridView1_FocusedRowChanged">
    <SettingsBehavior AllowFocusedRow="true" />
    <ClientSideEvents FocusedRowChanged="function(s,e){ var id = s.GetRowKey(s.GetFocusedRowIndex()); if (id !== null) ASPxGridView2.PerformCallback(id); }" />
    <Columns>
        <dx:BootstrapGridViewCommandColumn ShowNewButtonInHeader="true" ShowEditButton="true" />
        <dx:BootstrapGridViewTextColumn FieldName="name" Caption="العملة">
            <PropertiesTextEdit>
                <ValidationSettings RequiredField-IsRequired="true" RequiredField-ErrorText="أدخل اسم العملة" />
            </PropertiesTextEdit>
        </dx:BootstrapGridViewTextColumn>
        <dx:BootstrapGridViewTextColumn FieldName="code_name" Caption="الرمز" />
    </Columns>
</dx:BootstrapGridView>
</div>
<div class="col-md-7">
<dx:BootstrapGridView ID="ASPxGridView2" runat="server" ClientInstanceName="ASPxGridView2" DataSourceID="SqlDataSource2" KeyFieldName="id" AutoGenerateColumns="False" Caption="أسعار الصرف"
    OnCustomCallback="ASPxGridView2_CustomCallback" OnInitNewRow="ASPxGridView2_InitNewRow" OnCellEditorInitialize="ASPxGridView2_CellEditorInitialize"
    OnRowInserted="ASPxGridView2_RowInserted" OnRowUpdated="ASPxGridView2_RowUpdated" OnRowDeleted="ASPxGridView2_RowDeleted">
    <Columns>
        <dx:BootstrapGridViewCommandColumn ShowNewButtonInHeader="true" ShowEditButton="true" ShowDeleteButton="true" />
        <dx:BootstrapGridViewTextColumn FieldName="curr_name" Caption="العملة" ReadOnly="true" />
        <dx:BootstrapGridViewDateColumn FieldName="f_date" Caption="من تاريخ">
            <PropertiesDateEdit DisplayFormatString="yyyy-MM-dd">
                <ValidationSettings RequiredField-IsRequired="true" RequiredField-ErrorText="أدخل التاريخ" />
            </PropertiesDateEdit>
        </dx:BootstrapGridViewDateColumn>
        <dx:BootstrapGridViewDateColumn FieldName="t_date" Caption="إلى تاريخ" ReadOnly="true">
            <PropertiesDateEdit DisplayFormatString="yyyy-MM-dd" />
        </dx:BootstrapGridViewDateColumn>
        <dx:BootstrapGridViewSpinEditColumn FieldName="price" Caption="سعر الصرف">
            <PropertiesSpinEdit>
                <ValidationSettings RequiredField-IsRequired="true" RequiredField-ErrorText="أدخل سعر الصرف" />
            </PropertiesSpinEdit>
        </dx:BootstrapGridViewSpinEditColumn>
    </Columns>
</dx:BootstrapGridView>
</div>
</div>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name, code_name FROM currency ORDER BY id"
    InsertCommand="INSERT INTO currency (id, name, code_name) VALUES ((SELECT COALESCE(MAX(id), 0) + 1 FROM currency), ?, ?)"
    UpdateCommand="UPDATE currency SET name = ?, code_name = ? WHERE id = ?">
    <InsertParameters>
        <asp:Parameter Name="name" /><asp:Parameter Name="code_name" />
    </InsertParameters>
    <UpdateParameters>
        <asp:Parameter Name="name" /><asp:Parameter Name="code_name" /><asp:Parameter Name="id" Type="Int32" />
    </UpdateParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource2" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, curr_id, (SELECT name FROM currency WHERE id = ?) curr_name, f_date, t_date, price FROM currency_price WHERE curr_id = ? ORDER BY f_date DESC"
    InsertCommand="INSERT INTO currency_price (curr_id, f_date, price) VALUES (?, ?, ?)"
    UpdateCommand="UPDATE currency_price SET f_date = ?, price = ?, t_date = NULL WHERE id = ?"
    DeleteCommand="DELETE FROM currency_price WHERE id = ?">
    <SelectParameters>
        <asp:SessionParameter Name="curr_id2" SessionField="curr_id" DefaultValue="0" Type="Int32" />
        <asp:SessionParameter Name="curr_id" SessionField="curr_id" DefaultValue="0" Type="Int32" />
    </SelectParameters>
    <InsertParameters>
        <asp:Parameter Name="curr_id" Type="Int32" /><asp:Parameter Name="f_date" Type="DateTime" /><asp:Parameter Name="price" Type="Decimal" />
    </InsertParameters>
    <UpdateParameters>
        <asp:Parameter Name="f_date" Type="DateTime" /><asp:Parameter Name="price" Type="Decimal" /><asp:Parameter Name="id" Type="Int32" />
    </UpdateParameters>
    <DeleteParameters>
        <asp:Parameter Name="id" Type="Int32" />
    </DeleteParameters>
</asp:SqlDataSource>
