using System;

namespace HeatMeter
{
    public static class DebugGlobal
    {
        public static event Action<string> NewDebugDataEvent;


        /// <summary>
        /// Отладочная информация для запроса
        /// </summary>
        /// <param name="data"> данные </param>
        /// <param name="dataSize"> размер </param>
        public static void UpdateDataOut(byte[] data, Int32 dataSize)
        {
            if (NewDebugDataEvent != null)
            {
                NewDebugDataEvent("Запрос на счетчик:");
                NewDebugDataEvent(BitConverter.ToString(data, 0, dataSize).Replace('-',' '));
            }
        }

        /// <summary>
        /// Отладочная информация для ответа счетчика
        /// </summary>
        /// <param name="data"> полученные данные </param>
        /// <param name="dataSize"> размер </param>
        public static void UpdateDataIn(byte[] data, Int32 dataSize)
        {
            if (NewDebugDataEvent != null)
            {
                NewDebugDataEvent("Ответ от счетчика:");
                NewDebugDataEvent(BitConverter.ToString(data, 0, dataSize).Replace('-', ' '));
            }
        }
    }
}
