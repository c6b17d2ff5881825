// Stand-in for Firebase Invites (app invitations): a send is recorded and succeeds at once with one made-up invitation id.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase.Invites
{
    public sealed class Invite
    {
        public string TitleText { get; set; }
        public string MessageText { get; set; }
        public string CallToActionText { get; set; }
        public string DescriptionText { get; set; }
        public string EmailContentHtml { get; set; }
        public string EmailSubjectText { get; set; }
    }

    public sealed class SendInviteResult
    {
        public IEnumerable<string> InvitationIds { get; internal set; }
    }

    public static class FirebaseInvites
    {
        public static readonly List<Invite> Sent = new List<Invite>();
        static int nextId = 1;

        public static Task<SendInviteResult> SendInviteAsync(Invite invite)
        {
            Sent.Add(invite);
            var ids = new List<string> { "standin-invite-" + nextId++ };
            return Task.FromResult(new SendInviteResult { InvitationIds = ids });
        }

        public static void StandInReset() { Sent.Clear(); nextId = 1; }
    }
}
