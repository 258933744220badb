/*
 * Two mail kinds, plus NormalMail as an alias equal to MESSAGE.
 */
using COTK.Models;

namespace model.mail
{
    public enum MailType
    {
        MESSAGE,
        REWARD,
        NormalMail = MESSAGE
    }
}
