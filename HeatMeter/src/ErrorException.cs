/*
 * Exception that carries an Errors code along with the usual message and inner exception. Every
 * constructor without an Errors argument sets ExError to NO_ERROR, so a handler can always pass
 * ExError to ConvertErrors.
 */
using System;
using System.Runtime.Serialization;

namespace HeatMeter
{
    [Serializable]
    public class ErrorException : System.ApplicationException
    {
        /// <summary>
        /// The setter is protected, so after construction only this class or a subclass can change
        /// the code.
        /// </summary>
        public Errors ExError { get; protected set; }
        public ErrorException()
        {
            ExError = Errors.NO_ERROR;
        }
        public ErrorException(Errors error)
        {
            ExError = error;
        }
        public ErrorException(string message)
            : base(message)
        {
            ExError = Errors.NO_ERROR;
        }
        public ErrorException(string message, Exception ex) : base(message, ex) 
        {
            ExError = Errors.NO_ERROR;
        }
        public ErrorException(string message, Errors error)
            : base(message)
        {
            ExError = error;
        }
        public ErrorException(string message, Exception ex, Errors error) : base(message, ex)
        {
            ExError = error;
        }

        /// <summary>
        /// Deserialization restores only the base exception state; ExError is not read from info
        /// here.
        /// </summary>
        protected ErrorException(SerializationInfo info, StreamingContext contex)
            : base(info, contex) { }
    }
}
