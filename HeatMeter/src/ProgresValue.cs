/*
 * Turns a step count into a whole percentage from 0 to 100. obnul resets the state for a new
 * total, and each count_proc call counts one more step.
 */
using System;

namespace HeatMeter
{
    public class ProgresValue
    {
        private Int32 proc_value = 0;
        public ProgresValue()
        {
        }
        /// <summary>
        /// value and lenth are static, so all instances share one counter and total, while
        /// proc_value belongs to each instance.
        /// </summary>
        static Int64 value = 0;
        public static Int64 lenth = 0;
        //обнуляем при старте записи
        public void obnul(Int64 ln)
        {
            value = 0;
            lenth = ln;
            proc_value = 0;
        }
        //cчитаем проценты 
        public Int32 count_proc()
        {
            value++;
            // With lenth 0 the Int64 division throws DivideByZeroException. With lenth 50, the
            // tenth call gives 10 * 100 / 50 = 20. Past 100 the last percentage is kept.
            if ((int)(value*100/lenth) > 100) 
            return proc_value; 
            else
            {
                proc_value = (int)(value * 100 / lenth);
            }
            return proc_value;
        }
    }
}
