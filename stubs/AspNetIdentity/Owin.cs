// Stand-in for OWIN on System.Web (Microsoft.Owin, .Security, .Host.SystemWeb): only the members Mohaseb calls.
// The OWIN context of a request lives in HttpContext.Items; signing in and out hands on to System.Web forms
// authentication, whose user name is the identity's NameIdentifier (the application's users.id).
using System.Collections.Generic;
using System.Security.Claims;
using System.Web;
using System.Web.Security;

namespace Microsoft.Owin
{
    public interface IOwinContext
    {
        Security.IAuthenticationManager Authentication { get; }
        T Get<T>(string key);
        IOwinContext Set<T>(string key, T value);
    }

    public class OwinContext : IOwinContext
    {
        readonly IDictionary<string, object> environment = new Dictionary<string, object>();

        public Security.IAuthenticationManager Authentication { get; } = new Security.FormsAuthenticationManager();

        public T Get<T>(string key)
        {
            object value;
            return environment.TryGetValue(key, out value) ? (T)value : default(T);
        }

        public IOwinContext Set<T>(string key, T value)
        {
            environment[key] = value;
            return this;
        }
    }
}

namespace Microsoft.Owin.Security
{
    public interface IDataProtector { }

    public interface IDataProtectionProvider
    {
        IDataProtector Create(params string[] purposes);
    }

    public class AuthenticationProperties
    {
        public bool IsPersistent { get; set; }
    }

    public interface IAuthenticationManager
    {
        void SignIn(AuthenticationProperties properties, params ClaimsIdentity[] identities);
        void SignOut(params string[] authenticationTypes);
    }

    public class FormsAuthenticationManager : IAuthenticationManager
    {
        /// <summary>
        /// Only the first identity's NameIdentifier goes into a forms-authentication cookie, and
        /// its other claims and any further identities are dropped; OWIN cookie authentication
        /// keeps every claim in its cookie.
        /// </summary>
        public void SignIn(AuthenticationProperties properties, params ClaimsIdentity[] identities)
        {
            FormsAuthentication.SetAuthCookie(identities[0].FindFirst(ClaimTypes.NameIdentifier).Value, properties.IsPersistent);
        }

        public void SignOut(params string[] authenticationTypes)
        {
            FormsAuthentication.SignOut();
        }
    }
}

namespace System.Web
{
    public static class HttpContextExtensions
    {
        public static Microsoft.Owin.IOwinContext GetOwinContext(this HttpContext context)
        {
            Microsoft.Owin.IOwinContext owin = context.Items["owin.Environment"] as Microsoft.Owin.IOwinContext;
            if (owin == null)
            {
                owin = new Microsoft.Owin.OwinContext();
                context.Items["owin.Environment"] = owin;
            }
            return owin;
        }
    }
}
