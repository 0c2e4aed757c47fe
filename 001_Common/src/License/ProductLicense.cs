/*
 * Reads and writes the license file of one product line, a ten-line text file in the system
 * directory in which each line is shifted by OFFSET character codes. The data sits on the line
 * whose 1-based number equals the product's enum value: init date, last-modified date, elapsed
 * trial days and key. IsValidLicense creates the file when it is missing or empty; otherwise it
 * reads that line and reports licensed, trial or expired. UpdateLicenseData rewrites the line, and
 * UpdateLicenseDataOnExit first adds the days passed since the last modification to the elapsed
 * count.
 */
namespace Common.License
{
    using System;
    using System.IO;
    using System.Collections.Specialized;

    /// <summary>
    /// Summary description for ProductLicense.
    /// </summary>
    public class ProductLicense
    {
        /// <summary>
        /// Amount added to each character code when writing and subtracted when reading, so files
        /// written with a different value no longer decode.
        /// </summary>
        private int OFFSET = 24;
        private LicenseConstants.EnumProductLine _enumCurrLic;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ProductLicense(LicenseConstants.EnumProductLine enumProdLic)
        {
            _enumCurrLic = enumProdLic;
        }

        public bool CreateFNameLicense()
        {
            try
            {
                string strFileName = GetLicenseFName();

                // Disposing the StreamWriter below also closes this stream. Any exception, such as
                // lacking write access to the system directory, ends in false.
                FileStream fileLicense = new FileStream(strFileName, FileMode.OpenOrCreate, FileAccess.Write);
                using ( StreamWriter writerLicense = new StreamWriter(fileLicense) )
                {
                    string strLine;

                    strLine = GetLineOnCreation(LicenseConstants.LIC_FILE_LINE_1, false);
                    writerLicense.WriteLine(GetString(strLine, true));

                    strLine = GetLineOnCreation(LicenseConstants.LIC_FILE_LINE_2, false);
                    writerLicense.WriteLine(GetString(strLine, true));

                    strLine = GetLineOnCreation(LicenseConstants.LIC_FILE_LINE_3, false);
                    writerLicense.WriteLine(GetString(strLine, true));

                    strLine = GetLineOnCreation(LicenseConstants.LIC_FILE_LINE_4, false);
                    writerLicense.WriteLine(GetString(strLine, true));

                    strLine = GetLineOnCreation(LicenseConstants.LIC_FILE_LINE_5, 
                        (LicenseConstants.EnumProductLine.eplJeuDeTaquin == _enumCurrLic));
                    writerLicense.WriteLine(GetString(strLine, true));

                    strLine = GetLineOnCreation(LicenseConstants.LIC_FILE_LINE_6, 
                        (LicenseConstants.EnumProductLine.eplShapes == _enumCurrLic));
                    writerLicense.WriteLine(GetString(strLine, true));

                    strLine = GetLineOnCreation(LicenseConstants.LIC_FILE_LINE_7, false);
                    writerLicense.WriteLine(GetString(strLine, true));

                    strLine = GetLineOnCreation(LicenseConstants.LIC_FILE_LINE_8, false);
                    writerLicense.WriteLine(GetString(strLine, true));

                    strLine = GetLineOnCreation(LicenseConstants.LIC_FILE_LINE_9, false);
                    writerLicense.WriteLine(GetString(strLine, true));

                    strLine = GetLineOnCreation(LicenseConstants.LIC_FILE_LINE_10, false);
                    writerLicense.WriteLine(GetString(strLine, true));
                }
                return true;
            }
            catch ( Exception )
            {
            }
            return false;
        }

        /// <summary>
        /// Shifts each character code up by OFFSET to encode or down to decode, so 'A' (65) becomes
        /// code 89 and back again. Null or empty input gives an empty string.
        /// </summary>
        private string GetString(string source, bool isEncryption)
        {
            string target = string.Empty;
            if ( null != source && 0 < source.Length)
            {
                char sourceCh, targetCh;
                foreach (char sourceCh1 in source)
                {
                    sourceCh = (char)sourceCh1;
				    targetCh = (char)(isEncryption ? sourceCh + OFFSET : sourceCh - OFFSET);
				    target += targetCh;
                }
            }
            return target;
        }

        /// <summary>
        /// Determines whether a license already exists for a specific Tortavio product.
        /// </summary>
        /// <returns>true if file exists</returns>
        public bool LicenseFNameExist()
        {
            string strFileName = GetLicenseFName();

            if ( File.Exists(strFileName) )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines the validity of a license for a Tortavio product.
        /// </summary>
        /// <returns>An enum indicating if valid</returns>
        public LicenseConstants.EnumLicenseExistence IsValidLicense()
        {
            // A zero-length file is treated like a missing one and is rebuilt.
            if ( LicenseFNameExist() && 0 < GetProdFileSize() )
            {
                // Read license file and see if license exists now
                string strLicenseLine = GetLicenseLine();
                // A stored key that matches the product's key takes priority over any trial dates.
                bool bLicenseExists = LicenseExists(strLicenseLine);
                if ( bLicenseExists )
                {
                    return LicenseConstants.EnumLicenseExistence.eleLicensed;
                }

                // Check if trial period end by checking last modification date
                bool isValidLicense = IsValidLicensePeriod(strLicenseLine);
                // The period check also counts the days since the last save that have not been
                // stored yet.
                if ( false == isValidLicense )
                {
                    return LicenseConstants.EnumLicenseExistence.eleTrialExpired;
                }

                return LicenseConstants.EnumLicenseExistence.eleTrial;
            }
            else
            {
                // Create file and say that license does not exist
                bool isCreated = CreateFNameLicense();
                // A newly created file starts a trial with zero elapsed days.
                if ( false == isCreated )
                {
                    return LicenseConstants.EnumLicenseExistence.eleNoFile;
                }

                return LicenseConstants.EnumLicenseExistence.eleTrial;
            }
        }

        /// <summary>
        /// Updates license to correct values.
        /// </summary>
        public void UpdateLicenseData(DateTime dateInit, DateTime dateLastModif, 
            int trialElapsed, string prodKey)
        {
            // Declared outside the try so that the catch can close whichever reader or writer was
            // opened. Any exception ends the method without a result or rethrow.
            StreamReader streamReader = null;
            StreamWriter streamWriter = null;

            try
            {
                StringCollection lines = new StringCollection();

                string strFileName = GetLicenseFName();

                streamReader = new StreamReader(strFileName);
                string strLine = string.Empty;
                int iNumLine = 1;
                while ( (strLine = streamReader.ReadLine()) != null )
                {
                    // Only the line whose number equals the product's enum value is replaced, and
                    // the other lines are collected as read.
                    if ( (int)_enumCurrLic == iNumLine )
                    {
                        string strInit = string.Format(LicenseConstants.STR_DATETIME_FORMAT,
                            dateInit.Month, 
                            dateInit.Day, 
                            dateInit.Year, 
                            dateInit.Hour, 
                            dateInit.Minute, 
                            dateInit.Second);
                        string strLast = string.Format(LicenseConstants.STR_DATETIME_FORMAT,
                            dateLastModif.Month, 
                            dateLastModif.Day, 
                            dateLastModif.Year, 
                            dateLastModif.Hour, 
                            dateLastModif.Minute, 
                            dateLastModif.Second);
                        string strLineToWrite = 
                            string.Format(LicenseConstants.STR_LINE_FORMAT, strInit, strLast, 
                            trialElapsed, prodKey);
                        lines.Add(strLineToWrite);
                    }
                    else
                    {
                        lines.Add(strLine);
                    }
                    iNumLine++;
                }
                // The reader must be closed before the same path is opened again for writing.
                streamReader.Close();

                // This StreamWriter constructor overwrites the file, and each collected line is
                // encoded again as it is written.
                streamWriter = new StreamWriter(strFileName);
                for ( int i = 0; i < lines.Count; i++ )
                {
                    string strEncryptLine = (string)lines[i];
                    streamWriter.WriteLine(GetString(strEncryptLine, true));
                }
                streamWriter.Close();
            }
            catch ( System.Exception )
            {
                if ( null != streamReader )
                {
                    streamReader.Close();
                }
                if ( null != streamWriter )
                {
                    streamWriter.Close();
                }
            }
        }

        /// <summary>
        /// Updates license with the proper values on exit of application.
        /// </summary>
        public void UpdateLicenseDataOnExit()
        {
            string line = GetLicenseLine();

            // The fields follow STR_LINE_FORMAT: 0 is the init date, 1 the last modification, 2
            // the elapsed days and 3 the key.
            string[] strParsed = line.Split(LicenseConstants.STR_DELIMITER.ToCharArray());
            if ( LicenseConstants.NUM_PARAMS <= strParsed.Length )
            {
                string strProdLicense = (string)strParsed.GetValue(3);
                int iTrialElapsed = Convert.ToInt32(strParsed.GetValue(2));
                DateTime dateInit = GetParsedTime((string)strParsed.GetValue(0));
                DateTime dateLastModified = GetParsedTime((string)strParsed.GetValue(1));
                DateTime curr = DateTime.Now;
                TimeSpan diff = curr - dateLastModified;

                // Adds the whole days since the last save. For example, 10 elapsed days and a last
                // save 3 days 5 hours ago give 13. The partial day is dropped because the
                // last-modified date becomes now.
                iTrialElapsed += Math.Abs(diff.Days);
                UpdateLicenseData(dateInit, curr, iTrialElapsed, strProdLicense);
            }
        }

        /// <summary>
        /// Returns the decoded data line of this product. It returns an empty string when the file
        /// is missing or unreadable, or has fewer lines than the product's number.
        /// </summary>
        private string GetLicenseLine()
        {
            try
            {
                string strFileName = GetLicenseFName();
                using ( StreamReader streamReader = new StreamReader(strFileName) )
                {
                    string strLine = string.Empty;
                    int iNumLine = 1;
                    while ( (strLine = streamReader.ReadLine()) != null )
                    {
                        string strDecryptLine = GetString(strLine, false);
                        if ( (int)_enumCurrLic == iNumLine )
                        {
                            return strDecryptLine;
                        }
                        iNumLine++;
                    }
                }
            }
            catch ( Exception )
            {
            }
            return string.Empty;
        }

        private bool LicenseExists(string line)
        {
            string strProdKey = GetProductLicense();
            string strLicense = ParseProductLicense(line);
            // An empty parsed key differs from any non-empty product key, so it never reports a
            // license.
            return strProdKey == strLicense;
        }

        public int GetProdFileSize()
        {
            try
            {
                string strFileName = GetLicenseFName();
                FileInfo diskInfo = new FileInfo(strFileName);
                // Any failure, such as a missing file, yields 0, which IsValidLicense treats like
                // a missing file.
                return (int) diskInfo.Length;
            }
            catch ( Exception )
            {
            }
            return 0;
        }

        private bool IsValidLicensePeriod(string line)
        {
            string[] strParsed = line.Split(LicenseConstants.STR_DELIMITER.ToCharArray());
            // A line with fewer than four fields, such as an empty one, counts as still within the
            // trial.
            if ( LicenseConstants.NUM_PARAMS <= strParsed.Length )
            {
                int iTrialElapsed = Convert.ToInt32(strParsed[2]);
                if ( LicenseConstants.TRIAL_NUMBER_OF_DAYS <= iTrialElapsed )
                {
                    return false;
                }

                DateTime curr = DateTime.Now;
                DateTime dateInit = DateTime.Parse(strParsed[0]);
                DateTime dateLastModified = DateTime.Parse(strParsed[1]);
                TimeSpan diff = curr.Subtract(dateLastModified);

                // Adds the days since the last save without storing them. For example, 25 elapsed
                // days and 6 days since the save give 31, which is expired.
                if ( LicenseConstants.TRIAL_NUMBER_OF_DAYS 
                    <= iTrialElapsed + diff.Days )
                {
                    return false;
                }

                // A stored date later than now resets both dates to now, keeps the elapsed days
                // and stores DUMMY_LICENSE_KEY.
                if ( dateInit > curr || dateLastModified > curr )
                {
                    UpdateLicenseData(curr, curr, iTrialElapsed,
                        LicenseConstants.DUMMY_LICENSE_KEY);
                }
            }
            return true;
        }

        private string GetLicenseFName()
        {
            // The root of drive C is used only when SystemDirectory is empty.
            string strFileName = @"C:\" + GetFileName();
            if ( 0 < System.Environment.SystemDirectory.Length )
            {
                strFileName = System.Environment.SystemDirectory + @"\" + GetFileName();
            }
            return strFileName;
        }

        /// <summary>
        /// Returns the constant text unchanged unless isCurrProdLic is true. In that case it builds
        /// a data line dated now, with zero elapsed days and DUMMY_LICENSE_KEY.
        /// </summary>
        private string GetLineOnCreation(string line, bool isCurrProdLic)
        {
            string strLine = line;

            DateTime now = DateTime.Now;
            string strCurr = string.Format(LicenseConstants.STR_DATETIME_FORMAT,
                now.Month, now.Day, now.Year, now.Hour, now.Minute, now.Second);
            if (isCurrProdLic)
            {
                strLine = string.Format(LicenseConstants.STR_LINE_FORMAT,
                    strCurr, strCurr, 0, LicenseConstants.DUMMY_LICENSE_KEY);
            }
            return strLine;
        }

        /// <summary>
        /// A product line outside the switch gets an empty key.
        /// </summary>
        private string GetProductLicense()
        {
            string strLicense = string.Empty;
            switch ( _enumCurrLic )
            {
                case LicenseConstants.EnumProductLine.eplJeuDeTaquin:
                    strLicense = LicenseConstants.JEUDETAQUIN_LICENCE_KEY;
                    break;

                case LicenseConstants.EnumProductLine.eplShapes:
                    strLicense = LicenseConstants.SHAPES_LICENCE_KEY;
                    break;
            }
            return strLicense;
        }

        /// <summary>
        /// Product lines outside the switch get an empty name, which leaves only the directory in
        /// the path.
        /// </summary>
        private string GetFileName()
        {
            string strLicense = string.Empty;
            switch ( _enumCurrLic )
            {
                case LicenseConstants.EnumProductLine.eplJeuDeTaquin:
                    strLicense = LicenseConstants.STR_JEUDETAQUIN_LIC_FILE_NAME;
                    break;

                case LicenseConstants.EnumProductLine.eplShapes:
                    strLicense = LicenseConstants.STR_SHAPES_LIC_FILE_NAME;
                    break;
            }
            return strLicense;
        }

        private string ParseProductLicense(string line)
        {
            string strProdKey = string.Empty;
            string[] strParsed = line.Split(LicenseConstants.STR_DELIMITER.ToCharArray());
            if ( LicenseConstants.NUM_PARAMS <= strParsed.Length )
            {
                strProdKey = strParsed[3];
            }
            return strProdKey;
        }

        /// <summary>
        /// Parses month/day/year hour:minute:second by splitting at the first space, then reorders
        /// the date parts into DateTime's year, month, day. A missing space, non-numeric parts or
        /// out-of-range values return the fixed fallback date instead.
        /// </summary>
        private DateTime GetParsedTime(string line)
        {
            DateTime defaultTime = new DateTime(1963, 4, 5);
            if ( null != line && 0 < line.Length )
            {
                string strDelim = LicenseConstants.STR_DELIM_DATETIME;
                int iDelimPos = line.IndexOf(strDelim);
                if ( -1 != iDelimPos )
                {
                    try
                    {
                        string[] date = line.Substring(0, iDelimPos).Split(
                            LicenseConstants.STR_DELIM_DATE.ToCharArray());
                        string[] time = line.Substring(iDelimPos + strDelim.Length).Split(
                            LicenseConstants.STR_DELIM_TIME.ToCharArray());
                        DateTime parsedTime = new DateTime(
                            Convert.ToInt32(date[2]), Convert.ToInt32(date[0]), Convert.ToInt32(date[1]),
                            Convert.ToInt32(time[0]), Convert.ToInt32(time[1]), Convert.ToInt32(time[2]));
                        defaultTime = parsedTime;
                    }
                    catch ( Exception )
                    {
                    }
                }
            }
            return defaultTime;
        }
    }
}
