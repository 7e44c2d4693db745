/*
 * Decrypts a pulse definition file and turns its text into a ProgramPulseDef, throwing an
 * Exception with a message at the first problem found. Parsefile reads the whole file through a
 * Rijndael decryptor keyed by Key, then walks the text with one shared index. FindHeader jumps to
 * the next '!' header, ParseHeader reads its name and sets the number of fields per record,
 * FindContent moves past the header line, and GetContent reads the values into programPulseDef and
 * resistance. ValidationFinalCheck then requires every section to be present and complete. Both
 * result objects belong to the parser instance, so one instance serves one file.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;

using RALRIRA.Storage;

namespace RALRIRA
{
    /// <summary>
    /// Parser of pulse definition files.
    /// </summary>
    public class PulseDefParser
    {
        /// <summary>
        /// The result under construction. It is created once in the constructor, filled section by
        /// section by GetContent and returned by Parsefile itself. A second Parsefile call on the
        /// same instance would therefore add records to the lists already there.
        /// </summary>
        private ProgramPulseDef programPulseDef;
        /// <summary>
        /// Filled by the Resistance section through ParsedMinR, ParsedMaxR and ParsedTime_R, and
        /// attached to programPulseDef after each Resistance record. ValidationFinalCheck asks it
        /// whether all three values were set.
        /// </summary>
        private Resistance resistance = new Resistance();

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PulseDefParser()
        {
            // GetContent adds records to this object's lists and sets its single-value fields, and
            // ValidationFinalCheck reads them back, so it has to exist before Parsefile runs.
            programPulseDef = new ProgramPulseDef();
        }


        ///<summary>Parses whole file</summary>
        public ProgramPulseDef Parsefile(string textfile)
        {
            StreamReader sr ;
            string filecontents;
	     
        #region Read Pulse Definition file
		
		try
			{
                // FileShare.None keeps other handles from opening the file while it is read. If
                // the file is already open elsewhere, File.Open throws and the catch below reports
                // it.
                Stream fs = File.Open(textfile, FileMode.Open, FileAccess.Read, FileShare.None);

                // The same array is passed below as both the key and the IV. At eight UTF-16
                // characters it is 16 bytes, a valid 128-bit Rijndael key and also a 16-byte IV
                // for the default 128-bit block.
                byte[] key = Key();

                RijndaelManaged RM = new RijndaelManaged();
                // With zero padding the decryptor removes no bytes. Any zero bytes that filled out
                // the last 16-byte block come through as '\0' characters at the end of
                // filecontents.
                RM.Padding = PaddingMode.Zeros;
                CryptoStream CS = new CryptoStream(fs, RM.CreateDecryptor(key, key), CryptoStreamMode.Read);

                // The decrypted bytes are decoded as UTF-8 unless a byte order mark says
                // otherwise. The whole text is read at once, and all later parsing works on this
                // one string.
                sr = new StreamReader(CS);
                filecontents = sr.ReadToEnd();

                sr.Close();
                CS.Close();

                fs.Close();
			}
		catch (Exception ie)
				{
                // Every failure in this block, from a missing file to a decryption error, becomes
                // a plain Exception whose message starts with "File opening error." followed by
                // the original message. The original exception is not attached as the inner
                // exception.
                throw new Exception("File opening error. " + ie.Message);
				}
#endregion
		
		
#region File validation

		// Position in filecontents shared by every helper below. Each helper takes it by ref and
		// leaves it where it stopped, so the next helper continues from there.
		int index = 0;
		// Number of headers parsed so far; the header-count checks in the else branch depend on
		// it.
		int linecounter = 0;
		bool found = false;
		string header = "";
		// Fields per record for the current header. ParseHeader sets it and GetContent reads it.
		int arguments = 0;
        bool fileError = false;

		// Each pass either handles one header and its content or ends the loop. Each failing
		// branch throws right after setting fileError, so the loop ends either through found or
		// through an exception.
		while(index < filecontents.Length && found == false && fileError == false)
		{
			//discover header
			if(FindHeader(ref filecontents, ref index)==true && linecounter < 11)
			{
				// Here FindHeader has left index on a '!' and linecounter is at most 10, so up to
				// 11 headers are parsed in total. Example: the 11th header arrives with
				// linecounter 10, passes, and raises it to 11; a 12th '!' then fails the test
				// above and goes to the else branch.
				linecounter++;
				header = "";
				//discover header name

				bool tempres = false;
				// ParseHeader reads the name after '!' and sets arguments, and an unknown name
				// returns false and stops the whole parse. On success, FindContent moves index
				// past the header line and GetContent consumes that section, leaving index for the
				// next FindHeader.
				tempres = ParseHeader(ref filecontents, ref index, ref arguments, ref header);

				if(tempres==true)
				{	
					//go to next header discover
					//and/or content
					FindContent(ref filecontents, ref index);

					//content parse 
					GetContent(ref filecontents, ref index, ref header, ref arguments);
					
				}
				else
                {
                    fileError = true;
                    throw new Exception("Header does not match");
                }
			}
			else
			{
				// Calling FindHeader again does not move index: on a '!' it returns true at once,
				// and at the end of the text it returns false. True here means linecounter has
				// reached 11, so a 12th header throws.
				if(FindHeader(ref filecontents, ref index)==true && linecounter >= 10)
                {
                    fileError = true;
                    throw new Exception("Too many headers");
                }


				// No further header and fewer than 10 parsed means the file is too short. With 10
				// or 11 headers and no further '!', neither check fires and the loop ends
				// normally. A repeated header counts toward these totals like any other.
				if(FindHeader(ref filecontents, ref index)==false && linecounter < 10)
                {
                    fileError = true;
                    throw new Exception("Too less headers");
                }
				
                //end of file
                
				found = true;
			}
		}
#endregion

        // The header counts alone do not prove every section appeared, for example when a header
        // is repeated, so the collected content itself is checked here.
        ValidationFinalCheck();

        // Returns the instance's own result object, the one the constructor created.
        return programPulseDef;
	}

    ///<summary>The key (and IV) of pulse definition files, from Constants.pulseDefPassword.</summary>
    internal static byte[] Key()
    {
        // Brings the password to exactly eight characters before encoding. Example: a 10-character
        // password keeps its first 8. A 5-character one gets "0", "1" and "2" appended, because
        // the loop counter is turned into text by string concatenation, giving 8.
        string pulseDefPassword = Utils.Constants.pulseDefPassword;
        if (pulseDefPassword.Length > 8)
            pulseDefPassword = pulseDefPassword.Substring(0, 8);
        else
            if (pulseDefPassword.Length < 8)
        {
            int addChars = 8 - pulseDefPassword.Length;
            for (int i = 0; i < addChars; i++)
                pulseDefPassword += i;
        }

        UnicodeEncoding UE = new UnicodeEncoding();
        // UnicodeEncoding here is UTF-16 little-endian, and GetBytes writes no byte order mark,
        // giving two bytes per character. The eight characters therefore give a 16-byte array.
        return UE.GetBytes(pulseDefPassword);
    }

    ///<summary> Parses headers </summary>
    private bool ParseHeader(ref string buf, ref int index, ref int arguments, ref string header)
    {
        // Returns whether the name is one of the eleven known headers, and passes back through
        // arguments how many fields each of its records has.
        bool result = true;
        // Steps over the '!' that FindHeader left index on.
        index = index + 1;
        index = index;
        // The name runs up to a line end, '%' or ';', and that character is not consumed. Example:
        // "!solution;" yields "solution" with index on the ';'. Matching below is exact and
        // case-sensitive, so a trailing space would become part of the name and fail the switch.
        while (index < buf.Length && buf[index] != '\n' && buf[index] != '\r'
            && buf[index] != '%' && buf[index] != ';')
        {
            header += buf[index];
            index = index + 1;
        }

        switch (header)
        {
            case "author":
                // Headers with one field hold a single text value, which GetContent stores as
                // read.
                arguments = 1;
                break;
            case "date":
                arguments = 1;
                break;
            case "version":
                arguments = 1;
                break;
            case "EA-compatible":
                arguments = 1;
                break;
            case "HTN-compatible":
                arguments = 1;
                break;
            case "MWA-compatible":
                arguments = 1;
                break;
            // Each Pulse1 record has six fields, read in this order: name, u1, t1, t1max, t1pause,
            // resistor.
            case "Puls1Table":
                arguments = 6;
                break;
            // Each Pulse2 record has six fields, read in this order: name, i2, t2, t2lim, k,
            // volume.
            case "Puls2Table":
                arguments = 6;
                break;
            // Each Solution record has a number followed by a name.
            case "solution":
                arguments = 2;
                break;
            // Each cell type code record has seven fields: its name, a Pulse1 name, a Pulse2 name,
            // a solution number, resistor, volume and options.
            case "cell-type-code":
                arguments = 7;
                break;
            // The single Resistance record has three fields: min_r, max_r and TIME_R.
            case "Resistance":
                arguments = 3;
                break;
            default:
                // Clears arguments for unknown names. Parsefile throws on a false result before
                // GetContent is called.
                result = false;
                arguments = 0;
                break;
        }

        return result;
    }

    ///<summary>parses content</summary>
    private bool GetContent(ref string buf, ref int index, ref string header, ref int arguments)
    {
        // Reads the content of one header, choosing first by arguments and then by header name,
        // and writes it into programPulseDef or resistance. Any bad or out-of-range field throws
        // at once with a message naming it.
        bool result;
        bool parseerror = false;
        parseerror = parseerror;
        bool wrongfile = true;

        // Headers with one field hold their value on a single line.
        if (arguments == 1)
        {
            // Skips ';' and '\n' separators before the value. '\r' is not among them, so if index
            // stands on a '\r' the value reads as empty and throws below.
            while (index < buf.Length && (buf[index] == ';' || buf[index] == '\n'))
            {
                index = index + 1;
            }


            // temp counts the characters kept and tempcounter the spaces among them.
            int temp = 0;
            int tempcounter = 0;

            string text = "";

            // Reads up to a line end, '%' or ';', dropping double quotes. The bound is
            // buf.Length-1, so the last character of the text is never read into a value.
            while (index < buf.Length-1 && buf[index] != '\n' && buf[index] != '%' &&
                buf[index] != '\r' && buf[index] != ';')
            {
                if (buf[index] != '"')
                {
                    text += buf[index];
                    temp++;
                    if (buf[index] == ' ')
                    {
                        tempcounter++;
                    }
                }
                index = index + 1;
            }
            // tempcounter > temp - 1 means the value is empty or all spaces. Example: "" gives 0 >
            // -1 and throws, "  " gives 2 > 1 and throws, and "a b" gives 1 > 2, which is false,
            // so it passes.
            if (tempcounter > temp - 1)
            {
                throw new Exception("Bad parameter name");
            }
            // The limit counts only the characters kept, so quotes do not count: a quoted abc
            // counts 3.
            if (temp > 20)
            {
                throw new Exception("Name " + header + " too long");
            }
            
            //textName
            switch (header)
            {
                // Each assignment fills the field that ValidationFinalCheck later tests for null.
                case "author":
                    programPulseDef.Author = text;
                    break;
                case "date":
                    programPulseDef.Date = text;
                    break;
                case "version":
                    programPulseDef.Version = text;
                    break;
                case "EA-compatible":
                    programPulseDef.EAcompatible = text;
                    break;
                case "HTN-compatible":
                    programPulseDef.HTNcompatible = text;
                    break;
                case "MWA-compatible":
                    programPulseDef.MWAcompatible = text;
                    break;
                default:
                    break;
            }
        }
        else
        {
            // Headers with several fields read whole records until the next '!' header, a '%'
            // comment or the end. Fields and records alike are separated by ';', '\r' or '\n'.
            switch (header)
            {
                #region "Puls1Table"
                // All four table cases share one field reader: skip separators, read up to the
                // next separator dropping quotes, reject empty or all-space values, then convert
                // the value according to its position in the record.
                case "Puls1Table":
                    {
                        //skip empty lines
                        while (index < buf.Length && (buf[index] == ';' || buf[index] == '\n'))
                        {
                            index = index + 1;
                        }

                        //find next content then end of file
                        while (index < buf.Length && buf[index] != '!' && buf[index] != '%')
                        {
                            // A new record is made on each pass. Its Parsed flags are set field by
                            // field as each value is accepted, and ValidationFinalCheck reads
                            // them.
                            Pulse1 pulse1 = new Pulse1();
                            // arguments is 6 here, so each record uses exactly six fields even if
                            // they span several lines; fields are not tied to lines.
                            for (int i = 0; i < arguments; i++)
                            {
                                //skip empty lines
                                while (index < buf.Length && (buf[index] == ';' || buf[index] == '\r' || buf[index] == '\n'))
                                {
                                    index = index + 1;
                                }

                                int temp = 0;
                                int tempcounter = 0;

                                string ctmp = "";

                                // Inside a field, '!' is not a terminator and is read as text;
                                // only the start of a record is tested for it.
                                while (index < buf.Length && buf[index] != '%'
                                    && buf[index] != ';' && buf[index] != '\r' && buf[index] != '\n')
                                {
                                    if (buf[index] != '"')
                                    {
                                        ctmp += buf[index];
                                        temp++;
                                        if (buf[index] == ' ')
                                        {
                                            tempcounter++;
                                        }
                                    }
                                    index = index + 1;
                                }
                                // An empty or all-space field throws. This also catches a record
                                // cut short at the end of the text, where the missing field reads
                                // as empty.
                                if (tempcounter > temp - 1)
                                {
                                    throw new Exception("program-1pulse, bad parameter");
                                }
                                // A field may hold at most 10 kept characters.
                                if (temp > 10)
                                {
                                    throw new Exception("Parameter of " + header + " too long");
                                }

                                switch (i)
                                {
                                    case 0: //name
                                        // A Pulse1 name must be exactly two characters, not
                                        // counting quotes: a quoted P1 passes and a one-character
                                        // name throws. Cell type codes later refer to pulses by
                                        // this name.
                                        if (temp != 2)
                                        {
                                            throw new Exception("program-1pulse: bad parameter name");
                                        }
                                        pulse1.name = ctmp;
                                        pulse1.nameParsed = true;
                                        break;
                                    case 1: //u1
                                        {
                                            try
                                            {
                                                // Convert.ToInt32 throws FormatException for text
                                                // that is not a number and OverflowException outside
                                                // the int range. Both are turned into the message
                                                // below.
                                                pulse1.u1 = Convert.ToInt32(ctmp);
                                            }
                                            catch (Exception)
                                            {
                                                parseerror = true;
                                                throw new Exception("program-1pulse: bad parameter U1");
                                            }
                                            // The limits apply to the value as written in the
                                            // file, before scaling.
                                            if (pulse1.u1 > PulseDefConst.U1MAX || pulse1.u1 < PulseDefConst.U1MIN)
                                            {
                                                parseerror = true;
                                                throw new Exception("program-1pulse: U1 out of range");
                                            }
                                            // Stores the file value multiplied by U1_STEP.
                                            // Example: a file value of 5 is stored as 5 * U1_STEP.
                                            pulse1.u1 = pulse1.u1 * PulseDefConst.U1_STEP;
                                            pulse1.u1Parsed = true;
                                            break;
                                        }
                                    case 2: //t1
                                        {
                                            try
                                            {
                                                pulse1.t1 = Convert.ToInt32(ctmp);
                                            }
                                            catch (Exception)
                                            {
                                                parseerror = true;
                                                throw new Exception("program-1pulse: bad parameter T1");
                                            }
                                            if (pulse1.t1 < PulseDefConst.T1MIN || pulse1.t1 > PulseDefConst.T1MAX)
                                            {
                                                throw new Exception("program-1pulse: T1 out of range");
                                            }
                                            // T1, T1max and T1pause follow the same order: range
                                            // check on the file value, then multiply by their own
                                            // _STEP constant.
                                            pulse1.t1 = pulse1.t1 * PulseDefConst.T1_STEP;
                                            pulse1.t1Parsed = true;
                                            break;
                                        }
                                    case 3: //t1max
                                        {
                                            try
                                            {
                                                pulse1.t1max = Convert.ToInt32(ctmp);
                                            }
                                            catch (Exception)
                                            {
                                                parseerror = true;
                                                throw new Exception("program-1pulse: bad parameter T1max");
                                            }
                                            if (pulse1.t1max < PulseDefConst.T1MAXMIN || pulse1.t1max > PulseDefConst.T1MAXMAX)
                                            {
                                                throw new Exception("program-1pulse: T1max out of range");
                                            }
                                            pulse1.t1max = pulse1.t1max * PulseDefConst.T1MAX_STEP;
                                            pulse1.t1maxParsed = true;
                                            break;
                                        }
                                    case 4: //t1pause
                                        {
                                            try
                                            {
                                                pulse1.t1pause = Convert.ToInt32(ctmp);
                                            }
                                            catch (Exception)
                                            {
                                                parseerror = true;
                                                throw new Exception("program-1pulse: bad parameter T1pause");
                                            }
                                            if (pulse1.t1pause < PulseDefConst.T1PAUSEMIN || pulse1.t1pause > PulseDefConst.T1PAUSEMAX)
                                            {
                                                throw new Exception("program-1pulse: T1pause out of range");
                                            }
                                            pulse1.t1pause = pulse1.t1pause * PulseDefConst.T1PAUSE_STEP;
                                            pulse1.t1pauseParsed = true;
                                            break;
                                        }
                                    case 5: //resistor
                                        {
                                            try
                                            {
                                                // The resistor has no range check and is stored
                                                // unscaled. resistorParsed is set only when the
                                                // conversion succeeds.
                                                pulse1.resistor = Convert.ToInt32(ctmp);
                                                pulse1.resistorParsed = true;
                                            }
                                            catch (Exception)
                                            {
                                                parseerror = true;
                                                throw new Exception("program-1pulse: bad parameter Resistor");
                                            }
                                            break;
                                        }
                                    default:
                                        break;
                                }
                            }

                            //add to list
                            programPulseDef.Program1pulse.Add(pulse1);

                            //skip empty lines
                            while (index < buf.Length && (buf[index] == ';' || buf[index] == '\r' || buf[index] == '\n'))
                            {
                                // Leaves index on the next record, the next '!' or '%', or the end
                                // of the text, which the while test above then checks.
                                index = index + 1;
                            }
                        }
                        break;
                    }
                #endregion

                #region "Puls2Table"
                // Reads records exactly as Puls1Table does, but fills Pulse2 fields.
                case "Puls2Table":
                    {
                        //skip empty lines
                        while (index < buf.Length && (buf[index] == ';' || buf[index] == '\n'))
                        {
                            index = index + 1;
                        }

                        //find next content then end of file
                        while (index < buf.Length && buf[index] != '!' && buf[index] != '%')
                        {
                            Pulse2 pulse2 = new Pulse2();
                            for (int i = 0; i < arguments; i++)
                            {
                                //skip empty lines
                                while (index < buf.Length && (buf[index] == ';' || buf[index] == '\r' || buf[index] == '\n'))
                                {
                                    index = index + 1;
                                }

                                int temp = 0;
                                int tempcounter = 0;

                                string ctmp = "";

                                while (index < buf.Length && buf[index] != '%' && buf[index] != ';'
                                    && buf[index] != '\r' && buf[index] != '\n')
                                {
                                    if (buf[index] != '"')
                                    {
                                        ctmp += buf[index];
                                        temp++;
                                        if (buf[index] == ' ')
                                        {
                                            tempcounter++;
                                        }
                                    }
                                    index = index + 1;
                                }
                                if (tempcounter > temp - 1)
                                {
                                    throw new Exception("program-2pulse, bad parameter");
                                }
                                if (temp > 10)
                                {
                                    throw new Exception("Parameter of " + header + " too long");
                                }

                                switch (i)
                                {
                                    case 0: //name
                                        // A Pulse2 name must be exactly three characters, not
                                        // counting quotes.
                                        if (temp != 3)
                                        {
                                            throw new Exception("program-2pulse: bad parameter name");
                                        }
                                        pulse2.name = ctmp;
                                        pulse2.nameParsed = true;
                                        break;
                                    case 1: //i2
                                        {
                                            try
                                            {
                                                pulse2.i2 = Convert.ToInt32(ctmp);
                                            }
                                            catch (Exception)
                                            {
                                                parseerror = true;
                                                throw new Exception("program-2pulse: bad parameter I2");
                                            }
                                            if (pulse2.i2 < PulseDefConst.I2MIN || pulse2.i2 > PulseDefConst.I2MAX)
                                            {
                                                throw new Exception("program-2pulse: I2 out of range");
                                            }
                                            // i2, t2, t2lim, k and volume are each range-checked
                                            // on the file value and then multiplied by their own
                                            // _STEP constant.
                                            pulse2.i2 = pulse2.i2 * PulseDefConst.I2_STEP;
                                            pulse2.i2Parsed = true;
                                            break;
                                        }
                                    case 2://t2
                                        {
                                            try
                                            {
                                                pulse2.t2 = Convert.ToInt32(ctmp);
                                            }
                                            catch (Exception)
                                            {
                                                parseerror = true;
                                                throw new Exception("program-2pulse: bad parameter T2");
                                            }
                                            if (pulse2.t2 < PulseDefConst.T2MIN || pulse2.t2 > PulseDefConst.T2MAX)
                                            {
                                                throw new Exception("program-2pulse: T2 out of range");
                                            }
                                            pulse2.t2 = pulse2.t2 * PulseDefConst.T2_STEP;
                                            pulse2.t2Parsed = true;
                                            break;
                                        }
                                    case 3://t2lim
                                        {
                                            try
                                            {
                                                pulse2.t2lim = Convert.ToInt32(ctmp);
                                            }
                                            catch (Exception)
                                            {
                                                parseerror = true;
                                                throw new Exception("program-2pulse: bad parameter T2lim");
                                            }
                                            if (pulse2.t2lim < PulseDefConst.T2LIMMIN || pulse2.t2lim > PulseDefConst.T2LIMMAX)
                                            {
                                                throw new Exception("program-2pulse: T2LIM out of range");
                                            }
                                            pulse2.t2lim = pulse2.t2lim * PulseDefConst.T2LIM_STEP;
                                            pulse2.t2limParsed = true;
                                            break;
                                        }
                                    case 4:
                                        {//k
                                            try
                                            {
                                                pulse2.k = Convert.ToInt32(ctmp);
                                            }
                                            catch (Exception)
                                            {
                                                parseerror = true;
                                                throw new Exception("program-2pulse: bad parameter K ");
                                            }
                                            if (pulse2.k < PulseDefConst.KMIN || pulse2.k > PulseDefConst.KMAX)
                                            {
                                                throw new Exception("program-2pulse: U2 out of range");
                                            }
                                            pulse2.k = pulse2.k * PulseDefConst.K_STEP;
                                            pulse2.kParsed = true;
                                            break;
                                        }
                                    case 5://volume
                                        {
                                            try
                                            {
                                                pulse2.volume = Convert.ToInt32(ctmp);
                                            }
                                            catch (Exception)
                                            {
                                                parseerror = true;
                                                throw new Exception("program-2pulse: bad parameter Volume");
                                            }
                                            if (pulse2.volume < PulseDefConst.VOLUMEMIN || pulse2.volume > PulseDefConst.VOLUMEMAX)
                                            {
                                                throw new Exception("program-2pulse: volume out of range");
                                            }
                                            pulse2.volume = pulse2.volume * PulseDefConst.VOLUME_STEP;
                                            pulse2.volumeParsed = true;
                                            break;
                                        }
                                    default:
                                        break;
                                }
                            }

                            //add to list
                            programPulseDef.Program2pulse.Add(pulse2);

                            //skip empty lines
                            while (index < buf.Length && (buf[index] == ';' || buf[index] == '\r' || buf[index] == '\n'))
                            {
                                index = index + 1;
                            }
                        }
                        break;
                    }
                #endregion

                #region "solution"
                // Solution records pair a number with a name, and fields here may hold up to 50
                // kept characters.
                case "solution":
                    {
                        //skip empty lines
                        while (index < buf.Length && (buf[index] == ';' || buf[index] == '\n'))
                        {
                            index = index + 1;
                        }

                        //find next content or end of file
                        while (index < buf.Length && buf[index] != '!' && buf[index] != '%')
                        {
                            Solution sol = new Solution();
                            for (int i = 0; i < arguments; i++)
                            {
                                //skip empty lines
                                while (index < buf.Length && (buf[index] == ';' || buf[index] == '\r' || buf[index] == '\n'))
                                {
                                    index = index + 1;
                                }

                                int temp = 0;
                                int tempcounter = 0;

                                string ctmp = "";

                                while (index < buf.Length && buf[index] != '%' && buf[index] != ';'
                                    && buf[index] != '\r' && buf[index] != '\n')
                                {
                                    if (buf[index] != '"')
                                    {
                                        ctmp += buf[index];
                                        temp++;
                                        if (buf[index] == ' ')
                                        {
                                            tempcounter++;
                                        }
                                    }
                                    index = index + 1;
                                }
                                if (tempcounter > temp - 1)
                                {
                                    throw new Exception("solution, bad parameter");
                                }
                                if (temp > 50)
                                {
                                    throw new Exception("Parameter of " + header + " too long");
                                }

                                switch (i)
                                {
                                    case 0://first argument - numer
                                        {
                                            try
                                            {
                                                // numberParsed is set only when the conversion
                                                // succeeds, because the exception skips this line.
                                                sol.number = Convert.ToInt32(ctmp);
                                                sol.numberParsed = true;
                                            }
                                            catch (Exception)
                                            {
                                                parseerror = true;
                                                throw new Exception("solution bad parameter: number");
                                            }
                                            break;
                                        }
                                    case 1://second argument name
                                        // The name takes any non-empty text. Records with a
                                        // repeated number or name are all added.
                                        sol.name = ctmp;
                                        sol.nameParsed = true;
                                        break;

                                    default:
                                        break;
                                }
                            }

                            //add to list
                            programPulseDef.Solution.Add(sol);

                            //skip empty lines
                            while (index < buf.Length && (buf[index] == ';' || buf[index] == '\r' || buf[index] == '\n'))
                            {
                                index = index + 1;
                            }
                        }
                        break;
                    }
                #endregion
                // Cell type codes refer to earlier sections by name and number. The Puls1Table,
                // Puls2Table and solution headers must therefore come before cell-type-code in the
                // file, otherwise the lookups below find nothing and throw.
                case "cell-type-code":
                    {

                        //skip empty lines
                        while (index < buf.Length && (buf[index] == ';' || buf[index] == '\n'))
                        {
                            index = index + 1;
                        }

                        //find next content or end of file
                        while (index < buf.Length && buf[index] != '!' && buf[index] != '%')
                        {
                            // Each record has seven fields. Unlike the other tables, these fields
                            // have no length limit.
                            CellTypeCode ctc = new CellTypeCode();
                            for (int i = 0; i < arguments; i++)
                            {
                                //skip empty lines
                                while (index < buf.Length && (buf[index] == ';' || buf[index] == '\r' || buf[index] == '\n'))
                                {
                                    index = index + 1;
                                }

                                int temp = 0;
                                int tempcounter = 0;

                                string ctmp = "";

                                while (index < buf.Length && buf[index] != '%' && buf[index] != ';'
                                    && buf[index] != '\r' && buf[index] != '\n')
                                { 
                                    if (buf[index] != '"')
                                    {
                                        ctmp += buf[index];
                                        temp++;
                                        if (buf[index] == ' ')
                                        {
                                            tempcounter++;
                                        }
                                    }
                                    index = index + 1;
                                }
                                if (tempcounter > temp - 1)
                                {
                                    throw new Exception("cell-type-code, bad parameter");
                                }
                                switch (i)
                                {
                                    case 0://first argument: name
                                        // The name is stored as read, with no length or uniqueness
                                        // check.
                                        ctc.name = ctmp;
                                        ctc.nameParsed = true;
                                        break;
                                    case 1://p1p
                                        {
                                            bool ptmpBool = false;
                                            // Searches the Pulse1 records parsed so far. Any match
                                            // is enough, even among duplicates, and the comparison
                                            // is exact and case-sensitive.
                                            foreach (Pulse1 ptmp in programPulseDef.Program1pulse)
                                            {
                                                if (ptmp.name == ctmp)
                                                {
                                                    ptmpBool = true;
                                                }
                                            }
                                            if (ptmpBool)
                                            {
                                                ctc.program1pulse = ctmp;
                                                ctc.program1pulseParsed = true;
                                            }
                                            else
                                            {
                                                throw new Exception("CellTypeCode: program pulse1 name does not exists");
                                            }
                                            break;
                                        }
                                    case 2://p2p
                                        {
                                            bool ptmpBool = false;
                                            foreach (Pulse2 ptmp in programPulseDef.Program2pulse)
                                            {
                                                if (ptmp.name == ctmp)
                                                {
                                                    ptmpBool = true;
                                                }
                                            }
                                            if (ptmpBool)
                                            {
                                                ctc.program2pulse = ctmp;
                                                ctc.program2pulseParsed = true;
                                            }
                                            else
                                            {
                                                throw new Exception("CellTypeCode: program pulse2 name does not exists");
                                            }
                                            ctc.program2pulseParsed = true;
                                            break;
                                        }
                                    case 3://solution number
                                        {
                                            try
                                            {
                                                ctc.solutionNumber = Convert.ToInt32(ctmp);
                                            }
                                            catch (Exception)
                                            {
                                                parseerror = true;
                                                throw new Exception("Solution: bad number ");
                                            }
                                            // The solution number must equal the number of some
                                            // Solution record already read.
                                            bool isSolutionNoInProgramPulseDef = false;
                                            foreach (Solution sol in programPulseDef.Solution)
                                            {
                                                if (sol.number == ctc.solutionNumber)
                                                {
                                                    isSolutionNoInProgramPulseDef = true;
                                                }
                                            }
                                            if (!isSolutionNoInProgramPulseDef)
                                            {
                                                throw new Exception("CellTypeCode: solution number does not exists");
                                            }
                                            ctc.solutionNumberParsed = true;
                                            break;
                                        }
                                    case 4://resistor
                                        {
                                            try
                                            {
                                                // As in Pulse1, the resistor is stored as an int
                                                // with no range check.
                                                ctc.resistor = Convert.ToInt32(ctmp);
                                                ctc.resistorParsed = true;
                                            }
                                            catch (Exception)
                                            {
                                                parseerror = true;
                                                throw new Exception("Resistor: bad value");
                                            }
                                            break;
                                        }
                                    case 5://volume
                                        {
                                            try
                                            {
                                                ctc.volume = Convert.ToInt32(ctmp);
                                            }
                                            catch (Exception)
                                            {
                                                parseerror = true;
                                                throw new Exception("Volume: bad value");
                                            }
                                            if (ctc.volume < PulseDefConst.VOLUMEMIN || ctc.volume > PulseDefConst.VOLUMEMAX)
                                            {
                                                throw new Exception("cellTypeCode: volume out of range");
                                            }
                                            // Volume uses the same limits and step as the Pulse2
                                            // volume, with the range checked before scaling.
                                            ctc.volume = ctc.volume * PulseDefConst.VOLUME_STEP;
                                            ctc.volumeParsed = true;
                                            break;
                                        }
                                    case 6://options
                                        {
                                            try
                                            {
                                                ctc.options = Convert.ToInt32(ctmp);
                                            }
                                            catch (Exception)
                                            {
                                                parseerror = true;
                                                throw new Exception("Options: bad value");
                                            }
                                            // options is range-checked but stored unscaled.
                                            if (ctc.options < PulseDefConst.OPTIONS_MIN || ctc.options > PulseDefConst.OPTIONS_MAX)
                                            {
                                                throw new Exception("cellTypeCode: options out of range");
                                            }
                                            ctc.optionsParsed = true;
                                            break;
                                        }
                                    default:
                                        break;
                                }
                            }

                            //add to list
                            programPulseDef.CellTypeCode.Add(ctc);

                            //skip empty lines
                            while (index < buf.Length && (buf[index] == ';' || buf[index] == '\r' || buf[index] == '\n'))
                            {
                                index = index + 1;
                            }
                        }
                        break;
                    }
                // Resistance builds no record object of its own. Each group of three fields is
                // handed to the single resistance instance.
                case "Resistance":
                    {
                        //skip empty lines
                        while (index < buf.Length && (buf[index] == ';' || buf[index] == '\n'))
                        {
                            index = index + 1;
                        }

                        //find next content or end of file
                        while (index < buf.Length && buf[index] != '!' && buf[index] != '%')
                        {
                            for (int i = 0; i < arguments; i++)
                            {
                                //skip empty lines
                                while (index < buf.Length && (buf[index] == ';' || buf[index] == '\r' || buf[index] == '\n'))
                                {
                                    index = index + 1;
                                }

                                int temp = 0;
                                int tempcounter = 0;

                                string ctmp = "";

                                while (index < buf.Length && buf[index] != '%' && buf[index] != ';'
                                    && buf[index] != '\r' && buf[index] != '\n')
                                { 
                                    if (buf[index] != '"')
                                    {
                                        ctmp += buf[index];
                                        temp++;
                                        if (buf[index] == ' ')
                                        {
                                            tempcounter++;
                                        }
                                    }
                                    index = index + 1;
                                }
                                if (tempcounter > temp - 1)
                                {
                                    throw new Exception("Besistance, bad parameter.");
                                }
                                if (i == 0)
                                {
                                    UInt32 tmp;
                                    try
                                    {
                                        // Convert.ToUInt32 rejects negative numbers with
                                        // OverflowException, which becomes the bad-parameter
                                        // message, so "-1" never reaches the range check.
                                        tmp = Convert.ToUInt32(ctmp);
                                    }
                                    catch (Exception)
                                    {
                                        parseerror = true;
                                        throw new Exception("Resistance: bad parameter min_r");
                                    }
                                    // min_r, max_r and TIME_R are each checked against their own
                                    // PulseDefConst limits. min_r and max_r are not compared with
                                    // each other.
                                    if (tmp < PulseDefConst.MINR_MIN || tmp > PulseDefConst.MINR_MAX)
                                    {
                                        throw new Exception("Resistance: minR out of range");
                                    }
                                    resistance.ParsedMinR(tmp);

                                }
                                if (i == 1)
                                {
                                    UInt32 tmp;
                                    try
                                    {
                                        tmp = Convert.ToUInt32(ctmp);
                                    }
                                    catch (Exception)
                                    {
                                        parseerror = true;
                                        throw new Exception("Resistance: bad parameter max_r");
                                    }
                                    if (tmp < PulseDefConst.MAXR_MIN || tmp > PulseDefConst.MAXR_MAX)
                                    {
                                        throw new Exception("Resistance: max_R out of range");
                                    }
                                    resistance.ParsedMaxR(tmp);
                                }
                                if (i == 2)
                                {
                                    UInt32 tmp;
                                    try
                                    {
                                        tmp = Convert.ToUInt32(ctmp);
                                    }
                                    catch (Exception)
                                    {
                                        parseerror = true;
                                        throw new Exception("Resistance: bad parameter TIME_R");
                                    }
                                    if (tmp < PulseDefConst.TIME_R_MIN || tmp > PulseDefConst.TIME_R_MAX)
                                    {
                                        throw new Exception("Resistance: TIME_R out of range");
                                    }
                                    resistance.ParsedTime_R(tmp);
                                }
                            }
                            // Set after each record, each time to the same instance.
                            programPulseDef.Resistance = resistance;

                            //skip empty lines
                            while (index < buf.Length && (buf[index] == ';' || buf[index] == '\r' || buf[index] == '\n'))
                            {
                                index = index + 1;
                            }
                        }
                        break;
                    }
                default:
                    {
                        arguments = 0;
                        break;
                    }
            }
        }
        result = wrongfile;

        return result;
    }

    ///<summary> moves index to first char of new header</summary>
    private bool FindHeader(ref string buf, ref int index)
    {
        // Moves index to the next '!' and reports whether one was found. On false, index ends at
        // or just past the end of the text.
        bool result = false;

        // Whole lines starting with '%' are comment lines: each is skipped up to its '\n' and past
        // it. This applies only to lines that begin where index stands; the next loop passes over
        // anything else.
        while (index < buf.Length && buf[index] == '%')
        {
            while (index < buf.Length && buf[index] != '\n')
            {
                index = index + 1;
            }
            index = index + 1;
        }

        // Everything up to the next '!' is passed over, including leftover separators and any text
        // between sections.
        while (index < buf.Length && buf[index] != '!'
            )
        {
            index = index + 1;
        }

        if (index < buf.Length && buf[index] == '!')
        {
            result = true;
        }
        else
        {
            result = false;
        }

        return result;
    }

    ///<summary>moves index to start of new line with header content</summary> 
    private void FindContent(ref string buf, ref int index)
    {
        // Moves index from the end of the header name to a stopping point: a '\n', or a ';' not
        // directly followed by another ';' or by '\r'. A '\n' directly followed by '"' does not
        // stop it. Example: for "!Puls1Table;;\n" index starts on the first ';', passes it because
        // a ';' follows, and stops on the second.
        while (index < buf.Length &&
                   (!((buf[index] == '\n' || buf[index] == ';')
            && (buf[index] != ';' || buf[index + 1] != ';')
            && (buf[index] != ';' || buf[index + 1] != '\r'))
            || (buf[index + 1] == '"' && buf[index] == '\n')))
        {
            index = index + 1;

            // During the scan, a '%' at index or just after it starts a comment: index moves one
            // step and then on to the end of that line.
            while (index < buf.Length && (buf[index] == '%' || buf[index + 1] == '%'))
            {
                index = index + 1;
                while (index < buf.Length && buf[index] != '\n')
                {
                    index = index + 1;
                }
            }
        }
    }

    /// <summary>
    /// Runs after the text is used up and throws on the first missing piece, in this order: the six
    /// single-value headers; then the Pulse1, Pulse2, Solution and cell type code lists, each
    /// needing at least one record with all required flags set; then the three resistance values.
    /// </summary>
    private void ValidationFinalCheck()
    {
        //check first elements
        if (programPulseDef.Author == null)
        {
            // A null field means its header never appeared. An empty value cannot get this far,
            // because GetContent rejects it.
            throw new Exception("Author is missing");
        }
        if (programPulseDef.Date == null)
        {
            throw new Exception("date is missing");
        }
        if (programPulseDef.Version == null)
        {
            throw new Exception("version is missing");
        }
        if (programPulseDef.EAcompatible == null)
        {
            throw new Exception("EAcompatible is missing");
        }
        if (programPulseDef.HTNcompatible == null)
        {
            throw new Exception("HTNcompatible is missing");
        }
        if (programPulseDef.MWAcompatible == null)
        {
            throw new Exception("MWAcompatible is missing");
        }

        //check pulse defs
        bool anyPulse = false;
        // anyPulse is reused as a not-empty flag for each list in turn.
        foreach (Pulse1 p1 in programPulseDef.Program1pulse)
        {
            anyPulse = true;
            if (!p1.nameParsed || !p1.resistorParsed || !p1.t1maxParsed || !p1.t1pauseParsed
                || !p1.u1Parsed || !p1.t1Parsed)
            {
                throw new Exception("Pulse1 parameters are not complete");
            }
        }
        if (!anyPulse) { throw new Exception("No Pulse1 defined"); }

        anyPulse = false;
        foreach (Pulse2 p2 in programPulseDef.Program2pulse)
        {
            anyPulse = true;
            if (!p2.i2Parsed || !p2.kParsed || !p2.nameParsed || !p2.t2limParsed || !p2.t2Parsed || !p2.volumeParsed)
            {
                throw new Exception("Pulse2 parameters are not complete");
            }
        }
        if (!anyPulse) { throw new Exception("No Pulse2 defined"); }

        anyPulse = false;
        foreach (Solution s in programPulseDef.Solution)
        {
            anyPulse = true;
            if (!s.nameParsed || !s.numberParsed)
            {
                throw new Exception("Solution parameters are not complete");
            }
        }
        if (!anyPulse) { throw new Exception("No Solution defined"); }

        anyPulse = false;
        foreach (CellTypeCode ctc in programPulseDef.CellTypeCode)
        {
            anyPulse = true;
            // For cell type codes, the name and options flags are not among the required ones.
            if (!ctc.program1pulseParsed || !ctc.program2pulseParsed || !ctc.solutionNumberParsed
                || !ctc.resistorParsed || !ctc.volumeParsed)
            {
                throw new Exception("CellTypeCode parameters are not complete");
            }
        }
        if (!anyPulse) { throw new Exception("No Cell Type Code defined"); }

        //resistance should be parsed
        if (!resistance.IsParsedMinR() || !resistance.IsParsedMaxR() || !resistance.IsParsedTime_R())
            throw new Exception("Resistance parameters are not complete");
    }
}
}
