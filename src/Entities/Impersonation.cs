/*
 * Holds a user id, service id and user name plus a UseUserPrivileges flag. None carries a JSON
 * attribute, and the flag is a plain bool that is false unless set.
 */
namespace Autodesk.WipDm.Client.Entities
{
    public class Impersonation
    {
        public string UserId
        {
            get;
            set;
        }


        public string ServiceId
        {
            get;
            set;
        }


        public string UserName
        {
            get;
            set;
        }


        public bool UseUserPrivileges
        {
            get;
            set;
        }
    }
}
