/*
 * Declares a contract for raising a value by a float amount.
 */
namespace ProgressBar.Utils
{
    public interface IIncrementable
    {
        void IncrementValue(float inc);
    }
}
