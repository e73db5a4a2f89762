<%@ Control Language="C#" Inherits="userControls_excel_import_account" %>
<p>ملف Excel: اسم الحساب، الحساب الرئيسي (رقمه أو اسمه)، التلفون، رصيد افتتاحي مدين، رصيد افتتاحي دائن، الرقم الضريبي؛ الصف الأول عناوين.</p>
<dx:ASPxButton ID="ASPxButton1" runat="server" Text="تنزيل ملف نموذجي" OnCommand="ASPxButton1_Command" />
<dx:BootstrapUploadControl ID="ASPxUploadControl2" runat="server" ShowUploadButton="true" OnFileUploadComplete="ASPxUploadControl2_FileUploadComplete">
    <ValidationSettings AllowedFileExtensions=".xlsx,.xls" />
    <ClientSideEvents FileUploadComplete="function(s, e) { if (e.isValid) grid.PerformCallback('1'); }" />
</dx:BootstrapUploadControl>
<dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="grid" DataSourceID="SqlDataSource1" KeyFieldName="id" AutoGenerateColumns="False"
    OnCustomCallback="ASPxGridView1_CustomCallback">
    <SettingsText EmptyDataRow="لا توجد بيانات" />
    <ClientSideEvents EndCallback="function(s, e) { if (s.cpFailure) alert('في الملف أخطاء، صححها ثم أعد رفعه'); }" />
    <Columns>
        <dx:BootstrapGridViewTextColumn FieldName="f1" Caption="اسم الحساب" />
        <dx:BootstrapGridViewTextColumn FieldName="f2" Caption="الحساب الرئيسي" />
        <dx:BootstrapGridViewTextColumn FieldName="f3" Caption="التلفون" />
        <dx:BootstrapGridViewTextColumn FieldName="f4" Caption="مدين" />
        <dx:BootstrapGridViewTextColumn FieldName="f5" Caption="دائن" />
        <dx:BootstrapGridViewTextColumn FieldName="f6" Caption="الرقم الضريبي" />
        <dx:BootstrapGridViewTextColumn FieldName="error" Caption="الخطأ" />
    </Columns>
</dx:BootstrapGridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, f1, f2, f3, f4, f5, f6, error FROM excel_log WHERE user_id = ? ORDER BY id">
    <SelectParameters>
        <asp:SessionParameter Name="user_id" SessionField="user_id" />
    </SelectParameters>
</asp:SqlDataSource>
