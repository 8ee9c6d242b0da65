namespace PCVMon
{
    /// <summary>
    /// One link between a program and a schedule, kept as raw strings. From and To are parsed again
    /// on every timer pass, so they must stay in a form DateTime.Parse accepts.
    /// </summary>
    class GProgramSchedules
    {
        string sAccess;
        string sFrom;
        string sTo;
        string sPath;
        string sScheduleString;

        public GProgramSchedules(){}

        public GProgramSchedules(string sAccess,string sFrom,string sTo,string sPath,string sScheduleString)
        {
            this.sAccess = sAccess;
            this.sFrom = sFrom;
            this.sTo = sTo;
            this.sPath = sPath;
            this.sScheduleString = sScheduleString;
        }


        public string Access
        {
            get { return (sAccess); }
            set { sAccess = value; }
        }
        public string From
        {
            get { return (sFrom); }
            set { sFrom = value; }
        }
        public string To
        {
            get { return (sTo); }
            set { sTo = value; }
        }
        public string Path
        {
            get { return (sPath); }
            set { sPath = value; }
        }
        public string ScheduleString
        {
            get { return (sScheduleString); }
            set { sScheduleString = value; }
        }

    }
}
