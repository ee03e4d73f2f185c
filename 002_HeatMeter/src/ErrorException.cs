using System;
using System.Runtime.Serialization;

namespace HeatMeter
{
    [Serializable]
    public class ErrorException : System.ApplicationException
    {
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
        public ErrorException(string message, Exception ex) : base(message) 
        {
            ExError = Errors.NO_ERROR;
        }
        public ErrorException(string message, Errors error)
            : base(message)
        {
            ExError = error;
        }
        public ErrorException(string message, Exception ex, Errors error) : base(message)
        {
            ExError = error;
        }

        protected ErrorException(SerializationInfo info, StreamingContext contex)
            : base(info, contex) { }
    }


    /*************
     * ERRORS
     *******/

    public enum Errors
    {
        NO_ERROR = 0,

        // General Port Errors
        PORT_ACCESS_DENIED,
        PORT_DATA_OUT_OF_RANGE,
        PORT_WRONG_PARAM,
        PORT_INPUT_OUTPUT,
        PORT_INVALID_CONDITION,
        PORT_UNKNOWN,
        PORT_CLOSE_UNKNOWN,
        PORT_NO_BYTES_TO_READ,
        PORT_READ_UNKNOWN,
        PORT_NO_ANSWER,

        // Protocol Library internal errors
        PROTOCOL_CHECK_CORRECTION,
        PROTOCOL_PARAMETR_WRITE,
        PROTOCOL_VALUE_MASK_MISMATCH,

        // Archive Errors
        ARCHIVE_NOTES_IN_REQUEST,
        ARCHIVE_TYPE,
        ARCHIVE_NEGATIVE_DELTA_TIME,
        ARCHIVE_TO_MUCH_DELTA_TIME,
        ARCHIVE_UNKNOWN,

        // Device Answers
        DEVICE_ANSWER_WRONG_F_CODE,
        DEVICE_ANSWER_BIT_MASK_ERROR,
        DEVICE_ANSWER_WRONG_REQUEST_LENGTH,
        DEVICE_ANSWER_PARAM_ABSENT,
        DEVICE_ANSWER_WRITE_PROTECTION_ON,
        DEVICE_ANSWER_WRITE_DATA_OUT_RANGE,
        DEVICE_ANSWER_ABSENT_ARCH_TYPE,
        DEVICE_ANSWER_EXESS_ARCH_NOTES,

        // Network Address Errors
        DUPLICATE_ADDRESS,
        LIMITS_MISMATCH
    };
}
