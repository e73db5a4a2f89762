using DevExpress.Web;
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class userControls_backup_db : mohaseb.ControlBase
{
    private string path = @"c:\dbm\backup\";

    protected void Page_Load(object sender, EventArgs e)
    {
        VerifyPermission(23);
        // Requires add rights under permission 23. Without them the user is sent to login with the
        // current URL to return to.
        if (pageAdd == false)
            Response.Redirect("../Account/Login.aspx?url=" + Server.UrlEncode(Request.Url.AbsoluteUri));
        if (!IsPostBack)
        {
            reset_sessions_info();
          
            
        }
    
    }
 
    private string backup_db()
    {
        // Installs a fresh pgstore configuration before each pgstore operation.
        SetConf();
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        string conn_ = System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString.Replace("Dsn=", "");
        // The name is the connection string without "Dsn=" plus the local time. The parts are not
        // zero-padded, so names do not sort by time.
        string back_file_ = conn_ + "_" + DateTime.Now.Year.ToString() + "_" + DateTime.Now.Month.ToString() + "_" + DateTime.Now.Day.ToString() + "_" + DateTime.Now.Hour.ToString() + "_" + DateTime.Now.Minute.ToString() + "_" + DateTime.Now.Second.ToString();
        // create backup
        pgstore.Control.Backup(path, back_file_, true);
        return back_file_;
    }
    private void restore_db(string file_path)
    {
        // Takes a backup of the current database before restoring over it.
        backup_db();
        SetConf();
        pgstore.Control.Restaure(file_path, false);
    }
    protected void btn_save_Click(object sender, EventArgs e)
    {

        string back_file_ = backup_db();
        // Assumes Backup writes the file under this name with a ".backup" extension.
        string path_ = path + back_file_ + @".backup";
        FileInfo f_inf = new FileInfo(path_);
        // A missing or empty file counts as a failed backup; pgstore's result text is shown
        // instead.
        if (File.Exists(path_) && f_inf.Length>0)
        {

            DB.fun fun_ = define_db();
            // sys_conf row 22 receives today's date only after a non-empty backup file exists.
            string sql = "update sys_conf set value_=to_char(now(),'yyyy-mm-dd') where id=22";
            fun_.excute_query_update_del(sql);
            Response.AppendHeader("Content-Disposition", "attachment; filename=" + back_file_ + @".backup");
            Response.WriteFile(path_);
            // Ends the response so no page markup is appended to the downloaded file.
            Response.End();
        }
        else
        {
            result_out.Text = "*" + pgstore.Control.Result;

        }
    }

    private void SetConf()
    {
        pgstore.Config Config = new pgstore.Config();
        pgstore.Control.CurrentConfig = Config;
    }
    protected void ASPxUploadControl2_FileUploadComplete(object sender, FileUploadCompleteEventArgs e)
    {
        if (!e.UploadedFile.IsValid)
            return;

        string p1 = Path.GetFullPath(e.UploadedFile.FileName);
        string extension = Path.GetExtension(e.UploadedFile.FileName);
        // Every upload is saved as "bk_db" with the uploaded extension, replacing any earlier
        // upload. The old file is deleted first.
        string file_name = Path.ChangeExtension("bk_db", extension);
        string virtual_path = UploadDirectory + file_name;
        string path2 = MapPath(virtual_path);
        DB.fun fun_ = define_db();

        if (File.Exists(path2))
        {
            File.Delete(path2);
        }
        e.UploadedFile.SaveAs(path2);
        if (File.Exists(path2))
        {
          restore_db(path2);

            e.CallbackData = SavePostedFile(e.UploadedFile);
        }

    }
    protected string SavePostedFile(UploadedFile uploadedFile)
    {
        if (!uploadedFile.IsValid)
            return string.Empty;
        result_out.Text = "*" + pgstore.Control.Result;
        return "*" + pgstore.Control.Result;
    }
    private const string UploadDirectory = "~/UploadFiles/";
}
