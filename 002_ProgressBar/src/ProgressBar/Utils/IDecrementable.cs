/*
 * Declares a contract for lowering a value by a float amount.
 */
namespace ProgressBar.Utils
{
    public interface IDecrementable
    {
        void DecrementValue(float dec);
    }
}
