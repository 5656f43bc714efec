/*
 * Declares three exception types that take no message or data, so callers can tell these failures
 * apart only by their type.
 */
using System;

namespace XML_InterFace.Exceptions
{
    class InvalidInputException : Exception
    {
        public InvalidInputException()
        {
        }
    }
    class ValueDoesntExistException : Exception
    {
        public ValueDoesntExistException()
        {
        }
    }
    class KeyDoesntExistException : Exception
    {
        public KeyDoesntExistException()
        {
        }
    }
}
