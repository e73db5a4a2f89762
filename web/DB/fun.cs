/*
 * Data-access and utility layer for an ASP.NET site over an ODBC connection to PostgreSQL. Most
 * methods build SQL text and pass it to a small set of executors that return a scalar string, a
 * row, a DataTable or a row count. These executors come in three kinds: some open and close a
 * connection built from conn_string, some use a connection the caller owns, and the ones ending in
 * 3 reuse the shared conn2/comm2 pair and leave it open. They catch exceptions, usually log them
 * through insert_log, and return null, 0 or an empty result. A licence path links read_imei,
 * check_lisence and set_block_status through the static imei, while the HTTP methods call a remote
 * service with RestSharp and can write back from background callbacks. The rest exports grids,
 * builds tag-length-value payloads for invoice QR codes, and reads header text and a logo from a
 * fixed folder.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data.Odbc;
using System.Configuration;
using System.Data;
using System.Xml;
using System.Security.Cryptography;
using System.IO;
using RestSharp;
using System.Collections;
using System.Net.NetworkInformation;
using QRCoder;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Owin;
using Microsoft.Owin.Security;
using Microsoft.AspNet.Identity.EntityFramework;
using System.Net.Mime;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography.Pkcs;
using Newtonsoft.Json;
using DevExpress.XtraPrinting;
using DevExpress.Web;
using DevExpress.XtraPrintingLinks;
using System.Linq;
using System.Drawing.Imaging;
using System.Globalization;
using System.Management;
using System.Threading.Tasks;

namespace DB
{
    /// <summary>
    /// The constructor does nothing, so conn_string (and conn2/comm2 for the methods ending in 3)
    /// must be assigned before use. Static fields, in contrast, are shared by every instance and
    /// every request in the process.
    /// </summary>
    public class fun
    {
        public static int screen_no = 1;
        public static int module_no = 1;
        public static string app_ver = "1.0001";
        /// <summary>
        /// Machine identifier built by read_imei. Because it is static, once set it is reused by
        /// every later instance and request until the process restarts. set_block_status and
        /// check_lisence both key their hd_valid lookups on it.
        /// </summary>
        public static string imei = "";
        public static string error = "";
        /// <summary>
        /// Set from HTTP callbacks in check_black_list_mac and check_app_notify, which run on
        /// another thread after the launching method has returned. Readers see the change only once
        /// the response has arrived.
        /// </summary>
        public static bool block_done = false;
        public static bool update_done = false;
        /// <summary>
        /// Connection string for every method that opens its own connection; it must be set before
        /// any of them is called.
        /// </summary>
        public string conn_string;
        /// <summary>
        /// exception holds the message of the most recent failure caught by the update and Get_Data
        /// methods. It is overwritten but never cleared, so an old message can remain after a later
        /// success.
        /// </summary>
        public string query = "", exception = "";
        /// <summary>
        /// Shared connection and command used by excute_query3, excute_query_update_del3 and
        /// Get_Data3. They are assigned only from outside; those methods open conn2 on demand and
        /// leave it open after success.
        /// </summary>
        public OdbcConnection conn2;
        public OdbcCommand comm2;
        /// <summary>
        /// After read_headers runs, this holds either the file's lines (at least three) or four
        /// single-space entries.
        /// </summary>
        public static string[] header_s;
        /// <summary>
        /// Square logo thumbnail produced by read_logo.
        /// </summary>
        public static Image myThumbnail;
        public fun()
        {
        }

        /// <summary>
        /// Builds a quoted, comma-separated list for an SQL IN clause; for example, {3, 7} gives
        /// '3','7'. Each id gets quotes and a trailing comma, and the last comma is cut off, so ids
        /// must hold at least one element or Substring receives a length of -1.
        /// </summary>
        public string castLongToStrin(long[] ids) {
            string _ret_ = "";
  
            for (int i = 0; i < ids.Length; i++)
            {
                _ret_ += "'" + ids[i] + "',";
            }
            return _ret_.Substring(0, _ret_.Length-1);
        }

        /// <summary>
        /// Turns text into a single-quoted SQL literal by splitting on apostrophes and rejoining
        /// with doubled ones. For example, it's splits into it and s, becomes it''s'' after the
        /// loop, loses the two extra characters, and is returned as 'it''s'. An empty string yields
        /// ''.
        /// </summary>
        public string CastStrin(string txt)
        {
            string[] parts = txt.Split('\'');

            string _ret_ = "";
            for (int i = 0; i < parts.Length; i++)
            {
                _ret_ = _ret_ + parts[i] + "''";
            
            }

            _ret_ = _ret_.Substring(0, _ret_.Length - 2);

            return "'" + _ret_ + "'";
        }

        /// <summary>
        /// Returns the first column of the first row as text, or null when there are no rows or the
        /// query fails. A database NULL comes back as an empty string, because DBNull.ToString
        /// gives that. Many callers pass the result straight to int.Parse or double.Parse, so a
        /// failed query surfaces there as an exception.
        /// </summary>
        public string excute_query(string sql)
        {
            string ret = null;

            OdbcConnection con = new OdbcConnection(conn_string);
            OdbcCommand cmd = new OdbcCommand();
            cmd.Connection = con;
            cmd.CommandText = sql;
            try
            {
                con.Open();
                OdbcDataReader dr = cmd.ExecuteReader();
                if (dr.Read())
                {
                    ret = dr[0].ToString();
                }
                dr.Close();
                con.Close();
                return ret;

            }
            catch (Exception exp)
            {
                if (con.State == ConnectionState.Open)
                {
                    con.Close();
                }
                // The failure is logged through insert_log on a separate connection and is not
                // rethrown; callers see only the null result.
                insert_log("exec_query:" + sql.Replace("'", "*") + ":" + exp.Message);
                return ret;
            }

        }

        /// <summary>
        /// Returns every column of the first row as strings, with the array length equal to the
        /// result's column count. Returns null when no row matches or the query fails.
        /// </summary>
        public string[] excute_query_row(string sql)
        {
            string[] ret = null;

            OdbcConnection con = new OdbcConnection(conn_string);
            OdbcCommand cmd = new OdbcCommand();
            cmd.Connection = con;
            cmd.CommandText = sql;
            try
            {
                con.Open();
                OdbcDataReader dr = cmd.ExecuteReader();
                if (dr.Read())
                {
                    ret = new string[dr.FieldCount];
                    for (int i = 0; i < dr.FieldCount; i++)
                    {
                        ret[i] = dr[i].ToString();                    
                    }
                }
                dr.Close();
                con.Close();
                return ret;

            }
            catch (Exception exp)
            {
                if (con.State == ConnectionState.Open)
                {
                    con.Close();
                }
                insert_log("exec_query:" + sql.Replace("'", "*") + ":" + exp.Message);
                return ret;
            }

        }

        /// <summary>
        /// Reads all rows into a list with one ArrayList of strings per row. On failure it returns
        /// the rows read so far, which is an empty list if the error came before the first row.
        /// </summary>
        public List<ArrayList> excute_query_list(string sql)
        {
            List<ArrayList> return_ = new List<ArrayList>();

            OdbcConnection con = new OdbcConnection(conn_string);
            OdbcCommand cmd = new OdbcCommand();
            cmd.Connection = con;
            cmd.CommandText = sql;
            try
            {
                con.Open();
                OdbcDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    ArrayList row_ = new ArrayList();
                    for (int i = 0; i < dr.FieldCount; i++)
                    {
                        row_.Add(dr[i].ToString());
                    }

                    return_.Add(row_);
                }
                dr.Close();
                con.Close();
                return return_;

            }
            catch (Exception exp)
            {
                if (con.State == ConnectionState.Open)
                {
                    con.Close();
                }
                insert_log("exec_query:" + sql.Replace("'", "*") + ":" + exp.Message);
                return return_;
            }

        }

        /// <summary>
        /// Works like excute_query but on the shared conn2/comm2 pair, which must have been
        /// assigned beforehand. It opens conn2 only when it is not already open and leaves it open
        /// after success, so a series of calls shares one connection. On failure it closes conn2,
        /// so the next call reopens it.
        /// </summary>
        public string excute_query3(string sql)
        {
            string ret = null;

            comm2.CommandText = sql;

            try
            {
                if (conn2.State != ConnectionState.Open) {
                    conn2.Open();
                }
               
                OdbcDataReader dr = comm2.ExecuteReader();
                if (dr.Read())
                {
                    ret = dr[0].ToString();
                }
                return ret;
            }
            catch (Exception exp)
            {
                if (conn2.State == ConnectionState.Open)
                {
                    conn2.Close();
                }
                insert_log("exec_query:" + sql.Replace("'", "*") + ":" + exp.Message);
                return ret;
            }
        }
        /// <summary>
        /// Runs a non-query statement on a fresh connection and returns the affected-row count from
        /// ExecuteNonQuery. On failure it stores the message in exception, logs it, and returns 0,
        /// so 0 can mean either that no rows matched or that an error occurred.
        /// </summary>
        public int excute_query_update_del(string sql)
        {
            OdbcConnection con = new OdbcConnection(conn_string);
            OdbcCommand cmd = new OdbcCommand();
            cmd.Connection = con;
            int ret = 0;
            try
            {
                cmd.CommandText = sql;
                con.Open();
                ret = cmd.ExecuteNonQuery();
                con.Close();
                return ret;

            }
            catch (Exception exp)
            {
                if (con.State == ConnectionState.Open)
                {
                    con.Close();
                }
                exception = exp.Message;
                insert_log(exception + ":" + sql.Replace("'", "*"));
                return ret;
            }
        }

        /// <summary>
        /// Same as excute_query_update_del but on a connection the caller owns. The connection must
        /// already be open and is neither opened nor closed here, so several statements can share
        /// it.
        /// </summary>
        public int excute_query_update_del_b(string sql,OdbcConnection conn)
        {
            
            OdbcCommand cmd = new OdbcCommand();
            cmd.Connection = conn;
            int ret = 0;
            try
            {
                cmd.CommandText = sql;
              
                ret = cmd.ExecuteNonQuery();
               
                return ret;

            }
            catch (Exception exp)
            {
                
                exception = exp.Message;
                insert_log(exception + ":" + sql.Replace("'", "*"));
                return ret;
            }
        }

        /// <summary>
        /// Statement runner on the shared conn2/comm2 pair that opens conn2 only when needed and
        /// leaves it open after success. On failure it closes conn2 and, unless the error is one of
        /// those listed below, also shows the error in the page output.
        /// </summary>
        public int excute_query_update_del3(string sql)
        {
            
            int ret = 0;
            try
            {
                comm2.CommandText = sql;
                if (conn2.State != ConnectionState.Open)
                {
                    conn2.Open();
                }
                ret = comm2.ExecuteNonQuery();
                return ret;

            }
            catch (Exception exp)
            {
                if (conn2.State == ConnectionState.Open)
                {
                    conn2.Close();
                }
                exception = exp.Message;
                insert_log(exception + ":" + sql.Replace("'", "*"));
                // These are PostgreSQL SQLSTATE codes for duplicate column, unique violation,
                // duplicate table and duplicate object. Such errors are only logged, so re-running
                // a script that creates objects or rows that already exist stays quiet. Any other
                // error is also HTML-encoded and written into the current HTTP response.
                if (exception.Contains("ERROR [42701]") || exception.Contains("ERROR [23505]") || exception.Contains("ERROR [42P07]") || exception.Contains("ERROR [42710]"))
                {

                }
                else
                {
                     // This needs a current HTTP request; outside one, HttpContext.Current is
                     // null.
                     HttpContext.Current.Response.Write(HttpUtility.HtmlEncode(exception + ":" + sql) + "<br>");
                }
                return ret;
            }
        }

        /// <summary>
        /// Variant that neither logs nor writes output and only sets exception. insert_log itself
        /// runs through this method, so logging here would recurse whenever the log insert fails.
        /// </summary>
        public int excute_query_update_del2(string sql)
        {
            OdbcConnection con = new OdbcConnection(conn_string);
            OdbcCommand cmd = new OdbcCommand();
            cmd.Connection = con;
            int ret = 0;
            try
            {
                cmd.CommandText = sql;
                con.Open();
                ret = cmd.ExecuteNonQuery();
                con.Close();
                return ret;

            }
            catch (Exception exp)
            {
                if (con.State == ConnectionState.Open)
                {
                    con.Close();
                }
                exception = exp.Message;
                return ret;
            }
        }

        /// <summary>
        /// Fills a DataTable on the caller's connection and returns the first result table, or null
        /// on failure. OdbcDataAdapter.Fill opens a closed connection itself and closes it again,
        /// and leaves an already open connection open.
        /// </summary>
        public System.Data.DataTable Get_Data_b(string sql, OdbcConnection conn)
        {
            DataTable ds = null;
            OdbcCommand cmd = new OdbcCommand();


            cmd.Connection = conn;


            try
            {

                cmd.CommandText = sql;

                OdbcDataAdapter adapter_ = new OdbcDataAdapter(cmd);
                DataSet ds_ = new DataSet();

                adapter_.Fill(ds_);
                cmd.Dispose();


                return ds_.Tables[0];


            }
            catch (Exception exp)
            {

                exception = exp.Message;
                insert_log(exception + ":" + sql.Replace("'", "*"));
                return ds;
            }

        }

        /// <summary>
        /// Main query-to-table helper: opens a connection from conn_string, returns the first table
        /// of the result, and returns null on any failure. Callers that touch Rows without a null
        /// check therefore get an exception instead.
        /// </summary>
        public DataTable Get_Data(string sql)
        {
            OdbcConnection con = new OdbcConnection(conn_string);
            DataTable ds = null;
            OdbcCommand cmd = new OdbcCommand();


            cmd.Connection = con;


            try
            {

                cmd.CommandText = sql;
                con.Open();
                OdbcDataAdapter adapter_ = new OdbcDataAdapter(cmd);
                DataSet ds_ = new DataSet();

                adapter_.Fill(ds_);
                cmd.Dispose();
                con.Close();

                // Tables[0] exists whenever the statement returns a result set, even one with zero
                // rows.
                return ds_.Tables[0];


            }
            catch (Exception exp)
            {
                if (con.State == ConnectionState.Open)
                {
                    con.Close();
                }
                exception = exp.Message;
                insert_log(exception + ":" + sql.Replace("'", "*"));
                return ds;
            }

        }
        /// <summary>
        /// Get_Data on the shared conn2/comm2 pair. It opens conn2 only when needed, leaves it open
        /// after success, and closes it on failure.
        /// </summary>
        public DataTable Get_Data3(string sql)
        {

            DataTable ds = null;


            try
            {
                comm2.CommandText = sql;
                if (conn2.State != ConnectionState.Open)
                    conn2.Open();
                OdbcDataAdapter adapter_ = new OdbcDataAdapter(comm2);
                DataSet ds_ = new DataSet();

                adapter_.Fill(ds_);

                return ds_.Tables[0];


            }
            catch (Exception exp)
            {
                if (conn2.State == ConnectionState.Open)
                {
                    conn2.Close();
                }
                exception = exp.Message;
                insert_log(exception + ":" + sql.Replace("'", "*"));
                return ds;
            }

        }



        /// <summary>
        /// Writes a line to the logs table and returns the affected count: 1 on success, 0 on
        /// failure. Apostrophes become asterisks so the text fits inside the quoted literal. It
        /// uses excute_query_update_del2 because that method does not log its own failures.
        /// </summary>
        public int insert_log(string log_)
        {
            return excute_query_update_del2("insert into logs(name) values('" + log_.Replace("'", "*") + "');");
        }

        /// <summary>
        /// Net amount of one pending document. It uses the tr_p_temps rows for this session, user
        /// and p_id, joined to the company's customers on either side. Rows where the customer is
        /// t_cus_id count as -out and the others as in_*out, each scaled by
        /// curr_price/p_curr_price, with a zero price treated as 1. The absolute value of the sum
        /// is returned. Example: out 100, curr_price 4 and p_curr_price 2 on the t_cus_id side give
        /// -200, returned as 200.
        /// </summary>
        public double get_doc_account_pending(string session_id, string user_id, string tr_id, string comp_id)
        {
            double _r = 0;


            string query = "select COALESCE(abs (sum(case when (b.t_cus_id=a.id) then -1*b.out*\r\n(case when b.curr_price=0 then 1 else\r\nb.curr_price end )\r\n/(case when b.p_curr_price=0 then 1 else\r\nb.p_curr_price end ) else  (b.in_*b.out*(case when b.curr_price=0 then 1 else\r\nb.curr_price end )/(case when b.p_curr_price=0 then 1 else\r\nb.p_curr_price end )) end)),0) as _id from  tr_p_temps b, customers a where\r\n(b.cus_id=a.id or b.t_cus_id=a.id) and session_id='" + session_id.Replace("'", "''")
                + "' and user_id='" + user_id.Replace("'", "''") + "' and p_id='" + tr_id.Replace("'", "''") + "' and a.comp_id='" + comp_id.Replace("'", "''") + "' ";

            string str = excute_query(query);
            // COALESCE makes an empty match return 0 rather than NULL, so str is a number unless
            // the query failed.
            if (str != null)
            {
                _r = double.Parse(str);
            }
            return _r;
        }

        /// <summary>
        /// Signed balance of one account in one currency from cus_tr_curr_view, matching the
        /// account by b_name and the currency by d_id. Each row's value v is -out when t_cus_id
        /// equals b_id and in*out otherwise. With A the absolute sum of the negative values and B
        /// that of the non-negative ones, the result (A - B) * -1 equals the plain sum of v.
        /// Example: values 50 and -20 give A 20, B 50, result 30.
        /// </summary>
        public double get_account_bal(string cus_id, string comp_id, string curr_id)
        {
           double _r = 0;

            string query = @"select   (COALESCE(abs( sum(case when (case when (a.t_cus_id=a.b_id) then -1*a.out else     
                   (a.in*a.out) end)>= 0 then 0 else  (case when (a.t_cus_id=a.b_id) then -1*a.out else     
                        (a.in * a.out) end)  end )),0)   
                            -COALESCE(abs(sum(case when(case when(a.t_cus_id = a.b_id) then - 1 * a.out else
                (a.in * a.out) end)>= 0 then(case when(a.t_cus_id = a.b_id) then - 1 * a.out else
                (a.in * a.out) end) else 0 end )),0)) *-1
                   AS f2
     FROM cus_tr_curr_view a
   where  a.a_id is not null
and a.comp_id = '" + comp_id + "' and a.b_name = '" + (cus_id ?? "").Replace("'", "''") + "' and d_id = '" + (curr_id ?? "").Replace("'", "''") + "' ";

            string str = excute_query(query);
            if (str != null)
            {
                _r = double.Parse(str);
            }
            return _r;
        }

        /// <summary>
        /// Stores the remote block verdict for the current imei in hd_valid.f3, passed through
        /// Encrypt.EncryptString. A value of 1 stores FAILED followed by imei; any other value
        /// stores SUCESS followed by imei. It does nothing while imei is null or empty, so
        /// read_imei must run first. check_lisence later looks for FAILED together with imei in the
        /// decrypted value.
        /// </summary>
        public void set_block_status(int block_)
        {
            string block_status_ = "";

            if (imei == null || imei == "" || imei.Length == 0)
            {
                return;
            }

            if (block_ == 1)
            {
                block_status_ = "FAILED" + imei;

            }
            else
            {
                block_status_ = "SUCESS" + imei;
            }

            // The UPDATE goes through excute_query, which finds no row to read and returns null; a
            // failure is only logged.
            excute_query(string.Format("update  hd_valid set f3='{0}' where f1='{1}'", Encrypt.EncryptString(block_status_), imei));

            block_done = true;

        }

        /// <summary>
        /// Resolves imei and loads its hd_valid row. Returns false when there is no row, or when
        /// the decrypted status contains FAILED together with imei. Otherwise the result is true
        /// only if the decrypted f2, used as a date, is today or later. The database does that
        /// comparison, so f2 must decrypt to text its date() function accepts.
        /// </summary>
        public bool check_lisence()
        {
            bool ret = false;
            

            read_imei();

            DataTable dt = Get_Data("select f2,f3 from hd_valid where f1='" + imei + "' ");
            if (dt == null || dt.Rows.Count == 0)
            {
                return false; 
            }

            string fd = Encrypt.DecryptString(dt.Rows[0]["f2"].ToString());
            string status = Encrypt.DecryptString(dt.Rows[0]["f3"].ToString());

            if (status.Contains("FAILED") && status.Contains(imei))
            {
                return false;
            }

            // Counting the rows that pass the date test reduces expiry to a zero or non-zero
            // result; a null from a failed query also yields false.
            string str = excute_query("select count(*) from hd_valid where f1='" + imei + "' and date('now')<=date('" + fd + "')");


                if (str != null && str != "0")
                {
                    ret= true;
                }
                
            
            return ret;

        }

        /// <summary>
        /// Returns at once when imei is already set, after stripping spaces. Otherwise it builds
        /// the identifier from local disk drives read through WMI. It then stores the result in the
        /// static imei with the ODBC data source name as a prefix.
        /// </summary>
        public void read_imei()
        {
            if (imei != null && imei != "")
            {
                imei = imei.Replace(" ", "");
                return;
            }
            ArrayList imeis= new ArrayList();
            // Each Win32_DiskDrive instance is a candidate, except drives whose InterfaceType
            // matches an hd_exclude entry.
            ManagementObjectSearcher query = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");
            DataTable dt = Get_Data("select * from hd_exclude");

            // hd_ is the first stored identifier, if there is one, with the data-source prefix
            // removed so it compares directly with raw drive identifiers.
            string hd_ = excute_query("select f1 from hd_valid");

            // db_ is the connection string without Dsn= plus a hyphen; for example, Dsn=shop gives
            // shop-. It is stripped from stored values and prepended to the result.
            string db_ = ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString.Replace("Dsn=", "")+"-";
            if (hd_ != null) { hd_ = hd_.Replace(db_, ""); }

            foreach (ManagementObject wmi_HD in query.Get())
            {

                bool found_=false;


                if (dt != null)
                {
                    foreach (DataRow dr_ in dt.Rows)
                    {
                        if (dr_["f1"].ToString().Replace(db_, "") == wmi_HD["InterfaceType"].ToString().Replace(" ", ""))
                        {
                            found_ = true;
                        }
                    }
                }

                if (found_)
                {
                    continue;
                }

                // Identifier is InterfaceType-Model-Serial with spaces, backslashes and ampersands
                // removed; PNPDeviceID is used when SerialNumber is null. Example: interface IDE,
                // model Disk A and serial X1 give IDE-DiskA-X1.
                string imei_ = wmi_HD["InterfaceType"].ToString().Trim().Replace(" ", "") +"-"+ wmi_HD["Model"].ToString().Trim().Replace(" ", "") + "-" + (wmi_HD["SerialNumber"] == null ? wmi_HD["PNPDeviceID"] : wmi_HD["SerialNumber"]).ToString().Trim().Replace(" ", "").Replace("\\","").Replace("&", "");

                // When nothing is stored, every drive overwrites imei, so the last drive not
                // excluded wins. When a value is stored, only the drive that matches it sets imei,
                // and the others are collected.
                if (hd_ == null)
                {
                    imeis.Add(imei_);
                    imei = imei_;
                }
                else
                {
                    if (hd_ == imei_)
                    {
                        imei = hd_;
                    }
                    else {
                        imeis.Add(imei_);
                    }
                 
                }


                
            }

            // Drives collected while imei is still empty means a stored identifier matched no
            // drive. All candidates are then joined with ***; for example, drives A and B give
            // A***B.
            if (imeis.Count > 0 && imei.Length==0)
            {
                for (int i = 0; i < imeis.Count; i++)
                {
                    imei = (imei.Length == 0 ? "" : imei + "***") + imeis[i].ToString();
                }
            }

            imei = imei.Replace(" ", "");
            // The prefix is added only when it is missing, so a value that already carries it is
            // kept. Example: shop- and IDE-DiskA-X1 give shop-IDE-DiskA-X1.
            if (!imei.StartsWith(db_))
            {
                imei = ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString.Replace("Dsn=", "") + "-" + imei;
            }
        }

        /// <summary>
        /// Counts transactions with this reference number, type, p_id and company. tr_id must parse
        /// as a long, and comp_id is inserted unquoted, so both must be numeric text. If the query
        /// fails, excute_query returns null and int.Parse throws.
        /// </summary>
        public int get_doc_tr_id_check2(string bill_no, int tr_type, string tr_id, string comp_id)
        {
            int _ret_ = 0;

            string sql = "select count(*) from transactions where p_ref_no='" + (bill_no ?? "").Replace("'", "''") + "' and tr_type=" + tr_type.ToString() + " and p_id=" + long.Parse(tr_id) + " and comp_id=" + comp_id;

            _ret_ = int.Parse(excute_query(sql));


            return _ret_;
        }
        /// <summary>
        /// Counts transactions with the same reference and type in documents other than tr_id,
        /// whose cash_id is the company customer named fund_name. A non-zero result means another
        /// document already uses that reference for that cash account.
        /// </summary>
        public int get_doc_tr_id_check3(string bill_no, int tr_type, string tr_id,string fund_name, string comp_id)
        {
            int _ret_ = 0;

            string sql = "select count(*) from transactions where p_ref_no='" + (bill_no ?? "").Replace("'", "''") + "' and tr_type=" + tr_type.ToString() + " and p_id!=" + long.Parse(tr_id) + " and comp_id=" + comp_id + " and cash_id=(select id from customers where name='" + (fund_name ?? "").Replace("'", "''") + "' and comp_id=" + comp_id + ") ";

            _ret_ = int.Parse(excute_query(sql));


            return _ret_;
        }

        /// <summary>
        /// Counts bills of this type and company already numbered bill_no2; a null bill_no is
        /// treated as an empty string.
        /// </summary>
        public int get_bill_tr_id_check2(string bill_no, int tr_type, string comp_id)
        {
            int _ret_ = 0;

            string sql = "select count(*) from bills where bill_no2='" + (bill_no ?? "").Replace("'", "''") + "' and tr_type =" + tr_type.ToString() + "  and comp_id=" + comp_id;


            _ret_ = int.Parse(excute_query(sql));


            return _ret_;
        }

        /// <summary>
        /// Same check against the bills2 table.
        /// </summary>
        public int get_bill2_tr_id_check2(string bill_no, int tr_type, string comp_id)
        {
            int _ret_ = 0;

            string sql = "select count(*) from bills2 where bill_no2='" + (bill_no ?? "").Replace("'", "''") + "' and tr_type=" + tr_type.ToString() + "  and comp_id=" + comp_id;


            _ret_ = int.Parse(excute_query(sql));


            return _ret_;
        }


        /// <summary>
        /// Like get_doc_tr_id_check2, but it matches bill_id instead of tr_type.
        /// </summary>
        public int get_doc_tr_id_check(string bill_no, int bill_id, string tr_id, string comp_id)
        {
            int _ret_ = 0;

            string sql = "select count(*) from transactions where p_ref_no='" + (bill_no ?? "").Replace("'", "''") + "' and bill_id=" + bill_id.ToString() + " and p_id=" + long.Parse(tr_id) + " and comp_id=" + comp_id;

            _ret_ = int.Parse(excute_query(sql));


            return _ret_;
        }

        /// <summary>
        /// Runs the statements in order inside one transaction on a fresh connection. Returns 1
        /// after commit and 0 if any statement fails; an empty array commits nothing and still
        /// returns 1.
        /// </summary>
        public int ExecuteTransaction(string[] sql_s)
        {
            int ret = 0;



            using (OdbcConnection conn_ = new OdbcConnection(conn_string))
            {

                OdbcCommand cmd_ = new OdbcCommand();
                OdbcTransaction tr_ = null;
                cmd_.Connection = conn_;
                try
                {

                    conn_.Open();
                    tr_ = conn_.BeginTransaction();

                    cmd_.Connection = conn_;
                    cmd_.Transaction = tr_;
                    for (int i = 0; i < sql_s.Length; i++)
                    {
                        cmd_.CommandText = sql_s[i];
                        cmd_.ExecuteNonQuery();
                    }
                    tr_.Commit();
                    ret = 1;

                }
                catch (Exception exp)
                {
                    // The transaction is rolled back, and the failing statement, still in
                    // CommandText, is logged. insert_log uses its own connection, so the log row
                    // survives the rollback. If Open failed, tr_ is null, Rollback throws, and the
                    // inner catch discards the log entry as well.
                    try
                    {
                        tr_.Rollback();
                        insert_log("exe_transaction:" + exp.Message + ":" + cmd_.CommandText.Replace("'", "*"));
                    }
                    catch
                    {

                    }
                }
                return ret;
            }
        }
        /// <summary>
        /// Same as the other overload but on a caller-owned connection. That connection must
        /// already be open because BeginTransaction needs it, and it is left open afterwards.
        /// </summary>
        public int ExecuteTransaction(string[] sql_s, OdbcConnection connection)
        {
            int ret = 0;



            OdbcCommand cmd_ = new OdbcCommand();
            OdbcTransaction tr_ = null;
            cmd_.Connection = connection;
            try
            {


                tr_ = connection.BeginTransaction();

                cmd_.Connection = connection;
                cmd_.Transaction = tr_;
                for (int i = 0; i < sql_s.Length; i++)
                {
                    cmd_.CommandText = sql_s[i];
                    cmd_.ExecuteNonQuery();
                }
                tr_.Commit();
                ret = 1;

            }
            catch (Exception exp)
            {
                try
                {
                    tr_.Rollback();
                    insert_log("exe_transaction:" + exp.Message + ":" + cmd_.CommandText.Replace("'", "*"));
                }
                catch
                {

                }
            }
            return ret;
        }




        /// <summary>
        /// Executes the text of every statement element in an XML file, one after another on a
        /// single connection, and continues past failures.
        /// </summary>
        public void read_xml_file(string file_path)
        {
            OdbcConnection conn_ = new OdbcConnection(conn_string);
            OdbcCommand cmd_ = new OdbcCommand();
            cmd_.Connection = conn_;
            conn_.Open();



            XmlDocument doc_ = new XmlDocument();
            // With XmlResolver null, Load does not fetch external DTDs or entities that the file
            // references.
            doc_.XmlResolver = null;
            doc_.Load(file_path);

            XmlNodeList node_ = doc_.GetElementsByTagName("statement");
            foreach (XmlNode xn in node_)
            {
                try
                {
                    // Statements that start with lowercase insert into after trimming have every
                    // semicolon replaced by a space and on conflict do nothing appended. Rows that
                    // already exist are then skipped instead of raising an error; other statements
                    // run unchanged.
                    if (xn.InnerText.Trim().StartsWith("insert into "))
                    {
                        cmd_.CommandText = xn.InnerText.Replace(";", " ") + " on conflict do nothing;";
                    }
                    else
                    {
                        cmd_.CommandText = xn.InnerText;
                    }

                    cmd_.ExecuteNonQuery();
                }
                catch (Exception exp)
                {
                    // A failed statement is logged on the same connection with its apostrophes
                    // removed. If that fails as well, the error is ignored and the loop moves on.
                    try
                    {
                        cmd_.CommandText = "insert into logs(name) values('" + exp.Message + ":" + xn.InnerText.Replace("'", "") + "')";
                        cmd_.ExecuteNonQuery();
                    }
                    catch (Exception)
                    {
                    }
                }

            }
            conn_.Close();
        }

        /// <summary>
        /// Delegates pricing to the database function get_item_price. is_back is formatted as True
        /// or False, which PostgreSQL reads as a boolean literal. The result must parse as a
        /// double, otherwise an exception is thrown.
        /// </summary>
        public double get_item_price(string item_id, string curr_id, int tr_type, bool is_back, string r_tr_id, int org_tr_type, string unit_name)
        {
            double ret = double.Parse(excute_query(string.Format(@"select get_item_price({0},{1},{2},{3}
                ,{4},{5},'{6}')", item_id, curr_id, tr_type, is_back, r_tr_id, org_tr_type, (unit_name ?? "").Replace("'", "''"))));
            return ret;
        }

        /// <summary>
        /// Looks up an active item of the company by unit barcode. Returns id, name, barcode, name
        /// joined with barcode, unit id and unit name, or null when nothing matches; limit 1 keeps
        /// one row when several match.
        /// </summary>
        public string[] get_item_id(string barcode_, string  comp_id_)
        {
            string[] ret = excute_query_row(string.Format(
@"select a.id,a.name,b.barcode,a.name||b.barcode name_,b.unit_id unit_id,c.name unit_name
from items a,unit_item b,units c
where a.is_active=1 and a.id=b.item_id and b.unit_id=c.id and a.comp_id={0} 
and   b.barcode = '{1}'  limit  1 ", comp_id_,(barcode_ ?? "").Replace("'", "''")));
            return ret;
        }

        /// <summary>
        /// Same lookup by exact item name instead of barcode.
        /// </summary>
        public string[] get_item_id2(string item_name_, string comp_id_)
        {
            string[] ret = excute_query_row(string.Format(
@"select a.id,a.name,b.barcode,a.name||b.barcode name_,b.unit_id unit_id,c.name unit_name
from items a,unit_item b,units c
where a.is_active=1 and a.id=b.item_id and b.unit_id=c.id and a.comp_id={0} 
and   a.name = '{1}'  limit  1 ", comp_id_, (item_name_ ?? "").Replace("'", "''")));
            return ret;
        }

        /// <summary>
        /// Returns id and name of the company's customer with this exact name, or null.
        /// </summary>
        public string[] get_account_id(string account_name_, string comp_id_)
        {
            string[] ret = excute_query_row(string.Format(
@"select a.id,a.name
from customers a
where a.comp_id={0} 
and   a.name = '{1}'  limit  1 ", comp_id_, (account_name_ ?? "").Replace("'", "''")));
            return ret;
        }

        /// <summary>
        /// Latest unit cost (n_u) of an item, taken from the row with the highest ctid, which is
        /// PostgreSQL's physical row position. Returns 0 when the item has no cost rows.
        /// </summary>
        public double get_item_cost(string item_id)
        {
            string sql_ = string.Format(" select d.n_u as _id from items_cost_calc d where d.item_id={0} order by d.ctid desc limit 1",item_id);
            string cost_ = excute_query(sql_);

            if (cost_ == null)
            {
                return 0;
            }
            else
            {
                return double.Parse(cost_);
            }
        }

        /// <summary>
        /// Same lookup restricted to rows dated on or before date_ for an item of the given
        /// company, giving the cost as of that date.
        /// </summary>
        public double get_item_cost(string item_id,string date_,string comp_id_)
        {
            string sql_ = string.Format(" select d.n_u as _id from items_cost_calc d,items a where d.item_id=a.id and a.comp_id='{2}' and d.item_id={0}  and d.date_<=date('{1}')  order by d.ctid desc limit 1 ", item_id, (date_ ?? "").Replace("'", "''"),comp_id_);
            string cost_ = excute_query(sql_);

            if (cost_ == null)
            {
                return 0;
            }
            else
            {
                return double.Parse(cost_);
            }
        }

        /// <summary>
        /// Conversion value u_val of an item in the named unit, or 0 when that unit is not defined
        /// for the item.
        /// </summary>
        public double get_item_u_val(string item_id_,string unit_name_,string comp_id_)
        {
            string u_val_ = excute_query(string.Format(@"select a.u_val from unit_item a, units b,items c
where a.unit_id = b.id and a.item_id=c.id and c.comp_id='{2}'
                    and a.item_id={0} and b.name='{1}' ",item_id_, (unit_name_ ?? "").Replace("'", "''"), comp_id_));

            if (u_val_ == null)
            {
                return 0;
            }
            else
            {
                return double.Parse(u_val_);
            }
        }

        /// <summary>
        /// Exchange rate of a currency on a date, from the currency_price row whose f_date to
        /// t_date range contains it. An open-ended t_date is replaced by the date itself. With no
        /// matching row it returns 1, so amounts pass through unchanged.
        /// </summary>
        public double get_currency_price(string curr_id, string date_)
        {
            string sql_ = string.Format(@" select price from currency_price
		where curr_id='{0}' and
		date('{1}')
		between f_date and
		COALESCE(t_date,date('{2}'))",(curr_id ?? "").Replace("'", "''"),(date_ ?? "").Replace("'", "''"),(date_ ?? "").Replace("'", "''"));
            string ret = excute_query(sql_);
            if (ret == null)
            {
                return 1;
            }
            else
            {
                return double.Parse(ret);
            }
        }

        /// <summary>
        /// Calls one of two set-returning database functions. The end-date variant returns
        /// item_date as text, and the other query selects an empty item_date. Both results
        /// therefore have the same four columns: br_id, item_name, item_qty and item_date. Booleans
        /// are formatted as True or False, and only session_id is quoted.
        /// </summary>
        public DataTable update_item_qty_balance(int tr_id_, int item_no_, int br_id_, int tr_type_, bool is_back_,bool bill_edit,string user_id,string session_id,bool end_date_flag)
        {

            string qry = "";

            if (end_date_flag)
            {
               qry = string.Format("SELECT br_id,item_name,item_qty,COALESCE(item_date::text,'') item_date from get_item_qty_e_date({0}, {1}, {2}, {3}, {4}, {5},{6},'{7}')  ", tr_id_, item_no_, br_id_, tr_type_, is_back_, bill_edit, user_id, session_id);
            }
            else
            {
              qry = string.Format("SELECT br_id,item_name,item_qty,'' item_date  from get_item_qty({0}, {1}, {2}, {3}, {4}, {5},{6},'{7}') ", tr_id_, item_no_, br_id_, tr_type_, is_back_, bill_edit, user_id, session_id);
            }
            DataTable dt = Get_Data(qry);
            
            return dt;
        }

        /// <summary>
        /// Next document number as text: the highest p_id plus one. On an empty table max is NULL,
        /// so the result is an empty string rather than 1.
        /// </summary>
        public string get_doc_tr_id2()
        {
            return excute_query("select max(COALESCE(p_id,0)::numeric)+1  from transactions");
        }


        /// <summary>
        /// When sys_conf entry 11 is "0", runs recreate_items_cost_calc_2 and then
        /// recreate_items_cost_calc_1; otherwise it runs only the _2 function. A missing entry
        /// (null) takes the second branch.
        /// </summary>
        public void recreate_items_calc()
        {
            string method_ = excute_query("select value_ from sys_conf where id=11");
            
            if (method_ == "0")
            {
                excute_query("select recreate_items_cost_calc_2();");
                excute_query("select recreate_items_cost_calc_1();");
            }
            else
            {
                excute_query("select recreate_items_cost_calc_2();");
            }
        }

        /// <summary>
        /// Currencies used on a bill in the temp table for this user and session, taken from both
        /// curr_id and p_curr_id with their prices. Id 0 is skipped, and rows are sorted by id
        /// descending. UNION removes identical rows, so one currency appears twice only when it
        /// carries two different prices.
        /// </summary>
        public DataTable get_tr_currency_list(string bill_id,string user_id,string session_id)
        {
            DataTable dt = Get_Data(string.Format(@"select  a.curr_id as _id,b.name  
          ,a.curr_price price from tr_p_temps a,currency b 
                         where a.bill_id={0} and a.curr_id=b.id and a.curr_id<>0
                    and user_id={1} and session_id='{2}'
                         union
                         select  a.p_curr_id as _id,b.name  ,a.p_curr_price price 
                         from tr_p_temps a,currency b 
                         where a.bill_id={0} and a.p_curr_id=b.id and a.p_curr_id<>0 
            and user_id={1} and session_id='{2}'
                         order by 1 desc ", bill_id,user_id,session_id));
            return dt;
        }

        /// <summary>
        /// Drops and recreates a per-branch view inv_check_v_&lt;br_id&gt; that compares counted
        /// stock with book stock for each item. br_qty sums inbound i_q minus outbound o_q by
        /// transaction type from items_cost_calc up to inv_date. inv_qty sums qty_pr*u_val*c_val
        /// over type-7 bills2 with ids from f_bill_no to t_bill_no. diff_qty is counted minus book;
        /// for example, 8 counted against 10 gives -2.
        /// </summary>
        public int create_inv_check_view(string br_id, string f_bill_no, string t_bill_no, string inv_date)
        {
            
            string qry1 = "drop view if EXISTS inv_check_v_" + br_id;

            string qry = " create view inv_check_v_" + br_id + " as select aa.id as _id ,aa.f2 br_id,aa._id br_name,aa.id item_id,aa.f1 item_name,COALESCE((select name from units where id=aa.unit_id),'') unit_item,COALESCE(bb.inv_qty,0) inv_qty,COALESCE(aa.f3,0) br_qty,COALESCE(bb.inv_qty,0)-COALESCE(aa.f3,0) diff_qty,aa.item_cost,'' e_date \n FROM\n (\n select c.id , b.name as _id,c.name as f1, b.id f2,\n    sum( case when ( (a.tr_type=2 and a.is_back=0)  or (a.tr_type=1 and a.is_back=1) \n     or (a.tr_type=3 and a.i_q<>0) or a.tr_type=0 or a.tr_type=21 or (a.tr_type=4 and a.adj_id in(2,4))) then a.i_q else 0 end) - \n    sum( case when ( (a.tr_type=1 and a.is_back=0)  or (a.tr_type=2 and a.is_back=1) \n     or (a.tr_type=3 and a.o_q<>0) or a.tr_type=11 or (a.tr_type=4 and a.adj_id not in(2,4))) then a.o_q else 0 end) f3,c.unit_id\n,(select d.n_u from items_cost_calc d where d.rowid=( select max(e.rowid) from items_cost_calc e where e.item_id=a.item_id and e.br_id=a.br_id  and e.date_=max(a.date_))) item_cost    from items_cost_calc a,branches b,items c \n     where a.br_id=b.id and a.item_id=c.id \n and b.id='" + br_id + "'  and date(a.date_)<=date('" + inv_date + "')  group by c.id,c.name,a.item_id,b.id,a.br_id,b.name  )  aa left join  (  select   b.item_id as item_id,a.br_id as br_id ,  sum(b.qty_pr*b.u_val*b.c_val) inv_qty  from bills2 a,bill_transactions2_v b,items_v c  where a.id=b.bill_id and b.item_id=c.id  and a.tr_type =7 and a.id BETWEEN " + f_bill_no + " and " + t_bill_no + "  and a.br_id='" + br_id + "'  group by b.item_id,a.br_id ) bb  on( aa.id=bb.item_id and aa.f2=bb.br_id )";


            // When sys_conf 25 is "1", both sides are also grouped and joined by e_date, so
            // quantities are compared separately for each e_date value.
            if(get_sys_conf("25")=="1")
            {

             qry = " create view inv_check_v_" + br_id + " as select aa.id as _id ,aa.f2 br_id,aa._id br_name,aa.id item_id,aa.f1 item_name,COALESCE((select name from units where id=aa.unit_id),'') unit_item,COALESCE(bb.inv_qty,0) inv_qty,COALESCE(aa.f3,0) br_qty,COALESCE(bb.inv_qty,0)-COALESCE(aa.f3,0) diff_qty,aa.item_cost,aa.e_date\n FROM\n (\n select c.id , b.name as _id,c.name as f1, b.id f2,\n    sum( case when ( (a.tr_type=2 and a.is_back=0)  or (a.tr_type=1 and a.is_back=1) \n     or (a.tr_type=3 and a.i_q<>0) or a.tr_type=0 or a.tr_type=21 or (a.tr_type=4 and a.adj_id in(2,4))) then a.i_q else 0 end) - \n    sum( case when ( (a.tr_type=1 and a.is_back=0)  or (a.tr_type=2 and a.is_back=1) \n     or (a.tr_type=3 and a.o_q<>0) or a.tr_type=11 or (a.tr_type=4 and a.adj_id not in(2,4))) then a.o_q else 0 end) f3,c.unit_id\n,(select d.n_u from items_cost_calc d where d.rowid=( select max(e.rowid) from items_cost_calc e where e.item_id=a.item_id and e.br_id=a.br_id  and e.date_=max(a.date_))) item_cost,COALESCE(a.e_date::text,'') e_date     from items_cost_calc a,branches b,items c \n     where a.br_id=b.id and a.item_id=c.id \n and b.id='" + br_id + "'  and date(a.date_)<=date('" + inv_date + "')  group by c.id,c.name,a.item_id,b.id,a.br_id,b.name,COALESCE(a.e_date::text,'')  )  aa left join  (  select   b.item_id as item_id,a.br_id as br_id ,  sum(b.qty_pr*b.u_val*b.c_val) inv_qty,COALESCE(b.e_date::text,'') e_date  from bills2 a,bill_transactions2_v b,items_v c  where a.id=b.bill_id and b.item_id=c.id  and a.tr_type =7 and a.id BETWEEN " + f_bill_no + " and " + t_bill_no + "  and a.br_id='" + br_id + "'  group by b.item_id,a.br_id,COALESCE(b.e_date::text,'') ) bb  on( aa.id=bb.item_id and aa.f2=bb.br_id and aa.e_date=bb.e_date )";


            }

            // Drop and create run in one transaction, so if the create fails the old view stays.
            // The method returns ExecuteTransaction's 1 or 0.
            return ExecuteTransaction(new string[] { qry1,qry });
        }

        /// <summary>
        /// Counts rows in the branch view whose diff_qty, rounded to 7 decimals, satisfies cond_;
        /// for example, "&lt;&gt; 0" counts mismatched items. Rounding keeps tiny floating-point
        /// remainders from counting. The view must first be created by create_inv_check_view for
        /// the same br_id.
        /// </summary>
        public int get_inv_check_cnt(string cond_,string br_id)
        {
            int _ret_ = int.Parse(excute_query("SELECT count(*) as _id from inv_check_v_"+br_id+" where round(diff_qty::numeric,7) "+cond_));
            return _ret_;
        }

        /// <summary>
        /// Next bills id: the highest id plus one, or 1 on an empty table because of COALESCE.
        /// </summary>
        public int get_bill_tr_id()
        {
            int _ret_ = int.Parse(excute_query("select COALESCE(max(a.id),0)+1   as _id from bills a  "));
            return _ret_;
        }
        /// <summary>
        /// Next bill_no2 within one combination of transaction type, return flag and branch,
        /// starting at 1. Each combination is numbered independently.
        /// </summary>
        public int get_bill_tr_id(int tr_type, int is_back, string br_id)
        {
            string query = "select COALESCE(max(a.bill_no2),0)+1   as _id from bills a where a.tr_type={0} and a.is_back={1} and a.br_id={2} ";

            int _ret_ = int.Parse(excute_query(string.Format(query, tr_type.ToString(), is_back.ToString(), br_id)));
            return _ret_;
        }

        /// <summary>
        /// Company header fields, including the logo, for printed output.
        /// </summary>
        public System.Data.DataTable header_info(string comp_id)
        {
            DataTable _ret_ = Get_Data("select name,gsm,address,tax_no,logo from companies where id='"+comp_id.Replace("'", "''")+"'");
            
            return _ret_;
        }

        /// <summary>
        /// Report rows for one bill's lines. f2 is bill_no2, or the bill id when that is empty, and
        /// f6 is the quantity, negated for returns. f7 is the line amount, from sls_u_price for
        /// type 1 and cost_price for type 2, negated for returns, scaled by u_val and 0 for other
        /// types. f9 is qty*d_amount rounded to 2 places. f14 is the unit price on the same rules
        /// as f7, and f15 is the line remark with a leading space.
        /// </summary>
        public DataTable get_bill_info(string tr_id_)
        {
            DataTable _ret_;
            string query = @"select a.id _id, f.name f1,( case when COALESCE(a.bill_no2::text,'')='' then a.id else a.bill_no2 end) f2,a.date_::text f3,COALESCE((select name from customers where id=a.cus_id and comp_id=a.comp_id),a.param2) f4,c.name f5,(case when a.is_back=0 then b.qty else -1*b.qty end) f6, (case  when a.tr_type=1 and a.is_back=0 then b.qty_pr*b.sls_u_price  when a.tr_type=1 and a.is_back=1 then -1*b.qty_pr*b.sls_u_price  when a.tr_type=2 and a.is_back=0 then b.qty_pr*cost_price  when a.tr_type=2 and a.is_back=1 then -1*b.qty_pr*cost_price  else 0 end )*b.u_val f7,d.name f8, round((b.qty*b.d_amount)::numeric,2) f9,a.remarks f10,g.name f11,a.remarks f12  ,(select code from units where id=b.unit_id) f13  ,(case  when a.tr_type=1 and a.is_back=0 then b.sls_u_price  when a.tr_type=1 and a.is_back=1 then -1*b.sls_u_price  when a.tr_type=2 and a.is_back=0 then cost_price  when a.tr_type=2 and a.is_back=1 then -1*cost_price  else 0 end )*b.u_val f14 ,( case when COALESCE(b.remark,'')='' then '' else ' '||b.remark end) f15  from bills_v a,bill_transactions_v b,items c,currency d,branches f,bill_type g where a.id=b.bill_id and b.item_id=c.id and a.curr_id=d.id  and a.br_id=f.id  and a.bill_type=g.id and a.id ={0} ";
            query = string.Format(query, tr_id_);
            _ret_ = Get_Data(query);
            return _ret_;
        }
        /// <summary>
        /// Header row for one bill. total sums (cost_price+sls_u_price)*qty*u_val over its lines
        /// and subtracts the t_val of lines whose tax_type_id is -1, rounded to 2 places. Example:
        /// lines worth 100 and 50, plus one -1 line with t_val 5, give 145.
        /// </summary>
        public DataTable get_bill_info2(string tr_id_)
        {
            DataTable _ret_;
            string query = @"select a.id _id, f.name f1,f.id f2,a.tr_type f3,a.tran_status f4,a.is_back f5,a.bill_no f6,(select name from tran_type where id=a.tr_type) f7,a.remarks f8,'' f9,'' f10,a.d_amount,a.tax_amount,a.amount ,round((select sum((cost_price+sls_u_price)*qty*u_val)  + sum(case when tax_type_id = -1 then tax_type_id * t_val else 0 end)  from bill_transactions b where b.bill_id = a.id)::numeric,2)  total,a.time_  from bills_v a,branches f where  a.br_id=f.id and a.id ={0} ";
            query = string.Format(query, tr_id_);
            _ret_ = Get_Data(query);
            return _ret_;
        }

        /// <summary>
        /// Text of sys_conf entry 8, or null when the entry is absent.
        /// </summary>
        public string get_thermal_remarks()
        {
            string ret = "";
            ret =  excute_query("select value_ from sys_conf where id=8");
            return ret;
        }


        /// <summary>
        /// Value of any sys_conf entry, or null when the id does not exist. An empty value and a
        /// NULL both come back as an empty string.
        /// </summary>
        public string get_sys_conf(string conf_id)
        {
            string qry = string.Format("select value_ from sys_conf where id='{0}' ", conf_id);

           
            string _ret_ = excute_query(qry);
           
            return _ret_;
        }
      
        /// <summary>
        /// Id of the default tax with the highest id, or null when no tax is flagged as default.
        /// </summary>
        public string get_def_tax()
        {
            string qry = string.Format("select id from tax where is_default=1 order by id desc limit 1 ");

            string _ret_ = excute_query(qry);

            return _ret_;
        }

        /// <summary>
        /// Asks the remote service about mac, sending code as a query parameter, and returns at
        /// once when there is no connectivity. The request runs asynchronously, so this method
        /// returns without waiting. The callback parses the JSON into Valid_Mac and reads the first
        /// imei_cnt entry, ignoring any parse error. The base URL comes from appSettings via
        /// get_web_conf.
        /// </summary>
        public void check_mac(string mac,string code)
        {
            try
            {
            
                if (!check_internet())
                {
                    return;
                }
                var client = new RestSharp.RestClient(get_web_conf("http://203.0.113.4"));
                var request = new RestRequest(@"abd3/v1/imei/{_ID_}/check", Method.GET);
                request.AddParameter("code", code);
                request.AddUrlSegment("_ID_", mac);

                request.RequestFormat = DataFormat.Json;
                int valid = -1;


                var asyncHandle = client.ExecuteAsync(request, response_ =>
                {
                    try
                    {
                        Valid_Mac _d = JsonConvert.DeserializeObject<Valid_Mac>(response_.Content);
                        valid = _d.imei_cnt[0].cnt;
                    }
                    catch (Exception)
                    {
                    }

                });

            }
            catch (Exception)
            {

            }
            
        }

        /// <summary>
        /// Sends one ping with a 32-byte buffer and a 1000 ms timeout to the host configured in
        /// appSettings. Returns true only on IPStatus.Success, and false on any other status or
        /// exception, including a missing setting.
        /// </summary>
        public bool check_internet()
        {
            bool ret = false;

            try
            {
                var ping = new Ping();
                var pingadress = get_web_conf("google.com");
                var buffer = new byte[32];
                var timeout = 1000;
                var pingOptions = new PingOptions();
                var reply = ping.Send(pingadress, timeout, buffer, pingOptions);

                if (reply.Status == IPStatus.Success)
                {
                    ret = true;
                }
                else
                {
                    ret = false;
                }

            }
            catch (Exception)
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Asks the remote service about mac for app id 3, sending mac as both path segments. The
        /// call is asynchronous. When the response arrives on another thread, the callback sets
        /// block_done and passes a count of 1 or 0 to set_block_status, which stores FAILED for 1
        /// and SUCESS for 0. Other counts and parse errors leave the database untouched.
        /// </summary>
        public void check_black_list_mac(string mac)
        {
            int black;
            try
            {

                if (!check_internet())
                {
                    return;
                }
                var client = new RestSharp.RestClient(get_web_conf("http://licensing.example"));
                var request = new RestRequest(@"inv/v1/black_list/{_ID_}/{_AID_}/check", Method.GET);
                request.AddUrlSegment("_ID_", mac);
                request.AddUrlSegment("_AID_", mac);
                request.AddParameter("app_id", "3");

                request.RequestFormat = DataFormat.Json;
                black = -1;


                var asyncHandle = client.ExecuteAsync(request, response_ =>
                {
                    try
                    {
                        Black_MAC _d = JsonConvert.DeserializeObject<Black_MAC>(response_.Content);
                        black = _d.black_list[0].cnt;
                        block_done = true;
                        if (black == 1)
                        {
                            set_block_status(black);
                        }
                        else if (black == 0)
                        {
                            set_block_status(black);
                        }

                    }
                    catch (Exception)
                    {

                    }

                });

            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Fetches the latest notification for app id 3 asynchronously. If the reply has error
        /// false, the callback replaces the whole app_notif table with the first message in one
        /// transaction. It sets update_done only when that commit succeeds. Message fields are
        /// formatted into the INSERT as quoted text.
        /// </summary>
        public void check_app_notify()
        {
            try
            {

                if (!check_internet())
                {
                    return;
                }
                var client = new RestSharp.RestClient(get_web_conf("http://licensing.example"));
                var request = new RestRequest(@"inv/v1/imei/notify/{_ID_}", Method.GET);
                request.AddUrlSegment("_ID_", "3");


                request.RequestFormat = DataFormat.Json;



                var asyncHandle = client.ExecuteAsync(request, response_ =>
                {
                    try
                    {

                        dynamic _d = JsonConvert.DeserializeObject(response_.Content);
                        if (_d.error == false)
                        {
                            var sql__ = "delete from app_notif";
                            var sql___ = string.Format(@"insert into app_notif(id,app_id,ver,url,remarks,
action_type,action_det,date_) values('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}')", new object[] { _d.messages[0].id, _d.messages[0].app_id, _d.messages[0].ver, _d.messages[0].url, _d.messages[0].remarks, _d.messages[0].action_type, _d.messages[0].action_det, _d.messages[0].date_ });
                            var xx = ExecuteTransaction(new string[] { sql__, sql___ });
                            if (xx > 0)
                            { 
                                update_done = true; 
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }

                });

            }
            catch (Exception)
            {

            }

        }


        /// <summary>
        /// Registers the machine through a synchronous POST carrying name, phone, mac as both imei
        /// and aid, app id 3, and empty email and reply fields. Returns true only when the reply
        /// parses into Valid_Request with error false. No connectivity, a network error or an
        /// unparsable reply gives false.
        /// </summary>
        public bool send_request(string mac, string cus_name, string cus_gsm)
        {
            bool ret = false;

            try
            {
                if (!check_internet())
                {
                    return false;
                }
                var client = new RestSharp.RestClient(get_web_conf("http://licensing.example"));
                var request = new RestRequest(@"inv/v1/imei/request", Method.POST);
                request.AddParameter("name", cus_name);
                request.AddParameter("phone", cus_gsm);
                request.AddParameter("country", "PC");
                request.AddParameter("imei", mac);
                request.AddParameter("aid", mac);
                request.AddParameter("app_id", "3");
                request.AddParameter("email", "");
                request.AddParameter("user_reply", "");
              
                request.RequestFormat = DataFormat.Json;

                try
                {

                    IRestResponse response = client.Execute(request);


                    Valid_Request _u = JsonConvert.DeserializeObject<Valid_Request>(response.Content);

                    if (_u.error)
                    {
                        return false;
                    }

                    return true;
                }
                catch (Exception)
                {
                    ret = false;
                }
            }
            catch (Exception)
            {
                ret = false;
            }
            return ret;
        }


        /// <summary>
        /// Returns "-1" without connectivity, and "0" when the service reports a count of 0 or
        /// anything fails. Otherwise it returns the t_date string of the first imei_cnt entry. The
        /// task is waited on, so the calling thread blocks until the reply arrives.
        /// </summary>
        public string check_activation(string mac)
        {
            string ret = "0";

            try
            {

                if (!check_internet())
                {
                    return "-1";
                }
                var client = new RestSharp.RestClient(get_web_conf("http://licensing.example"));
                var request = new RestRequest(@"inv/v1/imei/{_ID_}/check2", Method.GET);
                request.AddUrlSegment("_ID_", mac);
                request.AddParameter("imei", mac);
                request.AddParameter("app_id", "3");
                request.AddParameter("user_reply", "");

                request.RequestFormat = DataFormat.Json;

                int cnt_ = 0;

                try
                {



                    Task<IRestResponse> task = client.ExecuteTaskAsync(request);
                    task.Wait();

                    IRestResponse response = task.Result;

 
                    dynamic _o = JsonConvert.DeserializeObject(response.Content);
                    cnt_ = _o.imei_cnt[0].cnt;

                    if (cnt_ == 0) { return "0"; }

                    ret = _o.imei_cnt[0].t_date;


                }
                catch (Exception)
                {

                }

            }
            catch (Exception)
            {

            }
            return ret;
        }

        /// <summary>
        /// The unit index is floor(log base 1024 of size), and size is divided by 1024 to that
        /// power and shown with up to two decimals. Example: 1536 gives index 1 and 1.5 kB, while 0
        /// or less returns "0". The unit table ends at TB, so the index must stay within 0 to 4.
        /// </summary>
        public static string readableFileSize(long size)
        {
            if (size <= 0) return "0";
            string[] units = new[] { "B", "kB", "MB", "GB", "TB" };
            int digitGroups = (int)(Math.Log10(size) / Math.Log10(1024));
            return (size / Math.Pow(1024, digitGroups)).ToString("0.##") + " " + units[digitGroups];
        }



        /// <summary>
        /// Loads header lines from a fixed text file; a file with fewer than three lines is
        /// replaced in memory by four single-space entries. If reading fails, the same defaults are
        /// used and the file is written as four single-space lines in UTF-16 (Encoding.Unicode). An
        /// exception from that write reaches the caller.
        /// </summary>
        public static void read_headers()
        {
            try
            {
                header_s = File.ReadAllLines(@"C:\dbm\header.txt");
                if (header_s.Length < 3)
                {
                    header_s = new string[4];
                    header_s[0] = " ";
                    header_s[1] = " ";
                    header_s[2] = " ";
                    header_s[3] = " ";
                }
            }
            catch
            {

                header_s = new string[4];
                header_s[0] = " ";
                header_s[1] = " ";
                header_s[2] = " ";
                header_s[3] = " ";
                File.WriteAllText(@"C:\dbm\header.txt", " \n \n \n \n", Encoding.Unicode);
            }
        }

        /// <summary>
        /// Abort callback required by Image.GetThumbnailImage; returning false never requests
        /// cancellation.
        /// </summary>
        public static bool ThumbnailCallback()
        { return false; }

        /// <summary>
        /// Builds a size_ by size_ thumbnail into myThumbnail from a file named logo in a fixed
        /// folder. When that file does not exist, it uses the icon associated with the running
        /// assembly instead. The image is stretched to a square whatever its aspect ratio.
        /// </summary>
        public static void read_logo(int size_)
        {
            string destDirectory = @"C:\dbm";
            string picfile = System.IO.Path.Combine(destDirectory, "logo");


            if (File.Exists(picfile))
            {


                Image.GetThumbnailImageAbort imageCallback = new Image.GetThumbnailImageAbort(ThumbnailCallback);


                Bitmap a_ = new Bitmap(picfile);
                myThumbnail = a_.GetThumbnailImage(size_, size_, imageCallback, new System.IntPtr());

            }
            else 
            {
                Icon a_ = System.Drawing.Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetExecutingAssembly().Location);

                Image.GetThumbnailImageAbort imageCallback = new Image.GetThumbnailImageAbort(ThumbnailCallback);


                Bitmap b_ = new Bitmap(a_.ToBitmap());
                myThumbnail = b_.GetThumbnailImage(size_, size_, imageCallback, new System.IntPtr());
            }

            
        }

        /// <summary>
        /// Today's date as yyyy-MM-dd. The en-US culture keeps the Gregorian calendar and Western
        /// digits, so the format does not vary with the server's culture.
        /// </summary>
        public static string date_now()
        {
            DateTime dt = DateTime.Now.Date;
            return dt.ToString("yyyy-MM-dd", new CultureInfo("en-US"));
            
        }



        /// <summary>
        /// Renders the grid exporter through a DevExpress printing link into a right-to-left PDF
        /// scaled to one page width. The PDF is buffered in memory and sent as a download through
        /// WriteResponse. Layout properties are applied after CreateDocument has built the
        /// document.
        /// </summary>
        public void export_pdf(System.Web.UI.UserControl page_, ASPxGridViewExporter Exporter, string filename_)
        {
          
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {


                PrintableComponentLinkBase link = new PrintableComponentLinkBase(new PrintingSystemBase());
                link.Component = (IBasePrintable)Exporter;
                link.CreateDocument(false);
                link.PrintingSystemBase.Document.RightToLeftLayout = true;
                link.PrintingSystemBase.Document.AutoFitToPagesWidth = 1;
                link.ExportToPdf(stream, new PdfExportOptions { });
                WriteResponse(page_.Response, stream.ToArray(), DispositionTypeNames.Attachment, filename_);


            }
        
        }



        /// <summary>
        /// Streams the grid as an XLS download in WYSIWYG mode, keeping its on-screen layout.
        /// </summary>
        public void export_xls(DevExpress.Web.Bootstrap.BootstrapGridView Exporter, string file_name_)
        {

            Exporter.ExportXlsToResponse(file_name_, new XlsExportOptionsEx { ExportType = DevExpress.Export.ExportType.WYSIWYG });
        }

        /// <summary>
        /// Same export in XLSX format.
        /// </summary>
        public void export_xlsx(DevExpress.Web.Bootstrap.BootstrapGridView Exporter, string file_name_)
        {

            Exporter.ExportXlsxToResponse(file_name_, new XlsxExportOptionsEx { ExportType = DevExpress.Export.ExportType.WYSIWYG });
        }

        /// <summary>
        /// Returns the appSettings value for the given key, or null when the key is missing; the
        /// HTTP methods pass literal strings as keys.
        /// </summary>
        public string get_web_conf(string param_name)
        {
            return ConfigurationManager.AppSettings[param_name];
        }

        /// <summary>
        /// Same as the other export_pdf, but for a Bootstrap grid and with default PDF options.
        /// </summary>
        public void export_pdf(System.Web.UI.UserControl page_, DevExpress.Web.Bootstrap.BootstrapGridView Exporter, string filename_)
        {

            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {


                PrintableComponentLinkBase link = new PrintableComponentLinkBase(new PrintingSystemBase());
                link.Component = (IBasePrintable)Exporter;
                link.CreateDocument(false);
                link.PrintingSystemBase.Document.RightToLeftLayout = true;
                link.PrintingSystemBase.Document.AutoFitToPagesWidth = 1;
                link.ExportToPdf(stream);
                WriteResponse(page_.Response, stream.ToArray(), DispositionTypeNames.Attachment, filename_);


            }
        }
       

        /// <summary>
        /// Replaces the response with a PDF: content type application/pdf, file name filename_ plus
        /// .pdf, disposition from type (for example attachment), and private caching.
        /// CompleteRequest is called before End. The ThreadAbortException that End raises is
        /// swallowed so the download does not surface as an error.
        /// </summary>
        public static void WriteResponse(System.Web.HttpResponse response, byte[] filearray, string type, string filename_)
        {
            response.ClearContent();
            response.Buffer = true;
            response.Cache.SetCacheability(HttpCacheability.Private);
            response.ContentType = "application/pdf";
            ContentDisposition contentDisposition = new ContentDisposition();
            contentDisposition.FileName = filename_ + ".pdf";
            contentDisposition.DispositionType = type;
            response.AddHeader("Content-Disposition", contentDisposition.ToString());
            response.BinaryWrite(filearray);
            HttpContext.Current.ApplicationInstance.CompleteRequest();
           
            try
            {
                response.End();
            }
            catch (System.Threading.ThreadAbortException)
            {
            }
        }





        /// <summary>
        /// Tag-length-value encoding: one tag byte, one length byte holding the UTF-8 byte count,
        /// then the UTF-8 bytes. Example: tag 1 with ABC gives 01 03 41 42 43. The length counts
        /// bytes, not characters, and a single byte can only represent values up to 255 bytes.
        /// </summary>
        public byte[] TLV(int tag, string value_)
        {
            var encoding = new System.Text.UTF8Encoding();

            byte[] tag_array = null;
            try
            {
                tag_array = new byte[2] { (byte)tag, (byte)encoding.GetBytes(value_).Length };
            }
            catch (Exception)
            {
            }
            byte[] tlv = append_bytes(tag_array, encoding.GetBytes(value_));
            return tlv;
        }

        /// <summary>
        /// Same encoding for raw bytes, with the length byte taken from the array length.
        /// </summary>
        public byte[] TLV(int tag, byte[] value_)
        {

            byte[] tag_array = null;
            try
            {
                tag_array = new byte[2] { (byte)tag, (byte)value_.Length };
            }
            catch (Exception)
            {
            }
            byte[] tlv = append_bytes(tag_array, value_);
            return tlv;
        }


        /// <summary>
        /// Concatenates the arrays in argument order into one new array sized to their total
        /// length. BlockCopy places each at the running offset; for example, [1,2] and [3] give
        /// [1,2,3].
        /// </summary>
        public byte[] append_bytes(params byte[][] arrays)
        {
            byte[] rv = new byte[arrays.Sum(a => a.Length)];
            int offset = 0;
            foreach (byte[] array in arrays)
            {
                System.Buffer.BlockCopy(array, 0, rv, offset, array.Length);
                offset += array.Length;
            }
            return rv;
        }



        /// <summary>
        /// Returns five TLV fields in order: 1 company name, 2 tax number, 3 date and time, 4 total
        /// amount and 5 tax amount, all as text. Returns null when no bill matches the id, type and
        /// company.
        /// </summary>
        public byte[] generate_qr(string comp_id_, string bill_id_, string tr_type_)
        {
            byte[] _ret = null;

            string query = string.Format(@"select a.id bill_id,a.date_::text||' '|| 
a.time_ date_time
,b.name comp_name,b.tax_no tax_no,a.amount tot_amount,a.tax_amount tax_amount
from bills a,companies b
where a.comp_id=b.id and a.id={0} and a.tr_type={1} and b.id={2}", bill_id_,tr_type_,comp_id_);
            DataTable dt = Get_Data(query);

            if (dt != null && dt.Rows.Count > 0)
            {
                byte[] seller = TLV(1, dt.Rows[0]["comp_name"].ToString());
                byte[] vat = TLV(2, dt.Rows[0]["tax_no"].ToString());
                byte[] date = TLV(3, dt.Rows[0]["date_time"].ToString());
                byte[] amount = TLV(4, dt.Rows[0]["tot_amount"].ToString());
                byte[] tax = TLV(5, dt.Rows[0]["tax_amount"].ToString());
                _ret = append_bytes(seller, vat, date, amount, tax);

            }

            return _ret;
        }

        /// <summary>
        /// Returns the bill's lines with a positive t_val as invoice_item objects. Each is built
        /// from item id, name and unit, then qty, unit price, total price, t_val and d_val rounded
        /// to 2 places. unit_price is (cost_price+sls_u_price)*u_val, and total_price multiplies it
        /// by qty. decimal.Round rounds halves to even, so 2.345 becomes 2.34. The ids must parse
        /// as longs.
        /// </summary>
        public invoice_item[] get_bill_info_items(string comp_id_, string bill_id_, string tr_type_)
        {
            string query = string.Format(@"select c.item_id,d.name item_name,
e.name unit_name,c.qty qty,(c.cost_price+c.sls_u_price)*c.u_val unit_price,
(c.cost_price+c.sls_u_price)*c.u_val*c.qty total_price,c.t_val t_val
,c.d_val

from bills a,companies b,bill_transactions c,items d,units e
where a.comp_id=b.id and c.bill_id=a.id 
and c.item_id=d.id and c.unit_id=e.id and c.t_val>0
and a.id={0} and a.tr_type={1} and b.id={2}", long.Parse(bill_id_), long.Parse(tr_type_), long.Parse(comp_id_));
            DataTable dt = Get_Data(query);
            invoice_item[] _ret = new invoice_item[dt.Rows.Count];
            for (int i = 0; i < dt.Rows.Count; i++)
            {

                _ret[i] = new invoice_item(dt.Rows[i]["item_id"].ToString(), dt.Rows[i]["item_name"].ToString(), dt.Rows[i]["unit_name"].ToString(), decimal.Round(Convert.ToDecimal(dt.Rows[i]["qty"].ToString()), 2), decimal.Round(Convert.ToDecimal(dt.Rows[i]["unit_price"].ToString()), 2), decimal.Round(Convert.ToDecimal(dt.Rows[i]["total_price"].ToString()), 2), decimal.Round(Convert.ToDecimal(dt.Rows[i]["t_val"].ToString()), 2), decimal.Round(Convert.ToDecimal(dt.Rows[i]["d_val"].ToString()), 2));

            }

            return _ret;
        }


        /// <summary>
        /// Fields for the QR payload: date_time is date, T, time, Z; the total is rounded to 2
        /// places; tax_per comes from the tax of the line with the largest t_val; cus_vat_no is the
        /// customer's vat_no or an empty string. The result feeds generate_qr2.
        /// </summary>
        public DataTable get_bill_info_qr(string comp_id_, string bill_id_, string tr_type_)
        {
            string query = string.Format(@"select a.id bill_id,a.date_::text||'T'|| 
a.time_||'Z' date_time
,b.name comp_name,b.tax_no tax_no,round(a.amount::numeric,2) tot_amount,a.tax_amount tax_amount
,a.time_,a.d_amount,
(select per from tax where id=(select tax_id 
from bill_transactions b where b.bill_id=a.id order by t_val desc limit 1) order by id limit 1) tax_per
,COALESCE((select c.vat_no from customers c where c.id=a.cus_id),'') cus_vat_no
from bills a,companies b
where a.comp_id=b.id and a.id={0} and a.tr_type={1} and b.id={2}", long.Parse(bill_id_), long.Parse(tr_type_), long.Parse(comp_id_));
            DataTable dt = Get_Data(query);


            return dt;
        }

        /// <summary>
        /// Adds tags 6 hash_xml, 7 ECDSA_hash_xml, 8 pk_key and 9 ECDSA_cert, in that order, after
        /// the same five TLV fields as generate_qr. The total goes through decimal.Parse and back
        /// to text, so it must be numeric. Returns null when dt is null or empty.
        /// </summary>
        public byte[] generate_qr2(DataTable dt,string hash_xml,string ECDSA_hash_xml,byte[] pk_key,byte[] ECDSA_cert)
        {
            byte[] _ret = null;

            if (dt != null && dt.Rows.Count > 0)
            {
                byte[] seller = TLV(1, dt.Rows[0]["comp_name"].ToString());
                byte[] vat = TLV(2, dt.Rows[0]["tax_no"].ToString());
                byte[] date = TLV(3, dt.Rows[0]["date_time"].ToString());
                byte[] amount = TLV(4, decimal.Parse(dt.Rows[0]["tot_amount"].ToString()).ToString());
                byte[] tax = TLV(5, dt.Rows[0]["tax_amount"].ToString());
                byte[] hash = TLV(6, hash_xml);
                byte[] ecdsa_hash = TLV(7, ECDSA_hash_xml);
                byte[] pk = TLV(8, pk_key); 
                byte[] cert = TLV(9, ECDSA_cert);
                _ret = append_bytes(seller, vat, date, amount, tax, hash, ecdsa_hash, pk, cert);

            }

            return _ret;
        }

        /// <summary>
        /// Open transactions (bill_id -1) linked to the cc_transactions entry with this id, one row
        /// per customer side other than the fund. The amount appears as cr_amount when the customer
        /// is cus_id and as db_amount when it is t_cus_id. Both ids must parse as longs.
        /// </summary>
        public DataTable get_cc_open_tr(string tr_id, string comp_id)
        {
            DataTable ret;

            string query = @"select a.id _id, b.id b_id,b.name cus_name,a.date_,
(case when a.cus_id=b.id then a.out else 0 end) cr_amount,
(case when a.t_cus_id=b.id then a.out else 0 end) db_amount
,a.remarks,c.name curr_name,
(select name from customers where id=a.fund_id and comp_id=d.id) fund_name,
(select aa.name from cc_customers aa where aa.id=a.cc_cus_id ) cc_name
from transactions a,customers b,currency c,companies d 
where (a.cus_id=b.id or a.t_cus_id=b.id)
and b.id!=a.fund_id
and b.comp_id=d.id and a.comp_id=d.id
and a.bill_id=-1 
and a.curr_id=c.id  and b.comp_id=" + long.Parse(comp_id)+ " and a.id in(select tr_id from cc_transactions bb where bb.comp_id=b.comp_id and bb.id=" + long.Parse(tr_id) + ")";


            ret = Get_Data(query);
            return ret;
        }


        /// <summary>
        /// Same layout, for the single transaction with this id.
        /// </summary>
        public DataTable get_open_tr(string tr_id, string comp_id)
        {
            DataTable ret;

            string query = @"select a.id _id, b.id b_id,b.name cus_name,a.date_,
(case when a.cus_id=b.id then a.out else 0 end) cr_amount,
(case when a.t_cus_id=b.id then a.out else 0 end) db_amount
,a.remarks,c.name curr_name,
(select name from customers where id=a.fund_id and comp_id=d.id) fund_name,
(select aa.name from cc_customers aa where aa.id=a.cc_cus_id ) cc_name
from transactions a,customers b,currency c,companies d 
where (a.cus_id=b.id or a.t_cus_id=b.id)
and b.id!=a.fund_id
and b.comp_id=d.id and a.comp_id=d.id
and a.bill_id=-1 
and a.curr_id=c.id  and b.comp_id=" + long.Parse(comp_id) + " and a.id =" + long.Parse(tr_id) ;


            ret = Get_Data(query);
            return ret;
        }

        /// <summary>
        /// JSON shapes for the remote service's replies; property names must match the JSON keys
        /// for deserialization to fill them.
        /// </summary>
        public class Black_List
        {
            public int cnt { get; set; }
            public string t_date { get; set; }
        }

        /// <summary>
        /// Reply shape for check_black_list_mac; only black_list[0].cnt is read.
        /// </summary>
        public class Black_MAC
        {
            public bool error { get; set; }
            public Black_List[] black_list { get; set; }
        }


        public class Imei_Cnt
        {
            public int cnt { get; set; }
        }

        /// <summary>
        /// Reply shape for check_mac, whose first imei_cnt entry is read.
        /// </summary>
        public class Valid_Mac
        {
            public bool error { get; set; }
            public Imei_Cnt[] imei_cnt { get; set; }
        }

        public class users_
        {
            public string imei { get; set; }
        }

        /// <summary>
        /// Reply shape for send_request; only error is checked.
        /// </summary>
        public class Valid_Request
        {
            public bool error { get; set; }
            public users_ _users { get; set; }
        }
    }

}
