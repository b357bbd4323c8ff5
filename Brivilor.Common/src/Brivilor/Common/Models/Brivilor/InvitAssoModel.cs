/*
 * Carries an invitation message with the sender's and the partner's names and email addresses.
 */
namespace Brivilor.Common.Models.Brivilor
{
    public class InvitAssoModel
    {
        public String Email { get; set; }
        public String Name { get; set; }
        public String EmailPartner { get; set; }
        public String NamePartner { get; set; }  
        public String Message { get; set; }       
    }

}
