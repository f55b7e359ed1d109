// Stand-in for the host's UC.Common library: contacts and dialling.
namespace UC.Common.Contacts
{
    public class ContactInfo
    {
        public ContactInfo()
        {
        }

        public ContactInfo(string tel, string displayName = null)
        {
            Tel = tel;
            DisplayName = displayName;
        }

        public string Tel { get; set; }
        public string DisplayName { get; set; }
        public InternalContactInfo InternalInfo { get; set; }

        public class InternalContactInfo
        {
            public string Department { get; set; }
            public string Email { get; set; }
        }
    }

    public class Contact
    {
        public Contact(ContactInfo info) => Info = info;

        public ContactInfo Info { get; }

        public override string ToString() => Info.DisplayName == null ? Info.Tel : $"{Info.DisplayName} <{Info.Tel}>";
    }
}

namespace UC.Common.Dialing
{
    public class PreparedNumber
    {
        public PreparedNumber(string dialString) => DialString = dialString;

        public string DialString { get; }
    }

    public class DialingEndpoint
    {
    }
}
