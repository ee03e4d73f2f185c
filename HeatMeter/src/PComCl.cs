/*
 * Performs one blocking request-response exchange on a serial port: open, write, wait until the
 * reply stops growing, read, close, and strip the echo of the request from the front of what came
 * back. The port object comes from PortConfSet and is dropped by Close, which also nulls the
 * field. Every exchange therefore needs a fresh PortConfSet call, and a second Close without one
 * throws. Port failures are wrapped in ErrorException with an Errors code; write and read failures
 * close the port first, while Open failures propagate without closing. All timing is derived from
 * the baud rate, assuming ten bits on the line per byte.
 */
using System;
using System.IO.Ports;
namespace HeatMeter
{
    public class PComCl
    {

        /// <summary>
        /// Null whenever no exchange is prepared, because Close resets it after each exchange.
        /// </summary>
        private System.IO.Ports.SerialPort serialPort1 = null;

        const int MS_IN_SECOND   = 1000;
        /// <summary>
        /// Bits per byte on the line, used to turn the baud rate into milliseconds per byte.
        /// </summary>
        const int BOD_IN_BYTE    = 10;

        /// <summary>
        /// Upper bound on the wait for the first new reply byte; divided by MS_ONE_TICK it gives
        /// 236 polling ticks.
        /// </summary>
        const int MS_MAX_PROCESSING_TIME = 3550;

        const int MS_WAIT_BYTE   = 15;
        const int MS_ONE_TICK    = 15;

        const int BIT_IN_MAX_MESSAGE = 4096;
        //устанавливает параметры COM-порта. входной параметр - ссылка на экземпляр класса SerialPort
        public Errors PortConfSet(System.IO.Ports.SerialPort newPort)
        {
            try
            {
                // Only stores the reference; the port is not opened here, and the method returns
                // NO_ERROR.
                serialPort1 = newPort;
            }
            catch (System.Exception)
            {
                return Errors.PORT_UNKNOWN;
            }
            return Errors.NO_ERROR;
        }


        public System.IO.Ports.SerialPort PortConfGet()
        {
            return serialPort1;
        }

        //передает данные из _buff в COM-порт. text в еще не обработанном виде
        //при этом учитывает эхо-ответ, который "перехватывает" от несоответствия
        //в отправленном и полученном сообщении, в данном случае переносит колонку на размер
        //эхо-сообщения
        public void SendAndReceiveMessage(byte[] inputData, byte inputDataSize, byte[] outputData)
        {


            // inputDataSize is a byte, so at most 255 bytes of inputData are sent; outputData must
            // be large enough for everything received after the echo.
            if (serialPort1 == null)
            {
                throw new ErrorException("При проверке порта перед отправкой сообщения порт равен null", Errors.PORT_INVALID_CONDITION);
            }
            // The outgoing bytes are handed to DebugGlobal before the port is opened, so this
            // happens even when Open then fails.
            DebugGlobal.UpdateDataOut(inputData, inputDataSize);
            Open();
            
            try
            {
                // Catch order matters: ArgumentNullException and ArgumentOutOfRangeException
                // derive from ArgumentException and must come before it to get their own error
                // codes.
                serialPort1.Write(inputData, 0, inputDataSize);
            }
            catch (System.ArgumentNullException ex)
            {
                this.Close();
                throw new ErrorException("При отправке сообщения в порт один из параметров равен null", ex, Errors.PORT_WRONG_PARAM);
            }
            catch (System.InvalidOperationException ex)
            {
                this.Close();
                throw new ErrorException("При отправке сообщения в порт вызывается метод, нелопустимый для текущего состояния объекта", ex, Errors.PORT_INVALID_CONDITION);
            }
            catch (System.ArgumentOutOfRangeException ex)
            {
                this.Close();
                throw new ErrorException("При отправке сообщения в порт аргумент вне границ допустимых значений", ex, Errors.PORT_DATA_OUT_OF_RANGE);
            }
            catch (System.ArgumentException ex)
            {
                this.Close();
                throw new ErrorException("При отправке сообщения в порт недопустимый аргумент", ex, Errors.PORT_DATA_OUT_OF_RANGE);
            }
            catch (Exception ex)
            {
                this.Close();
                throw new ErrorException("Неизвестная ошибка порта при попытке отправить сообщение в порт", ex, Errors.PORT_UNKNOWN);
            }

            // Blocks until the reply has stopped growing, or closes the port and throws if nothing
            // at all is waiting.
            WaitForAnswer(inputDataSize);

            // Byte count used below for logging and echo stripping; the Read call queries
            // BytesToRead again.
            int tempBuffSize = serialPort1.BytesToRead;

            // Room for the echo of the request plus a full reply. If more bytes than this are
            // waiting, Read throws ArgumentException, which the general catch reports as
            // PORT_UNKNOWN.
            byte[] tempBuff = new byte[outputData.Length + inputData.Length];

            try
            {
                serialPort1.Read(tempBuff, 0, serialPort1.BytesToRead);
            }
            catch (System.TimeoutException ex) 
            {
                this.Close();
                throw new ErrorException("Превышено время ожидания получения данных с порта", ex, Errors.PORT_NO_BYTES_TO_READ);
            }
            catch (System.Exception ex)
            {
                this.Close();
                throw new ErrorException("Неизвестная ошибка порта при попытке считать данные с порта", ex, Errors.PORT_UNKNOWN);
            }


            // The port is closed before echo stripping, which leaves serialPort1 null until the
            // next PortConfSet.
            this.Close();

            DebugGlobal.UpdateDataIn(tempBuff, tempBuffSize);
            this.CheckAndClearEcho(inputData, inputDataSize, tempBuff, tempBuffSize, outputData);

        }

        /// <summary>
        /// Writes _lenght random bytes and reads nothing back; the port is opened before the write
        /// and closed after it, as in a normal exchange.
        /// </summary>
        public void SendSomeTrash(int _lenght)
        {
            if (serialPort1 == null)
            {
                throw new ErrorException("При проверке порта перед отправкой сообщения порт равен null", Errors.PORT_INVALID_CONDITION);
            }
            Open();

            Byte[] trash = new byte[_lenght];
            Random r = new Random();
            r.NextBytes(trash);

            try
            {
                serialPort1.Write(trash, 0, _lenght);
            }
            catch (System.ArgumentNullException ex)
            {
                this.Close();
                throw new ErrorException("При отправке сообщения в порт один из параметров равен null", ex, Errors.PORT_WRONG_PARAM);
            }
            catch (System.InvalidOperationException ex)
            {
                this.Close();
                throw new ErrorException("При отправке сообщения в порт вызывается метод, нелопустимый для текущего состояния объекта", ex, Errors.PORT_INVALID_CONDITION);
            }
            catch (System.ArgumentOutOfRangeException ex)
            {
                this.Close();
                throw new ErrorException("При отправке сообщения в порт аргумент вне границ допустимых значений", ex, Errors.PORT_DATA_OUT_OF_RANGE);
            }
            catch (System.ArgumentException ex)
            {
                this.Close();
                throw new ErrorException("При отправке сообщения в порт недопустимый аргумент", ex, Errors.PORT_DATA_OUT_OF_RANGE);
            }
            catch (Exception ex)
            {
                this.Close();
                throw new ErrorException("Неизвестная ошибка порта при попытке отправить сообщение в порт", ex, Errors.PORT_UNKNOWN);
            }
            // Waits 2 ms per byte before closing, which covers a 10-bit byte at 5000 baud or
            // faster; for example, 100 bytes wait 200 ms.
            System.Threading.Thread.Sleep(_lenght * 2);


            this.Close();
        }

        /// <summary>
        /// Closes the stored port; if none is stored, Close throws PORT_INVALID_CONDITION.
        /// </summary>
        public void StopTransmiting()
        {
            Close();
        }


        //пытается открыть порт. бросает исключение если не удалось
        //при этом учитывает возможные ошибки и создает структуры с описаниями ошибок для
        //возможного логирования
        private void Open()
        {
            // Failures are wrapped but the port is not closed here. As in the write path,
            // ArgumentOutOfRangeException is caught before its base ArgumentException.
            try
            {
                serialPort1.Open();
            }
            catch (System.UnauthorizedAccessException ex)
            {
                throw new ErrorException("Порт не доступен при попытке открытия порта", ex, Errors.PORT_ACCESS_DENIED);
            }
            catch (System.ArgumentOutOfRangeException ex)
            {
                throw new ErrorException("Аргумент вне границ допустимых значений при попытке открытия порта", ex, Errors.PORT_DATA_OUT_OF_RANGE);
            }
            catch (System.ArgumentException ex)
            {
                throw new ErrorException("Недопустимый аргумент при попытке открытия порта", ex, Errors.PORT_WRONG_PARAM);
            }
            catch (System.IO.IOException ex)
            {
                throw new ErrorException("Ошибке ввода/вывода при попытке открытия порта", ex, Errors.PORT_INPUT_OUTPUT);
            }
            catch (System.InvalidOperationException ex)
            {
                throw new ErrorException("Недопустимая операция для текущего состояния объекта при попытке открытия порта", ex, Errors.PORT_INVALID_CONDITION);
            }
            catch (Exception ex)
            {
                throw new ErrorException("Неизвестная ошибка порта при попытке открытия порта", ex, Errors.PORT_UNKNOWN);
            }
        }

        //закрывает порт
        private void Close()
        {

            // A second Close without a new PortConfSet ends up here, since a successful close
            // nulls the field.
            if (serialPort1 == null)
            {
                throw new ErrorException("При закрытии порта выяснилось что порт равен null", Errors.PORT_INVALID_CONDITION);
            }
            try
            {
                // Only IOException is translated; the field is nulled only after Close returns
                // normally.
                serialPort1.Close();
                serialPort1 = null;
            }
            catch (System.IO.IOException)
            {
                throw new ErrorException(Errors.PORT_CLOSE_UNKNOWN);
            }


        }

        //Проверяет сходство подвергшегося эхо-ответу сообщения с ответом, ответ передает дальше.
        //После определения участка не совпадения удаляет эхо-ответ и все остальное
        //является ответом прибора на отправленное слово.
        //Если по сути что-то не так, то делает подмену отправленного слова ответом
        //прибора. Это сделано так как сейчас иногда не работает эхо и приходит само
        //отправленное слово. То есть если не работает эхо, то считаем что отправленное слово
        //(или сообщение) и есть ответом прибора
        private void CheckAndClearEcho(Byte[] _sendedMess, int _sendedMessSize, Byte[] _receivedMess, int _receivedMessSize, Byte[] _outMess)
        {
            // Example: 11 bytes sent and 27 received, with the first 11 equal to the request,
            // leaves rmCount at 11 and copies bytes 11 to 26 into _outMess[0..15]. On the first
            // mismatch rmCount resets to 0 and all 27 bytes are copied.
            int smCount = 0;
            int rmCount = 0;
            int omCount = 0;
            bool flagEchoExist = true;
            // The comparison may read past _receivedMessSize when fewer bytes than were sent
            // arrived; it stays inside the array because tempBuff is at least as long as the
            // request.
            while (smCount < _sendedMessSize)
            {
                if (_sendedMess[smCount++] != _receivedMess[rmCount++])
                {
                    flagEchoExist = false;
                    break;
                }
            }
            if (!flagEchoExist)
                rmCount = 0;
            // If the whole echo matched but nothing followed it, nothing is copied and _outMess
            // keeps its previous contents.
            while (rmCount < _receivedMessSize)
                _outMess[omCount++] = _receivedMess[rmCount++];
        }

        //отслеживает появление байт ответа с порта
        private void WaitForAnswer(int _sendDataSize)
        {
            int msForProcess = 0;
            int tickCount = MS_MAX_PROCESSING_TIME / MS_ONE_TICK;
            int bytesBuff = 0;
            int tempCurrentBytes = 0;
            // Time to clock the request out. Example: 11 bytes at 9600 baud give 11*10*1000/9600 =
            // 11 ms with integer division, and 5 ms of margin is added.
            msForProcess = _sendDataSize * BOD_IN_BYTE * MS_IN_SECOND;
            msForProcess /= serialPort1.BaudRate;
            System.Threading.Thread.Sleep(msForProcess + 5);
            // This count may already include the echo, so the loop below waits for bytes beyond
            // what was present once the request had gone out.
            bytesBuff = serialPort1.BytesToRead;
            // Polls every 15 ms for up to 236 ticks, about 3.5 s, and stops at the first new byte.
            while (tickCount > 0)
            {
                System.Threading.Thread.Sleep(MS_WAIT_BYTE);
                tickCount--;
                if (serialPort1.BytesToRead - bytesBuff > 0)
                    break;
            }
            // Also reached after the poll has timed out; bytes counted before the poll still pass
            // this test, so an echo alone is enough.
            if (serialPort1.BytesToRead < 1)
            {
                this.Close();
                throw new ErrorException("Не принято ни одного байта порта при попытке получить сообщение из порта", Errors.PORT_NO_BYTES_TO_READ);
            }
            // Idle gap per byte. At 9600 baud it is 10000/9600 = 1 ms plus 15 ms, so 16 ms; above
            // 10000 baud the first term rounds to 0.
            msForProcess = BOD_IN_BYTE * MS_IN_SECOND / serialPort1.BaudRate + MS_WAIT_BYTE;
            // Keeps sleeping until one whole gap passes with no new bytes, which is taken as the
            // end of the reply.
            do
            {
                tempCurrentBytes = serialPort1.BytesToRead - bytesBuff;
                bytesBuff = serialPort1.BytesToRead;
                System.Threading.Thread.Sleep(msForProcess);
            }
            while (tempCurrentBytes > 0);


        }


    }
}
