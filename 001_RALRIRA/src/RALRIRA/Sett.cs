using System;
using RALRIRA.Utils;


namespace RALRIRA
{
    [Serializable]
    public class Sett : System.ICloneable
    {
        public string author;
        public string date;

        public string paramFilePath;
        public string resultFilePath;
        /// <summary>
        /// Volume settings are bytes, so each holds 0 to 255.
        /// </summary>
        public byte runInterrErrVolume;
        public byte runNonInterrErrVolume;
        public byte experCompletedVolume;
        public bool autosave;
        public byte autosaveInterval;
        public bool retainerAutOpens;
        #region -public object Clone()
        /// <summary> 
        /// Create a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A object that can be cast to type Sett.</returns>
        public object Clone()
        {
            // Shallow copy: byte and bool fields are copied, and string fields share the same
            // immutable instances.
            return this.MemberwiseClone();
        }
        #endregion
    }

}
