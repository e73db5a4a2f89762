using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.EntityFramework;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin;
using Microsoft.Owin.Security;
using System;
using System.Data.Entity;
using System.Security.Claims;
using System.Threading.Tasks;
using System.Web;

namespace Mohaseb
{
    public class ApplicationUserManager : UserManager<ApplicationUser>
    {
        public ApplicationUserManager(IUserStore<ApplicationUser> store)
                : base(store)
        {
        }

        public static ApplicationUserManager Create(IdentityFactoryOptions<ApplicationUserManager> options, IOwinContext context)
        {
            // The store uses the CustomDbContext kept in the OWIN context, so user changes share
            // the request's context.
            var manager = new ApplicationUserManager(new UserStore<ApplicationUser>(context.Get<CustomDbContext>()));
            // Configure validation logic for usernames
            manager.UserValidator = new UserValidator<ApplicationUser>(manager)
            {
                AllowOnlyAlphanumericUserNames = false,
                RequireUniqueEmail = true
            };

            // Configure validation logic for passwords
            manager.PasswordValidator = new PasswordValidator
            {
                RequiredLength = 6,
                RequireNonLetterOrDigit = true,
                RequireDigit = true,
                RequireLowercase = true,
                RequireUppercase = true,
            };

            // Register two factor authentication providers. This application uses Phone and Emails as a step of receiving a code for verifying the user
            // You can write your own provider and plug it in here.
            manager.RegisterTwoFactorProvider("Phone Code", new PhoneNumberTokenProvider<ApplicationUser>
            {
                MessageFormat = "Your security code is {0}"
            });
            manager.RegisterTwoFactorProvider("Email Code", new EmailTokenProvider<ApplicationUser>
            {
                Subject = "Security Code",
                BodyFormat = "Your security code is {0}"
            });
            // The default sets LockoutEnabled only on users created from now on. After 5 failed
            // attempts, the account is locked for 5 minutes.
            manager.UserLockoutEnabledByDefault = true;
            manager.DefaultAccountLockoutTimeSpan = TimeSpan.FromMinutes(5);
            manager.MaxFailedAccessAttemptsBeforeLockout = 5;

            // Neither service sends anything, so codes from the phone and email providers never
            // reach the user.
            manager.EmailService = new EmailService();
            manager.SmsService = new SmsService();
            var dataProtectionProvider = options.DataProtectionProvider;
            // Without a provider no token provider is set, and UserManager throws when asked for
            // reset or confirmation tokens.
            if (dataProtectionProvider != null)
            {
                // Tokens can be read back only under the same purpose string; changing it
                // invalidates outstanding tokens.
                manager.UserTokenProvider =
                    new DataProtectorTokenProvider<ApplicationUser>(dataProtectionProvider.Create("ASP.NET Identity"));
            }
            return manager;
        }
    }


    // You can add profile data for the user by adding more properties to your ApplicationUser class, please visit http://go.microsoft.com/fwlink/?LinkID=317594 to learn more.
    public class ApplicationUser : IdentityUser
    {
        public ClaimsIdentity GenerateUserIdentity(ApplicationUserManager manager)
        {
            // Note the authenticationType must match the one defined in CookieAuthenticationOptions.AuthenticationType
            var userIdentity = manager.CreateIdentity(this, DefaultAuthenticationTypes.ApplicationCookie);
            // Add custom user claims here
            return userIdentity;
        }

        public Task<ClaimsIdentity> GenerateUserIdentityAsync(ApplicationUserManager manager)
        {
            // The identity is built synchronously; the returned task is already complete.
            return Task.FromResult(GenerateUserIdentity(manager));
        }

        public virtual MyUserInfo MyUserInfo { get; set; }
    }
    public class CustomDbContext : IdentityDbContext<ApplicationUser>
    {
        /// <summary>
        /// "ConnectionString" names the configuration entry. throwIfV1Schema: false skips the check
        /// for the older Identity schema.
        /// </summary>
        public CustomDbContext() : base("ConnectionString", throwIfV1Schema: false) { }
        public static CustomDbContext Create()
        {
            return new CustomDbContext();
        }
        public DbSet<CustomUser> CustomUsers { get; set; }
    }
}
