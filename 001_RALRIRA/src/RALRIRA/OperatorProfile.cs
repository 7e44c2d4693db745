/*
 * Keeps the serializable state of one operator account and of the experiments that may need
 * recovering. Locking comes from a failed-login counter: LoginFailed raises it, LockAccount forces
 * it to 3 or 0, and IsLocked reports true from 3 upward. ExperimentToRecovery records an
 * experiment by serial, a private copy of its id and a file path. A profile holds one such record
 * for the last upload and one for the last start. Clone copies a profile but gives the copy the
 * result of Sett.Clone as its settings.
 */
using System;
using RALRIRA.Utils;

namespace RALRIRA
{
    [Serializable()]
    public class ExperimentToRecovery
    {
        public readonly string htn_serial;
        public readonly byte[] experimentId;
        public readonly string filePath;
        public readonly bool uploadedOnly = false; //there are two possibilities: in case of durring upload (line 2 in txtexp file is on EX_DATA) or durring experiment. If we recover durring test, we need to skip second line check.

        public ExperimentToRecovery(string htn_serial, byte[] expId, string filePath, bool _uploadedOnly)
        {
            this.htn_serial = htn_serial;
            // expId is copied element by element so that later changes to the caller's array do
            // not change the stored id. A null expId throws at expId.Length.
            experimentId = new byte[expId.Length];
            for (int i = 0; i < expId.Length; i++)
                experimentId[i] = expId[i];
            this.filePath = filePath;
            uploadedOnly = _uploadedOnly;
        }

    }
    [Serializable()]
    public class OperatorProfile : ICloneable
    {
        // profile type
        private RALRIRA.Utils.Constants.Profile profile;
        // operator login
        private string login;
        // operator's password hash (SHA1)
        private byte[] hashPassword;
        // failed login count
        private int loginFailedCount = 0;
        private string parameterFileDefDirectory;
        private string resultFileDefDirectory;
        public Sett settings;
        public ErrorHandling errorHandling;
        public ExperimentToRecovery lastUploadedExperiment = null;
        public ExperimentToRecovery lastStartedExperiment = null;

        public OperatorProfile(string login, byte[] hashPassword, RALRIRA.Utils.Constants.Profile profile, Sett settings)
        {
            this.profile = profile;
            this.login = login;
            this.hashPassword = hashPassword;
            this.settings = settings;

            errorHandling = new ErrorHandling();
        }

        /// <summary>
        /// Writes the counter directly: 3 is the first value IsLocked treats as locked, and 0
        /// clears earlier failures.
        /// </summary>
        public void LockAccount(bool lockAccount)
        {
            if (lockAccount)
                loginFailedCount = 3;
            else
                loginFailedCount = 0;
        }

        public object Clone()
        {
            // MemberwiseClone already copies every field reference. The lines below set most of
            // them to the same objects again, so only settings differs from the original, while
            // errorHandling, the hash array and both recovery records are shared.
            OperatorProfile output = (OperatorProfile)this.MemberwiseClone();
            output.errorHandling = errorHandling;
            output.settings = (Sett)settings.Clone();
            output.hashPassword = HashPassword;
            output.lastUploadedExperiment = lastUploadedExperiment;
            output.lastStartedExperiment = lastStartedExperiment;
            return output;
        }

        public bool IsLocked()
        {
            // Example: after three LoginFailed calls the count is 3 and this returns true, while
            // two failures still return false.
            if (loginFailedCount > 2)
                return true;
            else
                return false;
        }

        public void LoginFailed()
        {
            // The counter has no upper bound and keeps growing on further failures. In this class
            // only LockAccount(false) brings it back to 0.
            loginFailedCount++;
        }

        /// <summary>
        /// Gets the login of profile
        /// </summary>
        public string Login
        {
            get
            {
                return login;
            }
        }

        /// <summary>
        /// Gets failed login count
        /// </summary>
        public int LoginFailedCount
        {
            get
            {
                return loginFailedCount;
            }
        }

        /// <summary>
        /// Gets/sets SHA-1 of password of profile
        /// </summary>
        public byte[] HashPassword
        {
            get
            {
                return hashPassword;
            }
            set
            {
                hashPassword = value;
            }
        }

        /// <summary>
        /// Gets/sets the profile of operator (stdUser or admin)
        /// </summary>
        public RALRIRA.Utils.Constants.Profile Profile
        {
            get
            {
                return profile;
            }
            set
            {
                profile = value;
            }
        }

        public string ParameterFileDefDirectory
        {
            get
            {
                return parameterFileDefDirectory;
            }
            set
            {
                parameterFileDefDirectory = value;
            }
        }

        public string ResultFileDefDirectory
        {
            get
            {
                return resultFileDefDirectory;
            }
            set
            {
                resultFileDefDirectory = value;
            }
        }
    }
}
