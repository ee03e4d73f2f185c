/*
 * Splits one archive read that covers several channels and a long time span into single-channel
 * requests of at most 24 notes each. The constructor checks the archive type, the channel mask and
 * the span, so the later calls work on checked state. SeparateForSingle gets the window count from
 * GetNumRequestsForOneChannel. For each set bit of the mask, from lowest to highest, it then emits
 * that many consecutive SingleRequest windows. It sets the end of each channel's last window to
 * the requested end time.
 */
using System;
using System.Collections.Generic;

namespace HeatMeter.Archives
{
    public class MultiRequest
    {
        /// <summary>
        /// Span limits used by CheckGoodDeltaTime. Each limit is the constant minus one: an hourly
        /// read may end up to 61 days after its start, a daily read 355 days and a monthly read 143
        /// months.
        /// </summary>
        private const int MAX_DAY_IN_HOURLY_NOTES = 62;
        private const int MAX_DAY_IN_DAILY_NOTES = 356;
        private const int MAX_MONTH_IN_MONTHLY_NOTES = 12 * 12;
        private const int MONTH_IN_YEAR = 12;

        private ArchivesCl.ArchiveTypes Type;
        private UInt32 MaskChannel;
        private DateTime StartTime;
        private DateTime EndTime;

        public MultiRequest(ArchivesCl.ArchiveTypes type, UInt32 maskChannel, DateTime startTime, DateTime endTime)
        {
            if ((type != ArchivesCl.ArchiveTypes.Daily) && (type != ArchivesCl.ArchiveTypes.Hourly) && (type != ArchivesCl.ArchiveTypes.Monthly))
                throw new ErrorException("Archive multi request constructor: Archive type out of range");
            this.Type = type;

            // Only requires that at least one bit of 0x3FFCC be set. The mask is stored as given,
            // and SeparateForSingle later turns every set bit into a channel, including bits
            // outside 0x3FFCC.
            if ((maskChannel & 0x3FFCC) == 0)
                throw new ErrorException("Archive multi request constructor: Archive mask channel out of range");
            this.MaskChannel = maskChannel;

            // A span error is rethrown with this constructor's prefix in the message, keeping the
            // original error code.
            try { CheckGoodDeltaTime(startTime, endTime, type); }
            catch (ErrorException ex)
            { throw new ErrorException("Archive multi request constructor: " + HeatMeter.ConvertErrors.ErrorsToString(ex.ExError), ex.ExError); }
            StartTime = startTime;
            EndTime = endTime;
        }

        /// <summary>
        /// Works on the argument, not on this instance.
        /// </summary>
        public List<SingleRequest> SeparateForSingle(MultiRequest multiRequest)
        {
            return multiRequest.SeparateForSingle();
        }

        public List<SingleRequest> SeparateForSingle()
        {
            List<SingleRequest> singleRequests = new List<SingleRequest>();

            // Every channel gets the same window count. It is at least one, because the
            // constructor ensures start is not after end once both are truncated to the hour.
            int numRequests = GetNumRequestsForOneChannel();
            UInt32 numChannels = GetNumOfChanels(MaskChannel);

            // The step adds one archive unit and the archive span adds 23 units. So a window
            // covers its start through start plus 23 units inclusive, which is 24 notes, and the
            // next window starts one unit after the previous end.
            Func<DateTime, DateTime> changeTimeAtOneStep;
            Func<DateTime, DateTime> changeTimeAtOneArchive;
            switch (Type)
            {
                case ArchivesCl.ArchiveTypes.Daily:
                    changeTimeAtOneStep = tempTime => tempTime.AddDays(1);
                    changeTimeAtOneArchive = tempTime => tempTime.AddDays(ArchivesCl.MAX_NOTE_INDEX_IN_REQUEST);
                    break;
                case ArchivesCl.ArchiveTypes.Hourly:
                    changeTimeAtOneStep = tempTime => tempTime.AddHours(1);
                    changeTimeAtOneArchive = tempTime => tempTime.AddHours(ArchivesCl.MAX_NOTE_INDEX_IN_REQUEST);
                    break;
                case ArchivesCl.ArchiveTypes.Monthly:
                    changeTimeAtOneStep = tempTime => tempTime.AddMonths(1);
                    changeTimeAtOneArchive = tempTime => tempTime.AddMonths(ArchivesCl.MAX_NOTE_INDEX_IN_REQUEST);
                    break;
                default:
                    throw new IndexOutOfRangeException("Archive multi request SeparateForSingle(): Archive type out of range");
            }

            ArchivesCl.ChennelMask singleChannel;
            int k;

            UInt32 maskLocal = MaskChannel;
            DateTime startLocalTime;
            DateTime endLocalTime;

            while (numChannels != 0)
            {
                // Takes the lowest set bit and subtracts it from the local mask, so channels come
                // out in ascending bit order and each bit is used once.
                singleChannel = GetSomeChannel(maskLocal);
                maskLocal -= (UInt32)singleChannel;

                startLocalTime = StartTime;
                endLocalTime = changeTimeAtOneArchive(startLocalTime);

                for (k = numRequests; k > 0 ; k--)
                {
                    singleRequests.Add(new SingleRequest(Type, singleChannel, startLocalTime, endLocalTime));

                    startLocalTime = changeTimeAtOneStep(endLocalTime);
                    endLocalTime = changeTimeAtOneArchive(startLocalTime);
                }

                // Sets the last window of this channel to end at the requested EndTime, which
                // keeps its minutes and seconds. Example: hourly from 00:00 to 05:00 of the next
                // day gives 2 windows, 00:00–23:00 and next 00:00–23:00, and the second becomes
                // next 00:00–05:00.
                singleRequests[singleRequests.Count - 1].EndTime = EndTime;

                numChannels--;
            }
            return singleRequests;
        }

        /// <summary>
        /// Both times are truncated to the whole hour, so a start and an end in the same hour count
        /// as a zero span. Throws ARCHIVE_NEGATIVE_DELTA_TIME when the start is after the end,
        /// ARCHIVE_TO_MUCH_DELTA_TIME when the end lies past the type's limit, and ARCHIVE_TYPE for
        /// any other type.
        /// </summary>
        public void CheckGoodDeltaTime(DateTime _startTime, DateTime _endTime, ArchivesCl.ArchiveTypes _typeArchive)
        {
            DateTime endTime = new DateTime(_endTime.Year, _endTime.Month, _endTime.Day, _endTime.Hour, 0, 0, 0);
            DateTime startTime = new DateTime(_startTime.Year, _startTime.Month, _startTime.Day, _startTime.Hour, 0, 0, 0);

            if (startTime > endTime)
            {
                throw new ErrorException(Errors.ARCHIVE_NEGATIVE_DELTA_TIME);
            }

            switch (_typeArchive)
            {
                case ArchivesCl.ArchiveTypes.Hourly:
                    if (startTime.AddDays(MAX_DAY_IN_HOURLY_NOTES - 1) < endTime)
                    {
                        throw new ErrorException(Errors.ARCHIVE_TO_MUCH_DELTA_TIME);
                    }
                    break;
                case ArchivesCl.ArchiveTypes.Daily:
                    if (startTime.AddDays(MAX_DAY_IN_DAILY_NOTES - 1) < endTime)
                    {
                        throw new ErrorException(Errors.ARCHIVE_TO_MUCH_DELTA_TIME);
                    }
                    break;
                case ArchivesCl.ArchiveTypes.Monthly:
                    if (startTime.AddMonths(MAX_MONTH_IN_MONTHLY_NOTES - 1) < endTime)
                    {
                        throw new ErrorException(Errors.ARCHIVE_TO_MUCH_DELTA_TIME);
                    }
                    break;
                default:
                    throw new ErrorException(Errors.ARCHIVE_TYPE);
            }
        }

        /// <summary>
        /// Works on the argument, not on this instance.
        /// </summary>
        public int GetNumRequestsForOneChannel(MultiRequest multiRequest)
        {
            return multiRequest.GetNumRequestsForOneChannel();
        }

        /// <summary>
        /// Counts 24-unit windows from the hour-truncated start until one begins after the
        /// hour-truncated end. Example: hourly from 00:00 to 23:00 gives 1, and from 00:00 to 00:00
        /// of the next day gives 2. Returns 0 for an unknown type.
        /// </summary>
        public int GetNumRequestsForOneChannel()
        {
            DateTime endTime = new DateTime(EndTime.Year, EndTime.Month, EndTime.Day, EndTime.Hour, 0, 0);
            DateTime startTime = new DateTime(StartTime.Year, StartTime.Month, StartTime.Day, StartTime.Hour, 0, 0);

            DateTime localTime = startTime;
            int numRequests = 0;

            switch (Type)
            {
                case ArchivesCl.ArchiveTypes.Daily:
                    while (localTime <= endTime)
                    {
                        localTime = localTime.AddDays(ArchivesCl.MAX_NOTE_INDEX_IN_REQUEST);
                        localTime = localTime.AddDays(1);
                        numRequests++;
                    }
                    break;
                case ArchivesCl.ArchiveTypes.Hourly:
                    while (localTime <= endTime)
                    {
                        localTime = localTime.AddHours(ArchivesCl.MAX_NOTE_INDEX_IN_REQUEST);
                        localTime = localTime.AddHours(1);
                        numRequests++;
                    }
                    break;
                case ArchivesCl.ArchiveTypes.Monthly:
                    while (localTime <= endTime)
                    {
                        localTime = localTime.AddMonths(ArchivesCl.MAX_NOTE_INDEX_IN_REQUEST);
                        localTime = localTime.AddMonths(1);
                        numRequests++;
                    }
                    break;
                default:
                    return 0;
            }
            return numRequests;
        }

        #region Private Methods
        /// <summary>
        /// Returns the lowest set bit of the mask as a ChennelMask value, or 0 when the mask is
        /// empty.
        /// </summary>
        private ArchivesCl.ChennelMask GetSomeChannel(UInt32 _mskCh)
        {
            byte bitNumber = 0;
            while (_mskCh != 0)
            {
                if ((_mskCh & 0x00000001) != 0)
                    return (ArchivesCl.ChennelMask)(1 << bitNumber);
                _mskCh >>= 1;
                bitNumber++;
            }
            return (ArchivesCl.ChennelMask)0;
        }

        /// <summary>
        /// Counts set bits by shifting the mask right one bit at a time.
        /// </summary>
        private UInt32 GetNumOfChanels(UInt32 _mskCh)
        {
            UInt32 Num = 0;
            while (_mskCh != 0)
            {
                if ((_mskCh & 0x00000001) != 0)
                    Num++;
                _mskCh >>= 1;
            }
            return Num;
        }
        #endregion Private Methods
    }

}
