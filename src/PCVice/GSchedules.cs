/*
 * Holds one schedule entry as five independent strings: access, days, from, to, and a combined
 * schedule string. Nothing links the fields or checks their format. ScheduleString can therefore
 * disagree with the other four unless callers keep them in step.
 */
namespace PCVice
{
    internal class GSchedules
    {
        private string sAccess;
        private string sDays;
        private string sFrom;
        private string sTo;
        private string sScheduleString;

        /// <summary>
        /// Leaves every field null until the matching property is assigned.
        /// </summary>
        public GSchedules()
        {
        }

        /// <summary>
        /// Stores each argument exactly as given, including null, with no parsing or trimming.
        /// </summary>
        public GSchedules(string sAccess, string sDays, string sFrom, string sTo, string sScheduleString)
        {
            this.sAccess = sAccess;
            this.sDays = sDays;
            this.sFrom = sFrom;
            this.sTo = sTo;
            this.sScheduleString = sScheduleString;
        }

        public string Access
        {
            get
            {
                return sAccess;
            }

            set
            {
                sAccess = value;
            }
        }

        public string Days
        {
            get
            {
                return sDays;
            }

            set
            {
                sDays = value;
            }
        }

        public string From
        {
            get
            {
                return sFrom;
            }

            set
            {
                sFrom = value;
            }
        }

        public string To
        {
            get
            {
                return sTo;
            }

            set
            {
                sTo = value;
            }
        }

        /// <summary>
        /// Never rebuilt from Days, From or To; a setter on those leaves this value unchanged.
        /// </summary>
        public string ScheduleString
        {
            get
            {
                return sScheduleString;
            }

            set
            {
                sScheduleString = value;
            }
        }
    }
}
