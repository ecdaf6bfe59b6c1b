/*
 * Holds a status, two timestamps and a password as plain read/write properties, with no checks or
 * order required between sets.
 */
using System;

namespace CydeVel
{
    public class DataStorage
    {
        private DataStorageStatus status;
        /// <summary>
        /// Both DateTime fields stay at DateTime.MinValue until assigned, and the password stays
        /// null.
        /// </summary>
        private DateTime installTime;
        private DateTime useTime;
        private string password;

        public DataStorageStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        public DateTime InstallTime
        {
            get { return installTime; }
            set { installTime = value; }
        }

        public DateTime UseTime
        {
            get { return useTime; }
            set { useTime = value; }
        }

        public string Password
        {
            get { return password; }
            set { password = value; }
        }
    }
}
