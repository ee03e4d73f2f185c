/*
 * Turns each Errors code into a fixed, human-readable message in English or Russian. The entry
 * point ErrorsToString always picks the English table, while ErrorsToStringRus is reached only by
 * calling it directly. Both tables are plain switch statements with no shared state, so the three
 * methods can be called from any thread in any order.
 */
namespace HeatMeter
{
    /// <summary>
    /// Static and stateless: nothing is cached, and each call recomputes its answer from the
    /// switch.
    /// </summary>
    public static class ConvertErrors
    {
        /// <summary>
        /// конвертирование ошибки в строку
        /// </summary>
        /// <param name="_err"> ошибка занчения с типом Errors </param>
        public static string ErrorsToString(Errors _err)
        {
            // The language is chosen here and nowhere else, so pointing this line at
            // ErrorsToStringRus would switch every caller of ErrorsToString to Russian at once.
            return ErrorsToStringEng(_err);
        }
        /// <summary>
        /// конвертирование ошибки в англоязычную строку
        /// </summary>
        /// <param name="_err"> ошибка занчения с типом Errors </param>
        public static string ErrorsToStringEng(Errors _err)
        {
            // Each listed Errors member maps to one constant string. A member added to the enum
            // without a case here silently takes the default branch rather than failing to
            // compile.
            switch (_err)
            {
                case Errors.NO_ERROR:
                    // NO_ERROR yields string.Empty rather than a message, so a caller can show the
                    // result unconditionally and nothing appears when there is no error.
                    return string.Empty;
                case Errors.PORT_ACCESS_DENIED:
                    return "Port access denied";
                case Errors.PORT_DATA_OUT_OF_RANGE:
                    return "Port parameter out of range";
                case Errors.PORT_WRONG_PARAM:
                    return "Wrong port parameters";
                case Errors.PORT_INPUT_OUTPUT:
                    return "Error of port input/output";
                case Errors.PORT_INVALID_CONDITION:
                    return "Port invalid condition";
                case Errors.PORT_UNKNOWN:
                    return "Port unknown error";
                case Errors.PORT_CLOSE_UNKNOWN:
                    return "Port close error";
                // In English, PORT_NO_BYTES_TO_READ and PORT_NO_ANSWER get different texts. The
                // Russian table gives both the same text, so the two cases can only be told apart
                // in English.
                case Errors.PORT_NO_BYTES_TO_READ:
                    return "No bytes to read from port";
                case Errors.PORT_READ_UNKNOWN:
                    return "Port read error";
                case Errors.PORT_NO_ANSWER:
                    return "No answer from device";
                case Errors.PROTOCOL_CHECK_CORRECTION:
                    return "Received incorrect message";
                // PROTOCOL_PARAMETR_WRITE and DEVICE_ANSWER_WRITE_PROTECTION_ON both describe
                // write protection. The first sits in the protocol group and the second carries
                // the "Device:" prefix that marks every DEVICE_ANSWER_ case.
                case Errors.PROTOCOL_PARAMETR_WRITE:
                    return "Parameter didn't set. Device write protection";
                case Errors.ARCHIVE_NOTES_IN_REQUEST:
                    return "To much notes in one request";
                case Errors.ARCHIVE_TYPE:
                    return "Wrong archive type";
                case Errors.ARCHIVE_NEGATIVE_DELTA_TIME:
                    return "Time of the archive end is before the archive beginning";
                case Errors.ARCHIVE_TO_MUCH_DELTA_TIME:
                    return "To much time difference";
                case Errors.ARCHIVE_UNKNOWN:
                    return "Unknown archive error";
                    //Ответ устройства:
                case Errors.DEVICE_ANSWER_WRONG_F_CODE:
                    return "Device: function code not found";
                case Errors.DEVICE_ANSWER_BIT_MASK_ERROR:
                    return "Device: bit mask error";
                case Errors.DEVICE_ANSWER_WRONG_REQUEST_LENGTH:
                    return "Device: request length error";
                case Errors.DEVICE_ANSWER_PARAM_ABSENT:
                    return "Device: parameter not found";
                case Errors.DEVICE_ANSWER_WRITE_PROTECTION_ON:
                    return "Device: write protection, authorization is requested";
                case Errors.DEVICE_ANSWER_WRITE_DATA_OUT_RANGE:
                    return "Device: set value or parameter out of range";
                case Errors.DEVICE_ANSWER_ABSENT_ARCH_TYPE:
                    return "Device: archive type not found";
                case Errors.DEVICE_ANSWER_EXESS_ARCH_NOTES:
                    return "Device: to much notes in one request";
                // The English text speaks of a repeated network address, while the Russian text
                // for the same code speaks of a repeated serial number.
                case Errors.DUPLICATE_ADDRESS:
                    return "Error: the same network address";
                case Errors.LIMITS_MISMATCH:
                    return "Wrong device condition or parameters out of range";
                case Errors.PROTOCOL_VALUE_MASK_MISMATCH:
                    return "The mask channel mismatch between the mask in the request and шт the answer";
                case Errors.PortOpenFailed:
                    return "Port open failed: the port settings are not set";
                // Any value with no case, including an integer cast to Errors that matches no
                // member, returns a fixed fallback string instead of throwing.
                default:
                    return "Ahtung!!!";
            }
        }

        /// <summary>
        /// конвертирование ошибки в русскоязычную строку
        /// </summary>
        /// <param name="_err"> ошибка занчения с типом Errors </param>
        public static string ErrorsToStringRus(Errors _err)
        {
            // Lists the same cases in the same order as ErrorsToStringEng, so a new Errors member
            // should get a case in both methods to keep the two languages in step.
            switch (_err)
            {
                case Errors.NO_ERROR:
                    return string.Empty;
                case Errors.PORT_ACCESS_DENIED:
                    return "Ошибка доступа в последовательный порт";
                case Errors.PORT_DATA_OUT_OF_RANGE:
                    return "Параметры порта вне границ допустимых значений";
                case Errors.PORT_WRONG_PARAM:
                    return "Неверные параметры последовательного порта";
                case Errors.PORT_INPUT_OUTPUT:
                    return "Ошибка ввода/вывода в последовательный порт";
                case Errors.PORT_INVALID_CONDITION:
                    return "Неверное состояние последовательного порта";
                case Errors.PORT_UNKNOWN:
                    return "Неизвестная ошибка последовательного порта";
                case Errors.PORT_CLOSE_UNKNOWN:
                    return "Ошибка закрытия последовательного порта";
                // Returns the same text as PORT_NO_ANSWER below, unlike the English table.
                case Errors.PORT_NO_BYTES_TO_READ:
                    return "Нет ответа от прибора";
                case Errors.PORT_READ_UNKNOWN:
                    return "Ошибка чтения из последовательного порта";
                case Errors.PORT_NO_ANSWER:
                    return "Нет ответа от прибора";
                case Errors.PROTOCOL_CHECK_CORRECTION:
                    return "Принято не корректное сообщение";
                case Errors.PROTOCOL_PARAMETR_WRITE:
                    return "Параметр не записан. Устройство вернуло запрет записи";
                case Errors.ARCHIVE_NOTES_IN_REQUEST:
                    return "Превышено количество запрашиваемых архивных записей в одном запросе";
                case Errors.ARCHIVE_TYPE:
                    return "Неверный тип архива";
                case Errors.ARCHIVE_NEGATIVE_DELTA_TIME:
                    return "Время конца архива раньше, чем начала";
                case Errors.ARCHIVE_TO_MUCH_DELTA_TIME:
                    return "Слишком большая разница в времен";
                case Errors.ARCHIVE_UNKNOWN:
                    return "Неизвестная ошибка архива";
                    //Ответ устройства:
                case Errors.DEVICE_ANSWER_WRONG_F_CODE:
                    return "Ответ устройства: отсутствует запрашиваемый код функции";
                case Errors.DEVICE_ANSWER_BIT_MASK_ERROR:
                    return "Ответ устройства: ошибка в битовой маске запроса";
                case Errors.DEVICE_ANSWER_WRONG_REQUEST_LENGTH:
                    return "Ответ устройства: ошибочная длинна запроса";
                case Errors.DEVICE_ANSWER_PARAM_ABSENT:
                    return "Ответ устройства: отсутствует параметр";
                case Errors.DEVICE_ANSWER_WRITE_PROTECTION_ON:
                    return "Ответ устройства: запись заблокирована, требуется авторизация";
                case Errors.DEVICE_ANSWER_WRITE_DATA_OUT_RANGE:
                    return "Ответ устройства: записываемое значение (параметр) находится вне допустимого диапазона";
                case Errors.DEVICE_ANSWER_ABSENT_ARCH_TYPE:
                    return "Ответ устройства: отсутствует запрашиваемый тип архива";
                case Errors.DEVICE_ANSWER_EXESS_ARCH_NOTES:
                    return "Ответ устройства: превышение максимального количества архивных значений за один пакет";
                case Errors.DUPLICATE_ADDRESS:
                    return "Считан повторяющийся (тот же) серийный номер";
                case Errors.LIMITS_MISMATCH:
                    return "Неверное состояние прибора или параметров";
                case Errors.PROTOCOL_VALUE_MASK_MISMATCH:
                    return "Несоответствие маски каналов между маской в запросе и в ответе";
                case Errors.PortOpenFailed:
                    return "Не удалось открыть порт: не заданы настройки порта";
                // As in the English table, unmatched values return a fixed string here rather than
                // raising an exception.
                default:
                    return "Ваще псдц што происходит";
            }
        }
    }

}
