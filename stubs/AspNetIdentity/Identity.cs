// Stand-in for ASP.NET Identity 2 (Microsoft.AspNet.Identity, .EntityFramework, .Owin): only the members Mohaseb calls.
// A signed-in user is the System.Web forms-authentication user whose name is the users.id of the application.
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading.Tasks;
using Microsoft.Owin;
using Microsoft.Owin.Security;

namespace Microsoft.AspNet.Identity
{
    public static class DefaultAuthenticationTypes
    {
        public const string ApplicationCookie = "ApplicationCookie";
    }

    public static class IdentityExtensions
    {
        /// <summary>
        /// With no NameIdentifier claim this stub falls back to the name of an authenticated
        /// identity, and a null identity gives null; ASP.NET Identity returns null without the
        /// claim and throws on a null identity.
        /// </summary>
        public static string GetUserId(this IIdentity identity)
        {
            ClaimsIdentity claims = identity as ClaimsIdentity;
            Claim id = claims == null ? null : claims.FindFirst(ClaimTypes.NameIdentifier);
            if (id != null) return id.Value;
            return identity != null && identity.IsAuthenticated ? identity.Name : null;
        }
    }

    public interface IUser<out TKey> { TKey Id { get; } string UserName { get; set; } }
    public interface IUserStore<TUser> : IDisposable where TUser : class { }
    public interface IIdentityValidator<in T> { }
    public interface IUserTokenProvider<TUser, TKey> where TUser : class { }

    public class IdentityMessage
    {
        public string Destination { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }

    public interface IIdentityMessageService
    {
        Task SendAsync(IdentityMessage message);
    }

    public class UserManager<TUser> : IDisposable where TUser : class, IUser<string>
    {
        public UserManager(IUserStore<TUser> store) { Store = store; }
        protected IUserStore<TUser> Store { get; private set; }
        public IIdentityValidator<TUser> UserValidator { get; set; }
        public IIdentityValidator<string> PasswordValidator { get; set; }
        public IIdentityMessageService EmailService { get; set; }
        public IIdentityMessageService SmsService { get; set; }
        public IUserTokenProvider<TUser, string> UserTokenProvider { get; set; }
        public bool UserLockoutEnabledByDefault { get; set; }
        public TimeSpan DefaultAccountLockoutTimeSpan { get; set; }
        public int MaxFailedAccessAttemptsBeforeLockout { get; set; }
        public IDictionary<string, IUserTokenProvider<TUser, string>> TwoFactorProviders { get; } = new Dictionary<string, IUserTokenProvider<TUser, string>>();

        public void RegisterTwoFactorProvider(string twoFactorProvider, IUserTokenProvider<TUser, string> provider)
        {
            TwoFactorProviders[twoFactorProvider] = provider;
        }

        /// <summary>
        /// Only the NameIdentifier and Name claims are added here, with Name falling back to Id;
        /// ASP.NET Identity's factory also adds the identity provider, security stamp, role and
        /// stored user claims.
        /// </summary>
        public ClaimsIdentity CreateIdentity(TUser user, string authenticationType)
        {
            ClaimsIdentity identity = new ClaimsIdentity(authenticationType);
            identity.AddClaim(new Claim(ClaimTypes.NameIdentifier, user.Id));
            identity.AddClaim(new Claim(ClaimTypes.Name, user.UserName ?? user.Id));
            return identity;
        }

        public void Dispose() { Store.Dispose(); }
    }

    public class UserValidator<TUser> : IIdentityValidator<TUser> where TUser : class, IUser<string>
    {
        public UserValidator(UserManager<TUser> manager) { }
        public bool AllowOnlyAlphanumericUserNames { get; set; }
        public bool RequireUniqueEmail { get; set; }
    }

    /// <summary>
    /// The validator settings are only stored: this stub has no method that checks a user or
    /// password, whereas ASP.NET Identity's validators enforce them when a user is created or a
    /// password is set.
    /// </summary>
    public class PasswordValidator : IIdentityValidator<string>
    {
        public int RequiredLength { get; set; }
        public bool RequireNonLetterOrDigit { get; set; }
        public bool RequireDigit { get; set; }
        public bool RequireLowercase { get; set; }
        public bool RequireUppercase { get; set; }
    }

    public class PhoneNumberTokenProvider<TUser> : IUserTokenProvider<TUser, string> where TUser : class, IUser<string>
    {
        public string MessageFormat { get; set; }
    }

    public class EmailTokenProvider<TUser> : IUserTokenProvider<TUser, string> where TUser : class, IUser<string>
    {
        public string Subject { get; set; }
        public string BodyFormat { get; set; }
    }
}

namespace Microsoft.AspNet.Identity.EntityFramework
{
    public class IdentityUser : IUser<string>
    {
        public string Id { get; set; } = Guid.NewGuid().ToString();
        public string UserName { get; set; }
        public string Email { get; set; }
    }

    public class IdentityDbContext<TUser> : DbContext where TUser : IdentityUser
    {
        public IdentityDbContext(string nameOrConnectionString, bool throwIfV1Schema) : base(nameOrConnectionString) { }
    }

    public class UserStore<TUser> : IUserStore<TUser> where TUser : IdentityUser
    {
        public UserStore(DbContext context) { Context = context; }
        public DbContext Context { get; private set; }
        public void Dispose() { if (Context != null) Context.Dispose(); }
    }
}

namespace Microsoft.AspNet.Identity.Owin
{
    public class IdentityFactoryOptions<T> where T : IDisposable
    {
        public IDataProtectionProvider DataProtectionProvider { get; set; }
    }

    public class DataProtectorTokenProvider<TUser> : IUserTokenProvider<TUser, string> where TUser : class, IUser<string>
    {
        public DataProtectorTokenProvider(IDataProtector protector) { Protector = protector; }
        public IDataProtector Protector { get; private set; }
    }

    public static class OwinContextExtensions
    {
        public static T Get<T>(this IOwinContext context)
        {
            return context.Get<T>(typeof(T).FullName);
        }

        public static TManager GetUserManager<TManager>(this IOwinContext context)
        {
            return context.Get<TManager>();
        }
    }
}
