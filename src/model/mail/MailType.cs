using COTK.Models;
using combat;
using cambrian_explosion;

namespace model.mail
{
    /// <summary>
    /// Values are implicit (MESSAGE = 0, REWARD = 1), so new kinds belong at the end to keep
    /// existing numbers.
    /// </summary>
    public enum MailType
    {
        MESSAGE,
        REWARD,
    }
}
