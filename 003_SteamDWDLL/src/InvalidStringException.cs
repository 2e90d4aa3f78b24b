/*
 * Thrown when a string's encoded byte length exceeds MAX_STRING_SIZE.
 */
using System;
namespace SteamDWDLL
{
    public class InvalidStringException : Exception
    {
        public InvalidStringException(string s) : base("invalid string length[" + s + "]")
        {
        }
    }
}
