/*
 * Exception that carries a ReturnCodes value and puts its integer form in the message text.
 */
using System;

namespace Torritix.RALTARIO.CLI
{
    internal sealed class ProcessExitException : Exception
    {
        public ReturnCodes Code { get; }

        public ProcessExitException(ReturnCodes code) :
            base(string.Format("The program exited with return code: {0}", (int)code))
        {
            Code = code;
        }
    }
}
