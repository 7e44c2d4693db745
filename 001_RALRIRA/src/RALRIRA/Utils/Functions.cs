/*
 * Static helpers for operator accounts, device status codes, dialogs and owner-drawn menus.
 * Operator profiles are held in an ArrayList of OperatorProfile. They are looked up by login,
 * saved with binary serialization, and checked by VerifyPassword, which hands the stored hash to
 * HashPassword so that the stored salt and format decide how the typed password is hashed.
 * MapErrorDdpPic turns two status bytes into a thrown exception, and the dialog helpers show the
 * custom message box forms modally over an owner window.
 */
using System;
using RALRIRA.Utils;
using System.Drawing;
using System.IO;
using System.Collections;
using System.Windows.Forms;

using System.Runtime.InteropServices;

namespace RALRIRA.Utils
{
	/// <summary>
	/// Summary description for Functions.
	/// </summary>
	public class Functions
	{
		/// <summary>
		/// Posts a message to a window's queue and returns without waiting for it to be handled;
		/// the window handle is passed as an int and both parameters as raw pointers, so callers
		/// must be compiled with unsafe code enabled.
		/// </summary>
		[DllImport("user32.dll", EntryPoint="PostMessage")]
		unsafe public static extern int PostMessage(int hWnd, int Msg, void* wParam, void*lParam);

		public Functions()
		{
		}

        /// <summary>
        /// Returns true for both the developer and superDeveloper profiles, and false for every
        /// other profile value.
        /// </summary>
        public static bool IsDeveloperMode(OperatorProfile op)
        {
            if (op.Profile == Constants.Profile.developer || op.Profile == Constants.Profile.superDeveloper)
                return true;
            return false;
        }

        /// <summary>
        /// Appends with a ", " separator only when the list is not empty, e.g. "" plus "Err 8"
        /// gives "Err 8", then plus "Err 10" gives "Err 8, Err 10".
        /// </summary>
        static private string addErrorToList(string errorsList, string error)
		{
			if (errorsList.Length != 0)
				errorsList += ", ";

			errorsList += error;
			
			return errorsList;
		}

		/// <summary>
		/// Never returns normally except when dsp is 128 and pic is 0; in every other case it
		/// throws. With exactly one recognized error, the message is that error's long text; with
		/// more than one, it is "multiple Error - " followed by the short codes. With no match at
		/// all (e.g. dsp 0 and pic 0), it throws with an empty message.
		/// </summary>
		public static void MapErrorDdpPic(byte dsp, byte pic)
		{
			// Each recognized bit is subtracted from these copies, so whatever remains non-zero
			// afterwards is reported as an unknown message that carries the raw byte value.
			byte tmpDsp = dsp;
			byte tmpPic = pic;
			int  numErrors = 0;
			string   lastError = "";
			string   errors = "";


			if(dsp == 128 && pic == 0 )
			    return;

			// A dsp value of 128 means no DSP error, so the whole DSP block is skipped for it.
			if( dsp != 128 )
			{
				// Arc, Arc-1, Arc-2
				if((dsp & 8 ) != 0 )
				{
					tmpDsp -= 56;
					errors = addErrorToList(errors, "Err 8");
					lastError = "Err 8 - Arc discharge";
					numErrors++;
				}
				else
					if((dsp & 16) != 0 )
				{
					tmpDsp  -= 48;
					errors = addErrorToList(errors, "Err 5");
					lastError = "Err 5 - Arc discharge correction 1";
					numErrors++;
				}
					else if((dsp & 32) != 0 )
				{
					tmpDsp -= 32;
					errors = addErrorToList(errors, "Err 6");
					lastError = "Err 6 - Arc discharge correction 2";
					numErrors++;
				}

				// Err 10 DSP
				if((dsp & 64 ) != 0 )
				{
					tmpDsp  -= 64;
					errors = addErrorToList(errors, "Err 10");
					lastError = "Err 10 - Inappropriate solution or volume";
					numErrors++;
				}

				if(tmpDsp != 0)
				{
					errors = addErrorToList(errors, "Unknown dsp-msg " + dsp);
					lastError = "Unknown dsp-msg " + dsp;
					numErrors++;
				}
			}

			// *********** PIC ERRORS
			if(pic != 0 )
			{
				// Err 2
				if((pic & 1 ) != 0 )
				{
					tmpPic -= 1;
					errors = addErrorToList(errors, "Err 2");
					lastError = "Err 2 -Inappropriate or no solution, contacting error or HV-cable disconnected";
					numErrors++;
				}

				// Err 3
				if((pic & 2) != 0 )
				{
					tmpPic -= 2;
					errors = addErrorToList(errors, "Err 3");
					lastError = "Err 3 -Device possibly defective";
					numErrors++;
				}

				// Err ND
				if((pic & 4) != 0 )
				{
					tmpPic  -= 4;
					errors = addErrorToList(errors, "Err ND");
					lastError = "ND unknown";
					numErrors++;
				}

				// Err Weak
				if((pic & 8) != 0 )
				{
					tmpPic -= 8;
					errors = addErrorToList(errors, "WEAK");
					lastError = "WEAK";
					numErrors++;
				}

				// Err 11
				if((pic & 16) != 0 )
				{
					tmpPic -= 16;
					errors = addErrorToList(errors, "Err 11");
					lastError = "Err 11 - DSP error";
					numErrors++;
				}


				// Err 7
				if((pic & 32) != 0 )
				{
					tmpPic -= 32;
					errors = addErrorToList(errors, "Err 7");
					lastError = "Err 7 - Supply voltage too low";
					numErrors++;
				}

				// Err 10
				if((pic & 64) != 0 )
				{
					tmpPic -= 64;
					errors = addErrorToList(errors, "Err 10");
					lastError = "Err 10 - Inappropriate solution or volume";
					numErrors++;
				}

				// Err 9
				if((pic & 128) != 0 )
				{
					tmpPic -= 128;
					errors = addErrorToList(errors, "Err 9");
					lastError = "Err 9 - Inappropriate solution, volume";
					numErrors++;
				}

				if(tmpPic != 0)
				{
					// The short list gets "pic " plus the raw byte, while the single-error text
					// reads "Unknown pic-msg ".
					errors = addErrorToList(errors, "pic " + pic);
					lastError = "Unknown pic-msg " + pic;
					numErrors++;
				}
			}


			// When there is exactly one error, lastError holds its long text; with more errors,
			// only the joined short codes are kept in the message.
			if(numErrors > 1)
				throw new Exception("multiple Error - " + errors);
			else
				throw new Exception(lastError);
		}

		/// <summary>
		/// Must be the exact same as the protocol.
		/// </summary>
		/// <param name="programType"></param>
		/// <returns></returns>
		public static string MapControlOption(TypeOfProgram programType)
		{
			// Every value other than standard_program and no_program_control falls through to "No
			// substrate Control".
			if (programType == TypeOfProgram.standard_program)
				return "Standard"; // no change
			else if (programType == TypeOfProgram.no_program_control)
				return "No Program Control"; // no control
			else
				return "No substrate Control"; // semi control
		}



		public static void ShowError(string error,System.Windows.Forms.IWin32Window owner)
		{
			// Shown modally over the owner window, so the call blocks until the user closes the
			// box.
			RALRIRA.MessageBoxes.MessageBoxOK messageBox = new RALRIRA.MessageBoxes.MessageBoxOK(error);
			messageBox.ShowDialog(owner);
		}

		public static void ShowMessage(string msg,System.Windows.Forms.IWin32Window owner)
		{
			RALRIRA.MessageBoxes.MessageBoxOK messageBox = new RALRIRA.MessageBoxes.MessageBoxOK(msg);
			messageBox.ShowDialog(owner);
		}
		public static System.Windows.Forms.DialogResult ShowMessageYesNo(System.Windows.Forms.IWin32Window parent, string msg)
		{
			RALRIRA.MessageBoxes.MessageBoxYesNo messageBox = new RALRIRA.MessageBoxes.MessageBoxYesNo(msg);
			// Returns whatever DialogResult the custom form sets when it closes, so callers
			// compare against the values that form uses.
			return messageBox.ShowDialog(parent);
		}
		public static System.Windows.Forms.DialogResult ShowMessageYesNoCancel(System.Windows.Forms.IWin32Window parent, string msg)
		{
			RALRIRA.MessageBoxes.MessageBoxYesNoCancel messageBox = new RALRIRA.MessageBoxes.MessageBoxYesNoCancel(msg);
			return messageBox.ShowDialog(parent);
		}
		public static System.Windows.Forms.DialogResult ShowMessageOkCancel(System.Windows.Forms.IWin32Window parent, string msg)
		{
			RALRIRA.MessageBoxes.MessageBoxOkCancel messageBox= new RALRIRA.MessageBoxes.MessageBoxOkCancel(msg);
			return messageBox.ShowDialog(parent);
		}

        /// <summary>
        /// Only the first profile whose login matches, compared case-sensitively, decides the
        /// result; a login that matches no profile counts as not locked.
        /// </summary>
        public static bool IsLockedAccount(ArrayList profiles, string login)
        {
            // obtain the operator profile
            foreach (OperatorProfile opProfile in profiles)
            {
                if (opProfile.Login.Equals(login))
                {
                    return opProfile.IsLocked();
                }
            }
            return false;
        }

        /// <summary>
        /// Each byte is written as a decimal number preceded by "|", e.g. {1, 20, 3} gives
        /// "|1|20|3". An empty array gives "" and a null array gives null.
        /// </summary>
        public static string ExperimentIdToString(byte[] experimentID)
        {
            string result= "";
            if (experimentID == null)
                return null;
            for(int i=0; i<experimentID.Length; i++)
            {
                result = result + "|" + experimentID[i];
            }
            return result;
        }

        public static bool SaveOperatorsProfiles(Stream stream, ArrayList profiles)
        {
            try
            {
                // Truncating first means no bytes from a longer earlier save remain after the new
                // data.
                stream.SetLength(0);
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter =
                    new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                formatter.Serialize(stream, profiles);
            }
            catch (Exception)
            {
                // Any serialization or stream failure is reported only as false, and the stream is
                // left open for the caller either way.
                return false;
            }
            return true;
        }
        public static byte[] CalculateMD5(string msg)
        {
            // Encoding.Default is the system's ANSI code page, so characters outside it give
            // different bytes, and therefore a different MD5, on machines with other code pages.
            byte[] bytes = System.Text.Encoding.Default.GetBytes(msg);
            return CalculateMD5(bytes);
        }

        public static byte[] CalculateMD5(byte[] bytes)
        {
            System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            return md5.ComputeHash(bytes);
        }

        private const int PASSWORD_SALT_LENGTH = 16;
        private const int PASSWORD_HASH_LENGTH = 20;
        private const int PASSWORD_HASH_ITERATIONS = 10000;
        private const int MD5_LENGTH = 16;

        /// <summary>
        /// A password's stored form: a random salt followed by the PBKDF2 hash of the password
        /// with it. Given the stored form, its salt is taken again, so the same password gives the
        /// same bytes; a stored MD5, from a profile saved before salting, is compared as MD5.
        /// </summary>
        public static byte[] HashPassword(string password, byte[] storedHash)
        {
            // A 16-byte stored value can only be an MD5 digest, so the password is hashed the same
            // way and the result stays comparable to it.
            if (storedHash != null && storedHash.Length == MD5_LENGTH)
                return CalculateMD5(password);
            byte[] salt = new byte[PASSWORD_SALT_LENGTH];
            // A stored value longer than 16 bytes begins with its salt, so that salt is reused.
            // For a null or shorter value, a fresh random salt is drawn, which makes the result
            // differ on each call.
            if (storedHash != null && storedHash.Length > PASSWORD_SALT_LENGTH)
                Array.Copy(storedHash, salt, salt.Length);
            else
                new System.Security.Cryptography.RNGCryptoServiceProvider().GetBytes(salt);
            byte[] hash = new System.Security.Cryptography.Rfc2898DeriveBytes(password, salt, PASSWORD_HASH_ITERATIONS).GetBytes(PASSWORD_HASH_LENGTH);
            // The result is 16 salt bytes followed by 20 hash bytes, 36 in all, the same layout
            // that the branch above reads the salt back from.
            byte[] result = new byte[salt.Length + hash.Length];
            salt.CopyTo(result, 0);
            hash.CopyTo(result, salt.Length);
            return result;
        }
        public static string CurrentDate()
        {
            // Each part is read from DateTime.Now separately and formatted with no culture, giving
            // month_day_year_hour_minute_second.
            string[] time = { System.DateTime.Now.Month.ToString(), System.DateTime.Now.Day.ToString(),
                            System.DateTime.Now.Year.ToString(),
                            System.DateTime.Now.Hour.ToString(), System.DateTime.Now.Minute.ToString(),
                            System.DateTime.Now.Second.ToString()};
            string result = "";
            for (int i = 0; i < 6; i++)
            {
                // Single-digit parts get a leading zero, e.g. hour 9 and minute 5 become "09_05".
                // The year is never shorter than two digits, so it is left as it is.
                if (time[i].Length < 2)
                    time[i] = "0" + time[i];
                result += time[i];
                if (i != 5)
                    result += "_";
            }
            return result;
        }
        
        public static string CurrentTimeForLog()
        {
            DateTime time = System.DateTime.Now;

            // The date part follows the current culture, and the milliseconds are appended
            // unpadded, e.g. ", 5" rather than ", 005".
            return time.ToString() + ", " + time.Millisecond;
        }

        public static string ProfileName(Constants.Profile profile)
        {
            switch (profile)
            {
                case Constants.Profile.user :
                    {
                        return "User";
                    }
                case Constants.Profile.administrator :
                    {
                        return "Administrator";
                    }
                case Constants.Profile.developer :
                    {
                        return "Developer";
                    }
                case Constants.Profile.superDeveloper :
                    {
                        return "Fabrikam R&D";
                    }
            }
            // Reached for any profile value outside the four cases above, so callers receive null.
            return null;
        }

        /// <summary>
        /// Keeps the list sorted by inserting the name before the first item that compares greater
        /// under the current culture. For example, with items "A" and "C", inserting "B" places it
        /// at index 1. The name is appended when no item is greater, and a duplicate name lands
        /// after its equal.
        /// </summary>
        public static void AddAlphabeticallyCustomCTC(ListBox listBox, CustomizedCellTypeCode ctc)
        {
            if (listBox.Items.Count == 0)
                listBox.Items.Add(ctc.cTCName);
            else
            {
                for (int i = 0; i < listBox.Items.Count; i++)
                {
                    // The cast assumes the list box holds only strings, as every insertion in this
                    // method adds one.
                    string item = (string)listBox.Items[i];
                    if (item.CompareTo(ctc.cTCName) > 0)
                    {
                        listBox.Items.Insert(i, ctc.cTCName);
                        return;
                    }

                }
                listBox.Items.Insert(listBox.Items.Count, ctc.cTCName);
            }
        }

        public static string GetHtnStateName(DllInterface.HTN_STATUS status)
        {
            switch (status)
            {
                case DllInterface.HTN_STATUS.DEFINED: return "experiment is defined";
                case DllInterface.HTN_STATUS.PAUSED: return "experiment is paused";
                case DllInterface.HTN_STATUS.RUNNING: return "experiment is running";
                case DllInterface.HTN_STATUS.START_REQ: return "Htn wants to start experiment (start request)";
                case DllInterface.HTN_STATUS.UNDEFINED: return "experiment is not defined";
                // Status values with no case of their own fall here.
                default : return "state of Htn is unknown";
            }
        }
        public static void CommonDrawMenuItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            // The item band is drawn 19 pixels high regardless of the bounds height. The second
            // rectangle is one pixel narrower and shorter, so the border drawn later fits inside
            // the band.
            Rectangle tmpRect = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, 19);
            Rectangle tmpRect1 = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width-1, 18);
            // Set the colors

            e.Graphics.FillRectangle(new SolidBrush(RALRIRAColors.bgColorCyterixBlue),tmpRect);

            MenuItem item = (MenuItem)sender;
            Font fnt = new Font("Microsoft Sans Serif", (float)8.25, FontStyle.Regular, GraphicsUnit.Point);
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            // The text is drawn 3 pixels lower for vertical centring, and the rectangle is then
            // restored so that the later fills cover the whole band.
            tmpRect.Y = tmpRect.Y + 3;
            e.Graphics.DrawString(item.Text, fnt , new SolidBrush(Color.White),tmpRect,sf);
            tmpRect.Y = tmpRect.Y - 3;
            Brush hBrush = Brushes.LightGray;

            // The state is compared for exact equality, so a hot or selected item carrying any
            // other flag is drawn with the plain background only.
            if (e.State == (DrawItemState.NoAccelerator | DrawItemState.HotLight))
            {
                e.Graphics.FillRectangle(hBrush,tmpRect);

                tmpRect.Y = tmpRect.Y + 3;
                e.Graphics.DrawString(item.Text, fnt, new SolidBrush(Color.White),tmpRect,sf);
                tmpRect.Y = tmpRect.Y - 3;

                tmpRect.Width = tmpRect.Width - 1;
                e.Graphics.DrawRectangle(new Pen(Color.DarkGray,1),tmpRect1);
                tmpRect.Width = tmpRect.Width + 1;

            }
            else if (e.State == (DrawItemState.NoAccelerator | DrawItemState.Selected))
            {
                e.Graphics.FillRectangle(hBrush,tmpRect);

                tmpRect.Y = tmpRect.Y + 3;
                e.Graphics.DrawString(item.Text, fnt, new SolidBrush(Color.White),tmpRect,sf);
                tmpRect.Y = tmpRect.Y - 3;

                tmpRect.Width = tmpRect.Width - 1;
                e.Graphics.DrawRectangle(new Pen(Color.DarkGray),tmpRect1);
                tmpRect.Width = tmpRect.Width + 1;
            }



            e.DrawFocusRectangle();

        }

        public static void CommonDummyDrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            // The band is made 400 pixels wider than the item's bounds and filled with the menu
            // background colour.
            Rectangle tmpRect = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width+400, 19);
            MenuItem item = (MenuItem)sender;
            Font fnt = new Font("Microsoft Sans Serif", (float)8.25, FontStyle.Regular, GraphicsUnit.Point); 
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            e.Graphics.DrawString(item.Text, fnt , new SolidBrush(Color.White),tmpRect,sf);


            e.Graphics.FillRectangle(new SolidBrush(RALRIRAColors.bgColorCyterixBlue),tmpRect);
            e.DrawFocusRectangle();
        }



        public static unsafe void PostStringMessage(MainForm mainForm, Constants.RALRIRAMessage messageType,
            string title, string message)
        {
            mainForm.LogDebug("PostStringMessage, type=" + messageType + " title=" + title + " message=" + message);
            // Both strings are copied into unmanaged UTF-16 memory and only their pointers travel
            // in the message. They are not freed here, because PostMessage returns before the
            // window reads them.
            IntPtr pLpWParam = Marshal.StringToHGlobalUni(title);
            IntPtr pLpLParam = Marshal.StringToHGlobalUni(message);

            // The message number is the RALRIRAMessage value cast to int; the title goes in wParam
            // and the message text in lParam.
            Functions.PostMessage(mainForm.Handle.ToInt32(), (int)messageType, pLpWParam.ToPointer(),
                pLpLParam.ToPointer());
        }

        public static bool CheckNewUserLogin(string login, string pass1, string pass2,
            System.Windows.Forms.IWin32Window owner)
        {
            // Checks run in order and stop at the first failure, which shows one error over the
            // owner and returns false; only input that passes every check reaches the password
            // constraints.
            if (login.Length < Constants.minLoginLength)
            {
                ShowError("User login must consists minimum of " + Constants.minLoginLength + " letters", owner);
                return false;
            }
            else if (login.IndexOfAny(Constants.notAllowedCharsFileSystem) >= 0)
            {
                string errText = "User login cannot contain any of the following characters:  ";
                // Lists every forbidden character separated by spaces, so the user sees the whole
                // set in the message.
                for (int i = 0; i < Constants.notAllowedCharsFileSystem.Length; i++)
                {
                    errText += Constants.notAllowedCharsFileSystem[i] + " ";
                }

                ShowError(errText, owner);
                return false;
            }
            else if (pass1 == null || pass1.Length == 0)
            {
                ShowError("Please fill the password field!", owner);
                return false;
            }
            else if (pass2 == null || pass2.Length == 0)
            {
                ShowError("Please fill the second password field!", owner);
                return false;
            }
            else if (pass1 != pass2)
            {
                ShowError("Both passwords must be equal!", owner);
                return false;
            }

            return CheckPasswordConstraints(login, pass1, owner);
        }

        public static bool CheckPasswordConstraints(string login, string password, IWin32Window owner) 
        {
            // Shared with callers that change an existing password: it enforces a minimum length
            // and forbids a password equal to the login, with both comparisons case-sensitive.
            if (password.Length < Constants.minPasswordLength)
            {
                ShowError("The password must contains minimum " + Constants.minPasswordLength + " characters", owner);
                return false;
            }
            else if (password == login)
            {
                ShowError("The password must be different from login!", owner);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the first profile whose login is exactly equal, or null when none matches.
        /// </summary>
        public static OperatorProfile GetProfile(ArrayList operators, string login)
        {
            foreach (OperatorProfile profile in operators)
            {
                if (profile.Login == login)
                    return profile;
            }
            return null;
        }

        public static bool VerifyPassword(ArrayList alOperators, string login, string password)
        {
            foreach (OperatorProfile tmpProfile in alOperators)
            {
                if (tmpProfile.Login == login)
                {
                    // verify the password 
                    byte[] hashPassword = HashPassword(password, tmpProfile.HashPassword);
                    // A missing or empty stored hash rejects the login, and so does a length
                    // mismatch, for instance an old 16-byte MD5 against a 36-byte salted value.
                    if (tmpProfile.HashPassword != null && hashPassword != null &&
                        tmpProfile.HashPassword.Length > 0)
                    {
                        if (tmpProfile.HashPassword.Length != hashPassword.Length)
                            return false;
                        for (int i = 0; i < tmpProfile.HashPassword.Length; i++)
                        {
                            if (tmpProfile.HashPassword[i] != hashPassword[i])
                            {
                                return false;
                            }
                        }
                        // For Developers(also for DEBUG version)
                        if (Constants.versionDisabledDevAndLogs)
                        {
                            if (IsDeveloperMode(tmpProfile))
                                return false;
                        }
                        return true;
                    }
                    // Only the first profile with a matching login is checked; a later duplicate
                    // login is never tried.
                    return false;
                }
            }
            return false;
        }

    }
}
