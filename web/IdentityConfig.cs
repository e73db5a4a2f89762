/*
 * Holds two Identity message services that finish without sending anything, and two plain user
 * classes, one keyed by an int Id and one by a long.
 */
using System.Threading.Tasks;
using Microsoft.AspNet.Identity;

namespace Mohaseb
{
    // No mail or SMS gateway is configured: the Identity messages (two-factor codes) are not sent.
    public class EmailService : IIdentityMessageService
    {
        public Task SendAsync(IdentityMessage message)
        {
            // A completed task lets awaiting callers go on at once.
            return Task.FromResult(0);
        }
    }

    public class SmsService : IIdentityMessageService
    {
        public Task SendAsync(IdentityMessage message)
        {
            return Task.FromResult(0);
        }
    }

    public class MyUserInfo
    {
        public int Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }

    public class CustomUser
    {
        public long Id { get; set; }
        public string UserName { get; set; }
    }
}
