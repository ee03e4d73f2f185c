using System;

// ReSharper disable once CheckNamespace
namespace HeatMeter
{
    /// <summary>
    /// Error codes for users
    /// </summary>
    public enum Errors
    {
        /// <summary>
        /// Success
        /// </summary>
        NO_ERROR = 0,
        /// <summary>
        /// Access to Port is denied someone else. Is any application using this Port?
        /// </summary>
        PORT_ACCESS_DENIED = 1,
        /// <summary>
        /// Port data out of range. Make sure that you are using a valid parameter
        /// </summary>
        PORT_DATA_OUT_OF_RANGE = 2,
        /// <summary>
        /// Bad parameter for port method call. Make sure the parameters maish up
        /// </summary>
        PORT_WRONG_PARAM = 3,
        /// <summary>
        /// Make sure the port is properly configured before I/O operations 
        /// </summary>
        PORT_INPUT_OUTPUT = 4,
        /// <summary>
        /// Invalid conditions occurred. Please provide detailed description when reporting error
        /// </summary>
        PORT_INVALID_CONDITION = 5,
        /// <summary>
        /// An unknown error has occured. Please provide detailed description when reporting error. 
        /// </summary>
        PORT_UNKNOWN = 6,
        /// <summary>
        /// Unknown Port error occured while closing. Please provide detailed description when reporting error
        /// </summary>
        PORT_CLOSE_UNKNOWN = 7,
        /// <summary>
        /// Hardware error occured while reading Port bytes. Please check the framing bits and baud-rate are well configured 
        /// </summary>
        PORT_NO_BYTES_TO_READ = 8,
        /// <summary>
        /// Port data read unknown error
        /// </summary>
        PORT_READ_UNKNOWN = 9,
        PORT_NO_ANSWER = 10,
        PROTOCOL_CHECK_CORRECTION = 17, //Ошибка проверки целостности при формировании пакета
        PROTOCOL_PARAMETR_WRITE, //ошибка записи программы
        ARCHIVE_NOTES_IN_REQUEST = 33, //В одном запросе требуется больше 960 заметок
        ARCHIVE_TYPE, //Archive type is out of range
        ARCHIVE_NEGATIVE_DELTA_TIME,// Negative delta time for Request
        ARCHIVE_TO_MUCH_DELTA_TIME,// To Much delta time for Request
        ARCHIVE_UNKNOWN, //Неожиданная ошибка в алгоритме группировки
        DEVICE_ANSWER_WRONG_F_CODE = 49,//Ответ прибора: неправильный код ответа на запрос
        DEVICE_ANSWER_BIT_MASK_ERROR, //Ответ прибора: ошибка маски возврата заметки
        DEVICE_ANSWER_WRONG_REQUEST_LENGTH, //Ответ прибора:ошибка длины запроса
        DEVICE_ANSWER_PARAM_ABSENT, //ответ прибора: отсутствующий параметр
        DEVICE_ANSWER_WRITE_PROTECTION_ON, //ответ прибора: включена защита от записи
        DEVICE_ANSWER_WRITE_DATA_OUT_RANGE, //ответ прибора: записываемое значение вне допустимых пределов
        DEVICE_ANSWER_ABSENT_ARCH_TYPE, //ответ прибора: отсутствующий тип архива
        DEVICE_ANSWER_EXESS_ARCH_NOTES, //Не совпадает число архивных заметок в ответе и запросе

        DUPLICATE_ADDRESS, //Дубликат адреса на шине multibus

        LIMITS_MISMATCH = 64, //Несовпадение пределов измерения между устройством и настройками

        PROTOCOL_VALUE_MASK_MISMATCH = 65, //Значение параметра не допустимо для параметра с маской бит

        // Errors of the ArchReader program (MainAction)
        GenericOsError = 80,
        MemoryOSError = 81,
        ParameterOSError = 82,
        ResourceOSError = 83,
        SurfaceOSError = 84,
        LabelOSError = 85,
        PortOpenFailed = 86,
        PortNotFound = 87,
        ReadingStop = 88,
        TimeoutExceeded = 89,
        DataArrayTooBig = 90,
        DataArrayTooSmall = 91,
        EmptyArray = 92,
        DataAlignmentError = 93,
        WrongArraySize = 94,
        WrongConversionType = 95,
        WrongControlBlockKind = 96,
        LinkControlBlockError = 97,
        PackageRepeatLiimitReached = 98,
        UnknownPackageType = 99,
        CanceledByUser = 100,

        UNKNOWN_ERROR = UInt16.MaxValue,
    }
}
