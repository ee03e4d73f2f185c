/*
 * Carries a single integer, fixed by the constructor, as event data.
 */
namespace HeatMeter
{
    public class GetingdataEventHandlerArgs
    {
        public GetingdataEventHandlerArgs(int i)
        {
            Values = i;
        }

        public int Values
        {
            get;
            private set;
        }
    }
}
