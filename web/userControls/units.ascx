<%@ Control Language="C#" Inherits="userControls_units" %>
<dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="grid" DataSourceID="SqlDataSource1" KeyFieldName="id"
    AutoGenerateColumns="False" OnCellEditorInitialize="ASPxGridView1_CellEditorInitialize">
    <Columns>
        <dx:BootstrapGridViewCommandColumn ShowNewButtonInHeader="true" ShowEditButton="true" ShowDeleteButton="true" />
        <dx:BootstrapGridViewTextColumn FieldName="name" Caption="الوحدة">
            <PropertiesTextEdit>
                <ValidationSettings RequiredField-IsRequired="true" RequiredField-ErrorText="أدخل اسم الوحدة" />
            </PropertiesTextEdit>
        </dx:BootstrapGridViewTextColumn>
        <dx:BootstrapGridViewTextColumn FieldName="code" Caption="الرمز" />
    </Columns>
</dx:BootstrapGridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name, code FROM units ORDER BY id"
    InsertCommand="INSERT INTO units (name, code) VALUES (?, ?)"
    UpdateCommand="UPDATE units SET name = ?, code = ? WHERE id = ?"
    DeleteCommand="DELETE FROM units WHERE id = ?">
    <InsertParameters>
        <asp:Parameter Name="name" /><asp:Parameter Name="code" />
    </InsertParameters>
    <UpdateParameters>
        <asp:Parameter Name="name" /><asp:Parameter Name="code" /><asp:Parameter Name="id" />
    </UpdateParameters>
    <DeleteParameters>
        <asp:Parameter Name="id" />
    </DeleteParameters>
</asp:SqlDataSource>
