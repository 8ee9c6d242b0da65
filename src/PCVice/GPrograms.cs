namespace PCVice
{
    /// <summary>
    /// Holds one monitored program as raw strings; Path is the key that links it to its schedules.
    /// </summary>
    internal class GPrograms
    {
        private string sName;
        private string sNotes;
        private string sExecutable;
        private string sPath;

        /// <summary>
        /// Every field stays null until set, so Path must be assigned before it is used as a link
        /// key.
        /// </summary>
        public GPrograms()
        {
        }

        /// <summary>
        /// Stores the four strings as given, without checks. Executable and Path are held
        /// separately and are not kept consistent with each other.
        /// </summary>
        public GPrograms(string sName, string sNotes, string sExecutable, string sPath)
        {
            this.sName = sName;
            this.sNotes = sNotes;
            this.sExecutable = sExecutable;
            this.sPath = sPath;
        }

        public string Name
        {
            get
            {
                return sName;
            }

            set
            {
                sName = value;
            }
        }

        public string Notes
        {
            get
            {
                return sNotes;
            }

            set
            {
                sNotes = value;
            }
        }

        public string Executable
        {
            get
            {
                return sExecutable;
            }

            set
            {
                sExecutable = value;
            }
        }

        public string Path
        {
            get
            {
                return sPath;
            }

            set
            {
                sPath = value;
            }
        }
    }
}
