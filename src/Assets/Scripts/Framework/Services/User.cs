/*
 * Declares a contract for returning a user ID and an IDFA string.
 */
namespace Assets.Scripts.Framework.Services
{
    public interface User
    {
        string GetUserID();
        string GetIDFA();
    }
}
