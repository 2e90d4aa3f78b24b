/*
 * Thrown when a read or write would go past the stream's limit.
 */
using System;
namespace SteamDWDLL
{
    public class OutOfBoundException : Exception
    {
        public OutOfBoundException()
            : base("Exceeds the size of the buf")
        {
        }
    }
}
