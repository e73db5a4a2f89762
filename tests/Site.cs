using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The running site, driven over HTTP as a browser does: cookies, form posts, postbacks and the controls' callbacks.
public class Site
{
    public static readonly string Url = Environment.GetEnvironmentVariable("MOHASEB_URL") ?? "http://127.0.0.1:8080";
    readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false });
    public string Html { get; private set; }
    public string Path { get; private set; }

    public HttpResponseMessage Get(string path)
    {
        return Keep(path, client.GetAsync(Url + path).Result);
    }

    // posts the page's form fields with the given ones over them (a postback)
    public HttpResponseMessage Post(string path, params string[] fields)
    {
        Dictionary<string, string> form = HiddenFields(Html);
        for (int i = 0; i < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
        return Keep(path, client.PostAsync(Url + path, new FormUrlEncodedContent(form)).Result);
    }

    HttpResponseMessage Keep(string path, HttpResponseMessage response)
    {
        if (response.StatusCode == HttpStatusCode.Found)
        {
            Uri next = new Uri(new Uri(Url + path), response.Headers.Location);
            return Get(next.PathAndQuery);
        }
        Path = path;
        Html = response.Content.ReadAsStringAsync().Result;
        return response;
    }

    public static Dictionary<string, string> HiddenFields(string html) =>
        Regex.Matches(html ?? "", "<input type=\"hidden\" name=\"([^\"]*)\"(?: id=\"[^\"]*\")? value=\"([^\"]*)\"")
            .Cast<Match>().GroupBy(m => m.Groups[1].Value).ToDictionary(g => g.Key, g => WebUtility.HtmlDecode(g.First().Groups[2].Value));

    public void Login(string user, string password, string returnUrl = null)
    {
        Get("/Account/Login.aspx" + (returnUrl == null ? "" : "?url=" + Uri.EscapeDataString(Url + returnUrl)));
        Post(Path, "user_name", user, "password", password, "btn_login", "دخول");
    }

    // an ASP.NET client callback to a control of the current page (with the given fields posted too); its JSON result {html, cp, redirect, error}
    public Dictionary<string, object> Callback(string controlUniqueId, string parameter, params string[] fields)
    {
        Dictionary<string, string> form = HiddenFields(Html);
        for (int i = 0; i < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
        form["__CALLBACKID"] = controlUniqueId;
        form["__CALLBACKPARAM"] = parameter;
        string text = client.PostAsync(Url + Path, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
        Match prefix = Regex.Match(text, @"^(\d+)\|");
        Assert.True(prefix.Success, text);
        return new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(text.Substring(prefix.Length + int.Parse(prefix.Groups[1].Value)));
    }

    public static DB.fun Db() => new DB.fun { conn_string = "Dsn=mohaseb" };
}
