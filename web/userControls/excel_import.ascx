<%@ Control Language="C#" Inherits="userControls_excel_import" %>
<p>ملف Excel: الصف الأول عناوين، ثم صنف في كل صف: الاسم، الوحدة، الكمية الافتتاحية، التكلفة الافتتاحية، النوع، الباركود، سعر البيع، ملاحظات.</p>
<dx:ASPxButton ID="ASPxButton1" runat="server" Text="تنزيل ملف نموذجي" OnCommand="ASPxButton1_Command" />
<dx:ASPxUploadControl ID="ASPxUploadControl2" runat="server" ClientInstanceName="upload" ShowUploadButton="true" OnFileUploadComplete="ASPxUploadControl2_FileUploadComplete">
    <ValidationSettings AllowedFileExtensions=".xlsx,.xls" />
    <ClientSideEvents FileUploadComplete="function(s,e){ if (e.isValid) grid.PerformCallback('1'); else alert(e.errorText); }" />
</dx:ASPxUploadControl>
<dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="grid" DataSourceID="SqlDataSource1" KeyFieldName="id" AutoGenerateColumns="False"
    OnCustomCallback="ASPxGridView1_CustomCallback">
    <SettingsPager Mode="ShowAllRecords" />
    <ClientSideEvents EndCallback="function(s,e){ if (s.cpFailure) alert('لم يتم الاستيراد: صحح الصفوف التي فيها أخطاء ثم أعد رفع الملف'); }" />
    <Columns>
        <dx:BootstrapGridViewTextColumn FieldName="error" Caption="الخطأ" />
        <dx:BootstrapGridViewTextColumn FieldName="f1" Caption="الاسم" />
        <dx:BootstrapGridViewTextColumn FieldName="f2" Caption="الوحدة" />
        <dx:BootstrapGridViewTextColumn FieldName="f3" Caption="الكمية" />
        <dx:BootstrapGridViewTextColumn FieldName="f4" Caption="التكلفة" />
        <dx:BootstrapGridViewTextColumn FieldName="f5" Caption="النوع" />
        <dx:BootstrapGridViewTextColumn FieldName="f6" Caption="الباركود" />
        <dx:BootstrapGridViewTextColumn FieldName="f7" Caption="سعر البيع" />
        <dx:BootstrapGridViewTextColumn FieldName="f8" Caption="ملاحظات" />
    </Columns>
</dx:BootstrapGridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, f1, f2, f3, f4, f5, f6, f7, f8, error FROM excel_log WHERE user_id = ? ORDER BY id">
    <SelectParameters>
        <asp:SessionParameter Name="user_id" SessionField="user_id" Type="Int32" />
    </SelectParameters>
</asp:SqlDataSource>
