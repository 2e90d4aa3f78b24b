/*
 * Declares callbacks, each given an error message, for connection, send, receive, address-parsing
 * and unknown network failures.
 */
namespace VALBEZA
{
    public interface INetWorkSocketException
    {
        void OnNetWorkUnknowException(string errorMsg);
        void OnConnectServiceException(string errorMsg);
        void OnSendDataException(string errorMsg);
        void OnReceviedDataException(string errorMsg);
        void OnIPParseException(string errorMsg);
    }
}
