/*
 * Declares a contract for handling a received byte array.
 */
namespace VALBEZA
{
    public interface IAnalysisData
    {
        void AnalySisData(byte[] data);
    }
}
