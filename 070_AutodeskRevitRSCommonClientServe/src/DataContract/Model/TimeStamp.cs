using System;
using System.Runtime.Serialization;
using System.IO;

using Autodesk.Revit.RS.Common.ClientServer.DataContract;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{

//! a timestamp in the same unit as UTC DateTime
//! Please read notes below on Range limits.
    [DataContract(Name = "TimeStamp", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
	public struct TimeStamp : Model.ISerializableData, IComparable<TimeStamp>
	{   
        /// <summary>
        /// Ticks per second: a DateTime tick is 100 nanoseconds, so 10,000,000 ticks make one
        /// second.
        /// </summary>
        public const UInt64 DivisorOfTicks2Seconds = (UInt64)(1e7);

        /*
              Based on the DateTime spec. It says, valid Ticks range is 0 to 3155378975999999999.
              Hence UInt64 is the right fit.
          
              Also converting it to Seconds, we are basically dividing it by DivisorOfTicks2Seconds, and hence never overflows.
         */
		[DataMember(Name = "NumSeconds")]
        private UInt64 mNumSeconds;
        /// <summary>
        /// Unix epoch in UTC; every stored value counts whole seconds from this instant.
        /// </summary>
        static readonly DateTime sUTCStartDate = new DateTime(1970,1,1,0,0,0,DateTimeKind.Utc);

        /// <summary>
        /// The value is taken as whole seconds since the epoch, with no range check.
        /// </summary>
        public TimeStamp(UInt64 seconds)
		{
			mNumSeconds = seconds;
		}

        public TimeStamp(DateTime dt)
		{
			mNumSeconds = 0;
            assign(dt);
		}

        public TimeStamp(TimeStamp other)
		{
			mNumSeconds = other.mNumSeconds;
		}

		public void assign(DateTime dt)
		{
            // The input is relabelled as UTC without shifting its clock value, so a local or
            // unspecified time is read as if it were already UTC.
            TimeSpan elapsedTime = (DateTime.SpecifyKind(dt, DateTimeKind.Utc) - sUTCStartDate); //New DateTime is initialized with DateTimeKind.Unspecified
            long ticks = elapsedTime.Ticks;
            // Instants at or before the epoch clamp to zero, which keeps the unsigned cast below
            // from wrapping.
            if (ticks <= 0)
            {
                // Sub-second parts are truncated: 1970-01-01 00:00:01.9 gives 1.
                mNumSeconds = 0;
            }
            else
            {
                //https://msdn.microsoft.com/en-us/library/system.datetime.ticks (Windows uses ticks based on 1-Jan-0001)
                //https://msdn.microsoft.com/en-us/library/system.timespan.ticks
                mNumSeconds = (UInt64)ticks / DivisorOfTicks2Seconds;
            }
		}
        /// <summary>
        /// Gets the current UTC timestamp.
        /// </summary>
        /// <value>The now.</value>
        static public TimeStamp Now
        {
            get
            {
                return new TimeStamp(DateTime.UtcNow);
            }
        }
        /// <summary>
        /// Converts timestamp to UTC DateTime, with Kind = DateTimeKind.Utc.
        /// </summary>
        /// <returns>The date time.</returns>
        public DateTime toDateTime()
		{   
            // Seconds convert back to ticks as signed 64-bit; 1 second gives 10,000,000 ticks.
            // Precision below one second is lost on the round trip.
            TimeSpan additionalTime = new TimeSpan((Int64)mNumSeconds * ((Int64)DivisorOfTicks2Seconds)); //ctor accepts Int64 as a number of ticks.
            return sUTCStartDate + additionalTime;
		}

        public override string ToString()
        {
            return toDateTime().ToString();
        }

        public UInt64 asUlong()
        {
            return mNumSeconds;
        }
		public void serialize(BinaryWriter writer)
		{
			// Wire layout is the high 32 bits, then the low 32 bits; deserialize must read in the
			// same order.
			UInt32 hi = (UInt32)(mNumSeconds >> 32);
			UInt32 lo = (UInt32)(mNumSeconds);
			writer.Write(hi);
			writer.Write(lo);
		}
		public void deserialize(BinaryReader reader)
		{
			UInt32 hi = reader.ReadUInt32();
			UInt32 lo = reader.ReadUInt32();
			// Rebuilds the 64-bit value; hi = 1, lo = 2 gives 4294967298.
			mNumSeconds = (((UInt64)hi << 32) | lo);
		}

        public int CompareTo(TimeStamp other)
        {
            if (mNumSeconds < other.mNumSeconds)
            {
                return -1;
            }
            else if (mNumSeconds == other.mNumSeconds)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        public override bool Equals(Object obj)
        {
            if (obj is TimeStamp)
            {
                TimeStamp Z = (TimeStamp)obj;
                return mNumSeconds.Equals(Z.mNumSeconds);
            }
            else
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            // Only the low 32 bits feed the hash; values differing only above bit 31 collide.
            return ((int)mNumSeconds);
        }
	}
}
