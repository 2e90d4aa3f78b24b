/*
 * Contract for a message body that writes itself and reports its protocol number.
 */
namespace SteamDWDLL
{
    public interface IWriteMessage
    {
        void write(InStream buffer);

        short getProtocol();
    }
}
